using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using Jalteren.Licensing;
using Jalteren.QuotePix;
using Microsoft.Office.Core;
using Xunit;
using AddInApplication = Jalteren.QuotePix.Application;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.Tests
{
    public class StartTests
    {
        [Fact]
        public void A_ribbon_action_is_queued_as_a_marker_and_performed_when_the_host_is_idle()
        {
            Visio.Application host = new Visio.Application();
            using (Start(host))
            {
                AppRibbon ribbon = new AppRibbon();
                ribbon.OnRibbonLoad(new RibbonUI());
                bool aboutShown = false;
                Dialogs.AnswerNext<AboutForm>(form => { aboutShown = true; form.DialogResult = DialogResult.OK; });

                ribbon.OnAction(new RibbonControl("btnAbout"));
                Assert.False(aboutShown);
                host.DoIdle();

                Assert.True(aboutShown);
            }
        }

        [Fact]
        public void Every_ribbon_control_is_answered_by_its_callbacks_and_only_help_and_preferences_are_enabled_while_expired()
        {
            string file = Path.Combine(TestHost.NewFolder(), "Ours.vsd");
            File.WriteAllText(file, "<Drawing><DocumentSheet><Cell N='User.Application' F='\"quotepix\"'/></DocumentSheet><Page ID='0' Name='Page-1'/></Drawing>");
            Visio.Application host = new Visio.Application();
            using (Start(host))
            {
                AppRibbon ribbon = new AppRibbon();
                RibbonUI ui = new RibbonUI();
                XElement customUI = XElement.Parse(ribbon.GetCustomUI("Microsoft.Visio.Drawing"));
                typeof(AppRibbon).GetMethod((string)customUI.Attribute("onLoad")).Invoke(ribbon, new object[] { ui });
                host.Documents.Open(file);
                Assert.True(ui.Invalidated > 0);

                List<string> enabled = new List<string>();
                foreach (XElement element in customUI.Descendants())
                {
                    if (element.Name.LocalName != "button" && element.Name.LocalName != "toggleButton") { continue; }
                    RibbonControl control = new RibbonControl((string)element.Attribute("id"));
                    foreach (string callback in new[] { "onAction", "getImage", "getEnabled", "getPressed", "getVisible" })
                    {
                        if (element.Attribute(callback) == null) { continue; }
                        object[] args = callback == "onAction" && element.Name.LocalName == "toggleButton" ? new object[] { control, true } : new object[] { control };
                        object result = typeof(AppRibbon).GetMethod((string)element.Attribute(callback)).Invoke(ribbon, args);
                        if (callback == "getEnabled" && (bool)result) { enabled.Add(control.Id); }
                    }
                }

                Assert.Equal(new[] { "btnPreferences", "btnHelp", "btnQuotePixOnline", "btnRegister", "btnAbout" }, enabled);
            }
        }

        [Fact]
        public void A_key_that_the_licence_library_refuses_is_reported_and_leaves_the_trial_expired_with_nothing_stored()
        {
            Visio.Application host = new Visio.Application();
            using (AddInApplication application = Start(host))
            {
                bool refused = false;
                Dialogs.AnswerNext<LicenseValidateForm>(form =>
                {
                    Dialogs.Find<TextBox>(form, box => true).Text = "QPX-1111-2222-3333";
                    Dialogs.Press(form, "OK");
                    refused = Dialogs.Find<Label>(form, label => label.Text == QuotePix.Properties.Resources.error_LicenseKeyInvalid) != null;
                    form.DialogResult = DialogResult.Cancel;
                });

                application.LicenseEntry();

                Assert.True(refused);
                Assert.Equal(QLMSupport.LicenseGuid_TrialExpired, application.LicenseState);
                Assert.Equal(string.Empty, application.LicenseKey);
            }
        }

        /// <summary>Starts the add-in as ThisAddIn does; the expired-trial dialog that it shows at once is answered.</summary>
        private static AddInApplication Start(Visio.Application host)
        {
            bool trialShown = false;
            Dialogs.AnswerNext<LicenseTrialPeriodForm>(form => { trialShown = true; form.DialogResult = DialogResult.OK; });
            AddInApplication application = AddInApplication.Create(host, UserCellValues.Application);
            Assert.True(trialShown);
            return application;
        }

        private sealed class RibbonUI : IRibbonUI
        {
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
