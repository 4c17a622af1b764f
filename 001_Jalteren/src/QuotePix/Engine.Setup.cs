using System;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    // The jobs that make or configure a document.
    internal sealed partial class Engine
    {
        internal void ShowNewDocumentDialog() { throw new NotImplementedException(); }
        internal void ConfigureDocument(Visio.Document visioDocument) { throw new NotImplementedException(); }
        internal void ConfigureDocumentFromTemplate(Visio.Document visioDocument) { throw new NotImplementedException(); }
    }
}
