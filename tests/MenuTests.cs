/*
 * These tests check the classic menu and toolbar buttons that UIBuilder creates on a live host:
 * their tag, parameter and click dispatch, their enabled state on idle, and the pressed state
 * shared by copies of a toggle. The constructor loads the add-in, makes a builder, and adds a
 * temporary popup to the "Menu Bar" and a temporary QuotePix toolbar. Each test adds its buttons,
 * then drives the host with DoIdle or QueueMarkerEvent. Dispose releases the builder before the
 * add-in.
 */
using System;
using System.IO;
using System.Reflection;
using Jalteren.QuotePix;
using Jalteren.VisiHelpers.MSVisio.CommandBars;
using Microsoft.Office.Core;
using Xunit;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.Tests
{
    /// <summary>
    /// The classic menu and toolbar buttons (host version below 14), added through UIBuilder's overloads without images
    /// on a host at version 14, where BuildUI itself adds nothing.
    /// </summary>
    public class MenuTests : IDisposable
    {
        /// <summary>
        /// The host is created by the field initializer, so it exists before the constructor body
        /// loads the add-in into it.
        /// </summary>
        private readonly Visio.Application m_host = new Visio.Application();
        private readonly AddIn m_addIn;
        private readonly UIBuilder m_builder;
        private readonly CommandBarPopup m_menu;
        private readonly CommandBar m_toolbar;

        public MenuTests()
        {
            m_addIn = new AddIn(m_host);
            m_builder = new UIBuilder(m_host);
            CommandBars bars = (CommandBars)m_host.CommandBars;
            // The final true is Office's Temporary flag for the new popup.
            m_menu = (CommandBarPopup)bars["Menu Bar"].Controls.Add(MsoControlType.msoControlPopup, Type.Missing, Type.Missing, Type.Missing, true);
            // The arguments mean not a menu bar, and temporary.
            m_toolbar = bars.Add("QuotePix", MsoBarPosition.msoBarTop, false, true);
        }

        public void Dispose()
        {
            m_builder.Dispose();
            m_addIn.Dispose();
        }

        private VisiCommandBarButton AddMenuItem(string action, bool enabled, ButtonEnabled enabledState, bool isOurs, bool isOursValue)
        {
            // The nine parameter types select one overload of the private AddMenuItem. The
            // arguments below follow the same order, and the fourth is always true, which the
            // first test sees as BeginGroup.
            MethodInfo addMenuItem = typeof(UIBuilder).GetMethod("AddMenuItem", BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(CommandBarPopup), typeof(string), typeof(string), typeof(bool), typeof(bool), typeof(string), typeof(ButtonEnabled), typeof(bool), typeof(bool) }, null);
            return (VisiCommandBarButton)addMenuItem.Invoke(m_builder, new object[] { m_menu, action + " caption", action + " tip", true, enabled, action, enabledState, isOurs, isOursValue });
        }

        private Visio.Document OpenOurDrawing(string userCells, string shapes = "")
        {
            // A fresh folder for every call keeps the opened documents apart.
            string file = Path.Combine(TestHost.NewFolder(), "Ours.xml");
            // User.Application marks the drawing as ours. userCells go into its sheet and shapes
            // onto its single page.
            File.WriteAllText(file, "<Drawing><DocumentSheet><Cell N='User.Application' F='\"quotepix\"'/>" + userCells + "</DocumentSheet><Page ID='0' Name='Page-1'>" + shapes + "</Page></Drawing>");
            return m_host.Documents.Open(file);
        }

        [Fact]
        public void A_menu_or_toolbar_button_carries_tag_and_parameter_and_its_click_performs_the_action()
        {
            AddMenuItem("QP_ShowAbout", true, ButtonEnabled.AlwaysActive, false, false);
            m_builder.AddToolbarItem(m_toolbar, MsoButtonStyle.msoButtonIcon, "About", "About tip", false, true, "QP_ShowAbout", ButtonEnabled.AlwaysActive);

            // The same action is added once as a menu item and once as a toolbar button, and both
            // must behave alike.
            foreach (CommandBarButton button in new[] { (CommandBarButton)m_menu.Controls[1], (CommandBarButton)m_toolbar.Controls[1] })
            {
                Assert.Equal("quotepix:QP_ShowAbout", button.Tag);
                Assert.Equal("/app=quotepix /action=QP_ShowAbout", button.Parameter);
                bool shown = false;
                Dialogs.AnswerNext<AboutForm>(form => { shown = true; form.Close(); });
                button.Execute();
                Assert.True(shown);
            }
            Assert.Equal("QP_ShowAbout caption", m_menu.Controls[1].Caption);
            Assert.True(m_menu.Controls[1].BeginGroup);
        }

        [Fact]
        public void On_idle_a_document_button_is_enabled_only_when_licensed_with_a_document_of_ours()
        {
            VisiCommandBarButton wrapper = AddMenuItem("QP_ShowReportOptions", true, ButtonEnabled.DocumentActiveLicensed, true, true);
            CommandBarControl button = m_menu.Controls[1];

            // The sequence is: licensed with no document (off), our drawing (on), a plain new
            // document active (off), our window again (on), then unlicensed (off).
            wrapper.SetLicensed(true);
            m_host.DoIdle();
            Assert.False(button.Enabled);

            Visio.Document ours = OpenOurDrawing(string.Empty);
            m_host.DoIdle();
            Assert.True(button.Enabled);

            m_host.Documents.Add(string.Empty);
            m_host.DoIdle();
            Assert.False(button.Enabled);

            m_host.Windows[1].Activate();
            m_host.DoIdle();
            Assert.Same(ours, m_host.ActiveDocument);
            Assert.True(button.Enabled);

            // The expired trial, as Application hands it on with an empty marker.
            wrapper.SetLicensed(false);
            // An empty marker event is enough to make the next idle update the button.
            m_host.QueueMarkerEvent(string.Empty);
            m_host.DoIdle();
            Assert.False(button.Enabled);
        }

        [Fact]
        public void On_idle_a_selection_button_or_submenu_with_the_own_shape_check_is_enabled_only_for_a_shape_of_ours()
        {
            VisiCommandBarButton wrapper = AddMenuItem("QP_ConvertShape", true, ButtonEnabled.SelectionActiveLicensed, true, true);
            CommandBarControl menuItem = m_menu.Controls[1];
            CommandBarPopup popup;
            VisiCommandBarPopUp submenu = m_builder.AddParentMenuItem(m_menu, "Shape", "tip", "Shape", false, true, ButtonEnabled.SelectionActiveLicensed, true, true, out popup);
            wrapper.SetLicensed(true);
            submenu.SetLicensed(true);
            // Shape 1 has no User.Application cell and shape 2 has one, so only shape 2 counts as
            // ours.
            Visio.Shapes shapes = OpenOurDrawing(string.Empty, "<Shape ID='1'/><Shape ID='2'><Cell N='User.Application' F='\"quotepix\"'/></Shape>").Pages[1].Shapes;
            Visio.Shape ours = shapes[2];

            foreach (Visio.Shape shape in new[] { shapes[1], ours })
            {
                // Deselecting first leaves exactly one shape in the selection each time.
                m_host.ActiveWindow.DeselectAll();
                m_host.ActiveWindow.Select(shape, (short)Visio.VisSelectArgs.visSelect);
                m_host.DoIdle();
                Assert.Equal(shape == ours, menuItem.Enabled);
                Assert.Equal(shape == ours, popup.Enabled);
            }
        }

        [Fact]
        public void A_toolbar_that_is_always_active_for_the_licensed_stays_enabled_when_its_state_is_updated()
        {
            // UpdateState is given null, and the AlwaysActiveLicensed toolbar is still expected to
            // be enabled.
            new VisiCommandBar(m_addIn.Application, m_toolbar, ButtonEnabled.AlwaysActiveLicensed).UpdateState(null);
            Assert.True(m_toolbar.Enabled);
        }

        [Fact]
        public void SetState_presses_every_copy_of_a_toggle_button()
        {
            // The menu copy is added disabled. Its SetState is subscribed to the smart-tags state
            // event, and the toolbar copy comes from the public overload.
            VisiCommandBarButton menuItem = AddMenuItem("QP_ToggleSmartTags", false, ButtonEnabled.DocumentActiveLicensed, true, true);
            m_addIn.Application.Application_BOMDisplaySmartTagsButtonStateChanged += menuItem.SetState;
            m_builder.AddToolbarItem(m_toolbar, MsoButtonStyle.msoButtonIcon, "Smart tags", "tip", false, false, "QP_ToggleSmartTags", ButtonEnabled.DocumentActive, true, true, IsOursParent.Document, true);
            // The document stores smart tags as on, so both copies are expected to be pressed
            // down.
            OpenOurDrawing("<Cell N='User.qp_DisplaySmartTags' F='TRUE'/>");

            // QP_UpdateUI raises the state events for the active document, then updates every wrapper.
            m_host.QueueMarkerEvent("/app=quotepix /action=QP_UpdateUI");
            m_host.DoIdle();

            Assert.Equal(MsoButtonState.msoButtonDown, ((CommandBarButton)m_menu.Controls[1]).State);
            Assert.Equal(MsoButtonState.msoButtonDown, ((CommandBarButton)m_toolbar.Controls[1]).State);
        }
    }
}
