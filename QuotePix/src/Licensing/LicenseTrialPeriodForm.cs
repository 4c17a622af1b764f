/*
 * Builds a fixed-size trial dialog showing the product name, a message, and Buy, Register and OK
 * buttons. Buy and Register only raise Buy_Selected and Register_Selected, so the caller's
 * handlers act while the form stays open. OK closes the form with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Jalteren.Licensing
{
    /// <summary>
    /// Tells the user how the trial stands. Buy and Register raise their events and leave the form open; OK closes it.
    /// </summary>
    internal sealed class LicenseTrialPeriodForm : Form
    {
        public LicenseTrialPeriodForm(string caption, string productName, string message)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - LicenseTrialPeriodForm::Constructor");
            Text = caption;
            Width = 420;
            Height = 200;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;

            Label productLabel = new Label { Text = productName, Dock = DockStyle.Top, Height = 30, Font = new Font(Font.FontFamily, 12f, FontStyle.Bold), Padding = new Padding(8, 6, 8, 0) };
            Label messageLabel = new Label { Text = message, Dock = DockStyle.Fill, Padding = new Padding(8) };
            Button buyButton = new Button { Text = "Buy", AutoSize = true };
            Button registerButton = new Button { Text = "Register", AutoSize = true };
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };
            // With no handler attached the click does nothing, and because the button has no
            // DialogResult the form does not close.
            buyButton.Click += delegate(object sender, EventArgs e) { if (Buy_Selected != null) { Buy_Selected(); } };
            registerButton.Click += delegate(object sender, EventArgs e) { if (Register_Selected != null) { Register_Selected(); } };
            // RightToLeft puts the first-added button at the right edge, so OK is rightmost, then
            // Register, then Buy.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(registerButton);
            buttons.Controls.Add(buyButton);

            // Docking lays out the last-added control first, so the button row takes the bottom
            // and the product label the top. The message label, added first, fills what is left.
            Controls.Add(messageLabel);
            Controls.Add(productLabel);
            Controls.Add(buttons);
            // Enter and Esc both press OK, so either key closes the dialog with DialogResult.OK.
            AcceptButton = okButton;
            CancelButton = okButton;
        }

        internal event ELicenseTrialPeriodForm_BuySelected_EventHandler Buy_Selected;
        internal event ELicenseTrialPeriodForm_RegisterSelected_EventHandler Register_Selected;
    }
}
