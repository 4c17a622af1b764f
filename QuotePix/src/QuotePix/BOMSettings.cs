/*
 * Holds the two settings objects that SettingsForm edits. ConvertShapeSettings carries the five
 * shape-data labels used when converting shapes; LinkDataSettings carries a chosen data recordset,
 * its match column and its refresh interval. LinkDataSettings keeps recordset and column
 * consistent: setting either checks it against the document's recordsets or the current
 * recordset's column names and falls back to a valid choice. The nested converters offer those
 * same names as fixed dropdown lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Jalteren.VisiHelpers.Windows;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The labels that Convert Shapes gives the shape-data rows of the selected shapes (shown in SettingsForm).
    /// </summary>
    [TypeConverter(typeof(DataGridPropertySorter))]
    internal sealed class ConvertShapeSettings
    {
        /// <summary>
        /// Values arrive untrimmed and may be null; ConvertShapesToBOMItems trims them and treats
        /// null as empty.
        /// </summary>
        [DataGridPropertyOrder(1), DisplayName("Identifying label"), Description("Label of the shape-data row that holds the item id.")]
        public string IdentifyingLabel { get; set; }

        [DataGridPropertyOrder(2), DisplayName("Quantity label"), Description("Label of the shape-data row that holds the quantity (1 when empty).")]
        public string QuantityLabel { get; set; }

        [DataGridPropertyOrder(3), DisplayName("Cost label"), Description("Label of the shape-data row that holds the unit cost.")]
        public string CostLabel { get; set; }

        [DataGridPropertyOrder(4), DisplayName("Description label"), Description("Label of the shape-data row that holds the description.")]
        public string DescriptionLabel { get; set; }

        [DataGridPropertyOrder(5), DisplayName("Tag label"), Description("Label of the shape-data row that holds the tag.")]
        public string TagLabel { get; set; }
    }

    /// <summary>
    /// The choices of Link Data to Shapes: one of the document's data recordsets, its column matched against the item
    /// ids, and its refresh interval (shown in SettingsForm, the names offered as dropdowns).
    /// </summary>
    [TypeConverter(typeof(DataGridPropertySorter))]
    internal sealed class LinkDataSettings
    {
        /// <summary>
        /// A snapshot of the document's recordsets taken at construction, so recordsets added later
        /// are not offered.
        /// </summary>
        private readonly List<Visio.DataRecordset> m_recordsets = new List<Visio.DataRecordset>();
        private Visio.DataRecordset m_recordset;
        private string m_matchColumn;

        /// <summary>
        /// Starts from the recordset with the ID (the first one when there is none) and the column (its first column when it has none).
        /// </summary>
        internal LinkDataSettings(Visio.Document visioDocument, int recordsetID, string matchColumn)
        {
            // Needs at least one recordset; ShowLinkDataOptions returns before building this when
            // the document has none.
            foreach (Visio.DataRecordset recordset in visioDocument.DataRecordsets) { m_recordsets.Add(recordset); }
            m_recordset = m_recordsets.Find(r => r.ID == recordsetID) ?? m_recordsets[0];
            RefreshInterval = m_recordset.RefreshInterval;
            // Goes through the setter, so a saved column that the recordset lacks becomes its
            // first column.
            MatchColumn = matchColumn;
        }

        internal Visio.DataRecordset Recordset { get { return m_recordset; } }

        [DataGridPropertyOrder(1), DisplayName("Data recordset"), Description("The data recordset whose rows are linked to the BOM items."), TypeConverter(typeof(RecordsetNameConverter))]
        public string RecordsetName
        {
            get { return m_recordset.Name; }
            set
            {
                // A name not in the list keeps the current recordset. The column is then set again
                // so it is checked against the new recordset; for example, a column found only in
                // the old recordset becomes the new one's first column.
                m_recordset = m_recordsets.Find(r => r.Name == value) ?? m_recordset;
                MatchColumn = m_matchColumn;
            }
        }

        [DataGridPropertyOrder(2), DisplayName("Column to match"), Description("The column whose value equals a BOM item's id."), TypeConverter(typeof(ColumnNameConverter))]
        public string MatchColumn
        {
            get { return m_matchColumn; }
            set
            {
                List<string> columns = ColumnNames;
                // A null or unknown value takes the first column, or the empty string when the
                // recordset has no columns.
                m_matchColumn = columns.Contains(value) ? value : (columns.Count > 0 ? columns[0] : string.Empty);
            }
        }

        [DataGridPropertyOrder(3), DisplayName("Refresh interval"), Description("Seconds between refreshes of the data recordset; 0 for none.")]
        public int RefreshInterval { get; set; }

        internal List<string> RecordsetNames { get { return m_recordsets.ConvertAll(r => r.Name); } }

        /// <summary>
        /// Built fresh on each read from row 0 of the recordset, which holds the column names;
        /// Convert.ToString turns null cells into empty strings.
        /// </summary>
        internal List<string> ColumnNames { get { return new List<object>(m_recordset.GetRowData(0)).ConvertAll(c => Convert.ToString(c)); } }

        private sealed class RecordsetNameConverter : StringConverter
        {
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
            /// <summary>
            /// Exclusive values make the grid show a dropdown of these names only, with no free
            /// text.
            /// </summary>
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new StandardValuesCollection(((LinkDataSettings)context.Instance).RecordsetNames);
            }
        }

        private sealed class ColumnNameConverter : StringConverter
        {
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // context.Instance is the LinkDataSettings being edited, so the list follows the
                // recordset chosen in the same grid.
                return new StandardValuesCollection(((LinkDataSettings)context.Instance).ColumnNames);
            }
        }
    }
}
