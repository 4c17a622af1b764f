/*
 * Collects a licence key and closes only once the application reports the licensed state for it.
 * OK passes the trimmed key to LicenseValidate and then reads LicenseState. A refused key leaves
 * the form open with an error line; an accepted key is saved to LicenseKey, thanked for, and ends
 * the dialog with DialogResult.OK. Cancel or Esc closes it without any check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Jalteren.Licensing
{
    /// <summary>
    /// Key entry: OK checks the typed key through the application. A refused key shows why and stores nothing; an
    /// accepted one (the licensed state) is stored and thanked for.
    /// </summary>
    internal sealed class LicenseValidateForm : Form
    {
        private readonly TextBox m_keyTextBox;
        private readonly Label m_errorLabel;

        public LicenseValidateForm(string productName)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - LicenseValidateForm::Constructor");
            Text = productName;
            Width = 420;
            Height = 190;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;

            Label promptLabel = new Label { Text = "Enter your " + productName + " license key:", Dock = DockStyle.Top, Height = 28, Padding = new Padding(8, 8, 8, 0) };
            m_keyTextBox = new TextBox { Dock = DockStyle.Top };
            m_errorLabel = new Label { Dock = DockStyle.Fill, ForeColor = Color.DarkRed, Padding = new Padding(8) };
            // OK has no DialogResult of its own, so clicking it does not close the form;
            // OkButton_Click sets DialogResult only for an accepted key.
            Button okButton = new Button { Text = "OK" };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            okButton.Click += new EventHandler(this.OkButton_Click);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);

            // Controls are added in reverse of their docking order: buttons at the bottom, prompt
            // at the top, text box under it, and the error label filling the rest.
            Controls.Add(m_errorLabel);
            Controls.Add(m_keyTextBox);
            Controls.Add(promptLabel);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - LicenseValidateForm::OkButton_Click");
            // Surrounding spaces are dropped, so a pasted key is checked and stored in the same
            // form.
            string key = m_keyTextBox.Text.Trim();
            Jalteren.QuotePix.Application.GetInstance.LicenseValidate(key);
            // The outcome is read from LicenseState after the call rather than from a return
            // value, and any state other than licensed counts as refused.
            if (Jalteren.QuotePix.Application.GetInstance.LicenseState != QLMSupport.LicenseGuid_Licensed)
            {
                m_errorLabel.Text = Jalteren.QuotePix.Properties.Resources.error_LicenseKeyInvalid;
                return;
            }

            // The key is stored only after the licensed check passes, so a refused key never
            // replaces a saved one.
            Jalteren.QuotePix.Application.GetInstance.LicenseKey = key;
            MessageBox.Show(this, Jalteren.QuotePix.Properties.Resources.message_ThankYou, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            DialogResult = DialogResult.OK;
        }
    }
}
