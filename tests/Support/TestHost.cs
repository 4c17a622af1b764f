using System;
using System.IO;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.Tests
{
    /// <summary>
    /// Test helper: a host (the Visio stand-in) with a drawing written from XML, and a scratch folder.
    /// </summary>
    internal static class TestHost
    {
        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "quotepix-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>Opens a drawing whose file holds the given XML, in a new stand-in host.</summary>
        internal static Visio.Document OpenDrawing(string xml, out Visio.Application visioApplication)
        {
            string file = Path.Combine(NewFolder(), "Drawing.vsdx.xml");
            File.WriteAllText(file, xml);
            visioApplication = new Visio.Application();
            return visioApplication.Documents.Open(file);
        }
    }
}
