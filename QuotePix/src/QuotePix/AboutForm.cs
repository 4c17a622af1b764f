/*
 * Shows a fixed About dialog with the product name in bold, the version, the company and the
 * current licence state. The version comes from the assembly's informational version, or from its
 * assembly version when that attribute is absent. LicenseStateText turns the Application's licence
 * state into a word.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Jalteren.Licensing;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The product name, version and company of the add-in, and how it is licensed.
    /// </summary>
    internal sealed class AboutForm : Form
    {
        public AboutForm()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - AboutForm::Constructor");
            Assembly assembly = typeof(AboutForm).Assembly;
            AssemblyInformationalVersionAttribute version = (AssemblyInformationalVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyInformationalVersionAttribute));
            AssemblyCompanyAttribute company = (AssemblyCompanyAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute));

            Text = "About " + Properties.Resources.info_ApplicationName;
            Width = 380;
            Height = 210;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;

            Label productLabel = new Label { Text = Properties.Resources.info_ApplicationName, Dock = DockStyle.Top, Height = 30, Font = new Font(Font.FontFamily, 12f, FontStyle.Bold), Padding = new Padding(8, 6, 8, 0) };
            Label detailsLabel = new Label { Dock = DockStyle.Fill, Padding = new Padding(8) };
            // Text after '+' in the informational version is dropped, so 1.2.3+abc shows as 1.2.3.
            // Without a company attribute that line is blank.
            detailsLabel.Text = "Version " + (version != null ? version.InformationalVersion.Split('+')[0] : assembly.GetName().Version.ToString()) + Environment.NewLine
                + (company != null ? company.Company : string.Empty) + Environment.NewLine + Environment.NewLine
                + "License: " + LicenseStateText(Application.GetInstance.LicenseState);
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(okButton);

            // Docking works from the last-added control, so the button row and title are placed
            // before the details label fills the middle.
            Controls.Add(detailsLabel);
            Controls.Add(productLabel);
            Controls.Add(buttons);
            AcceptButton = okButton;
            // Enter and Esc both close the dialog through OK.
            CancelButton = okButton;
        }

        /// <summary>
        /// Maps QLMSupport's licence-state strings to words. Any other value, null included, falls
        /// to the default case and reads "not licensed".
        /// </summary>
        private static string LicenseStateText(string licenseState)
        {
            switch (licenseState)
            {
                case QLMSupport.LicenseGuid_Licensed: return "licensed";
                case QLMSupport.LicenseGuid_TrialActive: return "trial";
                case QLMSupport.LicenseGuid_TrialExpired: return "trial expired";
                default: return "not licensed";
            }
        }
    }
}
