using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Collections.Generic;
using VISIO = Microsoft.Office.Interop.Visio;
using Microsoft.Office.Interop.Visio;
using Microsoft.Office.Core;
using System.Windows.Forms;
using System.Drawing;
using Jalteren.VisiHelpers.MSVisio;
using Jalteren.VisiHelpers.Graphics;
using Jalteren.VisiHelpers.MSVisio.CommandBars;

namespace Jalteren.QuotePix 
{
    internal sealed partial class UIBuilder : IDisposable 
    {

        #region " UIBuilder - Fields "

        /// <summary>
        /// This is to store the main Menu object under Add-Ins, if it exists
        /// </summary>
        CommandBarPopup m_mainMenu;
        /// <summary>
        /// This is to store the main toolbar object, if it exists
        /// </summary>
        CommandBar m_mainToolbar;
        /// <summary>
        /// This is to store the wrappers of all menu and toolbar items created
        /// </summary>
        List<IVisiCommandBar> m_listOfUIItems;
        /// <summary>
        /// This is to store the Visio Application object at the time when 
        /// the UIBuilder object is created
        /// </summary>
        VISIO.Application m_visioApplication;

        #endregion

        #region Constructor etc.

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="visioApplication"></param>
        public UIBuilder(VISIO.Application visioApplication) 
        {
            // Store the visio app
            m_visioApplication = visioApplication;
            // Create the list..
            m_listOfUIItems = new List<IVisiCommandBar>();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~UIBuilder()
        {
            Trace.WriteLine("QUOTEPIX.DLL - UIBuilder::Destructor");
            Dispose(false);
        }

        private bool disposed = false;
        private void Dispose(bool disposing)
        {
            Trace.WriteLine("QUOTEPIX.DLL - UIBuilder::Dispose");
            // Repeated calls, or a finalizer run after an explicit Dispose, return here without
            // doing anything.
            if (disposed)
                return;

            // Wrappers and COM controls are released only on an explicit Dispose. The finalizer
            // path skips them because managed objects may already be finalized.
            if (disposing)
            {
                // Free any other managed objects here.
                foreach (IVisiCommandBar nextBtn in m_listOfUIItems)
                {
                    nextBtn.Dispose();
                }
                // ClearUI runs after the wrappers are disposed, so the wrappers are finished
                // before their controls are deleted.
                ClearUI();
            }
            disposed = true;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Primary Dispose
        /// </summary>
        public void Dispose() 
        {
            Dispose(true);
            // The finalizer is suppressed because all cleanup has already run.
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Removes any toolbars and menus this class created from UI
        /// </summary>
        private void ClearUI()
        {
            try
            {
                // Each deletion has its own try block, so a failure deleting the menu does not
                // prevent the toolbar from being deleted.
                if (m_mainMenu != null)
                {
                    // A Temporary value of false deletes the popup permanently.
                    m_mainMenu.Delete(false);
                }
            }
            catch 
            {
            }

            try
            {
                if (m_mainToolbar != null)
                {
                    m_mainToolbar.Delete();
                }
            }
            catch 
            {
            }
        }

        internal void ForceUIUpdate()
        {
            try
            {
                // The try block wraps the whole loop, so one wrapper that throws stops the updates
                // for all items after it.
                foreach (IVisiCommandBar cbw in m_listOfUIItems)
                {
                    // Every item is updated against the application's active window at the time of
                    // this call.
                    cbw.UpdateState(m_visioApplication.ActiveWindow);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("QUOTEPIX.DLL - UIBuilder::ForceUIUpdate - " + e.ToString());
            }
        }

        /// <summary>
        /// This function attempts to set up the icons and menus if they have not been set up before
        /// </summary>
        internal void BuildUI() 
        {
            Trace.WriteLine("QUOTEPIX.DLL - UIBuilder::BuildUI");
            // The classic menu and toolbar are built only when the type library minor version is
            // below 14. At 14 or above nothing is built, m_mainMenu and m_mainToolbar stay null,
            // and ClearUI has nothing to delete.
            if (m_visioApplication.TypelibMinorVersion < 14)
            {
                    BuildMenu();
                    BuildToolbar();
            }
        }

        /// <summary>
        /// This function adds the PIX menu
        /// </summary>
        private void BuildMenu() 
        {
            Trace.WriteLine("QUOTEPIX.DLL - UIBuilder::BuildMenu");
            try
            {
                CommandBars VisioCommands = m_visioApplication.CommandBars as CommandBars;

                // Get a handle on the menu bar
                CommandBar CmdBarMenu = VisioCommands["Menu Bar"];

                // If the menu bar has the msoBarNoCustomize flag, all protection is cleared so
                // that controls can be added. The full original value is put back at the end of
                // the try block.
                MsoBarProtection previousProtection = CmdBarMenu.Protection;
                if ((previousProtection & MsoBarProtection.msoBarNoCustomize) == MsoBarProtection.msoBarNoCustomize)
                    CmdBarMenu.Protection = MsoBarProtection.msoBarNoProtection;

                // See of our main menu exists, always remove it, since all sub menu items are
                // added generically anyway
                CommandBarPopup existMainMenuPopup = CmdBarMenu.FindControl(MsoControlType.msoControlPopup, 1, Properties.Resources.caption_MainMenu, true, true) as CommandBarPopup;
                if (existMainMenuPopup != null)
                {
                    existMainMenuPopup.Delete(false);
                }

                // Add the main menu
                CommandBarPopup mainMenuPopup = CmdBarMenu.Controls.Add(MsoControlType.msoControlPopup, 1, Type.Missing, CmdBarMenu.Controls.Count + 1, true) as CommandBarPopup;
                mainMenuPopup.Caption = Properties.Resources.caption_MainMenu;
                mainMenuPopup.Tag = Properties.Resources.caption_MainMenu;
                // Save the pointer to this and let the controller set up
                // the events
                m_mainMenu = mainMenuPopup;

                // Add the popup item to the list let it manage...
                VisiCommandBarPopUp vcbpMainMenu = new VisiCommandBarPopUp(
                    Application.GetInstance,
                    mainMenuPopup,
                    ButtonEnabled.AlwaysActive);
                // The popup wrapper is added before its items, so Dispose and ForceUIUpdate
                // process it first.
                m_listOfUIItems.Add(vcbpMainMenu);

                // Add the menu items up to and including the documentation..
                AddMenuItem(mainMenuPopup, Properties.Resources.menu_ShowAbout_Caption, Properties.Resources.menu_ShowAbout_ToolTip, Properties.Resources.button_About_face, Properties.Resources.button_About_mask, true, "QP_ShowAbout", ButtonEnabled.AlwaysActive);
                // This is text only, with no images, no group start and the item enabled.
                AddMenuItem(mainMenuPopup, Properties.Resources.menu_EnterLicenseKey_Caption, Properties.Resources.menu_EnterLicenseKey_ToolTip, false, "QP_EnterKey", ButtonEnabled.AlwaysActive);
                AddMenuItem(mainMenuPopup, Properties.Resources.menu_Support_Caption, Properties.Resources.menu_Support_ToolTip, false, "QP_Support", ButtonEnabled.AlwaysActive);
                AddMenuItem(mainMenuPopup, Properties.Resources.menu_Help_Caption, Properties.Resources.menu_Help_ToolTip, Properties.Resources.button_Help_face, Properties.Resources.button_Help_mask, true, "QP_ShowHelp", ButtonEnabled.AlwaysActive);
                AddMenuItem(mainMenuPopup, Properties.Resources.menu_Options_Caption, Properties.Resources.menu_Options_Tooltip, Properties.Resources.button_Preferences_face, Properties.Resources.button_Preferences_mask, true, "QP_ShowOptions", ButtonEnabled.AlwaysActive);

                // Get the report
                VisiCommandBarButton vcbbShowReport = AddMenuItem(mainMenuPopup, Properties.Resources.menu_Report_Caption, Properties.Resources.menu_Report_ToolTip, Properties.Resources.button_BOMReport_face, Properties.Resources.button_BOMReport_mask, true, false, "QP_ShowReportOptions", ButtonEnabled.DocumentActiveLicensed, true, true);
                // Each licensed item subscribes SetLicensed, so its enabled state follows licence
                // changes raised by the Application singleton.
                Application.GetInstance.Application_LicenseStateChanged += vcbbShowReport.SetLicensed;

                // Link the data
                VisiCommandBarButton vclbLinkTheData = AddMenuItem(mainMenuPopup, Properties.Resources.menu_LinkData_Caption, Properties.Resources.menu_LinkData_ToolTip, Properties.Resources.button_LinkData_face, Properties.Resources.button_LinkData_mask, false, false, "QP_ShowLinkDataOptions", ButtonEnabled.DocumentActiveLicensed, true, true);
                Application.GetInstance.Application_LicenseStateChanged += vclbLinkTheData.SetLicensed;

                // Include pages into the project
                VisiCommandBarButton vclbIncludePagesIntoProject = AddMenuItem(mainMenuPopup, Properties.Resources.menu_IncludePages_Caption, Properties.Resources.menu_IncludePages_ToolTip, null, null, false, false, "QP_ShowIncludePages", ButtonEnabled.DocumentActiveLicensed, true, true);
                Application.GetInstance.Application_LicenseStateChanged += vclbIncludePagesIntoProject.SetLicensed;

                // Convert a shape
                VisiCommandBarButton vcbbConfigureShape = AddMenuItem(mainMenuPopup, Properties.Resources.menu_ConfigureShape_Caption, Properties.Resources.menu_ConfigureShape_ToolTip, Properties.Resources.button_ConfigShape_face, Properties.Resources.button_ConfigShape_mask, true, false, "QP_ConvertShape", ButtonEnabled.SelectionActiveLicensed, true, false, IsOursParent.Document, true);
                Application.GetInstance.Application_LicenseStateChanged += vcbbConfigureShape.SetLicensed;

                // Smart Tags Toggle Button
                VisiCommandBarButton vcbbSmartTags = AddMenuItem(mainMenuPopup, Properties.Resources.menu_SmartTags_Caption, Properties.Resources.menu_SmartTags_ToolTip, Properties.Resources.button_SmartTags_face, Properties.Resources.button_SmartTags_mask, false, false, "QP_ToggleSmartTags", ButtonEnabled.DocumentActiveLicensed, true, true);
                // The smart tags item also subscribes to its state change event, so the pressed
                // state follows the toggle wherever it is changed.
                Application.GetInstance.Application_BOMDisplaySmartTagsButtonStateChanged += vcbbSmartTags.SetState;
                Application.GetInstance.Application_LicenseStateChanged += vcbbSmartTags.SetLicensed;


                // Status Window Toggle Button
                VisiCommandBarButton vcbbBOMStatus = AddMenuItem(mainMenuPopup, Properties.Resources.menu_BOMStatus_Caption, Properties.Resources.menu_BOMStatus_ToolTip, Properties.Resources.button_BOMStatus_face, Properties.Resources.button_BOMStatus_mask, true, false, "QP_ToggleBOMStatusWindow", ButtonEnabled.DocumentActiveLicensed, true, true);
                // The status window item follows its own state change event in the same way as the
                // smart tags item.
                Application.GetInstance.Application_BOMStatusWindowButtonStateChanged += vcbbBOMStatus.SetState;
                Application.GetInstance.Application_LicenseStateChanged += vcbbBOMStatus.SetLicensed;

                // Show the project properties
                VisiCommandBarButton vcbbProjectProperties = AddMenuItem(mainMenuPopup, Properties.Resources.menu_ProjectProperties_Caption, Properties.Resources.menu_ProjectProperties_ToolTip, Properties.Resources.button_Properties_face, Properties.Resources.button_Properties_mask, true, false, "QP_ShowProjectProperties", ButtonEnabled.DocumentActiveLicensed, true, true);
                Application.GetInstance.Application_LicenseStateChanged += vcbbProjectProperties.SetLicensed;

                // Sets up the document for BOMView
                VisiCommandBarButton vcbbConfigureView = AddMenuItem(mainMenuPopup, Properties.Resources.menu_ConfigureDocument_Caption, Properties.Resources.menu_ConfigureDocument_ToolTip, Properties.Resources.button_ConfigDoc_face, Properties.Resources.button_ConfigDoc_mask, false, false, "QP_ConfigDoc", ButtonEnabled.DocumentActiveLicensed);
                Application.GetInstance.Application_LicenseStateChanged += vcbbConfigureView.SetLicensed;

                // Sets up the document for BOMView from a template
                VisiCommandBarButton vcbbConfigFromTemplate = AddMenuItem(mainMenuPopup, Properties.Resources.menu_ConfigureDocumentFromTemplate_Caption, Properties.Resources.menu_ConfigureDocumentFromTemplate_ToolTip, Properties.Resources.button_ConfigureDocumentFromTemplate_face, Properties.Resources.button_ConfigureDocumentFromTemplate_mask, true, false, "QP_ConfigDocFromTemplate", ButtonEnabled.DocumentActiveLicensed, true, false);
                Application.GetInstance.Application_LicenseStateChanged += vcbbConfigFromTemplate.SetLicensed;

                // Sets up QuotePIX for a new BOMView
                VisiCommandBarButton vcbbNewDocument = AddMenuItem(mainMenuPopup, Properties.Resources.menu_NewDocument_Caption, Properties.Resources.menu_NewDocument_ToolTip, Properties.Resources.button_NewDoc_face, Properties.Resources.button_NewDoc_mask, false, true, "QP_NewDoc", ButtonEnabled.AlwaysActiveLicensed);
                Application.GetInstance.Application_LicenseStateChanged += vcbbNewDocument.SetLicensed;

                // This restores every original protection flag, not just msoBarNoCustomize.
                CmdBarMenu.Protection = previousProtection;


            }
            catch (Exception except) 
            {
                // Items added before a failure stay in m_listOfUIItems and on the menu.
                ExceptionFunctions.HandleError("QuotePix", "QuotePix", except);
            }
        }

        /// <summary>
        /// This function adds the PIX toolbar
        /// </summary>
        private void BuildToolbar() 
        {

            Trace.WriteLine("QUOTEPIX.DLL - UIBuilder::BuildToolbar");
            try 
            {
                CommandBars VisioCommands = m_visioApplication.CommandBars as CommandBars;
                CommandBar VisioCommandBar = null;
                bool BarAdded = false;

                try
                {
                    // The CommandBars indexer throws when no bar has this name. The exception is
                    // swallowed so VisioCommandBar stays null and a new bar is created.
                    VisioCommandBar = VisioCommands[Properties.Resources.caption_Toolbar];
                }
                catch
                {
                }

                if (VisioCommandBar == null)
                {
                    // Add the toolbar
                    VisioCommandBar = VisioCommands.Add(Properties.Resources.caption_Toolbar, MsoBarPosition.msoBarTop, false, false);

                    // Restrict the toolbar to the drawing window context
                    VisioCommandBar.Context = Convert.ToString(2, CultureInfo.InvariantCulture) + "*";

                    BarAdded = true;
                }

                // Add the buttons to it...
                if (VisioCommandBar != null)
                {
                    if ((BarAdded) ||
                        (UserSettings.Current.UIVersion != Assembly.GetExecutingAssembly().GetName().Version.ToString()))
                    {
                        // Make sure we have a clean slate to build on.. kill playground..
                        List<CommandBarControl> listOfControls = new List<CommandBarControl>();
                        // The controls are copied to a separate list first, so deleting them does
                        // not change the collection being enumerated.
                        foreach (CommandBarControl nextControl in VisioCommandBar.Controls)
                        {
                            listOfControls.Add(nextControl);
                        }
                        foreach (CommandBarControl nextControl in listOfControls)
                        {
                            nextControl.Delete(false);
                        }

                        // Store the new one built..
                        UserSettings.Current.UIVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        UserSettings.Current.SaveToFile();

                        // Add the new document button
                        AddToolbarItem(VisioCommandBar, MsoButtonStyle.msoButtonIcon,
                        Properties.Resources.toolbar_NewDocument_Caption, Properties.Resources.toolbar_NewDocument_ToolTip,
                        Properties.Resources.button_NewDoc_face, Properties.Resources.button_NewDoc_mask,
                        false, true, "QP_NewDoc",
                        ButtonEnabled.AlwaysActive);

                        // Configure the document from a template
                        VisiCommandBarButton vcbbSetupDefaultDocument = AddToolbarItem(VisioCommandBar, MsoButtonStyle.msoButtonIcon,
                        Properties.Resources.toolbar_ConfigureDocumentFromTemplate_Caption, Properties.Resources.toolbar_ConfigureDocumentFromTemplate_ToolTip,
                        Properties.Resources.button_ConfigureDocumentFromTemplate_face, Properties.Resources.button_ConfigureDocumentFromTemplate_mask,
                        true, false, "QP_ConfigDocFromTemplate",
                        ButtonEnabled.DocumentActive);
                        // The toolbar uses DocumentActive where the matching menu item uses
                        // DocumentActiveLicensed. Licence state reaches this button only through
                        // SetLicensed.
                        Application.GetInstance.Application_LicenseStateChanged += vcbbSetupDefaultDocument.SetLicensed;


                        // Configure the document
                        VisiCommandBarButton vcbbSetupDocument = AddToolbarItem(VisioCommandBar, MsoButtonStyle.msoButtonIcon,
                        Properties.Resources.toolbar_ConfigureDocument_Caption, Properties.Resources.toolbar_ConfigureDocument_ToolTip,
                        Properties.Resources.button_ConfigDoc_face, Properties.Resources.button_ConfigDoc_mask,
                        false, false, "QP_ConfigDoc",
                        ButtonEnabled.DocumentActive);
                        Application.GetInstance.Application_LicenseStateChanged += vcbbSetupDocument.SetLicensed;


                        // Convert the selected shape
                        VisiCommandBarButton VcbbConvertShape = AddToolbarItem(VisioCommandBar, MsoButtonStyle.msoButtonIcon,
                        Properties.Resources.toolbar_ConfigureShape_Caption, Properties.Resources.toolbar_ConfigureShape_ToolTip,
                        Properties.Resources.button_ConfigShape_face, Properties.Resources.button_ConfigShape_mask,
                        true, false, "QP_ConvertShape",
                        ButtonEnabled.SelectionActive, true, false, IsOursParent.Document, true);
                        Application.GetInstance.Application_LicenseStateChanged += VcbbConvertShape.SetLicensed;

                        // Get the project status
                        VisiCommandBarButton vcbbProjectStatus = AddToolbarItem(VisioCommandBar, MsoButtonStyle.msoButtonIcon,
                        Properties.Resources.toolbar_BOMStatus_Caption, Properties.Resources.toolbar_BOMStatus_ToolTip,
                        Properties.Resources.button_BOMStatus_face, Properties.Resources.button_BOMStatus_mask,
                        true, false, "QP_ToggleBOMStatusWindow",
                        ButtonEnabled.DocumentActive, true, true, IsOursParent.Document, true);
                        Application.GetInstance.Application_LicenseStateChanged += vcbbProjectStatus.SetLicensed;

                        // Smart Tags Toggle Button
                        VisiCommandBarButton vcbbSmartTags = AddToolbarItem(VisioCommandBar, MsoButtonStyle.msoButtonIcon,
                        Properties.Resources.toolbar_SmartTags_Caption, Properties.Resources.toolbar_SmartTags_ToolTip,
                        Properties.Resources.button_SmartTags_face, Properties.Resources.button_SmartTags_mask,
                        false, false, "QP_ToggleSmartTags",
                        ButtonEnabled.DocumentActive, true, true, IsOursParent.Document, true);
                        Application.GetInstance.Application_LicenseStateChanged += vcbbSmartTags.SetLicensed;


                    }
                }
                // The toolbar is kept whether or not its buttons were rebuilt, so ClearUI deletes
                // it on Dispose. The next build then finds no bar and creates it afresh.
                m_mainToolbar = VisioCommandBar;

                // The toolbar itself is always tracked as AlwaysActive.
                VisiCommandBar vcbMainToolbar = new VisiCommandBar(Application.GetInstance, VisioCommandBar, ButtonEnabled.AlwaysActive);
                m_listOfUIItems.Add(vcbMainToolbar);

            }
            catch (Exception except) 
            {
                ExceptionFunctions.HandleError("QuotePix", "QuotePix", except);
            }
        }

        /// <summary>
        /// Helper function for loading commandbarbutton faces and masks from a resource file
        /// </summary>
        /// <param name="commandBarButton">The commandbarbutton to apply the images to</param>
        /// <param name="face">The image to use as the button face</param>
        /// <param name="mask">Allows us to make part of the image transparent</param>
        private void LoadResIconForCommandBarButton(
            CommandBarButton commandBarButton, 
            Image face,
            Image mask) 
        {
            Trace.WriteLine("QUOTEPIX.DLL - UIBuilder::LoadResIconForCommandBarButton");

            // A null face or mask leaves the button's current picture or mask unchanged. Each is
            // converted and assigned independently.
            if (face != null)
            {
                commandBarButton.Picture = ImageToPictureConverter.Convert(face);
            }

            if (mask != null)
            {
                commandBarButton.Mask = ImageToPictureConverter.Convert(mask);
            }
        }

        /// <summary>
        /// Helper function to add a menu item without a button and image
        /// </summary>
        /// <param name="menuPopup">The menu to attach this menu item under</param>
        /// <param name="caption">The caption to use</param>
        /// <param name="tooltip">The tooltip to assign to the menu</param>
        /// <param name="markerEventActionArg">The marker event arguemnt</param>
        /// <returns></returns>
        private VisiCommandBarButton AddMenuItem(
            CommandBarPopup menuPopup, 
            string caption, 
            String tooltip,
            string markerEventActionArg, 
            ButtonEnabled enabledState)
        {
            // This overload has no images, no group start, and the item enabled.
            return AddMenuItem(
                menuPopup, 
                caption, 
                tooltip, 
                null,
                null,
                false, 
                true,
                markerEventActionArg,
                enabledState);
        }

        private VisiCommandBarButton AddMenuItem(            
            CommandBarPopup menuPopup, 
            string caption, 
            String tooltip,
            bool beginGroup,
            string markerEventActionArg,
            ButtonEnabled enabledState)
        {
            // This overload has no images and the item enabled.
            return AddMenuItem(
                menuPopup,
                caption,
                tooltip,
                null,
                null,
                beginGroup, 
                true,
                markerEventActionArg,
                enabledState);
        }

        /// <summary>
        /// Helper function to add a menu item with a button and image
        /// </summary>
        /// <param name="menuPopup">The menu to attach this menu item under</param>
        /// <param name="caption">The caption to use</param>
        /// <param name="tooltip">The tooltip to assign to the menu</param>
        /// <param name="face">The image to use on the bitmap</param>
        /// <param name="mask">The mask to use with this image, text color is transparent</param>
        /// <param name="markerEventActionArg">The marker event arguemnt</param>
        /// <returns></returns>
        private VisiCommandBarButton AddMenuItem(
            CommandBarPopup menuPopup, 
            string caption, 
            String tooltip, 
            Image face,
            Image mask,
            bool beginGroup,
            string markerEventActionArg,
            ButtonEnabled enabledState)
        {
            // This overload uses the given images with the item enabled.
            return AddMenuItem(
                menuPopup,
                caption,
                tooltip,
                face,
                mask,
                beginGroup,
                true,
                markerEventActionArg,
                enabledState);
        }

        private VisiCommandBarButton AddMenuItem(            
            CommandBarPopup menuPopup, 
            string caption, 
            String tooltip, 
            bool beginGroup,
            bool enabled,
            string markerEventActionArg,
            ButtonEnabled enabledState)
        {
            return AddMenuItem(
                menuPopup,
                caption,
                tooltip,
                null,
                null,
                beginGroup,
                enabled,
                markerEventActionArg,
                enabledState);
        }


        private VisiCommandBarButton AddMenuItem(
            CommandBarPopup menuPopup, 
            string caption, 
            String tooltip, 
            Image face,
            Image mask,
            bool beginGroup,
            bool enabled,
            string markerEventActionArg,
            ButtonEnabled enabledState)
        {
            // The IsOurs state check is off by default.
            return AddMenuItem(
                menuPopup,
                caption,
                tooltip,
                face,
                mask,
                beginGroup,
                enabled,
                markerEventActionArg,
                enabledState,
                false,
                false);
        }

        private VisiCommandBarButton AddMenuItem(
            CommandBarPopup menuPopup, 
            string caption, 
            String tooltip, 
            bool beginGroup,
            bool enabled,
            string markerEventActionArg,
            ButtonEnabled enabledState,
            bool isOurs,
            bool isOursValue)
        {
            return AddMenuItem(
                menuPopup,
                caption,
                tooltip,
                null,
                null,
                beginGroup,
                enabled,
                markerEventActionArg,
                enabledState,
                isOurs,
                isOursValue);
        }

        private VisiCommandBarButton AddMenuItem(
            CommandBarPopup menuPopup, 
            string caption, 
            String tooltip, 
            Image face,
            Image mask,
            bool beginGroup,
            bool enabled,
            string markerEventActionArg,
            ButtonEnabled enabledState,
            bool isOurs,
            bool isOursValue)
        {
            // By default there is no IsOurs parent check.
            return AddMenuItem(
                menuPopup,
                caption,
                tooltip,
                face,
                mask,
                beginGroup,
                enabled,
                markerEventActionArg,
                enabledState,
                isOurs,
                isOursValue,
                IsOursParent.None,
                false);
        }


        /// <summary>
        /// Helper function to add a menu item with a button and image
        /// </summary>
        /// <param name="menuPopup">The menu to attach this menu item under</param>
        /// <param name="caption">The caption to use</param>
        /// <param name="tooltip">The tooltip to assign to the menu</param>
        /// <param name="tag">The marker event action argument</param>
        /// <param name="beginGroup">True if this entry is to appear as the beginning of a group</param>
        /// <param name="enabled">True if this menu item is enabled</param>
        /// <returns></returns>
        internal VisiCommandBarPopUp AddParentMenuItem(
            CommandBarPopup menuPopup, 
            string caption, 
            string tooltip,
            string tag, 
            bool beginGroup,
            bool enabled,
            ButtonEnabled enabledState,
            bool isOurs,
            bool isOursValue,
            out CommandBarPopup newPopup)
        {
            // By default there is no IsOurs parent check.
            return AddParentMenuItem(
                menuPopup,
                caption,
                tooltip,
                tag,
                beginGroup,
                enabled,
                enabledState,
                isOurs,
                isOursValue,
                IsOursParent.None,
                false,
                out newPopup);
        }

        internal VisiCommandBarPopUp AddParentMenuItem(
    CommandBarPopup menuPopup,
    string caption,
    string tooltip,
    string tag,
    bool beginGroup,
    bool enabled,
    ButtonEnabled enabledState,
    bool isOurs,
    bool isOursValue,
    IsOursParent isOursParent,
    bool isOursParentValue,
    out CommandBarPopup newPopup)
        {
            // The new popup goes first in the parent's control collection (Before = 1) and is
            // temporary. It is always created, even when a matching wrapper already exists.
            CommandBarPopup addedPopup = (CommandBarPopup)menuPopup.CommandBar.Controls.Add(
                MsoControlType.msoControlPopup,
                Type.Missing,
                Type.Missing,
                1,
                true);
            addedPopup.Caption = caption;
            addedPopup.TooltipText = tooltip;
            addedPopup.BeginGroup = beginGroup;
            addedPopup.Enabled = enabled;
            // The tag is prefixed with the application ID. For example, a tag "X" becomes
            // "<ApplicationID>:X".
            addedPopup.Tag = Application.GetInstance.ApplicationID + ":" + tag;
            // Create a new wrapper object for this popup
            VisiCommandBarPopUp vcbpPopup = (VisiCommandBarPopUp)m_listOfUIItems.Find(delegate(IVisiCommandBar nextPopup)
            {
                return (nextPopup.ToString() == addedPopup.Tag);
            });
            // The IsOurs settings apply only to a newly created wrapper. On a match, the earlier
            // wrapper's settings stand and the arguments are ignored.
            if (vcbpPopup == null)
            {
                vcbpPopup = new VisiCommandBarPopUp(
                    Application.GetInstance,
                    addedPopup,
                    enabledState);
                vcbpPopup.IsOursStateCheck = isOurs;
                vcbpPopup.IsOursStateCheckValue = isOursValue;
                vcbpPopup.IsOursStateCheckParent = isOursParent;
                vcbpPopup.IsOursStateParentCheckValue = isOursParentValue;

                m_listOfUIItems.Add(vcbpPopup);
            }
            // The caller always receives the control that was just added, even when the returned
            // wrapper is a reused one.
            newPopup = addedPopup;
            return vcbpPopup;
        }

        /// <summary>
        /// Helper function to add a toolbar item with a button and image
        /// </summary>
        /// <param name="toolbar">The commandbar to attach this menu item under</param>
        /// <param name="style">The MsoButtonStyle type to use</param>
        /// <param name="caption">The caption to use</param>
        /// <param name="tooltip">The tooltip to assign to the menu</param>
        /// <param name="markerEventActionArg">The marker event action argument</param>
        /// <param name="beginGroup">True if this entry is to appear as the beginning of a group</param>
        /// <param name="enabled">True if this menu item is enabled</param>
        /// <returns></returns>
        internal VisiCommandBarButton AddToolbarItem(
            CommandBar toolbar,
            MsoButtonStyle style,
            string caption,
            string tooltip,
            bool beginGroup,
            bool enabled,
            string markerEventActionArg,
            ButtonEnabled enabledState)
        {
            return AddToolbarItem(
                toolbar,
                style,
                caption,
                tooltip,
                null,
                null,
                beginGroup,
                enabled,
                markerEventActionArg,
                enabledState);
        }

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
            ButtonEnabled enabledState)
        {
            // The IsOurs checks are off and there is no parent check.
            return AddToolbarItem(
                toolbar,
                style,
                caption,
                tooltip,
                face,
                mask,
                beginGroup,
                enabled,
                markerEventActionArg,
                enabledState,
                false,
                false,
                IsOursParent.None,
                false);
        }

        internal VisiCommandBarButton AddToolbarItem(
            CommandBar toolbar,
            MsoButtonStyle style,
            string caption,
            string tooltip,
            bool beginGroup,
            bool enabled,
            string markerEventActionArg,
            ButtonEnabled enabledState,
            bool isOurs,
            bool isOursValue,
            IsOursParent isOursParent,
            bool isOursParentValue)
        {
            // This overload has no images but passes through all IsOurs settings.
            return AddToolbarItem(
                toolbar,
                style,
                caption,
                tooltip,
                null,
                null,
                beginGroup,
                enabled,
                markerEventActionArg,
                enabledState,
                isOurs,
                isOursValue,
                isOursParent,
                isOursParentValue);
        }
    }
}
