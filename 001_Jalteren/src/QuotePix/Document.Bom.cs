using System;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    // The BOM jobs: converting shapes, the report, the status window, smart tags and linked data.
    internal sealed partial class Document
    {
        private void ConnectDocumentEvents() { }
        private void DisconnectDocumentEvents() { }
        internal void ConvertShapesToBOMItems(Visio.Selection visioSelection) { throw new NotImplementedException(); }
        internal void GenerateBOM(bool showMessage) { throw new NotImplementedException(); }
        internal void ShowReportOptions() { throw new NotImplementedException(); }
        internal void ToggleBOMStatusWindow() { throw new NotImplementedException(); }
        internal void RefreshBOMStatusWindowState() { throw new NotImplementedException(); }
        internal void ToggleSmartTags() { throw new NotImplementedException(); }
        internal void ShowLinkDataOptions() { throw new NotImplementedException(); }
        internal void OnMarkerActionResetIgnoreEventsFlag() { throw new NotImplementedException(); }
    }
}
