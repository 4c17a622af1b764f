using System;
using Jalteren.QuotePix;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePixHost
{
    /// <summary>
    /// Plays the host's part: starts the host (the Visio stand-in), loads the add-in as the host does, shows its ribbon
    /// and the drawing's pages and shapes, and on exit unloads the add-in.
    /// Usage: QuotePixHost.exe [/version:N] [drawing]
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string drawing = null;
            int version = 14;
            foreach (string arg in args)
            {
                if (arg.StartsWith("/version:", StringComparison.OrdinalIgnoreCase)) { version = int.Parse(arg.Substring("/version:".Length)); }
                else { drawing = arg; }
            }

            System.Windows.Forms.Application.EnableVisualStyles();
            Visio.Application visioApplication = new Visio.Application();
            visioApplication.TypelibMinorVersion = version;
            if (drawing != null) { visioApplication.Documents.Open(drawing); }

            ThisAddIn addIn = new ThisAddIn(new Microsoft.Office.Tools.Factory());
            addIn.Load(visioApplication);

            // Hosts before version 14 have no ribbon: they show the add-in's classic menus instead.
            Microsoft.Office.Core.IRibbonExtensibility ribbon = version >= 14 ? addIn.GetRibbonExtensibility() : null;
            using (HostForm form = new HostForm(visioApplication, ribbon))
            {
                System.Windows.Forms.Application.Run(form);
            }

            addIn.Unload();
        }
    }
}
