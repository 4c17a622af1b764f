// Stand-in for the host's type library (Microsoft.Office.Interop.Visio): the host application. Documents live in memory
// (see DrawingFile.cs for the file format). Markers queued with QueueMarkerEvent are raised later, when the host is idle:
// the example host's message loop calls DoIdle from Application.Idle, and tests call it themselves.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Visio
{
    public partial class Application
    {
        private readonly Queue<string> m_markers = new Queue<string>();
        private string m_eventInfo = string.Empty;
        private int m_markerSequence;
        private int m_undoScopeCounter;
        private readonly Stack<int> m_openUndoScopes = new Stack<int>();
        private object m_commandBars;

        public Application()
        {
            Documents = new Documents(this);
            Windows = new Windows(this);
            TypelibMinorVersion = 14;
        }

        public Documents Documents { get; private set; }
        public Windows Windows { get; private set; }
        public Window ActiveWindow { get; internal set; }
        public Document ActiveDocument { get { return ActiveWindow == null ? null : ActiveWindow.Document; } }
        public Page ActivePage { get { return ActiveWindow == null ? null : ActiveWindow.Page as Page; } }
        public bool IsUndoingOrRedoing { get; set; }
        /// <summary>The handle of the host's main window: 0 until a host sets it.</summary>
        public int WindowHandle32 { get; set; }
        /// <summary>14 unless the host says otherwise; below 14 the add-in shows the classic menus.</summary>
        public int TypelibMinorVersion { get; set; }
        public object CommandBars { get { return m_commandBars ?? (m_commandBars = new Microsoft.Office.Core.CommandBars()); } }

        public event EApplication_MarkerEventEventHandler MarkerEvent;
        public event EApplication_CellChangedEventHandler CellChanged;
        public event EApplication_EnterScopeEventHandler EnterScope;
        public event EApplication_VisioIsIdleEventHandler VisioIsIdle;
        public event EApplication_AppObjActivatedEventHandler AppObjActivated;
        public event EApplication_WindowEventHandler WindowActivated;
        public event EApplication_WindowEventHandler WindowChanged;
        public event EApplication_WindowEventHandler SelectionChanged;
        public event EApplication_WindowEventHandler WindowOpened;
        public event EApplication_WindowEventHandler BeforeWindowClosed;
        public event EApplication_DocumentEventHandler DocumentCreated;
        public event EApplication_DocumentEventHandler DocumentOpened;
        public event EApplication_DocumentEventHandler BeforeDocumentClose;
        public event EApplication_ShapeEventHandler ShapeAdded;
        public event EApplication_ShapeEventHandler BeforeShapeDelete;

        public int QueueMarkerEvent(string ContextString)
        {
            m_markers.Enqueue(ContextString ?? string.Empty);
            return ++m_markerSequence;
        }

        /// <summary>The context of the marker being raised (visEvtIdMostRecent).</summary>
        public string get_EventInfo(int eventSequenceNumber) { return m_eventInfo; }

        public int BeginUndoScope(string bstrUndoScopeName)
        {
            m_openUndoScopes.Push(++m_undoScopeCounter);
            return m_undoScopeCounter;
        }

        public void EndUndoScope(int nScopeID, bool bCommit)
        {
            if (m_openUndoScopes.Count == 0 || m_openUndoScopes.Peek() != nScopeID) { throw new ArgumentException("No open undo scope " + nScopeID); }
            m_openUndoScopes.Pop();
        }

        /// <summary>What the host does when its message loop is idle: raise the queued markers, then the idle events.</summary>
        public void DoIdle()
        {
            while (m_markers.Count > 0)
            {
                string context = m_markers.Dequeue();
                m_eventInfo = context;
                if (MarkerEvent != null) { MarkerEvent(this, m_markerSequence, context); }
                m_eventInfo = string.Empty;
            }
            if (VisioIsIdle != null) { VisioIsIdle(this); }
        }

        /// <summary>The host's command scope around a command such as Duplicate Page.</summary>
        public void RunCommandScope(int commandID, string description, Action command)
        {
            if (EnterScope != null) { EnterScope(this, commandID, description); }
            command();
        }

        internal void Activate(Window window)
        {
            ActiveWindow = window;
            if (WindowActivated != null) { WindowActivated(window); }
            if (AppObjActivated != null) { AppObjActivated(this); }
        }

        internal void OnWindowOpened(Window window) { if (WindowOpened != null) { WindowOpened(window); } }
        internal void OnBeforeWindowClosed(Window window) { if (BeforeWindowClosed != null) { BeforeWindowClosed(window); } }
        internal void OnWindowChanged(Window window) { if (WindowChanged != null) { WindowChanged(window); } }
        internal void OnSelectionChanged(Window window) { if (SelectionChanged != null) { SelectionChanged(window); } }
        internal void OnDocumentCreated(Document document) { if (DocumentCreated != null) { DocumentCreated(document); } }
        internal void OnDocumentOpened(Document document) { if (DocumentOpened != null) { DocumentOpened(document); } }
        internal void OnBeforeDocumentClose(Document document) { if (BeforeDocumentClose != null) { BeforeDocumentClose(document); } }
        internal void OnCellChanged(Cell cell) { if (CellChanged != null) { CellChanged(cell); } }
        internal void OnShapeAdded(Shape shape) { if (ShapeAdded != null) { ShapeAdded(shape); } }
        internal void OnBeforeShapeDelete(Shape shape) { if (BeforeShapeDelete != null) { BeforeShapeDelete(shape); } }
    }
}
