using System;
using System.Diagnostics;
using System.Drawing;
using Microsoft.Office.Core;
using Jalteren.VisiHelpers.MSVisio.CommandBars;

namespace Jalteren.QuotePix
{
    internal sealed partial class UIBuilder
    {
        /// <summary>
        /// Adds a button at the end of a menu
        /// </summary>
        /// <param name="menuPopup">The menu to attach this menu item under</param>
        /// <param name="caption">The caption to use</param>
        /// <param name="tooltip">The tooltip to assign to the menu</param>
        /// <param name="face">The image to use on the button, or null</param>
        /// <param name="mask">The mask to use with this image, or null</param>
        /// <param name="beginGroup">True if this entry is to appear as the beginning of a group</param>
        /// <param name="enabled">True if this menu item starts enabled</param>
        /// <param name="markerEventActionArg">The action the button performs</param>
        /// <param name="enabledState">When the wrapper enables the button</param>
        /// <param name="isOurs">True if the wrapper checks that the document or shape is ours</param>
        /// <param name="isOursValue">The value that check must give</param>
        /// <param name="isOursParent">The parent of the selection whose ownership the wrapper checks</param>
        /// <param name="isOursParentValue">The value that parent check must give</param>
        private VisiCommandBarButton AddMenuItem(
            CommandBarPopup menuPopup,
            string caption,
            string tooltip,
            Image face,
            Image mask,
            bool beginGroup,
            bool enabled,
            string markerEventActionArg,
            ButtonEnabled enabledState,
            bool isOurs,
            bool isOursValue,
            IsOursParent isOursParent,
            bool isOursParentValue)
        {
            Trace.WriteLine("QUOTEPIX.DLL - UIBuilder::AddMenuItem");
            CommandBarButton button = (CommandBarButton)menuPopup.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            return SetUpButton(button, caption, tooltip, face, mask, beginGroup, enabled, markerEventActionArg, enabledState, isOurs, isOursValue, isOursParent, isOursParentValue);
        }

        /// <summary>
        /// Adds a button at the end of a toolbar; the parameters are those of AddMenuItem, plus the button style
        /// </summary>
        internal VisiCommandBarButton AddToolbarItem(
            CommandBar toolbar,
            MsoButtonStyle style,
            string caption,
            string tooltip,
            Image face,
            Image mask,
            bool beginGroup,
            bool enabled,
            string markerEventActionArg,
            ButtonEnabled enabledState,
            bool isOurs,
            bool isOursValue,
            IsOursParent isOursParent,
            bool isOursParentValue)
        {
            Trace.WriteLine("QUOTEPIX.DLL - UIBuilder::AddToolbarItem");
            CommandBarButton button = (CommandBarButton)toolbar.Controls.Add(MsoControlType.msoControlButton, Type.Missing, Type.Missing, Type.Missing, true);
            button.Style = style;
            VisiCommandBarButton vcbbButton = SetUpButton(button, caption, tooltip, face, mask, beginGroup, enabled, markerEventActionArg, enabledState, isOurs, isOursValue, isOursParent, isOursParentValue);
            // BuildMenu hands the toggle states to the menu items only. The toolbar copy needs them too, or its wrapper
            // would set every copy back to its own state at the next update. SetState ignores the other buttons' tags.
            Application.GetInstance.Application_BOMStatusWindowButtonStateChanged += vcbbButton.SetState;
            Application.GetInstance.Application_BOMDisplaySmartTagsButtonStateChanged += vcbbButton.SetState;
            return vcbbButton;
        }

        private VisiCommandBarButton SetUpButton(
            CommandBarButton button,
            string caption,
            string tooltip,
            Image face,
            Image mask,
            bool beginGroup,
            bool enabled,
            string markerEventActionArg,
            ButtonEnabled enabledState,
            bool isOurs,
            bool isOursValue,
            IsOursParent isOursParent,
            bool isOursParentValue)
        {
            button.Caption = caption;
            button.TooltipText = tooltip;
            button.BeginGroup = beginGroup;
            button.Enabled = enabled;
            // The tag finds every copy of the button; the parameter is what CommandBarButton_Click reads.
            button.Tag = Application.GetInstance.ApplicationID + ":" + markerEventActionArg;
            button.Parameter = "/app=" + Application.GetInstance.ApplicationID + " /action=" + markerEventActionArg;
            if (face != null || mask != null)
            {
                LoadResIconForCommandBarButton(button, face, mask);
            }
            button.Click += Application.GetInstance.CommandBarButton_Click;

            VisiCommandBarButton vcbbButton = new VisiCommandBarButton(Application.GetInstance, button, enabledState);
            vcbbButton.IsOursStateCheck = isOurs;
            vcbbButton.IsOursStateCheckValue = isOursValue;
            vcbbButton.IsOursStateCheckParent = isOursParent;
            vcbbButton.IsOursStateParentCheckValue = isOursParentValue;
            m_listOfUIItems.Add(vcbbButton);
            return vcbbButton;
        }
    }
}
