namespace Jalteren.VisiHelpers.MSVisio
{
    using Visio = Microsoft.Office.Interop.Visio;

    /// <summary>
    /// The add-in application as the helpers see it: its host and the id that marks documents, pages and shapes as ours.
    /// </summary>
    internal interface IApplication
    {
        string ApplicationID { get; }
        Visio.Application VisioApplication { get; }
    }

    /// <summary>
    /// How the add-in's anchored windows are placed in the host.
    /// </summary>
    internal interface IAddonWindowProps
    {
        Visio.VisWinTypes AddonWindowType { get; }
        Visio.VisWindowStates AddonWindowState { get; }
        System.Guid AddonWindowMergeID { get; }
        string AddonWindowMergeClass { get; }
        int AddonWindowMergePosition { get; }
    }
}
