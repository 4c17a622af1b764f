/*
 * Shows two check boxes seeded from UserSettings.Current and, once the form has closed with OK,
 * copies their states back and saves the settings file; any other result leaves the settings
 * alone. The controls are read only at close time, so nothing is written while the dialog is open,
 * and a failed save is reported through the shared error handler instead of escaping from the
 * close.
 */
using System;
using System.Windows.Forms;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The Options (QP_ShowOptions): the defaults that apply to a document and to every document created after they are
    /// set, kept in UserSettings (config.xml). OK saves them; Cancel changes nothing.
    /// </summary>
    internal sealed class OptionsForm : Form
    {
        private readonly CheckBox m_displayStatusWindow;
        private readonly CheckBox m_displaySmartTags;

        public OptionsForm()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - OptionsForm::Constructor");
            Text = Properties.Resources.info_ApplicationName + " Preferences";
            Width = 360;
            Height = 160;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;

            // Each box starts from the saved default, which reads as unchecked while that setting
            // has never been stored.
            m_displayStatusWindow = new CheckBox { Text = "Display the BOM status window", AutoSize = true, Checked = UserSettings.Current.DisplayStatusWindowDefault };
            m_displaySmartTags = new CheckBox { Text = "Display BOM smart tags", AutoSize = true, Checked = UserSettings.Current.DisplaySmartTagsDefault };
            FlowLayoutPanel options = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
            options.Controls.Add(m_displayStatusWindow);
            options.Controls.Add(m_displaySmartTags);

            Controls.Add(options);
            DialogButtons.Add(this, "OK", "Cancel");
        }

        /// <summary>
        /// Saving on close rather than in a button handler means it runs once, with the
        /// DialogResult the form actually ended with.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult != DialogResult.OK) { return; }

            // Both values are changed in memory before SaveToFile, so if saving throws they stay
            // changed in UserSettings.Current although the file was not written.
            try
            {
                UserSettings.Current.DisplayStatusWindowDefault = m_displayStatusWindow.Checked;
                UserSettings.Current.DisplaySmartTagsDefault = m_displaySmartTags.Checked;
                UserSettings.Current.SaveToFile();
            }
            catch (Exception ex)
            {
                // The error is reported and not rethrown, so the form still finishes closing.
                ExceptionFunctions.HandleError("QuotePix", "QuotePix", ex);
            }
        }
    }
}
