using System.Windows.Forms;
using viNet = visiHelpersBase.visiHelpers;
using C1 = C1.Win.C1FlexGrid;
using viSvc = visiHelpersVisio.Services;
using qpNet = Jalteren.QuotePix.QuotePixLib;
using Microsoft.Vbe.Interop;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// Sealed with only a private constructor, so no code outside this class can create or derive
    /// from it.
    /// </summary>
    internal sealed class BOM_NoExcelTemplate
    {
        private BOM_NoExcelTemplate()
        {
        }
    }
}
