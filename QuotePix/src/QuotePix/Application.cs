/*
 * Acts as the add-in's single application object: construction builds the UI, hooks Visio events
 * and checks the license, and that license check creates the engine. Marker events queued in Visio
 * and command bar button clicks both reach PerformAction, which maps an action string to a
 * handler. Most handlers forward to the engine's per-document object for the active document.
 * Up/down state for the two BOM toggle buttons goes to listeners through events. The license key
 * is stored encrypted in the current user's registry and validated by a license object; setting
 * the state updates or creates the engine and notifies listeners.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// Shared Excel and Visio functionality.
using Jalteren.VisiHelpers;

// Misc Jalteren libraries.
using Jalteren.Licensing;
using Jalteren.VisiHelpers.Web;
using Jalteren.VisiHelpers.MSVisio;

// Microsoft Office interop libraries.
using Visio = Microsoft.Office.Interop.Visio;
using Office = Microsoft.Office.Core;
using CommandBars = Jalteren.VisiHelpers.MSVisio.CommandBars;

namespace Jalteren.QuotePix
{
    internal sealed partial class Application : IApplication, IAddonWindowProps, IDisposable
    {
        #region Singleton
        /// <summary>
        /// Holds the most recently constructed instance; it is set in the constructor and cleared
        /// in Dispose, so GetInstance returns null before Create runs and after disposal.
        /// </summary>
        private static Application m_singletonObject;
        internal static Application GetInstance { get { return m_singletonObject; } }
        /// <summary>
        /// The order matters: the singleton and the Visio application are stored first because the
        /// license check at the end assigns LicenseState, whose setter creates the engine and
        /// queues a marker event through m_visioApplication.
        /// </summary>
        private Application(Visio.Application visioApplication, string applicationID)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::Constructor");
            m_singletonObject = this;

            m_visioApplication = visioApplication;
            m_applicationID = applicationID;

            m_uiBuilder = new UIBuilder(m_visioApplication);
            m_uiBuilder.BuildUI();

            VisioEvents_Connect();

            // Passing false lets the trial or expired dialog appear while the add-in loads; this
            // call is also what first creates the engine, through the LicenseState setter.
            GetLicensedState(false);
        }
        #endregion

        #region IDisposable implementation
        /// <summary>
        /// Managed cleanup runs only when disposing is true; when called from the finalizer, only
        /// the disposed flag is set. Event handlers are disconnected before the UI builder and
        /// engine are released, so no further Visio event reaches handlers that use them.
        /// </summary>
        private void Dispose(bool disposing)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::Dispose");

            if (!disposed)
            {
                if (disposing)
                {
                    VisioEvents_Disconnect();

                    if (m_uiBuilder != null)
                    {
                        m_uiBuilder.Dispose();
                        m_uiBuilder = null;
                    }
                    if (m_engine != null)
                    {
                        m_engine.Dispose();
                        m_engine = null;
                    }
                    m_license = null;

                    m_visioApplication = null;

                    // After this, GetInstance returns null, so code that reaches the instance
                    // through GetInstance must not run after disposal.
                    m_singletonObject = null;
                }
            }
            disposed = true;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Passes false, so the finalizer leaves the COM references and event connections alone and
        /// only marks the object disposed.
        /// </summary>
        ~Application()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::Destructor");
            Dispose(false);
        }
        #endregion

        #region Create static method
        /// <summary>
        /// This is the only way to build an instance because the constructor is private; each call
        /// replaces the singleton held in m_singletonObject.
        /// </summary>
        public static Application Create(Visio.Application visioApplication, string applicationID)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::Create");
            return new Application(visioApplication, applicationID);
        }
        #endregion

        #region Properties
        public string ApplicationID { get { return m_applicationID; } }
        public Visio.Application VisioApplication { get { return m_visioApplication; } }
        /// <summary>
        /// These IAddonWindowProps values describe an anchored add-on window that starts floating,
        /// with no merge ID or merge class.
        /// </summary>
        public Visio.VisWinTypes AddonWindowType { get { return Visio.VisWinTypes.visAnchorBarAddon; } }
        public Visio.VisWindowStates AddonWindowState { get { return Visio.VisWindowStates.visWSFloating; } }
        public Guid AddonWindowMergeID { get { return Guid.Empty; } }
        public string AddonWindowMergeClass { get { return string.Empty; } }
        public int AddonWindowMergePosition { get { return 1; } }
        #endregion

        #region Application specific properties
        internal String ApplicationName { get { return Properties.Resources.info_ApplicationName; } }
        internal Engine Engine { get { return m_engine; } }
        #endregion

        #region Visio Events
        /// <summary>
        /// Visio raises MarkerEvent for every QueueMarkerEvent call, including those from other
        /// add-ins. The context string is parsed into document, page, shape, application ID, action
        /// and parameters, and only events whose application ID matches ours are dispatched. An
        /// empty context string, such as the one queued by the LicenseState setter, is skipped. Any
        /// exception goes to HandleError instead of propagating into Visio.
        /// </summary>
        private void VisioApplication_MarkerEvent(Visio.Application visioApplication, Int32 SequenceNum, String ContextString)
        {
            try
            {
                if (visioApplication == null) { throw new ArgumentNullException("visioApplication"); }

                // visEvtIdMostRecent fetches the context string of the event currently being
                // handled, which is the text passed to QueueMarkerEvent.
                string eventInfo = visioApplication.get_EventInfo((int)Visio.VisEventCodes.visEvtIdMostRecent);

                if (eventInfo != null && eventInfo.Length > 0)
                {
                    Visio.Document visioDocument = null;
                    Visio.Page visioPage = null;
                    Visio.Shape visioShape = null;
                    string applicationID = null;
                    string action = null;
                    string[] parameters = null;

                    VisioEvent.GetVisioObjectsFromAddonString(eventInfo, visioApplication, out visioDocument, out visioPage, out visioShape, out applicationID, out action, out parameters);

                    // For example, a marker whose application ID matches ours and whose action is
                    // QP_GenerateReport reaches PerformAction, which calls GenerateBOM on the
                    // active document's object.
                    if (applicationID == ApplicationID)
                    {
                        this.PerformAction(action, visioShape);
                    }
                }
            }
            catch (Exception ex) { ExceptionFunctions.HandleError("QuotePix", "QuotePix", ex); }
        }
        /// <summary>
        /// Reacts only to cells in the User section, and only while Visio is undoing or redoing.
        /// This way a value restored by Undo is reflected in the toolbar and validated again. Row
        /// names must match exactly; any other row falls to the empty default case.
        /// </summary>
        private void VisioApplication_CellChanged(Visio.Cell visioCell)
        {
            if (visioCell.Section == (int)Visio.VisSectionIndices.visSectionUser)
            {
                if (visioCell.Application.IsUndoingOrRedoing)
                {
                    switch (visioCell.ContainingRow.Name)
                    {
                        // Either display row refreshes both buttons, because one undo step can
                        // restore both settings.
                        case "qp_DisplayStatusWindow":
                        case "qp_DisplaySmartTags":
                            {
                                this.RefreshBOMSmartTagsButtonState(visioCell.Document);
                                this.RefreshBOMStatusWindowButtonState(visioCell.Document);
                            }
                            break;

                        // Reading the property and assigning the same value back runs the setter
                        // on the value the undo restored.
                        case "qp_BOMPagesToIgnore":
                            {
                                // This will validate the page names in the list.
                                m_engine.Documents(visioCell.Document).BOMPagesToIgnore = m_engine.Documents(visioCell.Document).BOMPagesToIgnore;
                            }
                            break;

                        // Both label rows are validated through the same BOMItemPropertyLabels
                        // property.
                        case "qp_BOMItemPropertyLabels":
                        case "qp_BOMQtyMultiplerLabels":
                            {
                                // This will validate the strings in the list.
                                m_engine.Documents(visioCell.Document).BOMItemPropertyLabels = m_engine.Documents(visioCell.Document).BOMItemPropertyLabels;
                            }
                            break;

                        default:
                            {
                            }
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// EnterScope fires as a Visio command starts. Its scope ID is compared with the Duplicate
        /// Page command ID so that the warning appears before the page is copied. It acts only when
        /// the active document is recognised as ours, using the engine singleton's application ID.
        /// </summary>
        private void VisioApplication_EnterScope(Microsoft.Office.Interop.Visio.Application thisApplication, int scopeID, string description)
        {
            if (thisApplication != null && thisApplication.ActiveDocument != null && VisioDocument.IsOurs(thisApplication.ActiveDocument, Jalteren.QuotePix.Engine.GetInstance.ApplicationID))
            {
                if (scopeID == DuplicatePageCommandID)
                    this.OnDuplicatePage(m_visioApplication.ActiveDocument);
            }
        }
        #endregion

        #region Visio event helper methods
        /// <summary>
        /// Only warns: nothing here cancels the Duplicate Page command, so it still runs after the
        /// message is dismissed. Errors are reported through HandleError.
        /// </summary>
        private void OnDuplicatePage(Visio.Document visioDocument)
        {
            try
            {
                if (VisioDocument.IsOurs(visioDocument, Jalteren.QuotePix.Engine.GetInstance.ApplicationID))
                {
                    List<Visio.Shape> cables = CableUtilities.GetAllCableShapesOnPage(visioDocument.Application.ActivePage, true, true);
                    if (cables.Count > 0)
                    {
                        System.Windows.Forms.MessageBox.Show("QuotePix users should not use the Duplicate Page function when cable shapes are on the page! Use the Copy Shapes to Page function instead.", "QuotePix", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            }
            catch (Exception ex) { ExceptionFunctions.HandleError("QuotePix", "QuotePix", ex); }
        }
        #endregion

        #region Marker event helper method
        /// <summary>
        /// Central dispatcher shared by marker events and command bar clicks. Unknown action
        /// strings fall to the empty default case. Most document actions look up the engine's
        /// object for the active document and do nothing when that lookup returns null. visioShape
        /// is only supplied by marker events; button clicks pass null.
        /// </summary>
        private void PerformAction(string action, Visio.Shape visioShape)
        {
            switch (action)
            {
                case "QP_NewDoc":
                    {
                        this.OnMarkerActionNewDocument();
                    }
                    break;

                case "QP_ConfigDoc":
                    {
                        // These cases reach the Visio application through GetInstance, which is
                        // this same object while the singleton is live.
                        this.OnMarkerActionConfigureDocument(GetInstance.VisioApplication.ActiveDocument);
                    }
                    break;

                case "QP_ConfigDocFromTemplate":
                    {
                        this.OnMarkerActionConfigureDocumentFromTemplate(GetInstance.VisioApplication.ActiveDocument);
                    }
                    break;

                case "QP_ShowAbout":
                    {
                        this.OnMarkerActionShowAbout();
                    }
                    break;
                case "QP_ShowOptions":
                    {
                        this.OnMarkerActionShowOptions();
                    }
                    break;
                case "QP_Support":
                    {
                        this.OnMarkerActionSupport();
                    }
                    break;
                case "QP_EnterKey":
                    {
                        this.LicenseEntry();
                    }
                    break;

                case "QP_ToggleBOMStatusWindow":
                    {
                        this.OnMarkerActionToggleBOMStatusWindow(GetInstance.VisioApplication.ActiveDocument);
                    }
                    break;

                case "QP_ToggleSmartTags":
                    {
                        this.OnMarkerActionToggleSmartTags(GetInstance.VisioApplication.ActiveDocument);
                    }
                    break;

                case "QP_ShowHelp":
                    {
                        this.OnMarkerActionShowHelp();
                    }
                    break;

                case "QP_ResetIgnoreEventsFlag":
                    {
                        // Unlike the cases that follow, this one calls the document object without
                        // checking it for null.
                        m_engine.Documents(m_engine.VisioApplication.ActiveDocument).OnMarkerActionResetIgnoreEventsFlag();
                    }
                    break;

                case "QP_ShowProjectProperties":
                    {
                        Document document = m_engine.Documents(m_visioApplication.ActiveDocument);
                        if (document != null) { document.ShowProjectProperties(true); }
                    }
                    break;

                case "QP_GenerateReport":
                    {
                        Document document = m_engine.Documents(m_visioApplication.ActiveDocument);
                        if (document != null) { document.GenerateBOM(true); }
                    }
                    break;

                case "QP_ShowReportOptions":
                    {
                        Document document = m_engine.Documents(m_visioApplication.ActiveDocument);
                        if (document != null) { document.ShowReportOptions(); }
                    }
                    break;

                case "QP_ShowIncludePages":
                    {
                        Document document = m_engine.Documents(m_visioApplication.ActiveDocument);
                        if (document != null) { document.ShowIncludePages(); }
                    }
                    break;

                case "QP_ShowLinkDataOptions":
                    {
                        Document document = m_engine.Documents(m_visioApplication.ActiveDocument);
                        if (document != null) { document.ShowLinkDataOptions(); }
                    }
                    break;

                case "QP_ConvertShape":
                    {
                        Document document = m_engine.Documents(m_visioApplication.ActiveDocument);
                        // Passes the active window's selection; which of the selected shapes get
                        // converted is decided by the document object.
                        if (document != null) { document.ConvertShapesToBOMItems(m_visioApplication.ActiveWindow.Selection); }
                    }
                    break;

                case "QP_CreateTOC":
                    {
                        Document document = m_engine.Documents(m_visioApplication.ActiveDocument);
                        if (document != null) { document.OnCreateTOC(m_visioApplication); }
                    }
                    break;

                case "QP_CableGroupEdit":
                    {
                        Document document = m_engine.Documents(m_visioApplication.ActiveDocument);
                        if (document != null) { document.OnCableGroupEdit(); }
                    }
                    break;

                case "QP_CopyCableToPage":
                    {
                        Document document = m_engine.Documents(m_visioApplication.ActiveDocument);
                        if (document != null) { document.OnCopyCableToPage(); }
                    }
                    break;

                case "QP_MoveCableToPage":
                    {
                        Document document = m_engine.Documents(m_visioApplication.ActiveDocument);
                        if (document != null) { document.OnMoveCableToPage(); }
                    }
                    break;

                case "QP_UpdateUI":
                    {
                        this.OnMarkerActionUpdateUI();
                    }
                    break;

                // This action has no QP_ prefix and is the only one that uses visioShape, the
                // shape named in the marker event's context.
                case "Jump":
                    {
                        // See if we can jump to the other end of the cable.
                        CableUtilities.OnJumpToMate(visioShape);
                    }
                    break;

                default:
                    {
                    }
                    break;
            }
        }
        /// <summary>
        /// Used by QP_UpdateUI to bring the toggle buttons back in line with the document shown in
        /// the active window.
        /// </summary>
        private void OnMarkerActionUpdateUI()
        {
            this.RefreshUI(m_visioApplication.ActiveWindow);
        }
        #endregion

        #region Marker event implementation
        /// <summary>
        /// Like most handlers below, this returns early when the license state is expired. Only
        /// that state is compared; trial and locked states pass through.
        /// </summary>
        private void OnMarkerActionNewDocument()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::OnMarkerActionNewDocument");
            if (this.LicenseState == LicenseStateExpired) { return; }

            m_engine.ShowNewDocumentDialog();
        }
        private void OnMarkerActionConfigureDocument(Visio.Document visioDocument)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::OnMarkerActionConfigureDocument");
            if (this.LicenseState == LicenseStateExpired) { return; }

            m_engine.ConfigureDocument(visioDocument);
        }
        private void OnMarkerActionConfigureDocumentFromTemplate(Visio.Document visioDocument)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::OnMarkerActionConfigureDocumentFromTemplate");
            if (this.LicenseState == LicenseStateExpired) { return; }

            m_engine.ConfigureDocumentFromTemplate(visioDocument);
        }
        private void OnMarkerActionShowAbout()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::OnMarkerActionShowAbout");
            using (AboutForm frm = new AboutForm())
            {
                // The wrapper is passed as the dialog owner, so the About box is modal over the
                // Visio window. This handler has no license check, so it works in every state.
                frm.ShowDialog(new VisioWindowWrapper(m_visioApplication));
            }
        }
        private void OnMarkerActionSupport()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::OnMarkerActionSupport");
            if (this.LicenseState == LicenseStateExpired) { return; }

            Browser.NavigateToURL(@"www.vendor.example/quotepixsupport");
        }
        private void OnMarkerActionShowHelp()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::OnMarkerActionShowHelp");
            if (this.LicenseState == LicenseStateExpired) { return; }

            // Opens the help file by relative name, with no parent control.
            System.Windows.Forms.Help.ShowHelp(null, @"quotepix.chm");
        }
        private void OnMarkerActionShowOptions()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::OnMarkerActionShowOptions");
            if (this.LicenseState == LicenseStateExpired) { return; }

            using (OptionsForm form = new OptionsForm())
            {
                form.ShowDialog(new VisioWindowWrapper(m_visioApplication));
            }
        }
        /// <summary>
        /// The toggle and the button refresh sit inside one undo scope, so a single Undo reverts
        /// them together. That undo passes through VisioApplication_CellChanged, which refreshes
        /// both buttons when the changed User row is one of the display rows.
        /// </summary>
        private void OnMarkerActionToggleBOMStatusWindow(Visio.Document visioDocument)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::OnMarkerActionToggleBOMStatusWindow");
            if (this.LicenseState == LicenseStateExpired) { return; }

            int undoScopeID = m_engine.VisioApplication.BeginUndoScope(Properties.Resources.undo_ToggleBOMStatusWindow);
            m_engine.Documents(visioDocument).ToggleBOMStatusWindow();
            this.RefreshBOMStatusWindowButtonState(visioDocument);
            // Passing true to EndUndoScope commits the changes made inside the scope.
            m_engine.VisioApplication.EndUndoScope(undoScopeID, true);
        }
        /// <summary>
        /// The button becomes down when the document's status window setting is on and up
        /// otherwise. The status window itself is refreshed even when no listener is subscribed.
        /// </summary>
        internal void RefreshBOMStatusWindowButtonState(Visio.Document visioDocument)
        {
            // Notify CommandBars that they need to refresh their button state.
            if (Application_BOMStatusWindowButtonStateChanged != null)
            {
                Office.MsoButtonState buttonState = Office.MsoButtonState.msoButtonUp;
                if (m_engine.Documents(visioDocument).BOMDisplayStatusWindow)
                {
                    buttonState = Office.MsoButtonState.msoButtonDown;
                }
                // The first argument identifies the button that the new state belongs to.
                Application_BOMStatusWindowButtonStateChanged("quotepix:QP_ToggleBOMStatusWindow", buttonState);
            }

            // Refresh the status window to display the correct amount of data.
            m_engine.Documents(visioDocument).RefreshBOMStatusWindowState();
        }
        private void OnMarkerActionToggleSmartTags(Visio.Document visioDocument)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::OnMarkerActionToggleSmartTags");
            if (this.LicenseState == LicenseStateExpired) { return; }

            int undoScopeID = m_engine.VisioApplication.BeginUndoScope(Properties.Resources.undo_ToggleBOMSmartTags);
            m_engine.Documents(visioDocument).ToggleSmartTags();
            this.RefreshBOMSmartTagsButtonState(visioDocument);
            m_engine.VisioApplication.EndUndoScope(undoScopeID, true);
        }
        /// <summary>
        /// Same pattern as RefreshBOMStatusWindowButtonState, but with nothing to refresh beyond
        /// the button state.
        /// </summary>
        internal void RefreshBOMSmartTagsButtonState(Visio.Document visioDocument)
        {
            // Notify CommandBars that they need to refresh their button state.
            if (Application_BOMDisplaySmartTagsButtonStateChanged != null)
            {
                Office.MsoButtonState buttonState = Office.MsoButtonState.msoButtonUp;
                if (m_engine.Documents(visioDocument).BOMDisplaySmartTags)
                {
                    buttonState = Office.MsoButtonState.msoButtonDown;
                }
                Application_BOMDisplaySmartTagsButtonStateChanged("quotepix:QP_ToggleSmartTags", buttonState);
            }
        }
        #endregion

        #region Menu event helper methods
        /// <summary>
        /// Parses the button's Parameter as slash-separated key=value tokens. For example,
        /// "/app=quotepix/action=QP_ShowAbout" becomes "app=quotepix/action=QP_ShowAbout", then
        /// splits into two tokens that are prefixed back to "/app=quotepix" and
        /// "/action=QP_ShowAbout". That yields app "quotepix" and action "QP_ShowAbout". The app
        /// value is only traced, and CancelDefault is left unchanged.
        /// </summary>
        internal void CommandBarButton_Click(Office.CommandBarButton button, ref System.Boolean CancelDefault)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::CommandBarButton_Click");

            string parameterString = button.Parameter;
            string applicationString = string.Empty;
            string actionString = string.Empty;

            // File names start with '/', so let's get rid of the initial 'slash' so we don't get a null string answer.
            if (parameterString.StartsWith(@"/")) { parameterString = parameterString.Substring(1); }
            string[] parameters = parameterString.Split('/');
            // Each token is trimmed and given back a leading slash, so " action=X " becomes
            // "/action=X" and the prefix tests below match exact key names.
            for (int i = 0; i < parameters.Length; i++) { parameters.SetValue(@"/" + (parameters.GetValue(i).ToString().Trim()), i); }
            foreach (string parameter in parameters)
            {
                if (parameter.StartsWith(@"/app=")) { applicationString = parameter.Replace(@"/app=", string.Empty); }
                if (parameter.StartsWith(@"/action=")) { actionString = parameter.Replace(@"/action=", string.Empty); }
            }

            System.Diagnostics.Trace.WriteLine("App=" + applicationString);
            System.Diagnostics.Trace.WriteLine("Action=" + actionString);

            // Let's handle the button action.
            this.PerformAction(actionString, null);
        }
        #endregion

        #region Events
        /// <summary>
        /// Listeners receive a button tag and an Office button state. The license event receives
        /// true unless the state is expired.
        /// </summary>
        internal event CommandBars.ECommandBars_StateChanged_EventHandler Application_BOMStatusWindowButtonStateChanged;
        internal event CommandBars.ECommandBars_StateChanged_EventHandler Application_BOMDisplaySmartTagsButtonStateChanged;
        internal event CommandBars.ECommandBars_LicensedChanged_EventHandler Application_LicenseStateChanged;
        #endregion

        #region License Methods
        /// <summary>
        /// Subscribed to the engine's BeforeGenerateBOM, so every report generation validates the
        /// license again and, in trial, expired or locked state, shows the license dialog.
        /// </summary>
        internal void LicenseNag()
        {
            this.GetLicensedState(false);
        }
        /// <summary>
        /// Validates the stored key, or a fixed placeholder when no key is stored, and assigns the
        /// result to LicenseState. That assignment also updates or creates the engine, notifies
        /// listeners and queues a marker event. When silent is true, the dialogs are skipped.
        /// </summary>
        internal void GetLicensedState(bool silent)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::GetLicensedState");

            const string expiredKey = "<EXPIRED_TRIAL_LICENSE_KEY>";
            string user2007KeyString = string.Empty;
            if (LicenseKey != null && LicenseKey.Length > 0)
            {
                user2007KeyString = LicenseKey;
            }
            else
            {
                user2007KeyString = expiredKey;
            }

            // The license object is created once and reused by later checks, by LicenseValidate
            // and by LicenseTimeRemaining.
            if (m_license == null) { m_license = new QLMLicense(4, "QuotePix 1.0", 1, 0, "visiQuotePix1.0", "{00000000-0000-0000-0000-000000000000}", "<QLM_ENCRYPTION_KEY>"); }

            // Verify the key's validity.
            LicenseState = m_license.ValidateLicense(user2007KeyString);

            if (!silent)
            {
                // Show license dialog.
                switch (LicenseState)
                {
                    case LicenseStateTrial:
                        {
                            // The trial message is formatted with the license object's remaining
                            // time.
                            using (LicenseTrialPeriodForm frm = new LicenseTrialPeriodForm(Properties.Resources.info_ApplicationName, Properties.Resources.info_ApplicationName, string.Format(Properties.Resources.message_TrialRemaining, m_license.TimeRemaining)))
                            {
                                frm.Buy_Selected += new ELicenseTrialPeriodForm_BuySelected_EventHandler(this.BuyClick);
                                frm.Register_Selected += new ELicenseTrialPeriodForm_RegisterSelected_EventHandler(this.RegisterClick);
                                frm.ShowDialog(new VisioWindowWrapper(m_visioApplication));
                            }
                        }
                        break;

                    // Expired and locked share one dialog. Buy goes to BuyClick, which opens the
                    // product web page, and Register goes to RegisterClick, which opens key entry.
                    case LicenseStateExpired:
                    case LicenseStateLocked:
                        {
                            using (LicenseTrialPeriodForm frm = new LicenseTrialPeriodForm(Properties.Resources.info_ApplicationName, Properties.Resources.info_ApplicationName, Properties.Resources.message_TrialExpired))
                            {
                                frm.Buy_Selected += new ELicenseTrialPeriodForm_BuySelected_EventHandler(this.BuyClick);
                                frm.Register_Selected += new ELicenseTrialPeriodForm_RegisterSelected_EventHandler(this.RegisterClick);
                                frm.ShowDialog(new VisioWindowWrapper(m_visioApplication));
                            }
                        }
                        break;

                    default:
                        {
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// Shows the key entry form modally over Visio; it stays available in every license state.
        /// </summary>
        internal void LicenseEntry()
        {
            using (LicenseValidateForm frm = new LicenseValidateForm(ApplicationName))
            {
                frm.ShowDialog(new VisioWindowWrapper(m_visioApplication));
            }
        }
        /// <summary>
        /// Assigns the field directly rather than through the property, so this call does not touch
        /// the engine, the listeners or the marker queue.
        /// </summary>
        internal void LicenseValidate(string licenseKey)
        {
            this.m_licenseState = m_license.ValidateLicense(licenseKey);
        }
        /// <summary>
        /// The getter returns an empty string when the per-user subkey or its "key" value is
        /// absent; otherwise it decrypts the stored text. The setter creates the subkey when it is
        /// missing and then writes the encrypted value.
        /// </summary>
        internal string LicenseKey
        {
            get
            {
                System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::get_LicenseKey");
                string keyString = string.Empty;
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jalteren\QuotePix2007");
                if (key != null)
                {
                    System.Collections.Generic.List<string> valueSets = new System.Collections.Generic.List<string>(key.GetValueNames());
                    // Checks the value names first, so GetValue is only called for a value that
                    // exists.
                    if (valueSets.Contains("key"))
                    {
                        string myValueSet = key.GetValue("key").ToString();
                        keyString = DecryptString(myValueSet);
                    }
                }

                return keyString;
            }
            set
            {
                System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::set_LicenseKey");
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Jalteren\QuotePix2007");
                if (key == null)
                {
                    key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Jalteren\QuotePix2007");
                }

                if (key != null)
                {
                    string myValueSet = EncryptString(value);
                    // Writes through the static SetValue with the full hive path, storing the
                    // Base64 text as a string value named "key".
                    Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Jalteren\QuotePix2007", "key", myValueSet);
                }
            }
        }
        /// <summary>
        /// The setter runs its side effects in a fixed order: store the value, then push it to the
        /// engine, or create the engine on the first assignment and subscribe LicenseNag to
        /// BeforeGenerateBOM. Next it tells listeners whether the state is non-expired, and finally
        /// it queues an empty marker event.
        /// </summary>
        internal string LicenseState
        {
            get { return m_licenseState; }
            set
            {
                m_licenseState = value;
                if (m_engine != null)
                {
                    m_engine.LicenseState = m_licenseState;
                }
                else
                {
                    // Only the first assignment reaches this branch, so the engine is created once
                    // per instance.
                    m_engine = Engine.Create(this, this, m_licenseState, true);
                    m_engine.BeforeGenerateBOM += new Engine.EEngine_BeforeGenerateBOM(this.LicenseNag);
                }

                if (Application_LicenseStateChanged != null) { Application_LicenseStateChanged(m_licenseState != LicenseStateExpired); }

                m_visioApplication.QueueMarkerEvent(string.Empty);
            }
        }
        /// <summary>
        /// Throws InvalidOperationException if read before the first GetLicensedState call has
        /// created the license object.
        /// </summary>
        internal string LicenseTimeRemaining
        {
            get
            {
                if (m_license != null)
                {
                    return m_license.TimeRemaining.ToString();
                }
                else
                {
                    throw new InvalidOperationException(@"The license object has not yet been initialized.");
                }
            }
        }
        /// <summary>
        /// Opens the product's web page in the browser; this handler is wired to the Buy button of
        /// the license dialog.
        /// </summary>
        internal void BuyClick()
        {
            string target = "http://www.vendor.example/quotepix";
            Browser.NavigateToURL(target);
        }
        internal void RegisterClick()
        {
            this.LicenseEntry();
        }
        #endregion

        #region Implementation
        // License state identifiers.
        private const string LicenseStateTrial = "{3EBE6B7A-148A-4d49-AFF3-D3D2AE4384F4}";
        /// <summary>
        /// The state strings returned by ValidateLicense are compared by plain string equality.
        /// Expired is the only state that blocks marker actions and that makes the license-changed
        /// event report false.
        /// </summary>
        private const string LicenseStateExpired = "{A76880B5-2D73-47ff-BC2A-C7829DDA04B9}";
        private const string LicenseStateLocked = "{E205A4AD-748C-4e47-9B17-D9709D60E5E3}";

        // Visio command ID of the Duplicate Page command.
        private const int DuplicatePageCommandID = 2383;

        // Singleton fields.
        private Visio.Application m_visioApplication;
        /// <summary>
        /// Compared against the application ID parsed from each marker event, to decide whether the
        /// event belongs to this add-in.
        /// </summary>
        private string m_applicationID;

        // Fields to hold application logic obects.
        private Engine m_engine;
        private UIBuilder m_uiBuilder;

        private QLMLicense m_license;
        /// <summary>
        /// Holds the string returned by ValidateLicense; it is null until the first validation.
        /// </summary>
        private string m_licenseState;

        private bool disposed;

        /// <summary>
        /// When the engine, the window or its document object is missing, both buttons are shown
        /// up. A UI update is then forced through the UI builder, and errors go to HandleError.
        /// </summary>
        private void RefreshUI(Visio.Window visioWindow)
        {
            try
            {
                Jalteren.QuotePix.Document document = null;
                if (m_engine != null && visioWindow != null) { document = m_engine.Documents(visioWindow.Document); }

                if (Application_BOMStatusWindowButtonStateChanged != null)
                {
                    Office.MsoButtonState buttonState = Office.MsoButtonState.msoButtonUp;
                    if (document != null && document.BOMDisplayStatusWindow)
                    {
                        buttonState = Office.MsoButtonState.msoButtonDown;
                    }
                    Application_BOMStatusWindowButtonStateChanged("quotepix:QP_ToggleBOMStatusWindow", buttonState);
                }

                if (Application_BOMDisplaySmartTagsButtonStateChanged != null)
                {
                    Office.MsoButtonState buttonState = Office.MsoButtonState.msoButtonUp;
                    if (document != null && document.BOMDisplaySmartTags)
                    {
                        buttonState = Office.MsoButtonState.msoButtonDown;
                    }
                    Application_BOMDisplaySmartTagsButtonStateChanged("quotepix:QP_ToggleSmartTags", buttonState);
                }

                m_uiBuilder.ForceUIUpdate();
            }
            catch (Exception ex) { ExceptionFunctions.HandleError("QuotePix", "QuotePix", ex); }
        }

        /// <summary>
        /// Writes the text as UTF-8 through a DES CryptoStream, using the framework's default CBC
        /// mode with PKCS7 padding, and returns it as Base64. The key and IV arrays must be
        /// identical to those in DecryptString, or stored keys cannot be read back.
        /// </summary>
        private static string EncryptString(string stringToEncrypt)
        {
            string encryptedString = string.Empty;
            byte[] byteKey = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
            byte[] byteInitVector = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
            System.Security.Cryptography.DESCryptoServiceProvider encrypter = new System.Security.Cryptography.DESCryptoServiceProvider();
            using (System.IO.MemoryStream outMemStream = new System.IO.MemoryStream())
            {
                using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(outMemStream, encrypter.CreateEncryptor(byteKey, byteInitVector), System.Security.Cryptography.CryptoStreamMode.Write))
                {
                    using (System.IO.StreamWriter writer = new System.IO.StreamWriter(cryptoStream))
                    {
                        writer.Write(stringToEncrypt);
                        writer.Flush();
                        // FlushFinalBlock writes the padded last block; without it, the buffer
                        // read below would lack the final bytes.
                        cryptoStream.FlushFinalBlock();
                        outMemStream.Flush();

                        // GetBuffer returns the whole underlying array, which can be larger than
                        // the data, so Length limits the encoding to the bytes written. For
                        // example, a 10-character key gives 10 bytes, padded to 16, which become
                        // 24 Base64 characters.
                        encryptedString = Convert.ToBase64String(outMemStream.GetBuffer(), 0, (int)outMemStream.Length);
                    }
                }
            }

            return encryptedString;
        }
        /// <summary>
        /// Reverses EncryptString: the input is Base64-decoded, DES-decrypted with the same key and
        /// IV, and read as text. A failure while reading returns an empty string, which makes
        /// GetLicensedState fall back to the placeholder key.
        /// </summary>
        private static string DecryptString(string encryptedString)
        {
            string decryptedString = string.Empty;
            byte[] byteKey = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };
            byte[] byteInitVector = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08 };

            System.Security.Cryptography.DESCryptoServiceProvider encrypter = new System.Security.Cryptography.DESCryptoServiceProvider();
            // This decode sits outside the try, so text that is not valid Base64 throws
            // FormatException out to the LicenseKey getter and its callers.
            byte[] inputStreamData = Convert.FromBase64String(encryptedString);
            using (System.IO.MemoryStream inMemStream = new System.IO.MemoryStream(inputStreamData))
            {
                using (System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(inMemStream, encrypter.CreateDecryptor(byteKey, byteInitVector), System.Security.Cryptography.CryptoStreamMode.Read))
                {
                    using (System.IO.StreamReader reader = new System.IO.StreamReader(cryptoStream))
                    {
                        try
                        {
                            decryptedString = reader.ReadToEnd();
                        }
                        catch (Exception) { }
                    }
                }
            }

            return decryptedString;
        }
        #endregion
    }
}
