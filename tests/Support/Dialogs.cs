using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Jalteren.Tests
{
    /// <summary>
    /// Test helper: answers the next modal dialog of a type, as a user would, from inside its message loop.
    /// </summary>
    internal static class Dialogs
    {
        private static readonly List<EventHandler> s_pending = new List<EventHandler>();

        /// <summary>
        /// When a form of type TForm is next open, calls answer with it (which fills it in and sets its DialogResult).
        /// </summary>
        internal static void AnswerNext<TForm>(Action<TForm> answer) where TForm : Form
        {
            EventHandler onIdle = null;
            onIdle = delegate
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    TForm dialog = form as TForm;
                    if (dialog != null && dialog.Visible)
                    {
                        Stop(onIdle);
                        answer(dialog);
                        return;
                    }
                }
            };
            s_pending.Add(onIdle);
            System.Windows.Forms.Application.Idle += onIdle;
        }

        /// <summary>Drops the answers whose dialog never opened, so that none answers a later test's dialog.</summary>
        internal static void DropPending()
        {
            foreach (EventHandler onIdle in s_pending.ToArray()) { Stop(onIdle); }
        }

        private static void Stop(EventHandler onIdle)
        {
            s_pending.Remove(onIdle);
            System.Windows.Forms.Application.Idle -= onIdle;
        }

        /// <summary>Runs the action, closing each form that opens meanwhile; returns their captions.</summary>
        internal static List<string> CloseAll(Action action)
        {
            List<string> captions = new List<string>();
            EventHandler closeAny = delegate
            {
                foreach (Form form in new List<Form>(System.Windows.Forms.Application.OpenForms.Cast<Form>()))
                {
                    if (form.Visible) { captions.Add(form.Text); form.Close(); }
                }
            };
            System.Windows.Forms.Application.Idle += closeAny;
            try { action(); }
            finally { System.Windows.Forms.Application.Idle -= closeAny; }
            return captions;
        }

        /// <summary>The settings object that a settings dialog's property grid edits.</summary>
        internal static T Settings<T>(Form form) { return (T)Find<PropertyGrid>(form, grid => true).SelectedObject; }

        /// <summary>Presses the dialog's button with this text.</summary>
        internal static void Press(Form form, string buttonText)
        {
            Button button = Find<Button>(form, b => b.Text == buttonText);
            if (button == null) { throw new InvalidOperationException("No button " + buttonText); }
            button.PerformClick();
        }

        internal static T Find<T>(Control parent, Predicate<T> match) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T;
                if (found != null && match(found)) { return found; }
                found = Find(child, match);
                if (found != null) { return found; }
            }
            return null;
        }
    }
}
