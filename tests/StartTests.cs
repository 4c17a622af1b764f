/*
 * These tests cover loading and unloading the add-in, every ribbon callback named in its custom UI
 * XML, the refusal of a licence key, and the expired trial, in which each job reaches its handler
 * without changing the drawing. Small IRibbonUI and IRibbonControl classes let the tests call
 * ribbon callbacks directly. A TraceListener collects handler trace lines, so each route can be
 * checked by the line its handler writes.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using Jalteren.Licensing;
using Jalteren.QuotePix;
using Microsoft.Office.Core;
using Xunit;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.Tests
{
    public class StartTests
    {
        [Fact]
        public void Loading_makes_the_application_whose_ribbon_actions_run_when_the_host_is_idle_and_unloading_disposes_it()
        {
            Visio.Application host = new Visio.Application();
            AppRibbon ribbon;
            using (AddIn addIn = new AddIn(host))
            {
                Assert.NotNull(addIn.Application);
                ribbon = (AppRibbon)addIn.Ribbon;
                ribbon.OnRibbonLoad(new RibbonUI());
                bool aboutShown = false;
                Dialogs.AnswerNext<AboutForm>(form => { aboutShown = true; form.DialogResult = DialogResult.OK; });

                // OnAction only queues the job. The About form appears once the host runs DoIdle.
                ribbon.OnAction(new RibbonControl("btnAbout"));
                Assert.False(aboutShown);
                host.DoIdle();

                Assert.True(aboutShown);
            }
            // Disposing the add-in clears the application instance.
            Assert.Null(QuotePix.Application.GetInstance);
        }

        [Fact]
        public void Every_ribbon_control_is_answered_by_its_callbacks_and_only_preferences_help_online_register_and_about_are_enabled_while_expired()
        {
            string file = Path.Combine(TestHost.NewFolder(), "Ours.vsd");
            // The file has a .vsd name but holds the XML form the test host opens.
            File.WriteAllText(file, "<Drawing><DocumentSheet><Cell N='User.Application' F='\"quotepix\"'/></DocumentSheet><Page ID='0' Name='Page-1'/></Drawing>");
            Visio.Application host = new Visio.Application();
            using (AddIn addIn = new AddIn(host))
            {
                AppRibbon ribbon = (AppRibbon)addIn.Ribbon;
                RibbonUI ui = new RibbonUI();
                XElement customUI = XElement.Parse(ribbon.GetCustomUI("Microsoft.Visio.Drawing"));
                // The onLoad callback name is read from the XML root and invoked by reflection, as
                // Office would.
                typeof(AppRibbon).GetMethod((string)customUI.Attribute("onLoad")).Invoke(ribbon, new object[] { ui });
                host.Documents.Open(file);
                // Opening a document of ours must invalidate the ribbon at least once.
                Assert.True(ui.Invalidated > 0);

                List<string> enabled = new List<string>();
                foreach (XElement element in customUI.Descendants())
                {
                    // Only buttons and toggle buttons are exercised.
                    if (element.Name.LocalName != "button" && element.Name.LocalName != "toggleButton") { continue; }
                    RibbonControl control = new RibbonControl((string)element.Attribute("id"));
                    foreach (string callback in new[] { "onAction", "getImage", "getEnabled", "getPressed", "getVisible" })
                    {
                        if (element.Attribute(callback) == null) { continue; }
                        // A toggle button's onAction also takes the pressed state, passed here as
                        // true.
                        object[] args = callback == "onAction" && element.Name.LocalName == "toggleButton" ? new object[] { control, true } : new object[] { control };
                        object result = typeof(AppRibbon).GetMethod((string)element.Attribute(callback)).Invoke(ribbon, args);
                        // Ids are collected in document order, which the expected array below
                        // follows.
                        if (callback == "getEnabled" && (bool)result) { enabled.Add(control.Id); }
                    }
                }

                // No trial state was set, so only these five controls are enabled.
                Assert.Equal(new[] { "btnPreferences", "btnHelp", "btnQuotePixOnline", "btnRegister", "btnAbout" }, enabled);
            }
        }

        [Fact]
        public void A_key_that_the_licence_library_refuses_is_reported_and_leaves_the_trial_expired_with_nothing_stored()
        {
            using (AddIn addIn = new AddIn(new Visio.Application()))
            {
                bool refused = false;
                Dialogs.AnswerNext<LicenseValidateForm>(form =>
                {
                    // After OK with a refused key, the form stays open showing the invalid-key
                    // label. The test then cancels it.
                    Dialogs.Find<TextBox>(form, box => true).Text = "QPX-1111-2222-3333";
                    Dialogs.Press(form, "OK");
                    refused = Dialogs.Find<Label>(form, label => label.Text == QuotePix.Properties.Resources.error_LicenseKeyInvalid) != null;
                    form.DialogResult = DialogResult.Cancel;
                });

                addIn.Perform("QP_EnterKey");

                Assert.True(refused);
                // The state stays TrialExpired, and no key is stored.
                Assert.Equal(QLMSupport.LicenseGuid_TrialExpired, addIn.Application.LicenseState);
                Assert.Equal(string.Empty, addIn.Application.LicenseKey);
            }
        }

        [Fact]
        public void While_the_trial_is_expired_every_job_reaches_its_handler_and_changes_nothing_and_a_report_shows_the_reminder()
        {
            // (action, the trace line of the handler that the route reaches)
            string[,] routes =
            {
                { "QP_NewDoc", "Application::OnMarkerActionNewDocument" }, { "QP_ConfigDoc", "Application::OnMarkerActionConfigureDocument" },
                { "QP_ConfigDocFromTemplate", "Application::OnMarkerActionConfigureDocumentFromTemplate" }, { "QP_ShowOptions", "Application::OnMarkerActionShowOptions" },
                { "QP_ToggleBOMStatusWindow", "Application::OnMarkerActionToggleBOMStatusWindow" }, { "QP_ToggleSmartTags", "Application::OnMarkerActionToggleSmartTags" },
                { "QP_ShowProjectProperties", "Document::ShowProjectProperties" }, { "QP_ShowReportOptions", "Document::ShowReportOptions" },
                { "QP_ShowIncludePages", "Document::ShowIncludePages" }, { "QP_ShowLinkDataOptions", "Document::ShowLinkDataOptions" },
                { "QP_ConvertShape", "Document::ConvertShapesToBOMItems" }, { "QP_CreateTOC", "Document::OnCreateTOC" },
                { "QP_CableGroupEdit", "Document::OnCableGroupEdit" }, { "QP_CopyCableToPage", "Document::OnCopyCableToPage" },
                { "QP_MoveCableToPage", "Document::OnMoveCableToPage" }, { "Jump", "CableUtilities::OnJumpToMate" },
            };
            Visio.Application host;
            Visio.Document drawing = TestHost.OpenDrawing(HvacJobsTests.Drawing, out host);
            // Duct.1 is selected so that jobs acting on the selection have a cable to act on.
            host.ActiveWindow.Select(drawing.Pages["Supply"].Shapes["Duct.1"], (short)Visio.VisSelectArgs.visSelect);
            TraceLines trace = new TraceLines();
            Trace.Listeners.Add(trace);
            try
            {
                using (AddIn addIn = new AddIn(host))
                {
                    for (int i = 0; i < routes.GetLength(0); i++)
                    {
                        // Clearing the trace for each route means Contains sees only that action's
                        // lines.
                        trace.Written.Clear();
                        // No job may open a dialog while the trial is expired.
                        Assert.Empty(Dialogs.CloseAll(() => addIn.Perform(routes[i, 0])));
                        Assert.Contains("QUOTEPIX.DLL - " + routes[i, 1], trace.Written);
                    }

                    // A report is the one job that shows a message, captioned with the application
                    // name.
                    Assert.Equal(new[] { QuotePix.Properties.Resources.info_ApplicationName }, Dialogs.CloseAll(() => addIn.Perform("QP_GenerateReport")));
                }
            }
            finally { Trace.Listeners.Remove(trace); }

            // The drawing must still be saved, with one document and two pages, and no CSV report
            // written beside it.
            Assert.True(drawing.Saved);
            Assert.Equal(new[] { 1, 2 }, new int[] { host.Documents.Count, drawing.Pages.Count });
            Assert.False(File.Exists(Path.Combine(drawing.Path, "Drawing.vsdx.csv")));
        }

        private sealed class TraceLines : TraceListener
        {
            /// <summary>
            /// Only WriteLine is recorded, so each entry is a whole trace line, which Contains
            /// matches exactly.
            /// </summary>
            internal readonly List<string> Written = new List<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) { Written.Add(message); }
        }

        private sealed class RibbonUI : IRibbonUI
        {
            /// <summary>
            /// Counts Invalidate calls, for the check that opening a document refreshes the ribbon.
            /// </summary>
            internal int Invalidated;
            public void Invalidate() { Invalidated++; }
        }

        private sealed class RibbonControl : IRibbonControl
        {
            internal RibbonControl(string id) { Id = id; }
            public string Id { get; private set; }
        }
    }
}
