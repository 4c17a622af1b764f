using System.Windows.Forms;

namespace Jalteren.Licensing
{
    internal sealed class LicenseValidateForm : Form
    {
        public LicenseValidateForm(string productName) { throw new System.NotImplementedException(); }
    }
}
