// Stand-in for the Office core type library (Microsoft.Office.Core): the host's command bars, held in memory.
// Only the members that the add-in calls. A button's Execute() raises Click, as the host does when a user clicks it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoControlType { msoControlButton = 1, msoControlPopup = 10 }
    public enum MsoButtonState { msoButtonUp = 0, msoButtonDown = -1 }
    public enum MsoButtonStyle { msoButtonIcon = 1 }
    public enum MsoBarPosition { msoBarTop = 1 }
    [Flags]
    public enum MsoBarProtection { msoBarNoProtection = 0, msoBarNoCustomize = 1 }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    public class CommandBars
    {
        private readonly List<CommandBar> m_bars = new List<CommandBar>();

        /// <summary>
        /// Holds only this one bar, unlike the host, which starts with many built-in bars.
        /// </summary>
        public CommandBars()
        {
            m_bars.Add(new CommandBar(this, "Menu Bar"));
        }

        /// <summary>A bar by name (or 1-based index); an unknown name throws, as the host does.</summary>
        public CommandBar this[object index]
        {
            get
            {
                if (index is int) { return m_bars[(int)index - 1]; }
                CommandBar bar = m_bars.Find(b => string.Equals(b.Name, Convert.ToString(index), StringComparison.OrdinalIgnoreCase));
                if (bar == null) { throw new ArgumentException("No command bar named " + index); }
                return bar;
            }
        }

        /// <summary>
        /// Position, MenuBar and Temporary are ignored here; the host uses them to place the bar
        /// and to drop a temporary bar when it closes.
        /// </summary>
        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            CommandBar bar = new CommandBar(this, Convert.ToString(Name));
            m_bars.Add(bar);
            return bar;
        }

        /// <summary>
        /// The first control that matches. With Visible the host looks only at the visible bars and not into their
        /// menus, which are closed: a button that is both on a menu and on a toolbar is found on the toolbar.
        /// </summary>
        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible)
        {
            // Id is ignored here, while the host also uses Id to find built-in controls.
            bool visibleOnly = Visible is bool && (bool)Visible;
            foreach (CommandBar bar in m_bars)
            {
                if (visibleOnly && !bar.Visible) { continue; }
                List<CommandBarControl> found = new List<CommandBarControl>();
                bar.Controls.Collect(Type, Tag, found, !visibleOnly);
                foreach (CommandBarControl control in found) { if (!visibleOnly || control.Visible) { return control; } }
            }
            return null;
        }

        /// <summary>Every control of every bar that matches; null when none does, as the host answers.</summary>
        public CommandBarControls FindControls(object Type, object Id, object Tag, object Visible)
        {
            List<CommandBarControl> found = FindAll(Type, Tag);
            return found.Count == 0 ? null : new CommandBarControls(null, found);
        }

        internal void Remove(CommandBar bar) { m_bars.Remove(bar); }

        private List<CommandBarControl> FindAll(object type, object tag)
        {
            List<CommandBarControl> found = new List<CommandBarControl>();
            foreach (CommandBar bar in m_bars) { bar.Controls.Collect(type, tag, found, true); }
            return found;
        }
    }

    public class CommandBar
    {
        private readonly CommandBars m_owner;

        internal CommandBar(CommandBars owner, string name)
        {
            m_owner = owner;
            Name = name;
            Enabled = true;
            Visible = true;
            Controls = new CommandBarControls(this, new List<CommandBarControl>());
        }

        public string Name { get; private set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }
        public string Context { get; set; }
        public MsoBarProtection Protection { get; set; }
        public CommandBarControls Controls { get; private set; }

        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
        {
            List<CommandBarControl> found = new List<CommandBarControl>();
            Controls.Collect(Type, Tag, found, Recursive is bool && (bool)Recursive);
            foreach (CommandBarControl control in found)
            {
                if (Visible is bool && (bool)Visible && !control.Visible) { continue; }
                // Without a tag the caption names the control.
                if (Tag is string && (string)Tag == control.Tag) { return control; }
                if (Tag is string && (string)Tag == control.Caption && string.IsNullOrEmpty(control.Tag)) { return control; }
                if (!(Tag is string)) { return control; }
            }
            return null;
        }

        public void Delete() { m_owner.Remove(this); }
    }

    public class CommandBarControls : IEnumerable
    {
        private readonly CommandBar m_bar;
        private readonly List<CommandBarControl> m_controls;

        internal CommandBarControls(CommandBar bar, List<CommandBarControl> controls)
        {
            m_bar = bar;
            m_controls = controls;
        }

        public int Count { get { return m_controls.Count; } }

        public CommandBarControl this[object index] { get { return m_controls[Convert.ToInt32(index) - 1]; } }

        /// <summary>Adds a button or a pop-up at Before (1-based), or at the end.</summary>
        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            // Id and Temporary are ignored here; the host adds the built-in control that Id names,
            // and drops a temporary control when it closes.
            CommandBarControl control;
            if (Type is MsoControlType && (MsoControlType)Type == MsoControlType.msoControlPopup) { control = new CommandBarPopup(); }
            else { control = new CommandBarButton(); }
            control.m_parentControls = this;
            if (Parameter is string) { control.Parameter = (string)Parameter; }
            int position = (Before is int) ? (int)Before - 1 : m_controls.Count;
            if (position < 0 || position > m_controls.Count) { position = m_controls.Count; }
            m_controls.Insert(position, control);
            return control;
        }

        internal void Remove(CommandBarControl control) { m_controls.Remove(control); }

        internal void Collect(object type, object tag, List<CommandBarControl> found, bool recursive)
        {
            foreach (CommandBarControl control in m_controls)
            {
                bool typeMatches = !(type is MsoControlType) || control.Type == (MsoControlType)type;
                bool tagMatches = !(tag is string) || control.Tag == (string)tag || control.Caption == (string)tag;
                if (typeMatches && tagMatches) { found.Add(control); }
                CommandBarPopup popup = control as CommandBarPopup;
                if (popup != null && recursive) { popup.CommandBar.Controls.Collect(type, tag, found, true); }
            }
        }

        public IEnumerator GetEnumerator() { return new List<CommandBarControl>(m_controls).GetEnumerator(); }
    }

    public class CommandBarControl
    {
        internal CommandBarControls m_parentControls;

        public CommandBarControl() { Enabled = true; Visible = true; }

        public virtual MsoControlType Type { get { return MsoControlType.msoControlButton; } }
        public string Caption { get; set; }
        public string TooltipText { get; set; }
        public string Tag { get; set; }
        public string Parameter { get; set; }
        public bool BeginGroup { get; set; }
        public bool Enabled { get; set; }
        public bool Visible { get; set; }

        public void Delete(object Temporary)
        {
            // Temporary is ignored here; in the host, a control deleted with Temporary true comes
            // back in the next session.
            if (m_parentControls != null) { m_parentControls.Remove(this); }
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        public MsoButtonState State { get; set; }
        public MsoButtonStyle Style { get; set; }
        public stdole.IPictureDisp Picture { get; set; }
        public stdole.IPictureDisp Mask { get; set; }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        /// <summary>What the host does when the user clicks the button.</summary>
        public void Execute()
        {
            bool cancelDefault = false;
            if (Click != null) { Click(this, ref cancelDefault); }
        }
    }

    public class CommandBarPopup : CommandBarControl
    {
        public CommandBarPopup()
        {
            CommandBar = new CommandBar(new CommandBars(), string.Empty);
        }

        public override MsoControlType Type { get { return MsoControlType.msoControlPopup; } }
        public CommandBar CommandBar { get; private set; }
        public CommandBarControls Controls { get { return CommandBar.Controls; } }
    }
}
