using System;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    // The HVAC jobs: table of contents and cables.
    internal sealed partial class Document
    {
        internal bool IsHVACDocument { get { throw new NotImplementedException(); } }
        internal void OnCreateTOC(Visio.Application visioApplication) { throw new NotImplementedException(); }
        internal void OnCopyCableToPage() { throw new NotImplementedException(); }
        internal void OnMoveCableToPage() { throw new NotImplementedException(); }
        internal void OnCableGroupEdit() { throw new NotImplementedException(); }
    }
}
