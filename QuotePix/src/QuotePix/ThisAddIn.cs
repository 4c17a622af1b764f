using System;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The add-in as the host loads it: it starts the application on Startup, disposes it on Shutdown, and hands the
    /// host the ribbon.
    /// </summary>
    public partial class ThisAddIn
    {
        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            Jalteren.QuotePix.Application.Create(this.Application, UserCellValues.Application);
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            if (Jalteren.QuotePix.Application.GetInstance != null) { Jalteren.QuotePix.Application.GetInstance.Dispose(); }
        }

        protected override Microsoft.Office.Core.IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            return new AppRibbon();
        }
    }
}
