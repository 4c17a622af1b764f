// Stand-in for the Visual Studio Tools for Office runtime (Microsoft.Office.Tools): the add-in base class that the host
// loads, and the ribbon factory that the generated Globals class hands on. Only what ThisAddIn and Globals need.
using System;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools
{
    public class Factory
    {
        public Ribbon.RibbonFactory GetRibbonFactory() { return new Ribbon.RibbonFactory(); }
    }

    /// <summary>
    /// The host creates the add-in, calls Load with its application object (which raises Startup), asks for the ribbon
    /// with GetRibbonExtensibility, and calls Unload (which raises Shutdown) when it closes.
    /// </summary>
    public abstract class AddInBase
    {
        protected AddInBase(Factory factory) { ItemFactory = factory; }

        protected Factory ItemFactory { get; private set; }
        protected object HostApplication { get; private set; }

        public event EventHandler Startup;
        public event EventHandler Shutdown;

        protected virtual void Initialize() { }
        protected virtual IRibbonExtensibility CreateRibbonExtensibilityObject() { return null; }

        public void Load(object hostApplication)
        {
            HostApplication = hostApplication;
            Initialize();
            if (Startup != null) { Startup(this, EventArgs.Empty); }
        }

        public IRibbonExtensibility GetRibbonExtensibility() { return CreateRibbonExtensibilityObject(); }

        public void Unload()
        {
            if (Shutdown != null) { Shutdown(this, EventArgs.Empty); }
        }
    }
}

namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonFactory { }

    public abstract class RibbonCollectionBase
    {
        protected RibbonCollectionBase(RibbonFactory factory) { }
    }
}
