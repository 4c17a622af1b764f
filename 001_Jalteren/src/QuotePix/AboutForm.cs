using System.Windows.Forms;

namespace Jalteren.QuotePix
{
    internal sealed class AboutForm : Form
    {
        public AboutForm() { throw new System.NotImplementedException(); }
    }
}
