using System;
using Jalteren.Licensing;
using Jalteren.QuotePix;
using Jalteren.VisiHelpers.MSVisio;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.Tests
{
    /// <summary>
    /// Test helper: the add-in application as Engine sees it, over a stand-in host, for an engine made in the trial state.
    /// </summary>
    internal sealed class TestApplication : IApplication, IAddonWindowProps
    {
        internal TestApplication(Visio.Application visioApplication) { VisioApplication = visioApplication; }

        public string ApplicationID { get { return UserCellValues.Application; } }
        public Visio.Application VisioApplication { get; private set; }
        public Visio.VisWinTypes AddonWindowType { get { return Visio.VisWinTypes.visAnchorBarAddon; } }
        public Visio.VisWindowStates AddonWindowState { get { return Visio.VisWindowStates.visWSFloating; } }
        public Guid AddonWindowMergeID { get { return Guid.Empty; } }
        public string AddonWindowMergeClass { get { return string.Empty; } }
        public int AddonWindowMergePosition { get { return 1; } }

        /// <summary>An engine over the host in the given licence state (the active trial unless said otherwise).</summary>
        internal static Engine CreateEngine(Visio.Application visioApplication, string licenseState = QLMSupport.LicenseGuid_TrialActive)
        {
            TestApplication application = new TestApplication(visioApplication);
            return Engine.Create(application, application, licenseState, true);
        }
    }
}
