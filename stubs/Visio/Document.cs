// Stand-in for the host's type library (Microsoft.Office.Interop.Visio): documents, pages and windows, held in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Visio
{
    public partial class Documents : IEnumerable
    {
        private readonly Application m_application;
        private readonly List<Document> m_documents = new List<Document>();
        private int m_untitled;

        internal Documents(Application application) { m_application = application; }

        public short Count { get { return (short)m_documents.Count; } }
        /// <summary>1-based index or name.</summary>
        public Document this[object index]
        {
            get
            {
                // A name that matches no open document gives null in this stub, while Visio raises
                // an error for an unknown document name.
                if (index is string) { return m_documents.Find(d => string.Equals(d.Name, (string)index, StringComparison.OrdinalIgnoreCase)); }
                return m_documents[Convert.ToInt32(index) - 1];
            }
        }

        /// <summary>A new untitled document, empty or made from a drawing file used as template.</summary>
        public Document Add(string FileName)
        {
            Document document = new Document(m_application, "Drawing" + (++m_untitled));
            if (!string.IsNullOrEmpty(FileName)) { DrawingFile.Load(document, FileName); }
            if (document.Pages.Count == 0) { document.Pages.Add(); }
            Attach(document);
            m_application.OnDocumentCreated(document);
            return document;
        }

        /// <summary>Opens a drawing file; it keeps its path.</summary>
        public Document Open(string FileName)
        {
            string fullName = System.IO.Path.GetFullPath(FileName);
            Document document = new Document(m_application, System.IO.Path.GetFileName(fullName));
            DrawingFile.Load(document, fullName);
            if (document.Pages.Count == 0) { document.Pages.Add(); }
            document.SetFullName(fullName);
            Attach(document);
            m_application.OnDocumentOpened(document);
            return document;
        }

        private void Attach(Document document)
        {
            m_documents.Add(document);
            document.Saved = true;
            Window window = m_application.Windows.Open(document);
            m_application.Activate(window);
        }

        internal void Remove(Document document) { m_documents.Remove(document); }

        public IEnumerator GetEnumerator() { return new List<Document>(m_documents).GetEnumerator(); }
    }

    public partial class Document
    {
        private string m_fullName;

        internal Document(Application application, string name)
        {
            Application = application;
            Name = name;
            Pages = new Pages(this);
            DocumentSheet = new Shape(this, null, 0);
            DataRecordsets = new DataRecordsets(this);
            Title = Subject = Company = Manager = Description = string.Empty;
        }

        public Application Application { get; private set; }
        public string Name { get; private set; }
        /// <summary>The folder of a saved drawing, with a trailing separator; empty before it is saved.</summary>
        public string Path { get { return m_fullName == null ? string.Empty : System.IO.Path.GetDirectoryName(m_fullName) + System.IO.Path.DirectorySeparatorChar; } }
        public string FullName { get { return m_fullName ?? Name; } }
        public Pages Pages { get; private set; }
        public Shape DocumentSheet { get; private set; }
        public DataRecordsets DataRecordsets { get; private set; }
        public bool Saved { get; set; }
        public string Title { get; set; }
        public string Subject { get; set; }
        public string Company { get; set; }
        public string Manager { get; set; }
        public string Description { get; set; }

        internal void SetFullName(string fullName)
        {
            m_fullName = fullName;
            Name = System.IO.Path.GetFileName(fullName);
        }

        public void SaveAs(string FileName)
        {
            string fullName = System.IO.Path.GetFullPath(FileName);
            DrawingFile.Save(this, fullName);
            SetFullName(fullName);
            Saved = true;
        }

        public void Close()
        {
            Application.OnBeforeDocumentClose(this);
            Application.Windows.CloseAll(this);
            Application.Documents.Remove(this);
        }

        internal void Changed(Cell cell)
        {
            Saved = false;
            Application.OnCellChanged(cell);
        }
    }

    public partial class Pages : IEnumerable
    {
        private readonly List<Page> m_pages = new List<Page>();
        private int m_nextID;

        internal Pages(Document document) { Document = document; }

        public Document Document { get; private set; }
        public short Count { get { return (short)m_pages.Count; } }

        /// <summary>1-based index, or a page name.</summary>
        public Page this[object index]
        {
            get
            {
                if (index is string)
                {
                    Page page = m_pages.Find(p => string.Equals(p.Name, (string)index, StringComparison.OrdinalIgnoreCase) || string.Equals(p.NameU, (string)index, StringComparison.OrdinalIgnoreCase));
                    if (page == null) { throw new ArgumentException("No page named " + index); }
                    return page;
                }
                return m_pages[Convert.ToInt32(index) - 1];
            }
        }

        public Page Add()
        {
            Page page = new Page(Document, m_nextID++, null);
            m_pages.Add(page);
            Document.Saved = false;
            return page;
        }

        internal Page Add(int id, string name)
        {
            Page page = new Page(Document, id, name);
            m_nextID = Math.Max(m_nextID, id + 1);
            m_pages.Add(page);
            return page;
        }

        internal int IndexOf(Page page) { return m_pages.IndexOf(page) + 1; }

        public IEnumerator GetEnumerator() { return new List<Page>(m_pages).GetEnumerator(); }
    }

    public partial class Page
    {
        private string m_name;

        internal Page(Document document, int id, string name)
        {
            Document = document;
            ID = id;
            m_name = name;
            Shapes = new Shapes(this);
            PageSheet = new Shape(document, this, 0);
        }

        public Document Document { get; private set; }
        public Application Application { get { return Document.Application; } }
        public int ID { get; private set; }
        public string Name { get { return m_name ?? "Page-" + Index; } set { m_name = value; Document.Saved = false; } }
        public string NameU { get { return Name; } }
        public short Index { get { return (short)Document.Pages.IndexOf(this); } }
        public Shapes Shapes { get; private set; }
        public Shape PageSheet { get; private set; }

        /// <summary>Draws a two-dimensional box.</summary>
        public Shape DrawRectangle(double x1, double y1, double x2, double y2)
        {
            Shape shape = Shapes.Create("Rectangle");
            shape.SetGeometry(x1, y1, x2, y2);
            shape.Added();
            return shape;
        }

        /// <summary>Drops a copy of a shape of any page or document (its cells, rows and text) at the given pin.</summary>
        public Shape Drop(object ObjectToDrop, double xPos, double yPos)
        {
            // Only a Shape can be dropped here: a Master or a Selection fails this cast with an
            // InvalidCastException, whereas Visio's Drop also accepts masters and selections.
            Shape source = (Shape)ObjectToDrop;
            Shape shape = Shapes.Create(source.NameU);
            source.CopySheetTo(shape);
            shape.Text = source.Text;
            shape.OneD = source.OneD;
            shape.get_CellsU("PinX").FormulaU = xPos.ToString(System.Globalization.CultureInfo.InvariantCulture);
            shape.get_CellsU("PinY").FormulaU = yPos.ToString(System.Globalization.CultureInfo.InvariantCulture);
            shape.Added();
            return shape;
        }

        /// <summary>The host's Duplicate Page command: a copy of this page after the last one, run in its command scope.</summary>
        public Page Duplicate()
        {
            Page copy = null;
            Application.RunCommandScope((int)VisUICmds.visCmdDuplicatePage, "Duplicate Page", delegate
            {
                copy = Document.Pages.Add();
                PageSheet.CopySheetTo(copy.PageSheet);
                foreach (Shape shape in Shapes) { copy.Drop(shape, shape.get_CellsU("PinX").ResultIU, shape.get_CellsU("PinY").ResultIU); }
            });
            return copy;
        }
    }

    public partial class Windows : IEnumerable
    {
        private readonly Application m_application;
        private readonly List<Window> m_windows = new List<Window>();

        internal Windows(Application application) { m_application = application; }

        public short Count { get { return (short)m_windows.Count; } }
        public Window this[short index] { get { return m_windows[index - 1]; } }

        internal Window Open(Document document)
        {
            Window window = new Window(m_application, document);
            m_windows.Add(window);
            m_application.OnWindowOpened(window);
            return window;
        }

        internal void CloseAll(Document document)
        {
            foreach (Window window in m_windows.FindAll(w => w.Document == document))
            {
                m_application.OnBeforeWindowClosed(window);
                m_windows.Remove(window);
                if (m_application.ActiveWindow == window) { m_application.ActiveWindow = null; }
            }
            if (m_application.ActiveWindow == null && m_windows.Count > 0) { m_application.Activate(m_windows[m_windows.Count - 1]); }
        }

        public IEnumerator GetEnumerator() { return new List<Window>(m_windows).GetEnumerator(); }
    }

    public partial class Window
    {
        private Page m_page;

        internal Window(Application application, Document document)
        {
            Application = application;
            Document = document;
            m_page = document.Pages.Count > 0 ? document.Pages[1] : null;
            Selection = new Selection();
        }

        public Application Application { get; private set; }
        public Document Document { get; private set; }
        public Selection Selection { get; private set; }

        /// <summary>The page shown; set it to a page object or a page name.</summary>
        public object Page
        {
            get { return m_page; }
            set
            {
                m_page = value as Page ?? Document.Pages[Convert.ToString(value)];
                Selection.Clear();
                Application.OnWindowChanged(this);
            }
        }

        public void Activate() { Application.Activate(this); }

        public void Select(object SheetObject, short SelectAction)
        {
            // SelectAction is ignored, so the shape is always added to the selection; in Visio,
            // passing visDeselect removes the shape from the selection instead.
            Selection.Add((Shape)SheetObject);
            Application.OnSelectionChanged(this);
        }

        public void DeselectAll()
        {
            Selection.Clear();
            Application.OnSelectionChanged(this);
        }
    }

    public partial class Selection : IEnumerable
    {
        private readonly List<Shape> m_shapes = new List<Shape>();

        internal Selection() { }

        public int Count { get { return m_shapes.Count; } }
        /// <summary>
        /// IterationMode is only stored: the indexer and enumeration ignore it, whereas in Visio it
        /// changes which shapes the selection reports.
        /// </summary>
        public int IterationMode { get; set; }
        public Shape this[int index] { get { return m_shapes[index - 1]; } }

        internal void Add(Shape shape) { if (!m_shapes.Contains(shape)) { m_shapes.Add(shape); } }
        internal void Remove(Shape shape) { m_shapes.Remove(shape); }
        internal void Clear() { m_shapes.Clear(); }

        public IEnumerator GetEnumerator() { return new List<Shape>(m_shapes).GetEnumerator(); }
    }
}
