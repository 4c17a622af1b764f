// Stand-in for the host's type library (Microsoft.Office.Interop.Visio): the enumerations and event delegates that
// the add-in names. Values follow the host's numbering where the code depends on it.
namespace Microsoft.Office.Interop.Visio
{
    /// <summary>
    /// Visio's own VisSectionIndices has many more sections; this stub declares only these six, so
    /// any other section must be cast from its number.
    /// </summary>
    public enum VisSectionIndices : short
    {
        visSectionObject = 1, visSectionAction = 240, visSectionUser = 242, visSectionProp = 243,
        visSectionHyperlink = 244, visSectionSmartTag = 247
    }
    public enum VisEventCodes { visEvtIdMostRecent = 0x1000 }
    public enum VisSelectionIteration { visSelModeSkipSub = 1024 }
    public enum VisSelectArgs : short { visSelect = 2 }
    public enum VisWinTypes { visAnchorBarAddon = 6 }
    public enum VisWindowStates { visWSFloating = 1 }
    public enum VisUICmds { visCmdDuplicatePage = 2383 }

    public delegate void EApplication_MarkerEventEventHandler(Application app, int SequenceNum, string ContextString);
    public delegate void EApplication_CellChangedEventHandler(Cell Cell);
    public delegate void EApplication_EnterScopeEventHandler(Application app, int nScopeID, string bstrDescription);
    public delegate void EApplication_VisioIsIdleEventHandler(Application app);
    public delegate void EApplication_AppObjActivatedEventHandler(Application app);
    public delegate void EApplication_WindowEventHandler(Window Window);
    public delegate void EApplication_DocumentEventHandler(Document doc);
    public delegate void EApplication_ShapeEventHandler(Shape Shape);
}
