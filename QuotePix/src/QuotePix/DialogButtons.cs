using System.Windows.Forms;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The button row of the add-in's dialogs: an accepting button (OK) and a cancelling one, docked at the bottom.
    /// Add it after the dialog's other controls.
    /// </summary>
    internal static class DialogButtons
    {
        internal static void Add(Form form, string okText, string cancelText)
        {
            Button okButton = new Button { Text = okText, DialogResult = DialogResult.OK, AutoSize = true };
            Button cancelButton = new Button { Text = cancelText, DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);

            form.Controls.Add(buttons);
            form.AcceptButton = okButton;
            form.CancelButton = cancelButton;
        }
    }
}
