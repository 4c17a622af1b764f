// Stand-in for the Office core type library (Microsoft.Office.Core): the ribbon interfaces that the host hands an add-in.
namespace Microsoft.Office.Core
{
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonUI
    {
        void Invalidate();
    }

    public interface IRibbonControl
    {
        string Id { get; }
    }
}
