using System.Windows.Forms;

namespace Jalteren.QuotePix
{
    internal sealed class OptionsForm : Form
    {
        public OptionsForm() { throw new System.NotImplementedException(); }
    }
}
