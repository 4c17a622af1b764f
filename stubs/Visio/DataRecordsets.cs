// Stand-in for the host's type library (Microsoft.Office.Interop.Visio): a document's data recordsets (external data
// held as columns and rows in the drawing file) and linking a shape to one of their rows.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Visio
{
    public partial class DataRecordsets : IEnumerable
    {
        private readonly List<DataRecordset> m_recordsets = new List<DataRecordset>();

        internal DataRecordsets(Document document) { Document = document; }

        public Document Document { get; private set; }
        public int Count { get { return m_recordsets.Count; } }
        public DataRecordset this[int index] { get { return m_recordsets[index - 1]; } }
        public DataRecordset get_ItemFromID(int id)
        {
            DataRecordset recordset = m_recordsets.Find(r => r.ID == id);
            if (recordset == null) { throw new ArgumentException("No data recordset with ID " + id); }
            return recordset;
        }

        internal DataRecordset Add(int id, string name, string[] columns)
        {
            DataRecordset recordset = new DataRecordset(id, name, columns);
            m_recordsets.Add(recordset);
            return recordset;
        }

        public IEnumerator GetEnumerator() { return new List<DataRecordset>(m_recordsets).GetEnumerator(); }
    }

    public partial class DataRecordset
    {
        private readonly List<string[]> m_rows = new List<string[]>();

        internal DataRecordset(int id, string name, string[] columns)
        {
            ID = id;
            Name = name;
            ColumnNames = columns;
        }

        public int ID { get; private set; }
        public string Name { get; set; }
        /// <summary>Seconds between refreshes; 0 for none.</summary>
        public int RefreshInterval { get; set; }
        internal string[] ColumnNames { get; private set; }
        internal IList<string[]> Rows { get { return m_rows; } }

        internal void AddRow(string[] values) { m_rows.Add(values); }

        /// <summary>Row IDs (1-based) of every row; the criteria must be empty.</summary>
        public int[] GetDataRowIDs(string CriteriaString)
        {
            if (!string.IsNullOrEmpty(CriteriaString)) { throw new NotSupportedException("Criteria are not supported by this stand-in."); }
            int[] ids = new int[m_rows.Count];
            for (int i = 0; i < ids.Length; i++) { ids[i] = i + 1; }
            return ids;
        }

        /// <summary>Row 0 gives the column names, as the host does; other rows their values.</summary>
        public object[] GetRowData(int DataRowID)
        {
            return (object[])(DataRowID == 0 ? ColumnNames : m_rows[DataRowID - 1]).Clone();
        }
    }

    public partial class Shape
    {
        /// <summary>Links the shape to a data row: each column becomes a shape-data row labelled with its name and holding its value.</summary>
        public void LinkToData(int DataRecordsetID, int RowID, bool ApplyDataGraphic)
        {
            DataRecordset recordset = Document.DataRecordsets.get_ItemFromID(DataRecordsetID);
            object[] values = recordset.GetRowData(RowID);
            for (int i = 0; i < recordset.ColumnNames.Length; i++)
            {
                string rowName = "DR_" + System.Text.RegularExpressions.Regex.Replace(recordset.ColumnNames[i], "[^A-Za-z0-9_]", "_");
                if (FindRow((short)VisSectionIndices.visSectionProp, rowName) == null) { AddNamedRow((short)VisSectionIndices.visSectionProp, rowName, 0); }
                get_CellsU("Prop." + rowName + ".Label").FormulaU = Quote(recordset.ColumnNames[i]);
                get_CellsU("Prop." + rowName).FormulaU = Quote(Convert.ToString(values[i]));
            }
        }

        private static string Quote(string text) { return "\"" + (text ?? string.Empty).Replace("\"", "\"\"") + "\""; }
    }
}
