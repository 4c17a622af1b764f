using System.Drawing;
using Microsoft.Office.Core;
using Jalteren.VisiHelpers.MSVisio.CommandBars;

namespace Jalteren.QuotePix
{
    internal sealed partial class UIBuilder
    {
        private VisiCommandBarButton AddMenuItem(CommandBarPopup menuPopup, string caption, string toolTip, Image face, Image mask, bool beginGroup, bool isToggle, string action, ButtonEnabled enabledState, bool checkIsOurs, bool isOursCheckValue, IsOursParent isOursParent, bool isOursStateScope) { throw new System.NotImplementedException(); }
        internal VisiCommandBarButton AddToolbarItem(CommandBar commandBar, MsoButtonStyle style, string caption, string toolTip, Image face, Image mask, bool beginGroup, bool isToggle, string action, ButtonEnabled enabledState, bool checkIsOurs, bool isOursCheckValue, IsOursParent isOursParent, bool isOursStateScope) { throw new System.NotImplementedException(); }
    }
}
