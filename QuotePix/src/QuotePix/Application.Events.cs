using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    internal sealed partial class Application
    {
        /// <summary>
        /// Hooks the host's events to the handlers in Application.cs: markers carry the actions, cell changes the undo
        /// of document settings, and command scopes the Duplicate Page warning.
        /// </summary>
        private void VisioEvents_Connect()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::VisioEvents_Connect");
            m_visioApplication.MarkerEvent += new Visio.EApplication_MarkerEventEventHandler(this.VisioApplication_MarkerEvent);
            m_visioApplication.CellChanged += new Visio.EApplication_CellChangedEventHandler(this.VisioApplication_CellChanged);
            m_visioApplication.EnterScope += new Visio.EApplication_EnterScopeEventHandler(this.VisioApplication_EnterScope);
        }

        private void VisioEvents_Disconnect()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Application::VisioEvents_Disconnect");
            m_visioApplication.MarkerEvent -= new Visio.EApplication_MarkerEventEventHandler(this.VisioApplication_MarkerEvent);
            m_visioApplication.CellChanged -= new Visio.EApplication_CellChangedEventHandler(this.VisioApplication_CellChanged);
            m_visioApplication.EnterScope -= new Visio.EApplication_EnterScopeEventHandler(this.VisioApplication_EnterScope);
        }
    }
}
