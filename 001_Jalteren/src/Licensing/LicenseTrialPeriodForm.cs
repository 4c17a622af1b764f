using System.Windows.Forms;

namespace Jalteren.Licensing
{
    internal sealed class LicenseTrialPeriodForm : Form
    {
        public LicenseTrialPeriodForm(string caption, string productName, string message) { throw new System.NotImplementedException(); }
        internal event ELicenseTrialPeriodForm_BuySelected_EventHandler Buy_Selected;
        internal event ELicenseTrialPeriodForm_RegisterSelected_EventHandler Register_Selected;
    }
}
