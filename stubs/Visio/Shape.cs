// Stand-in for the host's type library (Microsoft.Office.Interop.Visio): shapes and their ShapeSheet (sections of named
// rows of cells). A cell is reached by name as the host names it: "User.Row", "Prop.Row.Label", "Actions.Row.Action",
// "SmartTags.Row.TagName", "Hyperlink.Row.SubAddress"; a name without a section ("PinX") is a cell of the Object section.
// A row's first column is its value ("Prop.Row" is "Prop.Row.Value").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.Office.Interop.Visio
{
    public partial class Shapes : IEnumerable
    {
        private readonly List<Shape> m_shapes = new List<Shape>();

        internal Shapes(Page page) { ContainingPage = page; }

        public Page ContainingPage { get; private set; }
        public short Count { get { return (short)m_shapes.Count; } }
        /// <summary>1-based index, or a shape name.</summary>
        public Shape this[object index]
        {
            get
            {
                if (index is string)
                {
                    Shape shape = m_shapes.Find(s => s.Name == (string)index || s.NameU == (string)index);
                    // A name with no shape throws ArgumentException in this stub, where Visio
                    // raises a COMException.
                    if (shape == null) { throw new ArgumentException("No shape named " + index); }
                    return shape;
                }
                // An index out of range fails here with the list's ArgumentOutOfRangeException,
                // not the COMException Visio gives.
                return m_shapes[Convert.ToInt32(index) - 1];
            }
        }
        /// <summary>
        /// An ID with no shape gives null in this stub, while Visio's ItemFromID throws.
        /// </summary>
        public Shape get_ItemFromID(int id) { return m_shapes.Find(s => s.ID == id); }

        internal Shape Create(string baseName)
        {
            Document document = ContainingPage.Document;
            int id = 1;
            foreach (Page page in document.Pages) { foreach (Shape shape in page.Shapes) { id = Math.Max(id, shape.ID + 1); } }
            Shape created = new Shape(document, ContainingPage, id);
            created.NameU = (baseName ?? "Sheet") + "." + id;
            m_shapes.Add(created);
            return created;
        }

        internal Shape Add(int id)
        {
            Shape created = new Shape(ContainingPage.Document, ContainingPage, id);
            m_shapes.Add(created);
            return created;
        }

        internal void Remove(Shape shape) { m_shapes.Remove(shape); }

        /// <summary>Enumerates by index, as the host does: a shape deleted meanwhile shifts the rest.</summary>
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_shapes.Count; i++) { yield return m_shapes[i]; }
        }
    }

    public partial class Shape
    {
        internal static readonly Dictionary<string, short> SectionPrefixes = new Dictionary<string, short>(StringComparer.OrdinalIgnoreCase)
        {
            { "User", (short)VisSectionIndices.visSectionUser }, { "Prop", (short)VisSectionIndices.visSectionProp },
            { "Actions", (short)VisSectionIndices.visSectionAction }, { "SmartTags", (short)VisSectionIndices.visSectionSmartTag },
            { "Hyperlink", (short)VisSectionIndices.visSectionHyperlink },
        };
        private static readonly Dictionary<short, string[]> SectionColumns = new Dictionary<short, string[]>
        {
            { (short)VisSectionIndices.visSectionUser, new[] { "Value", "Prompt" } },
            { (short)VisSectionIndices.visSectionProp, new[] { "Value", "Prompt", "Label", "Format", "SortKey", "Type", "Invisible" } },
            { (short)VisSectionIndices.visSectionAction, new[] { "Action", "Menu", "TagName", "ButtonFace", "Checked", "Disabled", "Invisible" } },
            { (short)VisSectionIndices.visSectionSmartTag, new[] { "TagName", "X", "Y", "DisplayMode", "ButtonFace", "Description", "Disabled" } },
            { (short)VisSectionIndices.visSectionHyperlink, new[] { "Address", "SubAddress", "Description", "ExtraInfo", "Frame", "NewWindow", "Default" } },
        };

        private readonly Dictionary<short, List<Row>> m_sections = new Dictionary<short, List<Row>>();
        private readonly Row m_objectRow;
        private string m_text = string.Empty;

        internal Shape(Document document, Page page, int id)
        {
            Document = document;
            ContainingPage = page;
            ID = id;
            m_objectRow = new Row(this, (short)VisSectionIndices.visSectionObject, 0, string.Empty);
        }

        public Document Document { get; private set; }
        public Application Application { get { return Document.Application; } }
        public Page ContainingPage { get; private set; }
        public int ID { get; private set; }
        public string NameU { get; set; }
        /// <summary>
        /// Name always equals NameU in this stub; in Visio the local name can differ from the
        /// universal one.
        /// </summary>
        public string Name { get { return NameU; } }
        /// <summary>Non-zero for a one-dimensional shape (a line or connector).</summary>
        public short OneD { get; set; }
        public string Text { get { return m_text; } set { m_text = value ?? string.Empty; Document.Saved = false; } }
        public bool Deleted { get; private set; }

        public void Delete()
        {
            Application.OnBeforeShapeDelete(this);
            foreach (Window window in Application.Windows) { window.Selection.Remove(this); }
            ContainingPage.Shapes.Remove(this);
            Deleted = true;
            Document.Saved = false;
        }

        internal void Added() { Application.OnShapeAdded(this); }

        internal void SetGeometry(double x1, double y1, double x2, double y2)
        {
            SetNumber("PinX", (x1 + x2) / 2);
            SetNumber("PinY", (y1 + y2) / 2);
            SetNumber("Width", Math.Abs(x2 - x1));
            SetNumber("Height", Math.Abs(y2 - y1));
        }

        private void SetNumber(string name, double value) { get_CellsU(name).FormulaU = value.ToString(CultureInfo.InvariantCulture); }

        // ---- ShapeSheet ----

        public short get_RowCount(short Section)
        {
            if (Section == (short)VisSectionIndices.visSectionObject) { return 1; }
            return (short)(m_sections.ContainsKey(Section) ? m_sections[Section].Count : 0);
        }

        public string get_RowName(short Section, short Row) { return Rows(Section)[Row].Name; }

        /// <summary>Adds a named row; a row of that name must not exist yet.</summary>
        public short AddNamedRow(short Section, string RowName, short RowTag)
        {
            // RowTag is ignored in this stub, whereas Visio uses it to set the new row's type.
            if (FindRow(Section, RowName) != null) { throw new ArgumentException("Row already exists: " + RowName); }
            List<Row> rows = Rows(Section);
            rows.Add(new Row(this, Section, (short)rows.Count, RowName));
            Document.Saved = false;
            return (short)(rows.Count - 1);
        }

        public void DeleteRow(short Section, short Row)
        {
            List<Row> rows = Rows(Section);
            rows.RemoveAt(Row);
            for (short i = 0; i < rows.Count; i++) { rows[i].Index = i; }
            Document.Saved = false;
        }

        public short get_CellExistsU(string localeIndependentCellName, short fExistsLocally)
        {
            // fExistsLocally is ignored, so any existing cell counts; Visio can restrict the
            // answer to cells the shape holds locally rather than inherits from its master.
            return (short)(Resolve(localeIndependentCellName, false) != null ? -1 : 0);
        }

        /// <summary>A cell by name; a row cell whose row does not exist throws, as the host does.</summary>
        public Cell get_CellsU(string localeIndependentCellName)
        {
            Cell cell = Resolve(localeIndependentCellName, true);
            // This stub throws ArgumentException, where Visio raises a COMException.
            if (cell == null) { throw new ArgumentException("Unexpected end of file or no such cell: " + localeIndependentCellName); }
            return cell;
        }

        internal Row FindRow(short section, string rowName)
        {
            List<Row> rows;
            if (!m_sections.TryGetValue(section, out rows)) { return null; }
            return rows.Find(r => string.Equals(r.Name, rowName, StringComparison.OrdinalIgnoreCase));
        }

        internal List<Row> Rows(short section)
        {
            List<Row> rows;
            if (!m_sections.TryGetValue(section, out rows)) { rows = new List<Row>(); m_sections[section] = rows; }
            return rows;
        }

        internal static string[] Columns(short section) { return SectionColumns[section]; }

        /// <summary>Every section row cell and Object cell, in order, with its full name (for saving and copying).</summary>
        internal IEnumerable<Cell> AllCells()
        {
            foreach (Cell cell in m_objectRow.Cells) { yield return cell; }
            foreach (KeyValuePair<short, List<Row>> section in m_sections)
            {
                foreach (Row row in section.Value) { foreach (Cell cell in row.Cells) { yield return cell; } }
            }
        }

        internal void CopySheetTo(Shape target)
        {
            foreach (Cell cell in AllCells())
            {
                if (cell.Row.Section != (short)VisSectionIndices.visSectionObject && target.FindRow(cell.Row.Section, cell.Row.Name) == null)
                {
                    target.AddNamedRow(cell.Row.Section, cell.Row.Name, 0);
                }
                target.Resolve(cell.Name, true).SetFormulaSilently(cell.FormulaU);
            }
        }

        private Cell Resolve(string name, bool create)
        {
            string[] parts = name.Split('.');
            short section;
            if (parts.Length >= 2 && SectionPrefixes.TryGetValue(parts[0], out section))
            {
                Row row = FindRow(section, parts[1]);
                if (row == null) { return null; }
                string column = parts.Length > 2 ? parts[2] : Columns(section)[0];
                if (Array.FindIndex(Columns(section), c => string.Equals(c, column, StringComparison.OrdinalIgnoreCase)) < 0) { return null; }
                // A row holds every column of its section; without create the answer is a cell that the row does not keep.
                return row.GetCell(column, create) ?? new Cell(row, column);
            }
            return m_objectRow.GetCell(name, create);
        }
    }

    public partial class Row
    {
        private readonly List<Cell> m_cells = new List<Cell>();

        internal Row(Shape shape, short section, short index, string name)
        {
            Shape = shape;
            Section = section;
            Index = index;
            Name = name;
        }

        public Shape Shape { get; private set; }
        public short Section { get; private set; }
        public short Index { get; internal set; }
        public string Name { get; private set; }
        internal IEnumerable<Cell> Cells { get { return m_cells; } }

        internal Cell GetCell(string column, bool create)
        {
            Cell cell = m_cells.Find(c => string.Equals(c.Column, column, StringComparison.OrdinalIgnoreCase));
            if (cell == null && create)
            {
                string[] columns;
                if (Section != (short)VisSectionIndices.visSectionObject) { columns = Shape.Columns(Section); column = columns[Array.FindIndex(columns, c => string.Equals(c, column, StringComparison.OrdinalIgnoreCase))]; }
                cell = new Cell(this, column);
                m_cells.Add(cell);
            }
            return cell;
        }
    }

    /// <summary>
    /// A ShapeSheet cell. It holds a formula; literal formulas (quoted strings, numbers, TRUE/FALSE) are evaluated,
    /// any other formula (an action, a reference) is kept as text and is its own string result.
    /// </summary>
    public partial class Cell
    {
        private string m_formula = string.Empty;

        internal Cell(Row row, string column)
        {
            Row = row;
            Column = column;
        }

        internal Row Row { get; private set; }
        internal string Column { get; private set; }

        public Document Document { get { return Row.Shape.Document; } }
        public Application Application { get { return Document.Application; } }
        public Row ContainingRow { get { return Row; } }
        public short Section { get { return Row.Section; } }
        public string Name
        {
            get
            {
                if (Row.Section == (short)VisSectionIndices.visSectionObject) { return Column; }
                string prefix = null;
                foreach (KeyValuePair<string, short> pair in Shape.SectionPrefixes) { if (pair.Value == Row.Section) { prefix = pair.Key; } }
                bool valueColumn = string.Equals(Column, Shape.Columns(Row.Section)[0], StringComparison.OrdinalIgnoreCase);
                return prefix + "." + Row.Name + (valueColumn ? string.Empty : "." + Column);
            }
        }
        public string LocalName { get { return Name; } }

        public string FormulaU
        {
            get { return m_formula; }
            set
            {
                SetFormulaSilently(value);
                Document.Changed(this);
            }
        }

        internal void SetFormulaSilently(string formula) { m_formula = formula ?? string.Empty; }

        public string get_ResultStr(object UnitsNameOrCode)
        {
            // The units argument is ignored here and in get_Result, so no unit conversion happens
            // as it does in Visio.
            object value = Evaluate();
            if (value is bool) { return (bool)value ? "TRUE" : "FALSE"; }
            if (value is double) { return ((double)value).ToString(CultureInfo.InvariantCulture); }
            return (string)value;
        }

        public double get_Result(object UnitsNameOrCode)
        {
            object value = Evaluate();
            if (value is bool) { return (bool)value ? 1 : 0; }
            if (value is double) { return (double)value; }
            double number;
            return double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0;
        }

        public double ResultIU { get { return get_Result(null); } }

        private object Evaluate()
        {
            // A formula such as 2*3 comes back as its own text here, where Visio would compute 6.
            string formula = m_formula.Trim();
            if (formula.StartsWith("=")) { formula = formula.Substring(1).Trim(); }
            if (formula.Length == 0) { return string.Empty; }
            if (formula.Length >= 2 && formula[0] == '"' && formula[formula.Length - 1] == '"')
            {
                return formula.Substring(1, formula.Length - 2).Replace("\"\"", "\"");
            }
            if (string.Equals(formula, "TRUE", StringComparison.OrdinalIgnoreCase)) { return true; }
            if (string.Equals(formula, "FALSE", StringComparison.OrdinalIgnoreCase)) { return false; }
            double number;
            if (double.TryParse(formula, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) { return number; }
            return formula;
        }
    }
}

namespace Microsoft.Office.Interop.Visio
{
    public partial class Shape
    {
        /// <summary>
        /// What the host does when the user picks an action (an Actions row, or a smart tag's action) of the shape: a
        /// QUEUEMARKEREVENT("context") formula queues the context with "/doc= /page= /shape= /shapeu=" appended; other
        /// formulas do nothing here.
        /// </summary>
        public void ExecuteAction(string actionRowName)
        {
            string formula = get_CellsU("Actions." + actionRowName + ".Action").FormulaU.Trim().TrimStart('=');
            const string marker = "QUEUEMARKEREVENT(";
            if (!formula.StartsWith(marker, StringComparison.OrdinalIgnoreCase) || !formula.EndsWith(")")) { return; }
            string argument = formula.Substring(marker.Length, formula.Length - marker.Length - 1).Trim();
            // The argument is taken as quoted text and not evaluated, so an expression that Visio
            // would compute reaches the queue as written.
            string context = argument.Trim('"').Replace("\"\"", "\"");
            int documentIndex = 1;
            foreach (Document document in Application.Documents) { if (document == Document) { break; } documentIndex++; }
            Application.QueueMarkerEvent(string.Format(CultureInfo.InvariantCulture, "{0} /doc={1} /page={2} /shape={3} /shapeu={4}", context, documentIndex, ContainingPage.Index, Name, NameU));
        }
    }
}
