using System;
using System.Runtime.InteropServices;

namespace Jalteren.VisiHelpers.Web
{
    /// <summary>
    /// Provides static functions for launching default web browser.
    /// </summary>
    internal sealed class Browser
    {
        private Browser()
        {
        }

        [DllImport("shell32.dll")]
        private static extern int ShellExecute(IntPtr hWnd, string lpOperation,
            string lpFile, string lpParameters, string lpDirectory, IntPtr nShowCmd);

        /// <summary>
        /// Opens a default web browser window and navigate to the specified URL
        /// </summary>
        /// <param name="url">The web address to open.</param>
        public static void NavigateToURL(string url)
        {
            // A null verb runs the default action for the target, so a URL opens in the registered
            // browser; 1 is SW_SHOWNORMAL.
            ShellExecute(IntPtr.Zero, null, url, null, null, new IntPtr(1/*SW_SHOWNORMAL*/));
        }
    }
}
