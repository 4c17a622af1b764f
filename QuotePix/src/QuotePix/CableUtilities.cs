using System;
using System.Collections.Generic;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// Cables: a cable is a one-dimensional shape that is a BOM item. A cable copied to another page and its copy are
    /// mates: each holds a hyperlink to the other ("page/shape") and a Jump action that selects it.
    /// </summary>
    internal static class CableUtilities
    {
        private const string MateSubAddressCell = "Hyperlink." + CellNamePrefixes.PropertyCell + "Mate.SubAddress";
        private const string JumpActionCell = "Actions." + CellNamePrefixes.PropertyCell + "Jump.Action";
        private const string JumpMenuCell = "Actions." + CellNamePrefixes.PropertyCell + "Jump.Menu";

        /// <summary>
        /// The shapes of the page, narrowed to one-dimensional shapes and/or to BOM items; with both, its cables.
        /// </summary>
        internal static List<Visio.Shape> GetAllCableShapesOnPage(Visio.Page visioPage, bool oneDimensionalOnly, bool bomItemsOnly)
        {
            List<Visio.Shape> shapes = new List<Visio.Shape>();
            foreach (Visio.Shape shape in visioPage.Shapes)
            {
                if ((!oneDimensionalOnly || shape.OneD != 0) && (!bomItemsOnly || Document.IsBOMItem(shape))) { shapes.Add(shape); }
            }
            return shapes;
        }

        internal static bool IsCable(Visio.Shape visioShape)
        {
            return visioShape.OneD != 0 && Document.IsBOMItem(visioShape);
        }

        /// <summary>
        /// Links each cable to the other and gives each the Jump action.
        /// </summary>
        internal static void MakeMates(Visio.Shape first, Visio.Shape second, string applicationID)
        {
            LinkToMate(first, second, applicationID);
            LinkToMate(second, first, applicationID);
        }

        private static void LinkToMate(Visio.Shape visioShape, Visio.Shape mate, string applicationID)
        {
            Document.SetCellFormula(visioShape, MateSubAddressCell, Document.Quote(mate.ContainingPage.Name + "/" + mate.Name));
            Document.SetCellFormula(visioShape, JumpActionCell, "QUEUEMARKEREVENT(" + Document.Quote("/app=" + applicationID + " /action=Jump") + ")");
            Document.SetCellFormula(visioShape, JumpMenuCell, Document.Quote("Jump to mate"));
        }

        /// <summary>
        /// The shape that the cable's mate hyperlink names; null when it has none or that shape is gone.
        /// </summary>
        internal static Visio.Shape GetMate(Visio.Shape visioShape)
        {
            string subAddress = Document.GetCellString(visioShape, MateSubAddressCell);
            int slash = subAddress.LastIndexOf('/');
            if (slash < 0) { return null; }
            string pageName = subAddress.Substring(0, slash);
            string shapeName = subAddress.Substring(slash + 1);
            foreach (Visio.Page page in visioShape.Document.Pages)
            {
                if (page.Name != pageName) { continue; }
                foreach (Visio.Shape shape in page.Shapes)
                {
                    if (shape.Name == shapeName) { return shape; }
                }
            }
            return null;
        }

        /// <summary>
        /// The Jump action: shows the mate's page in the active window and selects the mate. A cable without a mate is
        /// left as it is.
        /// </summary>
        internal static void OnJumpToMate(Visio.Shape visioShape)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - CableUtilities::OnJumpToMate");
            if (Engine.GetInstance.IsExpired) { return; }

            Visio.Shape mate = GetMate(visioShape);
            if (mate == null) { return; }

            Visio.Window window = visioShape.Application.ActiveWindow;
            window.Page = mate.ContainingPage;
            window.Select(mate, (short)Visio.VisSelectArgs.visSelect);
        }
    }
}
