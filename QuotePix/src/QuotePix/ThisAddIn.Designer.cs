using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The generated half of the add-in class: it takes the host's application object and wires Startup and Shutdown.
    /// </summary>
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        internal Visio.Application Application;

        public ThisAddIn(Microsoft.Office.Tools.Factory factory) : base(factory)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            Globals.ThisAddIn = this;
            Globals.Factory = this.ItemFactory;
            this.Application = (Visio.Application)this.HostApplication;
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(ThisAddIn_Shutdown);
        }
    }

    internal sealed partial class Globals
    {
        private static ThisAddIn _ThisAddIn;
        private static Microsoft.Office.Tools.Factory _factory;
        private static ThisRibbonCollection _ThisRibbonCollection;
    }

    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory) : base(factory)
        {
        }
    }
}
