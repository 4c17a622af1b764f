/*
 * Enables or disables Visio command bar buttons and menu pop-ups according to the license flag,
 * the active window's document or selection, and whether VisioDocument, VisioShape or VisioPage
 * IsOurs matches them against the application ID. Each wrapper keeps a control tag and an enable
 * mode. Its Visio event handlers only raise a dirty flag, and the idle handler turns that flag
 * into one UpdateState call against the active window. UpdateState computes a single enabled value
 * and writes it onto the matching controls only where it differs. SetCaption, SetEnabled and
 * SetState act on the controls at once, filtered by tag, while SetLicensed only stores a flag that
 * the next update reads.
 */
using System;
using System.Reflection;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Visio;
using Jalteren.VisiHelpers.MSVisio;
using Visio = Microsoft.Office.Interop.Visio;

using QlmLicenseLib;


namespace Jalteren.VisiHelpers.MSVisio.CommandBars
{
    using CommandBars = Microsoft.Office.Core.CommandBars;
    internal sealed partial class VisiCommandBarButton: IVisiCommandBar
    {
        /// <summary>
        /// Set by the first Dispose call on either path, so later calls skip the event
        /// disconnection.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Copied from the wrapped button at construction. Every control lookup in this class
        /// searches by this tag, and ToString returns it.
        /// </summary>
        private string                      m_tag;
        /// <summary>
        /// Starts false. Until SetLicensed(true) is called, UpdateState disables the controls in
        /// every mode that gets past its early returns.
        /// </summary>
        private bool                        m_licensed;
        /// <summary>
        /// Written by SetEnabled, including for the "ALL" id. UpdateState computes its own value
        /// without reading this field.
        /// </summary>
        private bool                        m_enabled = true;
        /// <summary>
        /// Enable mode fixed at construction. It decides which branch of UpdateState runs, and
        /// AlwaysActive or Custom skip the update entirely.
        /// </summary>
        private ButtonEnabled               m_enabledState = ButtonEnabled.AlwaysActive;
        /// <summary>
        /// The four IsOurs settings are set through the properties below and read only by
        /// UpdateState. The first pair compares the document or first selected shape against an
        /// expected answer, and the second pair does the same for that shape's page or document.
        /// </summary>
        private bool                        m_isOursStateCheck = false;
        private bool                        m_isOursStateCheckValue = true;
        /// <summary>
        /// None by default, so the parent test is skipped unless a caller sets it.
        /// </summary>
        private IsOursParent                m_isOursStateCheckParent = IsOursParent.None;
        private bool                        m_isOursStateParentCheckValue = true;
        /// <summary>
        /// Pushed onto every button control with this tag on each UpdateState that gets past the
        /// early returns. Changed through SetState.
        /// </summary>
        private MsoButtonState              m_state = MsoButtonState.msoButtonUp;
        private IApplication                m_application = null;
        private CommandBarButton            m_button = null;
        /// <summary>
        /// Dirty flag. It starts true so the first idle call refreshes the controls, and the event
        /// handlers below set it again whenever window, selection or blank marker events arrive.
        /// </summary>
        private bool                        m_update = true;

        /// <summary>
        /// Private, so no instance can exist without the application and tag that every other
        /// member depends on.
        /// </summary>
        private VisiCommandBarButton()
        {
        }

        /// <summary>
        /// Events are connected before the caller can set the IsOurs properties. An update that
        /// runs in between uses their default values.
        /// </summary>
        public VisiCommandBarButton(IApplication application, CommandBarButton button, ButtonEnabled enabledState)
        {
            m_tag = button.Tag;
            m_enabledState = enabledState;

            m_application = application;
            m_button = button;

            VisioEvents_Connect();
        }


        /// <summary>
        /// Event disconnection happens only on the explicit Dispose path. The finalizer passes
        /// false and only marks the object disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    VisioEvents_Disconnect();
                }
            }
            this.disposed = true;
        }
        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }


        ~VisiCommandBarButton()
        {
            this.Dispose(false);
        }


        /// <summary>
        /// Derives one enabled value for this tag and applies it, together with the stored button
        /// state, to every control carrying the tag. Unlicensed instances that get past the early
        /// returns always end with false.
        /// </summary>
        public void UpdateState(Visio.Window visioWindow)
        {
            // AlwaysActive and Custom return before anything is written, so those controls keep
            // whatever SetEnabled and SetState last put on them.
            if (m_enabledState == ButtonEnabled.AlwaysActive)
            {
                return;
            }

            if (m_enabledState == ButtonEnabled.Custom)
            {
                return;
            }

            // This marker carries text, so VisioApplication_MarkerEvent ignores it and it does not
            // schedule another update.
            m_application.VisioApplication.QueueMarkerEvent("UPDATESTATE WAS CALLED: " + m_tag);

            // Stays false unless a branch below sets it. A missing license, window or document
            // therefore ends with the controls disabled.
            bool enabled = false;

            if (m_licensed)
            {
                switch (m_enabledState)
                {
                    case ButtonEnabled.DocumentActive:
                    case ButtonEnabled.DocumentActiveLicensed:
                        // A window alone is not enough, because a document must be open in it.
                        // With the IsOurs check on, the document's answer must equal
                        // IsOursStateCheckValue, so an expected value of false enables the control
                        // only for documents that are not ours.
                        if(visioWindow != null && visioWindow.Document != null)
                        {
                            if (m_isOursStateCheck)
                            {
                                if (VisioDocument.IsOurs(visioWindow.Document, m_application.ApplicationID) == m_isOursStateCheckValue)
                                {
                                    enabled = true;
                                }
                            }
                            else
                            {
                                enabled = true;
                            }
                        }
                        break;
                    case ButtonEnabled.SelectionActive:
                    case ButtonEnabled.SelectionActiveLicensed:
                        if(visioWindow != null && visioWindow.Selection != null)
                        {
                            Visio.Selection selection = visioWindow.Selection;
                            // An empty count may hide subselected shapes. The skip-subselection
                            // flag value is subtracted from the iteration mode, and Count is read
                            // again below under the changed mode.
                            if (selection.Count <= 0)
                            {
                                selection.IterationMode = selection.IterationMode - (int)Visio.VisSelectionIteration.visSelModeSkipSub;
                            }
                            // Every IsOurs test below looks only at the first selected item. Other
                            // selected shapes do not affect the result.
                            if (selection.Count > 0)
                            {
                                if (m_isOursStateCheck)
                                {
                                    enabled = (VisioShape.IsOurs(VisioSelection.FirstItem(selection), m_application.ApplicationID) == m_isOursStateCheckValue);
                                }
                                // When a parent check is configured it alone decides the result,
                                // replacing the own-shape result from above. Without one, that
                                // result stands, or the selection alone enables the control.
                                if (m_isOursStateCheckParent != IsOursParent.None)
                                {
                                    // Example: own check on with expected value true, parent Page
                                    // with expected value false. A shape that is ours gives true,
                                    // but if its page is also ours the page test compares true
                                    // with false and sets enabled to false.
                                    switch (m_isOursStateCheckParent)
                                    {
                                        case IsOursParent.Page:
                                            if (VisioPage.IsOurs(VisioSelection.FirstItem(selection).ContainingPage, m_application.ApplicationID) == m_isOursStateParentCheckValue)
                                            {
                                                enabled = true;
                                            }
                                            else
                                            {
                                                enabled = false;
                                            }
                                            break;
                                        case IsOursParent.Document:
                                            if (VisioDocument.IsOurs(VisioSelection.FirstItem(selection).Document, m_application.ApplicationID) == m_isOursStateParentCheckValue)
                                            {
                                                enabled = true;
                                            }
                                            else
                                            {
                                                enabled = false;
                                            }
                                            break;
                                    }
                                }
                                else if (!m_isOursStateCheck)
                                {
                                    enabled = true;
                                }
                            }
                        }
                        break;
                    // Covers modes other than the document and selection ones. Inside the licensed
                    // block this assigns true.
                    default:
                        enabled = m_licensed;
                        break;
                }

           }

            // FindControls searches all command bars for controls with this tag. A button placed
            // on both a menu and a toolbar is therefore updated in each place.
            CommandBars commandBars = m_application.VisioApplication.CommandBars as CommandBars;
            CommandBarControls controls = commandBars.FindControls(Missing.Value, Missing.Value, m_tag, Missing.Value);
            // No control carries the tag, so there is nothing to write.
            if (controls == null) return; 
            foreach (CommandBarControl control in controls)
            {
                // Writes and logs only on a difference, so repeated idle updates leave unchanged
                // controls alone and queue no markers.
                if (control.Enabled != enabled)
                {
                    control.Enabled = enabled;
                    m_application.VisioApplication.QueueMarkerEvent("VisiCommandBarButton::UpdateState - state of " + control.Caption.ToString() + " changed to " + enabled.ToString().ToUpper());
                }
                // Only plain button controls get the pressed state. Other control types sharing
                // the tag receive just the enabled value.
                if (control.Type == MsoControlType.msoControlButton)
                {
                    if ((control as CommandBarButton).State != m_state)
                    {
                        (control as CommandBarButton).State = m_state;
                        m_application.VisioApplication.QueueMarkerEvent("VisiCommandBarButton::UpdateState - state of " + control.Caption.ToString() + " changed to " + m_state.ToString().ToUpper());
                    }
                }
            }
        }


        /// <summary>
        /// Only markers with a null or blank context string request an update. Text markers,
        /// including those UpdateState queues, are ignored, which keeps updates from triggering
        /// themselves.
        /// </summary>
        private void VisioApplication_MarkerEvent(Visio.Application visioApplication, Int32 SequenceNum, string ContextString)
        {
            if(ContextString == null || ContextString.Trim() == string.Empty)
            {
                m_update = true;
            }
        }
        /// <summary>
        /// Clears the flag before calling UpdateState, so events arriving during the update set it
        /// again and are handled on a later idle call. A null active window reaches UpdateState,
        /// which then treats the document and selection modes as disabled.
        /// </summary>
        private void VisioApplication_VisioIsIdle(Visio.Application visioApplication)
        {
            if (m_update == true)
            {
                m_update = false;
                UpdateState(visioApplication.ActiveWindow);
            }
        }
        /// <summary>
        /// Like the handlers after it, this only raises the flag. The work waits for the idle
        /// handler, so a burst of events costs one update.
        /// </summary>
        private void VisioApplication_AppObjActivated(Visio.Application visioApplication)
        {
            // catches add window
            m_update = true;
        }
        private void VisioApplication_WindowActivated(Visio.Window visioWindow)
        {
            // catches switched windows
            m_update = true;
        }
        private void VisioApplication_WindowChanged(Visio.Window visioWindow)
        {
            m_update = true;
        }
        private void VisioApplication_SelectionChanged(Visio.Window visioWindow)
        {
            // catches no window
            m_update = true;
        }
        private void VisioApplication_WindowOpened(Visio.Window visioWindow)
        {
            // catches opening of window
            m_update = true;
        }
        private void VisioApplication_BeforeWindowClosed(Visio.Window visioWindow)
        {
            // catches just before changing window to no window
            m_update = true;
        }

        /// <summary>
        /// Turns on comparing IsOurs for the window's document in the document modes, or for the
        /// first selected shape in the selection modes, against IsOursStateCheckValue.
        /// </summary>
        public bool IsOursStateCheck
        {
            get
            {
                return m_isOursStateCheck;
            }
            set
            {
                m_isOursStateCheck = value;
            }
        }

        /// <summary>
        /// Expected IsOurs answer. False inverts the test, so the control is enabled for items that
        /// are not ours.
        /// </summary>
        public bool IsOursStateCheckValue
        {
            get
            {
                return m_isOursStateCheckValue;
            }
            set
            {
                m_isOursStateCheckValue = value;
            }
        }

        /// <summary>
        /// Page or Document adds a test on the first selected shape's containing page or document,
        /// which overrides the shape test. Only the selection modes read this setting.
        /// </summary>
        public IsOursParent IsOursStateCheckParent
        {
            get
            {
                return m_isOursStateCheckParent;
            }
            set
            {
                m_isOursStateCheckParent = value;
            }
        }

        /// <summary>
        /// Expected answer for the parent test, with the same inversion as IsOursStateCheckValue.
        /// </summary>
        public bool IsOursStateParentCheckValue
        {
            get
            {
                return m_isOursStateParentCheckValue;
            }
            set
            {
                m_isOursStateParentCheckValue = value;
            }
        }



        /// <summary>
        /// The tag doubles as the display string.
        /// </summary>
        public override string ToString()
        {
            return m_tag;
        }

        /// <summary>
        /// Only stores the flag. Controls change on the next UpdateState, and nothing here raises
        /// the dirty flag.
        /// </summary>
        internal void SetLicensed(bool licensed)
        {
            m_licensed = licensed;
        }

        /// <summary>
        /// Ignores ids for other tags. It finds one visible button under the menu bar, searching
        /// recursively, and one visible button across all command bars. Both lookups can return the
        /// same control, and the caption comparison then turns the second write into nothing.
        /// </summary>
        internal void SetCaption(string actionId, string caption)
        {
            if(actionId != m_tag)
            {
                return;
            }

            CommandBars commandBars = m_application.VisioApplication.CommandBars as CommandBars;
            CommandBarButton menuBarButton = commandBars["Menu Bar"].FindControl(MsoControlType.msoControlButton, 0, m_tag, true, true) as CommandBarButton;
            if (menuBarButton != null)
            {
                if (menuBarButton.Caption != caption)
                {
                    menuBarButton.Caption = caption;
                }
            }

            CommandBarButton toolBarButton = commandBars.FindControl(MsoControlType.msoControlButton, 0, m_tag, true) as CommandBarButton;
            if (toolBarButton != null)
            {
                if (toolBarButton.Caption != caption)
                {
                    toolBarButton.Caption = caption;
                }
            }
        }

        /// <summary>
        /// Unlike SetCaption and SetState, this also reacts to the id "ALL", so one call can reach
        /// every button wrapper. In the AlwaysActive and Custom modes the value stays, because
        /// UpdateState returns early. In the other modes the next UpdateState overwrites it.
        /// </summary>
        internal void SetEnabled(string actionId, bool enabled)
        {
            if(actionId != m_tag && actionId != "ALL")
            {
                return;
            }

            m_enabled = enabled;

            CommandBars commandBars = m_application.VisioApplication.CommandBars as CommandBars;

            CommandBarButton menuBarButton = commandBars["Menu Bar"].FindControl(MsoControlType.msoControlButton, 0, m_tag, true, true) as CommandBarButton;
            if (menuBarButton != null)
            {
                if (menuBarButton.Enabled != enabled)
                {
                    menuBarButton.Enabled = enabled;
                }
            }

            CommandBarButton toolBarButton = commandBars.FindControl(MsoControlType.msoControlButton, 0, m_tag, true) as CommandBarButton;
            if (toolBarButton != null)
            {
                if (toolBarButton.Enabled != enabled)
                {
                    toolBarButton.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Set the state of the command bars control
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="state"></param>
        internal void SetState(string actionId, MsoButtonState state)
        {
            // Stores the state so each later UpdateState reapplies it to every button with this
            // tag. It then applies the state at once to the first menu bar match and the first
            // visible match across all command bars.
            if (actionId != m_tag)
            {
                return;
            }

            m_state = state;
            CommandBars commandBars = m_application.VisioApplication.CommandBars as CommandBars;
            CommandBarButton menuBarButton = commandBars["Menu Bar"].FindControl(MsoControlType.msoControlButton, 0, m_tag, true, true) as CommandBarButton;
            if (menuBarButton != null)
            {
                if (menuBarButton.State != state)
                {
                    menuBarButton.State = state;
                }
            }

            CommandBarButton toolBarButton = commandBars.FindControl(MsoControlType.msoControlButton, 0, m_tag, true) as CommandBarButton;
            if (toolBarButton != null)
            {
                if (toolBarButton.State != state)
                {
                    toolBarButton.State = state;
                }
            }
        }



    }




    internal sealed partial class VisiCommandBarPopUp : IVisiCommandBar
    {
        /// <summary>
        /// Mirrors the button wrapper's fields, but keeps no control reference, button state or
        /// stored enabled value.
        /// </summary>
        private bool disposed = false;
        private string                      m_tag;
        private bool                        m_licensed;
        private ButtonEnabled               m_enabledState = ButtonEnabled.AlwaysActive;
        private bool                        m_isOursStateCheck = false;
        private bool                        m_isOursStateCheckValue = true;
        private IsOursParent                 m_isOursStateCheckParent = IsOursParent.None;
        private bool                        m_isOursStateParentCheckValue = true;
        private IApplication                m_application = null;
        private bool                        m_update = true;

        private VisiCommandBarPopUp()
        {
        }

        /// <summary>
        /// The popup is read only for its tag and is not kept. Every later write finds the control
        /// again through the menu bar.
        /// </summary>
        public VisiCommandBarPopUp(IApplication application, CommandBarPopup popup, ButtonEnabled enabledState)
        {
            m_tag = popup.Tag;
            m_enabledState = enabledState;

            m_application = application;

            VisioEvents_Connect();
        }


        /// <summary>
        /// Same pattern as the button wrapper: events are disconnected only when called through
        /// Dispose, not from the finalizer.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    VisioEvents_Disconnect();
                }
            }
            this.disposed = true;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        ~VisiCommandBarPopUp()
        {
            this.Dispose(false);
        }


        /// <summary>
        /// Same enabled calculation as the button wrapper. It queues no marker and writes only the
        /// first visible popup with this tag found under the menu bar, so popups elsewhere are left
        /// as they are.
        /// </summary>
        public void UpdateState(Visio.Window visioWindow)
        {
            if (m_enabledState == ButtonEnabled.AlwaysActive)
            {
                return;
            }

            if (m_enabledState == ButtonEnabled.Custom)
            {
                return;
            }

            // Stays false without a license, a window, or a document or selection, so the popup is
            // disabled in those cases.
            bool enabled = false;

            if (m_licensed)
            {
                switch (m_enabledState)
                {
                    case ButtonEnabled.DocumentActive:
                    case ButtonEnabled.DocumentActiveLicensed:
                        if(visioWindow != null && visioWindow.Document != null)
                        {
                            if (m_isOursStateCheck)
                            {
                                if (VisioDocument.IsOurs(visioWindow.Document, m_application.ApplicationID) == m_isOursStateCheckValue)
                                {
                                    enabled = true;
                                }
                            }
                            else
                            {
                                enabled = true;
                            }
                        }
                        break;
                    case ButtonEnabled.SelectionActive:
                    case ButtonEnabled.SelectionActiveLicensed:
                        if(visioWindow != null && visioWindow.Selection != null)
                        {
                            Visio.Selection selection = visioWindow.Selection;
                            if (selection.Count <= 0)
                            {
                                selection.IterationMode = selection.IterationMode - (int)Visio.VisSelectionIteration.visSelModeSkipSub;
                            }
                            if (selection.Count > 0)
                            {
                                if (m_isOursStateCheck)
                                {
                                    enabled = (VisioShape.IsOurs(VisioSelection.FirstItem(selection), m_application.ApplicationID) == m_isOursStateCheckValue);
                                }
                                // A configured page or document test decides alone. Otherwise the
                                // shape test result stands, and with no check at all any non-empty
                                // selection enables the popup.
                                if (m_isOursStateCheckParent != IsOursParent.None)
                                {
                                    switch (m_isOursStateCheckParent)
                                    {
                                        case IsOursParent.Page:
                                            if (VisioPage.IsOurs(VisioSelection.FirstItem(selection).ContainingPage, m_application.ApplicationID) == m_isOursStateParentCheckValue)
                                            {
                                                enabled = true;
                                            }
                                            else
                                            {
                                                enabled = false;
                                            }
                                            break;
                                        case IsOursParent.Document:
                                            if (VisioDocument.IsOurs(VisioSelection.FirstItem(selection).Document, m_application.ApplicationID) == m_isOursStateParentCheckValue)
                                            {
                                                enabled = true;
                                            }
                                            else
                                            {
                                                enabled = false;
                                            }
                                            break;
                                    }
                                }
                                else if (!m_isOursStateCheck)
                                {
                                    enabled = true;
                                }
                            }
                        }
                        break;
                    default:
                        // Reached only for licensed instances, so this enables the popup for modes
                        // outside the document and selection groups.
                        enabled = m_licensed;
                        break;
                }
            }

            CommandBars commandBars = m_application.VisioApplication.CommandBars as CommandBars;
            // Searching for msoControlPopup with the recursive flag reaches popups nested inside
            // other menus. A null result means the menu bar has no visible popup with this tag.
            CommandBarPopup menuBarPopup = commandBars["Menu Bar"].FindControl(MsoControlType.msoControlPopup, 0, m_tag, true, true) as CommandBarPopup;
            if (menuBarPopup != null)
            { 
                if (menuBarPopup.Enabled != enabled)
                {
                    menuBarPopup.Enabled = enabled;
                }
            }
        }

        /// <summary>
        /// Only blank markers raise the flag. Text markers, such as those the button wrapper
        /// queues, leave it unchanged.
        /// </summary>
        private void VisioApplication_MarkerEvent(Visio.Application visioApplication, Int32 SequenceNum, string ContextString)
        {
            if(ContextString == null || ContextString.Trim() == string.Empty)
            {
                m_update = true;
            }
        }
        /// <summary>
        /// Clears the flag before updating, so events raised during the update are handled on a
        /// later idle call.
        /// </summary>
        private void VisioApplication_VisioIsIdle(Visio.Application visioApplication)
        {
            if (m_update == true)
            {
                m_update = false;
                UpdateState(visioApplication.ActiveWindow);
            }
        }
        /// <summary>
        /// Raises the flag only. The idle handler does the work.
        /// </summary>
        private void VisioApplication_AppObjActivated(Visio.Application visioApplication)
        {
            // catches add window
            m_update = true;
        }
        private void VisioApplication_WindowActivated(Visio.Window visioWindow)
        {
            // catches switched windows
            m_update = true;
        }
        private void VisioApplication_WindowChanged(Visio.Window visioWindow)
        {
            m_update = true;
        }
        private void VisioApplication_SelectionChanged(Visio.Window visioWindow)
        {
            // catches no window
            m_update = true;
        }
        private void VisioApplication_WindowOpened(Visio.Window visioWindow)
        {
            // catches opening of window
            m_update = true;
        }
        private void VisioApplication_BeforeWindowClosed(Visio.Window visioWindow)
        {
            // catches just before changing window to no window
            m_update = true;
        }

        /// <summary>
        /// In the document modes this compares the active document, and in the selection modes the
        /// first selected shape, against IsOursStateCheckValue.
        /// </summary>
        public bool IsOursStateCheck
        {
            get
            {
                return m_isOursStateCheck;
            }
            set
            {
                m_isOursStateCheck = value;
            }
        }

        /// <summary>
        /// False inverts the IsOurs test for the popup.
        /// </summary>
        public bool IsOursStateCheckValue
        {
            get
            {
                return m_isOursStateCheckValue;
            }
            set
            {
                m_isOursStateCheckValue = value;
            }
        }

        /// <summary>
        /// Page or Document makes the first shape's parent decide the result in the selection
        /// modes.
        /// </summary>
        public IsOursParent IsOursStateCheckParent
        {
            get
            {
                return m_isOursStateCheckParent;
            }
            set
            {
                m_isOursStateCheckParent = value;
            }
        }

        /// <summary>
        /// Expected IsOurs answer for that parent test.
        /// </summary>
        public bool IsOursStateParentCheckValue
        {
            get
            {
                return m_isOursStateParentCheckValue;
            }
            set
            {
                m_isOursStateParentCheckValue = value;
            }
        }



        public override string ToString()
        {
            return m_tag;
        }

        /// <summary>
        /// Stores the flag only. The popup changes on the next idle update after some event raises
        /// the dirty flag.
        /// </summary>
        internal void SetLicensed(bool licensed)
        {
            m_licensed = licensed;
        }

        /// <summary>
        /// Only the menu bar popup is renamed. Unlike the button wrapper, there is no second search
        /// across other command bars.
        /// </summary>
        internal void SetCaption(string actionId, string caption)
        {
            if(actionId != m_tag)
            {
                return;
            }

            CommandBars commandBars = m_application.VisioApplication.CommandBars as CommandBars;
            CommandBarPopup menuBarPopup = commandBars["Menu Bar"].FindControl(MsoControlType.msoControlPopup, 0, m_tag, true, true) as CommandBarPopup;
            if (menuBarPopup != null)
            {
                if (menuBarPopup.Caption != caption)
                {
                    menuBarPopup.Caption = caption;
                }
            }
        }

        /// <summary>
        /// There is no "ALL" id here, and the value is not stored. For modes other than
        /// AlwaysActive and Custom, the next UpdateState replaces it.
        /// </summary>
        internal void SetEnabled(string actionId, bool enabled)
        {
            if(actionId != m_tag)
            {
                return;
            }

            CommandBars commandBars = m_application.VisioApplication.CommandBars as CommandBars;
            CommandBarPopup menuBarPopup = commandBars["Menu Bar"].FindControl(MsoControlType.msoControlPopup, 0, m_tag, true, true) as CommandBarPopup;
            if (menuBarPopup != null)
            {
                if (menuBarPopup.Enabled != enabled)
                {
                    menuBarPopup.Enabled = enabled;
                }
            }
        }
    }
}
