/*
 * Builds a window that shows the add-in's ribbon as plain buttons and calls its callbacks by name
 * through reflection. It mirrors the active window's pages and shapes in two lists, and choices
 * made in those lists are written back to the host window. Host events only set a dirty flag. The
 * lists are rebuilt from the WinForms Idle event after DoIdle has run queued work, while
 * m_updating stops a rebuild from echoing back to the host as a selection change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Office.Core;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePixHost
{
    /// <summary>
    /// The host's window: one button per control of the add-in's ribbon XML (grouped by group label), whose callbacks
    /// are called by name as the host calls them, the pages of the active document and the shapes of the active page
    /// (their selection is the host's selection). Queued markers run when the message loop is idle.
    /// </summary>
    internal sealed class HostForm : Form, IRibbonUI
    {
        private readonly Visio.Application m_visioApplication;
        /// <summary>
        /// Held as object because callbacks are found by method name with reflection, not through
        /// an interface.
        /// </summary>
        private readonly object m_ribbon;
        private readonly List<RibbonControl> m_controls = new List<RibbonControl>();
        private readonly ListBox m_pageList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly ListBox m_shapeList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, SelectionMode = SelectionMode.MultiExtended };
        /// <summary>
        /// Starts true so the first idle pass fills both lists.
        /// </summary>
        private bool m_listsChanged = true;
        /// <summary>
        /// True during RefreshLists, so the lists' SelectedIndexChanged handlers do not push the
        /// rebuild's own selection changes back to the host.
        /// </summary>
        private bool m_updating;
        /// <summary>
        /// Keeps OnIdle from starting again while a call of it is still under way.
        /// </summary>
        private bool m_idle;

        internal HostForm(Visio.Application visioApplication, IRibbonExtensibility ribbon)
        {
            m_visioApplication = visioApplication;
            m_ribbon = ribbon;
            Text = "QuotePix example host" + (visioApplication.ActiveDocument != null ? " - " + visioApplication.ActiveDocument.Name : string.Empty);
            Width = 1100;
            Height = 640;

            Panel lists = new Panel { Dock = DockStyle.Fill };
            GroupBox shapes = new GroupBox { Text = "Shapes of the active page (selection)", Dock = DockStyle.Fill };
            GroupBox pages = new GroupBox { Text = "Pages", Dock = DockStyle.Left, Width = 240 };
            shapes.Controls.Add(m_shapeList);
            pages.Controls.Add(m_pageList);
            lists.Controls.Add(shapes);
            lists.Controls.Add(pages);
            Controls.Add(lists);
            // Added after the lists because WinForms docks the last-added control first. The
            // ribbon therefore takes the top and the Fill panel gets the rest, just as the Left
            // pages box added after the Fill shapes box keeps its left strip.
            if (ribbon != null) { Controls.Add(BuildRibbon(ribbon.GetCustomUI("Microsoft.Visio.Drawing"))); }

            m_pageList.SelectedIndexChanged += delegate
            {
                if (m_updating || m_pageList.SelectedItem == null) { return; }
                m_visioApplication.ActiveWindow.Page = ((Item)m_pageList.SelectedItem).Value;
            };
            m_shapeList.SelectedIndexChanged += delegate
            {
                if (m_updating) { return; }
                Visio.Window window = m_visioApplication.ActiveWindow;
                // The whole list selection is re-applied each time, deselect all and then select
                // each picked row, so the host's selection ends up equal to the list's.
                window.DeselectAll();
                foreach (Item item in m_shapeList.SelectedItems) { window.Select(item.Value, (short)Visio.VisSelectArgs.visSelect); }
            };
            // Handlers only mark the lists stale. A burst of host events costs one rebuild at the
            // next idle.
            Visio.EApplication_WindowEventHandler windowChanged = delegate { m_listsChanged = true; };
            Visio.EApplication_ShapeEventHandler shapeChanged = delegate { m_listsChanged = true; };
            m_visioApplication.WindowActivated += windowChanged;
            m_visioApplication.WindowChanged += windowChanged;
            m_visioApplication.SelectionChanged += windowChanged;
            m_visioApplication.ShapeAdded += shapeChanged;
            m_visioApplication.BeforeShapeDelete += shapeChanged;
            System.Windows.Forms.Application.Idle += OnIdle;
            // Reading Handle creates the form's window here, and the host then reports it as its
            // main window, which dialog owners are taken from.
            m_visioApplication.WindowHandle32 = Handle.ToInt32();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Application.Idle is static; left subscribed, it would keep calling OnIdle and keep
            // the form reachable after it closes.
            System.Windows.Forms.Application.Idle -= OnIdle;
            base.OnFormClosed(e);
        }

        /// <summary>The host's idle time: queued markers run, then the lists follow what changed.</summary>
        private void OnIdle(object sender, EventArgs e)
        {
            if (m_idle) { return; }
            m_idle = true;
            try
            {
                // Queued work runs first, so the rebuild in the same pass already sees the changes
                // it made.
                m_visioApplication.DoIdle();
                if (m_listsChanged) { RefreshLists(); }
            }
            finally { m_idle = false; }
        }

        private void RefreshLists()
        {
            // Cleared before rebuilding, so an event raised during the rebuild marks the lists
            // stale again for the next idle pass.
            m_listsChanged = false;
            m_updating = true;
            // Clearing and re-selecting raise SelectedIndexChanged, which m_updating makes the
            // handlers ignore.
            m_pageList.Items.Clear();
            m_shapeList.Items.Clear();
            Visio.Window window = m_visioApplication.ActiveWindow;
            if (window != null)
            {
                foreach (Visio.Page page in window.Document.Pages) { m_pageList.Items.Add(new Item(page.Name, page)); }
                foreach (Visio.Shape shape in ((Visio.Page)window.Page).Shapes)
                {
                    m_shapeList.Items.Add(new Item(shape.Name + (shape.Text.Length > 0 ? "  \"" + shape.Text + "\"" : string.Empty), shape));
                }
                // Matching uses == on object, so a row is marked only when it holds the very
                // object the window returns.
                for (int i = 0; i < m_pageList.Items.Count; i++) { if (((Item)m_pageList.Items[i]).Value == window.Page) { m_pageList.SetSelected(i, true); } }
                foreach (Visio.Shape selected in window.Selection)
                {
                    // The shape list allows several selected rows, so every selected shape gets
                    // its row marked.
                    for (int i = 0; i < m_shapeList.Items.Count; i++) { if (((Item)m_shapeList.Items[i]).Value == selected) { m_shapeList.SetSelected(i, true); } }
                }
            }
            m_updating = false;
        }

        private Control BuildRibbon(string customUI)
        {
            FlowLayoutPanel tab = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding(4) };
            // Malformed ribbon XML throws here, out of the constructor.
            XElement root = XElement.Parse(customUI);
            // Groups are found at any depth. Every direct child of a group becomes one button;
            // only a toggleButton becomes a CheckBox.
            foreach (XElement groupElement in root.Descendants())
            {
                if (groupElement.Name.LocalName != "group") { continue; }
                FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(0) };
                buttons.Controls.Add(new Label { Text = (string)groupElement.Attribute("label"), Width = 90, Height = 28, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(Font, FontStyle.Bold) });
                foreach (XElement element in groupElement.Elements())
                {
                    RibbonControl control = new RibbonControl(element);
                    control.Button.Click += delegate { OnAction(control); };
                    buttons.Controls.Add(control.Button);
                    m_controls.Add(control);
                }
                tab.Controls.Add(buttons);
            }
            // onLoad runs once all buttons exist and receives this form as the IRibbonUI. The
            // Invalidate that follows then reads every control's starting state.
            Call((string)root.Attribute("onLoad"), this);
            ((IRibbonUI)this).Invalidate();
            return tab;
        }

        private void OnAction(RibbonControl control)
        {
            CheckBox toggle = control.Button as CheckBox;
            // A CheckBox has already flipped Checked when Click fires, so the callback gets the
            // new pressed state.
            if (toggle != null) { Call(control.Callback("onAction"), control, toggle.Checked); }
            else { Call(control.Callback("onAction"), control); }
        }

        /// <summary>Calls a ribbon callback by name; a callback that throws (or none) gives null.</summary>
        private object Call(string callback, params object[] args)
        {
            if (callback == null) { return null; }
            try
            {
                // A missing method name makes GetMethod return null, so the call throws and the
                // exception is caught below. Invoke wraps a callback's own exception, which is why
                // the log prefers InnerException.
                return m_ribbon.GetType().GetMethod(callback).Invoke(m_ribbon, args);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("QuotePixHost - ribbon callback " + callback + ": " + (ex.InnerException ?? ex).Message);
                return null;
            }
        }

        /// <summary>Re-reads every control's state; a callback that throws leaves the control enabled, visible, not pressed.</summary>
        void IRibbonUI.Invalidate()
        {
            foreach (RibbonControl control in m_controls)
            {
                // "as bool?" turns null or any non-bool result into the default. For example, a
                // control without getEnabled gets null from Call and stays enabled.
                control.Button.Enabled = (Call(control.Callback("getEnabled"), control) as bool?) ?? true;
                control.Button.Visible = (Call(control.Callback("getVisible"), control) as bool?) ?? true;
                CheckBox toggle = control.Button as CheckBox;
                if (toggle != null) { toggle.Checked = (Call(control.Callback("getPressed"), control) as bool?) ?? false; }
            }
        }

        /// <summary>A control of the ribbon XML, as the host hands it to the callbacks.</summary>
        private sealed class RibbonControl : IRibbonControl
        {
            private readonly XElement m_element;

            internal RibbonControl(XElement element)
            {
                m_element = element;
                // Id is null when the element has no id attribute; the label then falls back to
                // Id.
                Id = (string)element.Attribute("id");
                string label = (string)element.Attribute("label") ?? Id;
                Button = element.Name.LocalName == "toggleButton"
                    ? (ButtonBase)new CheckBox { Text = label, Appearance = Appearance.Button, AutoSize = true, TextAlign = ContentAlignment.MiddleCenter }
                    : new Button { Text = label, AutoSize = true };
            }

            public string Id { get; private set; }
            internal ButtonBase Button { get; private set; }
            /// <summary>
            /// An absent attribute gives null, which Call treats as "no callback".
            /// </summary>
            internal string Callback(string name) { return (string)m_element.Attribute(name); }
        }

        private sealed class Item
        {
            internal Item(string text, object value) { Text = text; Value = value; }
            internal string Text { get; private set; }
            internal object Value { get; private set; }
            /// <summary>
            /// The lists display items through ToString.
            /// </summary>
            public override string ToString() { return Text; }
        }
    }
}
