/*
 * Declares Win32 functions from shell32 and user32 for opening files or addresses and for sending
 * messages to and activating windows. Callers pass window handles and receive the raw integer
 * results.
 */
using System;
using System.Runtime.InteropServices;

namespace Jalteren.VisiHelpers.WinAPI
{
    /// <summary>
    /// This class contains Win32 API method calls.
    /// </summary>
    internal sealed class WinAPI
    {
        private WinAPI()
        {
        }
       
        [DllImport("shell32.dll")]
        public static extern int ShellExecute(IntPtr hWnd, string operation,
            string file, string parameters, string directory, int showCmd);      

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, 
            int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern int SetActiveWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern int SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Unlike SendMessage, which waits for the target window to process the message,
        /// PostMessage queues it and returns at once.
        /// </summary>
        [DllImport("user32.Dll")]
        public static extern int PostMessage(IntPtr hWnd, int wMsg, 
            int wParam, int lParam);
    }
}
