using System;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.VisiHelpers.MSVisio
{
    /// <summary>
    /// Lets a dialog take the host's main window as its owner.
    /// </summary>
    internal sealed class VisioWindowWrapper : System.Windows.Forms.IWin32Window
    {
        private readonly IntPtr m_handle;

        public VisioWindowWrapper(Visio.Application visioApplication)
        {
            m_handle = new IntPtr(visioApplication.WindowHandle32);
        }

        public IntPtr Handle { get { return m_handle; } }
    }
}
