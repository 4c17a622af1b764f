using System;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    // The jobs that set a document up: project properties and the pages included in the BOM.
    internal sealed partial class Document
    {
        internal void ShowProjectProperties(bool editable) { throw new NotImplementedException(); }
        internal void ShowIncludePages() { throw new NotImplementedException(); }
    }
}
