using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Jalteren.Licensing;
using Jalteren.QuotePix;
using Jalteren.VisiHelpers.ErrorReporting;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.Tests
{
    /// <summary>
    /// Test helper: the add-in loaded into a stand-in host as the host loads it (ThisAddIn, whose Startup makes
    /// Application); the expired-trial dialog that the start shows is answered. Disposing unloads it and drops the dialog
    /// answers that the test left pending.
    /// </summary>
    internal sealed class AddIn : IDisposable
    {
        private readonly ThisAddIn m_thisAddIn = new ThisAddIn(new Microsoft.Office.Tools.Factory());
        private readonly List<string> m_errorReports = new List<string>();

        internal AddIn(Visio.Application host)
        {
            Host = host;
            // The host loads the add-in once in its own AppDomain; here each test loads it again, so Globals starts empty.
            foreach (string field in new[] { "_ThisAddIn", "_factory" })
            {
                typeof(Globals).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            Dialogs.AnswerNext<LicenseTrialPeriodForm>(form => form.DialogResult = DialogResult.OK);
            System.Windows.Forms.Application.Idle += CloseErrorReports;
            m_thisAddIn.Load(host);
            Application = QuotePix.Application.GetInstance;
        }

        internal Visio.Application Host { get; private set; }
        internal QuotePix.Application Application { get; private set; }
        internal Engine Engine { get { return Application.Engine; } }
        internal Microsoft.Office.Core.IRibbonExtensibility Ribbon { get { return m_thisAddIn.GetRibbonExtensibility(); } }

        /// <summary>
        /// The test's own call that begins behind the licence check: the engine that Application made is put in the
        /// trial state; withoutReminder also unhooks the licence reminder that Application shows before each report.
        /// </summary>
        internal AddIn InTrial(bool withoutReminder = false)
        {
            Engine.LicenseState = QLMSupport.LicenseGuid_TrialActive;
            if (withoutReminder) { Engine.BeforeGenerateBOM -= Application.LicenseNag; }
            return this;
        }

        /// <summary>An action as the program routes it: a marker queued and raised when the host is idle.</summary>
        internal void Perform(string action)
        {
            Host.QueueMarkerEvent("/app=" + UserCellValues.Application + " /action=" + action);
            Host.DoIdle();
        }

        /// <summary>An error report closes at once and fails the test when it ends, instead of waiting for a user.</summary>
        private void CloseErrorReports(object sender, EventArgs e)
        {
            foreach (ErrorReportingForm form in System.Windows.Forms.Application.OpenForms.OfType<ErrorReportingForm>().ToList())
            {
                m_errorReports.Add(Dialogs.Find<TextBox>(form, box => true).Text);
                form.Close();
            }
        }

        public void Dispose()
        {
            System.Windows.Forms.Application.Idle -= CloseErrorReports;
            m_thisAddIn.Unload();
            Dialogs.DropPending();
            if (m_errorReports.Count > 0) { throw new InvalidOperationException("Error report: " + m_errorReports[0]); }
        }
    }
}
