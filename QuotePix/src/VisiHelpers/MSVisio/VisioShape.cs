using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiHelpers.MSVisio
{
    /// <summary>
    /// A shape is ours when its User.Application cell holds the application id.
    /// </summary>
    internal static class VisioShape
    {
        internal static bool IsOurs(Visio.Shape visioShape, string applicationID)
        {
            if (visioShape == null || visioShape.get_CellExistsU(CellName.UserApplication, 0) == 0) { return false; }
            return visioShape.get_CellsU(CellName.UserApplication).get_ResultStr(0) == applicationID;
        }
    }

    internal static class VisioPage
    {
        internal static bool IsOurs(Visio.Page visioPage, string applicationID)
        {
            return visioPage != null && VisioShape.IsOurs(visioPage.PageSheet, applicationID);
        }
    }

    internal static class VisioDocument
    {
        internal static bool IsOurs(Visio.Document visioDocument, string applicationID)
        {
            return visioDocument != null && VisioShape.IsOurs(visioDocument.DocumentSheet, applicationID);
        }
    }

    internal static class VisioSelection
    {
        /// <summary>
        /// The first shape of the selection, or null when nothing is selected.
        /// </summary>
        internal static Visio.Shape FirstItem(Visio.Selection visioSelection)
        {
            if (visioSelection == null || visioSelection.Count == 0) { return null; }
            return visioSelection[1];
        }
    }
}
