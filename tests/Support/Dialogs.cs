using System;
using System.Windows.Forms;

namespace Jalteren.Tests
{
    /// <summary>
    /// Test helper: answers the next modal dialog of a type, as a user would, from inside its message loop.
    /// </summary>
    internal static class Dialogs
    {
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
                        System.Windows.Forms.Application.Idle -= onIdle;
                        answer(dialog);
                        return;
                    }
                }
            };
            System.Windows.Forms.Application.Idle += onIdle;
        }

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
