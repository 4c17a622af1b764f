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
        void InvalidateControl(string ControlID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }
}
