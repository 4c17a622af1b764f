/*
 * Subscribes a command bar button and a command bar pop-up to the same eight host application
 * events, and removes those subscriptions again, each class through its own Connect and Disconnect
 * pair. The handlers are instance methods, so every subscription keeps its object reachable from
 * the host's application object until Disconnect removes it. Disconnect only matches what Connect
 * added when both calls reach the same application object through m_application.
 */
namespace Jalteren.VisiHelpers.MSVisio.CommandBars
{
    internal sealed partial class VisiCommandBarButton
    {
        /// <summary>
        /// Hooks the host events that mark the button's state stale, and the idle event that brings it up to date.
        /// </summary>
        private void VisioEvents_Connect()
        {
            // The application is read again in Disconnect. Removal only finds these handlers if
            // that later read returns this same object.
            Microsoft.Office.Interop.Visio.Application visioApplication = m_application.VisioApplication;
            visioApplication.MarkerEvent += this.VisioApplication_MarkerEvent;
            // Each call adds one more subscription. Running Connect twice makes every handler run
            // twice per event, and it then takes two Disconnect calls to remove them.
            visioApplication.VisioIsIdle += this.VisioApplication_VisioIsIdle;
            visioApplication.AppObjActivated += this.VisioApplication_AppObjActivated;
            visioApplication.WindowActivated += this.VisioApplication_WindowActivated;
            visioApplication.WindowChanged += this.VisioApplication_WindowChanged;
            visioApplication.SelectionChanged += this.VisioApplication_SelectionChanged;
            visioApplication.WindowOpened += this.VisioApplication_WindowOpened;
            visioApplication.BeforeWindowClosed += this.VisioApplication_BeforeWindowClosed;
        }

        /// <summary>
        /// Removes exactly the eight handlers that Connect adds. A delegate made from the same
        /// method and instance equals the one that was added, which is what lets -= find it. An
        /// event left out here would keep calling into this button after it is meant to be gone.
        /// </summary>
        private void VisioEvents_Disconnect()
        {
            Microsoft.Office.Interop.Visio.Application visioApplication = m_application.VisioApplication;
            visioApplication.MarkerEvent -= this.VisioApplication_MarkerEvent;
            visioApplication.VisioIsIdle -= this.VisioApplication_VisioIsIdle;
            visioApplication.AppObjActivated -= this.VisioApplication_AppObjActivated;
            visioApplication.WindowActivated -= this.VisioApplication_WindowActivated;
            visioApplication.WindowChanged -= this.VisioApplication_WindowChanged;
            visioApplication.SelectionChanged -= this.VisioApplication_SelectionChanged;
            visioApplication.WindowOpened -= this.VisioApplication_WindowOpened;
            visioApplication.BeforeWindowClosed -= this.VisioApplication_BeforeWindowClosed;
        }
    }

    internal sealed partial class VisiCommandBarPopUp
    {
        /// <summary>
        /// Hooks the same host events as the button does.
        /// </summary>
        private void VisioEvents_Connect()
        {
            // Same eight events as the button, with the pop-up's own handlers, so the two classes
            // must be kept in step when an event is added or dropped.
            Microsoft.Office.Interop.Visio.Application visioApplication = m_application.VisioApplication;
            visioApplication.MarkerEvent += this.VisioApplication_MarkerEvent;
            visioApplication.VisioIsIdle += this.VisioApplication_VisioIsIdle;
            visioApplication.AppObjActivated += this.VisioApplication_AppObjActivated;
            visioApplication.WindowActivated += this.VisioApplication_WindowActivated;
            visioApplication.WindowChanged += this.VisioApplication_WindowChanged;
            visioApplication.SelectionChanged += this.VisioApplication_SelectionChanged;
            visioApplication.WindowOpened += this.VisioApplication_WindowOpened;
            visioApplication.BeforeWindowClosed += this.VisioApplication_BeforeWindowClosed;
        }

        /// <summary>
        /// Must mirror Connect above event for event, or the pop-up stays subscribed to whatever is
        /// left out.
        /// </summary>
        private void VisioEvents_Disconnect()
        {
            Microsoft.Office.Interop.Visio.Application visioApplication = m_application.VisioApplication;
            visioApplication.MarkerEvent -= this.VisioApplication_MarkerEvent;
            visioApplication.VisioIsIdle -= this.VisioApplication_VisioIsIdle;
            visioApplication.AppObjActivated -= this.VisioApplication_AppObjActivated;
            visioApplication.WindowActivated -= this.VisioApplication_WindowActivated;
            visioApplication.WindowChanged -= this.VisioApplication_WindowChanged;
            visioApplication.SelectionChanged -= this.VisioApplication_SelectionChanged;
            visioApplication.WindowOpened -= this.VisioApplication_WindowOpened;
            visioApplication.BeforeWindowClosed -= this.VisioApplication_BeforeWindowClosed;
        }
    }
}
