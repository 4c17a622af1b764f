using System;
using System.Collections.Generic;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    internal static class CableUtilities
    {
        internal static List<Visio.Shape> GetAllCableShapesOnPage(Visio.Page visioPage, bool oneDimensionalOnly, bool bomItemsOnly) { throw new NotImplementedException(); }
        internal static void OnJumpToMate(Visio.Shape visioShape) { throw new NotImplementedException(); }
    }
}
