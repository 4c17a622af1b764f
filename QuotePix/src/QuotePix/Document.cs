using System;
using System.Collections.Generic;
using System.Globalization;
using Jalteren.VisiHelpers.MSVisio;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// One host document as the add-in sees it. Its settings live in the User rows of the document sheet that
    /// DocumentCells names; lists are joined with CellValueDelimiters.ListDelimiter.
    /// </summary>
    internal sealed partial class Document : IDisposable
    {
        private readonly Engine m_engine;
        private readonly Visio.Document m_visioDocument;
        private bool disposed;

        internal Document(Engine engine, Visio.Document visioDocument)
        {
            m_engine = engine;
            m_visioDocument = visioDocument;
            ConnectDocumentEvents();
        }

        /// <summary>
        /// True while the licence is the expired trial: the document's actions then change and report nothing.
        /// </summary>
        private bool IsExpired { get { return m_engine.IsExpired; } }

        #region Settings
        internal string BOMItemPropertyLabels
        {
            get { return GetSetting(DocumentCells.BOMItemPropertyLabels); }
            set { SetSetting(DocumentCells.BOMItemPropertyLabels, JoinList(CleanLabels(SplitList(value)))); }
        }
        internal string BOMCostPropertyLabels { get { return GetSetting(DocumentCells.BOMCostPropertyLabels); } set { SetSetting(DocumentCells.BOMCostPropertyLabels, value); } }
        internal string BOMDescriptionPropertyLabels { get { return GetSetting(DocumentCells.BOMDescriptionPropertyLabels); } set { SetSetting(DocumentCells.BOMDescriptionPropertyLabels, value); } }
        internal string BOMQuantityPropertyLabels { get { return GetSetting(DocumentCells.BOMQuantityPropertyLabels); } set { SetSetting(DocumentCells.BOMQuantityPropertyLabels, value); } }
        internal string BOMTagPropertyLabels { get { return GetSetting(DocumentCells.BOMTagPropertyLabels); } set { SetSetting(DocumentCells.BOMTagPropertyLabels, value); } }

        /// <summary>
        /// Names of pages left out of every BOM; names of pages that the document does not have are dropped.
        /// </summary>
        internal string BOMPagesToIgnore
        {
            get { return GetSetting(DocumentCells.BOMPagesToIgnore); }
            set
            {
                List<string> pageNames = new List<string>();
                foreach (Visio.Page page in m_visioDocument.Pages) { pageNames.Add(page.Name); }
                SetSetting(DocumentCells.BOMPagesToIgnore, JoinList(SplitList(value).FindAll(name => pageNames.Contains(name))));
            }
        }

        internal string BOMConfigureShapeIdentifyingLabel { get { return GetSetting(DocumentCells.BOMConfigureShapeIdentifyingLabel); } set { SetSetting(DocumentCells.BOMConfigureShapeIdentifyingLabel, value); } }
        internal string BOMConfigureShapeQuantityLabel { get { return GetSetting(DocumentCells.BOMConfigureShapeQuantityLabel); } set { SetSetting(DocumentCells.BOMConfigureShapeQuantityLabel, value); } }
        internal string BOMConfigureShapeCostLabel { get { return GetSetting(DocumentCells.BOMConfigureShapeCostLabel); } set { SetSetting(DocumentCells.BOMConfigureShapeCostLabel, value); } }
        internal string BOMConfigureShapeDescriptionLabel { get { return GetSetting(DocumentCells.BOMConfigureShapeDescriptionLabel); } set { SetSetting(DocumentCells.BOMConfigureShapeDescriptionLabel, value); } }
        internal string BOMConfigureShapeTagLabel { get { return GetSetting(DocumentCells.BOMConfigureShapeTagLabel); } set { SetSetting(DocumentCells.BOMConfigureShapeTagLabel, value); } }

        internal string DataRecordSetID { get { return GetSetting(DocumentCells.DataRecordSetID); } set { SetSetting(DocumentCells.DataRecordSetID, value); } }
        internal string DataColumnForMatch { get { return GetSetting(DocumentCells.DataColumnForMatch); } set { SetSetting(DocumentCells.DataColumnForMatch, value); } }
        internal string DataRecordSetRefreshInterval { get { return GetSetting(DocumentCells.DataRecordSetRefreshInterval); } set { SetSetting(DocumentCells.DataRecordSetRefreshInterval, value); } }
        internal string BOMLastSavedOn { get { return GetSetting(DocumentCells.BOMLastSavedOn); } set { SetSetting(DocumentCells.BOMLastSavedOn, value); } }
        internal string BOMStatusItemColumnName { get { return GetSetting(DocumentCells.BOMStatusItemColumnName); } set { SetSetting(DocumentCells.BOMStatusItemColumnName, value); } }
        internal string BOMStatusQuantityColumnName { get { return GetSetting(DocumentCells.BOMStatusQuantityColumnName); } set { SetSetting(DocumentCells.BOMStatusQuantityColumnName, value); } }

        internal bool BOMDisplayStatusWindow
        {
            get { return GetFlag(DocumentCells.DisplayStatusWindow); }
            set { SetCellFormula(DocumentCells.DisplayStatusWindow, value ? "TRUE" : "FALSE"); }
        }

        internal bool BOMDisplaySmartTags
        {
            get { return GetFlag(DocumentCells.DisplaySmartTags); }
            set { SetCellFormula(DocumentCells.DisplaySmartTags, value ? "TRUE" : "FALSE"); }
        }
        #endregion

        #region BOM items
        /// <summary>
        /// A BOM item is a shape whose Prop.qp_IsBOMItem cell is TRUE.
        /// </summary>
        internal static bool IsBOMItem(Visio.Shape visioShape)
        {
            return visioShape.get_CellExistsU(ShapePropertyCells.IsBOMItem, 0) != 0 && visioShape.get_CellsU(ShapePropertyCells.IsBOMItem).get_Result(0) != 0;
        }

        /// <summary>
        /// The value of the first shape-data row whose label is one of the labels (compared ignoring case); null when none is.
        /// </summary>
        internal static string GetShapeDataValue(Visio.Shape visioShape, string labels)
        {
            string rowName = FindShapeDataRow(visioShape, labels);
            return rowName == null ? null : GetCellString(visioShape, "Prop." + rowName);
        }

        /// <summary>
        /// The name of the first shape-data row whose label is one of the labels (compared ignoring case); null when none is.
        /// </summary>
        internal static string FindShapeDataRow(Visio.Shape visioShape, string labels)
        {
            List<string> wanted = CleanLabels(SplitList(labels));
            short section = (short)Visio.VisSectionIndices.visSectionProp;
            for (short row = 0; row < visioShape.get_RowCount(section); row++)
            {
                string rowName = visioShape.get_RowName(section, row);
                string label = GetCellString(visioShape, "Prop." + rowName + ".Label");
                if (wanted.Exists(l => string.Equals(l, label.Trim(), StringComparison.OrdinalIgnoreCase))) { return rowName; }
            }
            return null;
        }
        #endregion

        #region Cell helpers
        internal static List<string> SplitList(string list)
        {
            return new List<string>((list ?? string.Empty).Split(new string[] { CellValueDelimiters.ListDelimiter }, StringSplitOptions.None));
        }

        internal static string JoinList(IEnumerable<string> items)
        {
            return string.Join(CellValueDelimiters.ListDelimiter, new List<string>(items).ToArray());
        }

        /// <summary>
        /// Drops empty and repeated labels (compared ignoring case and surrounding blanks), keeping the first of each.
        /// </summary>
        internal static List<string> CleanLabels(IEnumerable<string> labels)
        {
            List<string> cleaned = new List<string>();
            foreach (string label in labels)
            {
                string trimmed = label.Trim();
                if (trimmed.Length > 0 && !cleaned.Exists(l => string.Equals(l, trimmed, StringComparison.OrdinalIgnoreCase))) { cleaned.Add(trimmed); }
            }
            return cleaned;
        }

        internal static string Quote(string text)
        {
            return "\"" + (text ?? string.Empty).Replace("\"", "\"\"") + "\"";
        }

        private string GetSetting(string cellName)
        {
            return GetCellString(m_visioDocument.DocumentSheet, cellName);
        }

        private void SetSetting(string cellName, string value)
        {
            SetCellFormula(cellName, Quote(value));
        }

        private bool GetFlag(string cellName)
        {
            Visio.Shape sheet = m_visioDocument.DocumentSheet;
            return sheet.get_CellExistsU(cellName, 0) != 0 && sheet.get_CellsU(cellName).get_Result(0) != 0;
        }

        private void SetCellFormula(string cellName, string formula)
        {
            // An unchanged setting is not written again: the undo handler writes settings back to themselves from CellChanged.
            Visio.Shape sheet = m_visioDocument.DocumentSheet;
            if (sheet.get_CellExistsU(cellName, 0) != 0 && sheet.get_CellsU(cellName).FormulaU == formula) { return; }
            SetCellFormula(sheet, cellName, formula);
        }

        /// <summary>
        /// The string value of a cell; empty when the cell does not exist.
        /// </summary>
        internal static string GetCellString(Visio.Shape sheet, string cellName)
        {
            if (sheet.get_CellExistsU(cellName, 0) == 0) { return string.Empty; }
            return sheet.get_CellsU(cellName).get_ResultStr(0);
        }

        /// <summary>
        /// Sets the formula of a cell of a User, Prop, Actions, SmartTags or Hyperlink row, adding the row when it is missing.
        /// </summary>
        internal static void SetCellFormula(Visio.Shape sheet, string cellName, string formula)
        {
            EnsureRow(sheet, cellName);
            sheet.get_CellsU(cellName).FormulaU = formula;
        }

        internal static void EnsureRow(Visio.Shape sheet, string cellName)
        {
            string[] parts = cellName.Split('.');
            short section = SectionOf(parts[0]);
            if (sheet.get_CellExistsU(parts[0] + "." + parts[1], 0) == 0) { sheet.AddNamedRow(section, parts[1], 0); }
        }

        internal static short SectionOf(string prefix)
        {
            switch (prefix)
            {
                case "User": return (short)Visio.VisSectionIndices.visSectionUser;
                case "Prop": return (short)Visio.VisSectionIndices.visSectionProp;
                case "Actions": return (short)Visio.VisSectionIndices.visSectionAction;
                case "SmartTags": return (short)Visio.VisSectionIndices.visSectionSmartTag;
                case "Hyperlink": return (short)Visio.VisSectionIndices.visSectionHyperlink;
                default: throw new ArgumentException("Not a row section: " + prefix);
            }
        }
        #endregion

        public void Dispose()
        {
            if (disposed) { return; }
            disposed = true;
            DisconnectDocumentEvents();
            CloseStatusWindow();
        }
    }
}
