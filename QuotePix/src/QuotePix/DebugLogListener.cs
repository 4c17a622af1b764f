using System.Windows.Forms;
using System.Diagnostics;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// Represents an object that handles debug log events.
    /// </summary>
    internal sealed class DebugLogListener : TraceListener
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public DebugLogListener()
        {
            //force creation of the debug form
            DebugLogForm.GetInstance.ShowDebugForm();
        }

        /// <summary>
        /// When overridden in a derived class, writes the specified message without
        /// a carriage return or newline to the listener you are creating.
        /// </summary>
        /// <param name="debugItem">A message to write.</param>
        public override void Write(string debugItem)
        {
            // Write and WriteLine both hand the text to the form unchanged, so no newline is added
            // for WriteLine.
            DebugLogForm.GetInstance.AddDebugItem(debugItem);
        }

        /// <summary>
        /// When overridden in a derived class, writes the specified message and a
        /// newline to the listener you are creating.
        /// </summary>
        /// <param name="debugItem">A message to write.</param>
        public override void WriteLine(string debugItem)
        {
            // Each call goes through the form's GetInstance, so all messages land in the same
            // debug window that the constructor showed.
            DebugLogForm.GetInstance.AddDebugItem(debugItem);
        }
    }
}
