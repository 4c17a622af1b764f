/*
 * Three xUnit tests drive the add-in's dialogs and its deployment step with no user present.
 * Dialogs.AnswerNext is called before a form is shown and supplies what to do with the next form
 * of that type: set its controls, then set DialogResult so the modal call returns. The options
 * test points UserSettings.Current at a config file in a new folder and restores the previous
 * settings in finally; ShowOptions arranges the answer and then shows the real OptionsForm. The
 * error test captures the report text, and the deployment test runs the post-deployment action
 * through install and uninstall.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Jalteren.QuotePix;
using Jalteren.QuotePix.Deploy;
using Jalteren.VisiHelpers.ErrorReporting;
using Jalteren.VisiHelpers.MSVisio;
using Microsoft.VisualStudio.Tools.Applications.Deployment;
using Xunit;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.Tests
{
    public class AppDialogsTests
    {
        [Fact]
        public void Options_OK_saves_the_two_defaults_in_config_xml_and_Cancel_changes_nothing()
        {
            string file = Path.Combine(TestHost.NewFolder(), "config.xml");
            UserSettings previous = UserSettings.Current;
            // Current is swapped for settings loaded from the scratch file, so whatever the dialog
            // saves goes there; the finally block puts the previous settings back so other tests
            // are not affected.
            UserSettings.Current = UserSettings.Load(file);
            try
            {
                using (AddIn addIn = new AddIn(new Visio.Application()))
                {
                    // OK stores true/false and Cancel tries the opposite false/true, so reading
                    // back true/false proves that the Cancel pass wrote nothing.
                    ShowOptions(addIn, true, false, DialogResult.OK);
                    ShowOptions(addIn, false, true, DialogResult.Cancel);
                }

                // The file is loaded again, not read from Current, so the check covers what
                // actually reached config.xml.
                UserSettings reloaded = UserSettings.Load(file);
                Assert.True(reloaded.DisplayStatusWindowDefault);
                Assert.False(reloaded.DisplaySmartTagsDefault);
            }
            finally { UserSettings.Current = previous; }
        }

        [Fact]
        public void The_error_report_holds_the_exception_with_its_stack_trace()
        {
            Exception error;
            // The exception is thrown and caught so that it carries a stack trace, which
            // error.ToString() includes and the report text must contain.
            try { throw new InvalidOperationException("The report must show this"); }
            catch (Exception ex) { error = ex; }
            string text = null;
            // The answer must be in place before HandleError shows the form modally; the predicate
            // accepts any TextBox, so the first one found is read.
            Dialogs.AnswerNext<ErrorReportingForm>(form => { text = Dialogs.Find<TextBox>(form, box => true).Text; form.DialogResult = DialogResult.OK; });

            ExceptionFunctions.HandleError("QuotePix", "QuotePix", error);

            Assert.Contains(error.ToString(), text);
        }

        [Fact]
        public void Install_copies_the_sample_template_into_Documents_and_uninstall_removes_it_and_the_folder_unless_it_holds_the_users_own()
        {
            // The test run's HOME is a scratch folder (tests/Tests.csproj), so this is not the user's Documents folder.
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            IAddInPostDeploymentAction action = new ClickOncePostActions();
            string addInPath = Path.GetDirectoryName(typeof(ClickOncePostActions).Assembly.Location);
            string templates = Path.Combine(documents, "My QuotePix Templates");

            action.Execute(new AddInPostDeploymentActionArgs(addInPath, AddInInstallationStatus.InitialInstall));
            Visio.Document template = new Visio.Application().Documents.Open(Path.Combine(templates, "QuotePix Basic.vst"));
            Assert.True(VisioDocument.IsOurs(template, UserCellValues.Application));
            Assert.Equal(1, template.Pages.Count);

            action.Execute(new AddInPostDeploymentActionArgs(addInPath, AddInInstallationStatus.Uninstall));
            // After uninstall, the folder must be gone along with the template.
            Assert.False(Directory.Exists(templates));

            // A folder already removed by the user, then one whose subfolder holds a file of the user's: both stay as
            // they are.
            action.Execute(new AddInPostDeploymentActionArgs(addInPath, AddInInstallationStatus.Uninstall));
            action.Execute(new AddInPostDeploymentActionArgs(addInPath, AddInInstallationStatus.InitialInstall));
            string own = Path.Combine(templates, "Mine", "Own.vst");
            Directory.CreateDirectory(Path.GetDirectoryName(own));
            File.WriteAllText(own, "<Drawing/>");
            // The user's file keeps its folder alive, yet the installed template inside it must
            // still be removed.
            action.Execute(new AddInPostDeploymentActionArgs(addInPath, AddInInstallationStatus.Uninstall));
            Assert.True(File.Exists(own));
            Assert.False(File.Exists(Path.Combine(templates, "QuotePix Basic.vst")));
        }

        /// <summary>What the Options handler does after its licence check, with the dialog answered.</summary>
        private static void ShowOptions(AddIn addIn, bool displayStatusWindow, bool displaySmartTags, DialogResult answer)
        {
            Dialogs.AnswerNext<OptionsForm>(form =>
            {
                Dialogs.Find<CheckBox>(form, box => box.Text.Contains("status window")).Checked = displayStatusWindow;
                Dialogs.Find<CheckBox>(form, box => box.Text.Contains("smart tags")).Checked = displaySmartTags;
                form.DialogResult = answer;
            });
            // The host window wrapper is passed as owner, as the handler does; the answer arranged
            // above closes the dialog.
            using (OptionsForm form = new OptionsForm()) { form.ShowDialog(new VisioWindowWrapper(addIn.Host)); }
        }
    }
}
