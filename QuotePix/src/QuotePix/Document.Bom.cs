/*
 * Carries out the BOM actions on one document: turning selected shapes into BOM items, building
 * the bill of materials from their shape data, writing it as CSV, showing a live status window,
 * toggling smart tags, and linking BOM items to rows of a data recordset. GetBOMLines is the
 * shared core, and the report dialog, CSV writer and status window all read its sorted lines. Host
 * ShapeAdded, BeforeShapeDelete and CellChanged events refresh an open status window through
 * FollowDocumentChange. Actions that edit many shapes first call IgnoreEventsUntilIdle, whose
 * queued marker later clears m_ignoreEvents and refreshes once. User actions return at once while
 * IsExpired is true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Jalteren.VisiHelpers.MSVisio;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    // The BOM actions: converting shapes, the report, the status window, smart tags and linked data.
    internal sealed partial class Document
    {
        /// <summary>
        /// Column titles for the status window, used when BOMStatusItemColumnName or
        /// BOMStatusQuantityColumnName is empty.
        /// </summary>
        private const string DefaultStatusItemColumnName = "Item";
        private const string DefaultStatusQuantityColumnName = "Quantity";

        // Set by an action that changes many shapes, so the status window does not follow each change; the
        // QP_ResetIgnoreEventsFlag marker that the action queues clears it (OnMarkerActionResetIgnoreEventsFlag).
        private bool m_ignoreEvents;
        /// <summary>
        /// Null while no window is open; a window found disposed is replaced.
        /// </summary>
        private BOMStatusWindow m_statusWindow;

        #region Document events
        /// <summary>
        /// The handlers sit on the host application, so they fire for every open document and each
        /// one filters by document. DisconnectDocumentEvents removes the same three subscriptions.
        /// </summary>
        private void ConnectDocumentEvents()
        {
            Visio.Application visioApplication = m_visioDocument.Application;
            visioApplication.ShapeAdded += VisioApplication_ShapeAdded;
            visioApplication.BeforeShapeDelete += VisioApplication_BeforeShapeDelete;
            visioApplication.CellChanged += VisioApplication_CellChanged;
        }

        private void DisconnectDocumentEvents()
        {
            Visio.Application visioApplication = m_visioDocument.Application;
            visioApplication.ShapeAdded -= VisioApplication_ShapeAdded;
            visioApplication.BeforeShapeDelete -= VisioApplication_BeforeShapeDelete;
            visioApplication.CellChanged -= VisioApplication_CellChanged;

            // The document is going; its status window goes with it.
            CloseStatusWindow();
        }

        private void VisioApplication_ShapeAdded(Visio.Shape visioShape)
        {
            // Exceptions go to HandleError instead of escaping into the host's event call.
            try
            {
                // A new shape passes null: it is already on its page, so GetBOMLines sees it
                // without help.
                if (visioShape.Document == m_visioDocument) { FollowDocumentChange(null); }
            }
            catch (Exception ex) { ExceptionFunctions.HandleError("QuotePix", "QuotePix", ex); }
        }

        private void VisioApplication_BeforeShapeDelete(Visio.Shape visioShape)
        {
            try
            {
                // The shape is still on its page while BeforeShapeDelete runs, so it is passed
                // along to be left out of the BOM.
                if (visioShape.Document == m_visioDocument) { FollowDocumentChange(visioShape); }
            }
            catch (Exception ex) { ExceptionFunctions.HandleError("QuotePix", "QuotePix", ex); }
        }

        private void VisioApplication_CellChanged(Visio.Cell visioCell)
        {
            try
            {
                // Any cell change in the document, not only shape data, rebuilds the whole BOM
                // while the window is open.
                if (visioCell.Document == m_visioDocument) { FollowDocumentChange(null); }
            }
            catch (Exception ex) { ExceptionFunctions.HandleError("QuotePix", "QuotePix", ex); }
        }

        /// <summary>
        /// Keeps an open status window current; the shape being deleted, if any, is left out.
        /// </summary>
        private void FollowDocumentChange(Visio.Shape deletedShape)
        {
            // Returns while a bulk action runs, after expiry, or while no live status window
            // exists, so these events never open the window themselves.
            if (m_ignoreEvents || IsExpired || m_statusWindow == null || m_statusWindow.IsDisposed) { return; }
            RefreshStatusWindow(deletedShape);
        }

        /// <summary>
        /// Stops following shape and cell events until the host is idle again, when the queued marker clears the flag.
        /// </summary>
        private void IgnoreEventsUntilIdle()
        {
            m_ignoreEvents = true;
            // The marker carries this application's ID and the reset action name, in the same
            // /app= /action= form as the shape actions.
            m_visioDocument.Application.QueueMarkerEvent("/app=" + m_engine.ApplicationID + " /action=" + MarkerEventApplicationActions.ResetIgnoreEventsFlag);
        }

        internal void OnMarkerActionResetIgnoreEventsFlag()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::OnMarkerActionResetIgnoreEventsFlag");
            m_ignoreEvents = false;
            // One refresh catches up on all the changes skipped while the flag was set.
            FollowDocumentChange(null);
        }
        #endregion

        #region Convert shapes
        internal void ConvertShapesToBOMItems(Visio.Selection visioSelection)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::ConvertShapesToBOMItems");
            // An empty or missing selection returns before the dialog appears.
            if (IsExpired || visioSelection == null || visioSelection.Count == 0) { return; }

            // Filled from the document's current labels. The form edits this object in place, so
            // the values are read back after it closes.
            ConvertShapeSettings settings = new ConvertShapeSettings
            {
                IdentifyingLabel = BOMConfigureShapeIdentifyingLabel,
                QuantityLabel = BOMConfigureShapeQuantityLabel,
                CostLabel = BOMConfigureShapeCostLabel,
                DescriptionLabel = BOMConfigureShapeDescriptionLabel,
                TagLabel = BOMConfigureShapeTagLabel
            };
            using (SettingsForm form = new SettingsForm("QuotePix - Convert Shapes", settings))
            {
                // Cancel leaves labels and shapes untouched, and events are suspended only once
                // the user confirms.
                if (form.ShowDialog(new VisioWindowWrapper(m_visioDocument.Application)) != DialogResult.OK) { return; }
            }

            IgnoreEventsUntilIdle();

            BOMConfigureShapeIdentifyingLabel = (settings.IdentifyingLabel ?? string.Empty).Trim();
            BOMConfigureShapeQuantityLabel = (settings.QuantityLabel ?? string.Empty).Trim();
            BOMConfigureShapeCostLabel = (settings.CostLabel ?? string.Empty).Trim();
            BOMConfigureShapeDescriptionLabel = (settings.DescriptionLabel ?? string.Empty).Trim();
            BOMConfigureShapeTagLabel = (settings.TagLabel ?? string.Empty).Trim();

            // Each label joins the list that GetBOMLines reads for that field, so the report finds
            // the converted shapes' rows.
            BOMItemPropertyLabels = AddLabel(BOMItemPropertyLabels, BOMConfigureShapeIdentifyingLabel);
            BOMQuantityPropertyLabels = AddLabel(BOMQuantityPropertyLabels, BOMConfigureShapeQuantityLabel);
            BOMCostPropertyLabels = AddLabel(BOMCostPropertyLabels, BOMConfigureShapeCostLabel);
            BOMDescriptionPropertyLabels = AddLabel(BOMDescriptionPropertyLabels, BOMConfigureShapeDescriptionLabel);
            BOMTagPropertyLabels = AddLabel(BOMTagPropertyLabels, BOMConfigureShapeTagLabel);

            List<string> labels = CleanLabels(new string[] { BOMConfigureShapeIdentifyingLabel, BOMConfigureShapeQuantityLabel, BOMConfigureShapeCostLabel, BOMConfigureShapeDescriptionLabel, BOMConfigureShapeTagLabel });
            foreach (Visio.Shape visioShape in visioSelection)
            {
                SetCellFormula(visioShape, ShapePropertyCells.IsBOMItem, "TRUE");
                foreach (string label in labels)
                {
                    // A row whose label already exists keeps its value; only missing labels get a
                    // new empty row.
                    if (GetShapeDataValue(visioShape, label) == null) { AddShapeDataRow(visioShape, label); }
                }
                // Stamps the application ID into the shape's user cell.
                SetCellFormula(visioShape, CellName.UserApplication, Quote(m_engine.ApplicationID));
                // Smart tags are added only when the document's smart tag setting is on, matching
                // what ToggleSmartTags gives the other BOM items.
                if (BOMDisplaySmartTags) { AddSmartTag(visioShape); }
            }
        }

        /// <summary>
        /// The list with the label added when it is not in it yet (compared ignoring case).
        /// </summary>
        private static string AddLabel(string labelList, string label)
        {
            List<string> labels = SplitList(labelList);
            labels.Add(label);
            return JoinList(CleanLabels(labels));
        }

        /// <summary>
        /// Adds an empty shape-data row with the label, named after it.
        /// </summary>
        private static void AddShapeDataRow(Visio.Shape visioShape, string label)
        {
            // Characters other than letters A to Z, digits and underscore become underscores, so
            // "Part #" gives the row name Part__.
            string baseName = Regex.Replace(label, "[^A-Za-z0-9_]", "_");
            string rowName = baseName;
            // A taken name gets a number from 2 upward: with Prop.Part__ present the row becomes
            // Prop.Part___2, then Prop.Part___3.
            for (int i = 2; visioShape.get_CellExistsU("Prop." + rowName, 0) != 0; i++) { rowName = baseName + "_" + i; }
            SetCellFormula(visioShape, "Prop." + rowName + ".Label", Quote(label));
        }
        #endregion

        #region Report
        /// <summary>
        /// The BOM: one line per item id, over the BOM items of every page not in BOMPagesToIgnore, ordered by item id.
        /// </summary>
        private List<BOMLine> GetBOMLines(Visio.Shape leftOutShape)
        {
            // Page names are matched exactly, case included.
            List<string> pagesToIgnore = SplitList(BOMPagesToIgnore);
            // The label lists are read once before the loops rather than for each shape.
            string itemLabels = BOMItemPropertyLabels;
            string descriptionLabels = BOMDescriptionPropertyLabels;
            string quantityLabels = BOMQuantityPropertyLabels;
            string costLabels = BOMCostPropertyLabels;

            // Keys are ordinal, so "a1" and "A1" are separate items, and shapes without an item
            // value share the empty-id line.
            Dictionary<string, BOMLine> linesByItem = new Dictionary<string, BOMLine>(StringComparer.Ordinal);
            List<BOMLine> lines = new List<BOMLine>();
            foreach (Visio.Page visioPage in m_visioDocument.Pages)
            {
                if (pagesToIgnore.Contains(visioPage.Name)) { continue; }
                foreach (Visio.Shape visioShape in visioPage.Shapes)
                {
                    if (visioShape == leftOutShape || !IsBOMItem(visioShape)) { continue; }
                    string item = GetShapeDataValue(visioShape, itemLabels) ?? string.Empty;
                    BOMLine line;
                    // The first shape seen with an id sets the line's description and unit cost;
                    // later shapes with that id only add quantity.
                    if (!linesByItem.TryGetValue(item, out line))
                    {
                        line = new BOMLine(item, GetShapeDataValue(visioShape, descriptionLabels) ?? string.Empty, ParseNumber(GetShapeDataValue(visioShape, costLabels), 0));
                        linesByItem.Add(item, line);
                        lines.Add(line);
                    }
                    // A missing or unreadable quantity counts as 1, so two shapes of item A1 with
                    // quantities empty and 3 sum to 4.
                    line.Quantity += ParseNumber(GetShapeDataValue(visioShape, quantityLabels), 1);
                }
            }
            // Ordinal order puts "10" before "9" and uppercase before lowercase.
            lines.Sort((a, b) => string.CompareOrdinal(a.Item, b.Item));
            return lines;
        }

        private static double ParseNumber(string text, double defaultValue)
        {
            double number;
            // Uses invariant culture with NumberStyles.Float, so "2.5" and "1e3" parse, while
            // "2,5" fails and gives the default.
            if (text != null && double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) { return number; }
            return defaultValue;
        }

        internal void GenerateBOM(bool showMessage)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::GenerateBOM");
            // The licence is checked again before each report; the check may change the licence state.
            m_engine.OnBeforeGenerateBOM();
            if (IsExpired) { return; }

            // The header comes first, then one row per BOM line; numbers use invariant culture, so
            // the decimal separator is a dot.
            List<string> csv = new List<string>();
            csv.Add("Item,Description,Quantity,Unit Cost,Total");
            foreach (BOMLine line in GetBOMLines(null))
            {
                csv.Add(string.Join(",", new string[] { CsvField(line.Item), CsvField(line.Description), line.Quantity.ToString(CultureInfo.InvariantCulture), line.UnitCost.ToString(CultureInfo.InvariantCulture), line.Total.ToString(CultureInfo.InvariantCulture) }));
            }

            // An unsaved document has an empty Path, so the file goes to the user's Personal
            // folder instead.
            string folder = m_visioDocument.Path.Length > 0 ? m_visioDocument.Path : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // A document named Plan.vsdx gives Plan.csv in the chosen folder, and an existing file
            // of that name is overwritten.
            string fileName = Path.Combine(folder, Path.GetFileNameWithoutExtension(m_visioDocument.Name) + ".csv");
            File.WriteAllLines(fileName, csv.ToArray());
            // Recorded as sortable local time without a zone, in the "s" format.
            BOMLastSavedOn = DateTime.Now.ToString("s", CultureInfo.InvariantCulture);

            if (showMessage)
            {
                MessageBox.Show("The bill of materials was saved to " + fileName + ".", "QuotePix", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private static string CsvField(string text)
        {
            // Fields with a comma, quote or line break are quoted and their inner quotes doubled:
            // Cable, 5 m becomes "Cable, 5 m" and 12" rack becomes "12"" rack". The text must not
            // be null; GetBOMLines supplies empty strings instead.
            if (text.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0) { return text; }
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        internal void ShowReportOptions()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::ShowReportOptions");
            if (IsExpired) { return; }

            DialogResult result;
            // The form is shown the BOM as it is now and is disposed before any report is written.
            using (ReportForm form = new ReportForm("QuotePix - Report", GetBOMLines(null)))
            {
                result = form.ShowDialog(new VisioWindowWrapper(m_visioDocument.Application));
            }
            // On OK, GenerateBOM builds the lines again, so the CSV reflects the document at that
            // moment and the save message is shown.
            if (result == DialogResult.OK) { GenerateBOM(true); }
        }
        #endregion

        #region Status window
        /// <summary>
        /// Flips the status window setting; the caller then shows or hides the window with RefreshBOMStatusWindowState
        /// (Application does, through RefreshBOMStatusWindowButtonState, inside its undo scope).
        /// </summary>
        internal void ToggleBOMStatusWindow()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::ToggleBOMStatusWindow");
            if (IsExpired) { return; }

            BOMDisplayStatusWindow = !BOMDisplayStatusWindow;
        }

        internal void RefreshBOMStatusWindowState()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::RefreshBOMStatusWindowState");
            if (IsExpired) { return; }

            RefreshStatusWindow(null);
        }

        /// <summary>
        /// Shows the status window with the current BOM while the setting is on, and closes it while it is off.
        /// </summary>
        private void RefreshStatusWindow(Visio.Shape leftOutShape)
        {
            // Turning the setting off closes the window; no hidden window is kept.
            if (!BOMDisplayStatusWindow)
            {
                CloseStatusWindow();
                return;
            }

            // A window that was closed elsewhere is replaced rather than reused.
            if (m_statusWindow == null || m_statusWindow.IsDisposed) { m_statusWindow = new BOMStatusWindow(); }
            string itemTitle = BOMStatusItemColumnName;
            string quantityTitle = BOMStatusQuantityColumnName;
            m_statusWindow.Text = "BOM Status - " + m_visioDocument.Name;
            // Empty title settings fall back to Item and Quantity.
            m_statusWindow.ShowLines(itemTitle.Length > 0 ? itemTitle : DefaultStatusItemColumnName, quantityTitle.Length > 0 ? quantityTitle : DefaultStatusQuantityColumnName, GetBOMLines(leftOutShape));
            // Show is called only when the window is hidden, so a refresh does not call it again
            // on a visible window.
            if (!m_statusWindow.Visible) { m_statusWindow.Show(); }
        }

        private void CloseStatusWindow()
        {
            if (m_statusWindow != null && !m_statusWindow.IsDisposed) { m_statusWindow.Close(); }
            // Cleared in every case, so the next refresh makes a new window.
            m_statusWindow = null;
        }
        #endregion

        #region Smart tags
        internal void ToggleSmartTags()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::ToggleSmartTags");
            if (IsExpired) { return; }

            // Suspends status window refreshes before the per-shape edits, which would otherwise
            // raise a cell event for each change.
            IgnoreEventsUntilIdle();

            bool display = !BOMDisplaySmartTags;
            // The setting is stored before the shapes change, and shapes converted later follow
            // the new value.
            BOMDisplaySmartTags = display;

            foreach (Visio.Page visioPage in m_visioDocument.Pages)
            {
                foreach (Visio.Shape visioShape in visioPage.Shapes)
                {
                    // Only BOM items gain or lose tags; other shapes are left alone.
                    if (!IsBOMItem(visioShape)) { continue; }
                    if (display)
                    {
                        AddSmartTag(visioShape);
                    }
                    else
                    {
                        // Deleting the action row and the smart tag row removes both parts that
                        // AddSmartTag wrote; DeleteRowOf skips shapes lacking them.
                        DeleteRowOf(visioShape, ShapeActionCells.IsBOMItem + ".Action");
                        DeleteRowOf(visioShape, ShapeSmartTagCells.BOMActions + ".TagName");
                    }
                }
            }
        }

        /// <summary>
        /// Gives the BOM item the smart tag and action rows whose action generates the report.
        /// </summary>
        private void AddSmartTag(Visio.Shape visioShape)
        {
            // The same tag name goes in the smart tag row and the action row, which ties the
            // action to that tag.
            string tagName = Quote(RowNames.BOMActions);
            SetCellFormula(visioShape, ShapeSmartTagCells.BOMActions + ".TagName", tagName);
            // Choosing the action queues a marker naming this application and GenerateReport for
            // the marker handler to act on.
            SetCellFormula(visioShape, ShapeActionCells.IsBOMItem + ".Action", "QUEUEMARKEREVENT(" + Quote("/app=" + m_engine.ApplicationID + " /action=" + MarkerEventDocumentActions.GenerateReport) + ")");
            SetCellFormula(visioShape, ShapeActionCells.IsBOMItem + ".Menu", Quote(Properties.Resources.menu_GenerateReport_Caption));
            SetCellFormula(visioShape, ShapeActionCells.IsBOMItem + ".TagName", tagName);
        }

        /// <summary>
        /// Deletes the row of the cell, when the shape has it.
        /// </summary>
        private static void DeleteRowOf(Visio.Shape visioShape, string cellName)
        {
            if (visioShape.get_CellExistsU(cellName, 0) == 0) { return; }
            // The section is looked up from the cell name's first part, for example Actions for
            // Actions.X.Action, and the row index comes from the cell's own row.
            visioShape.DeleteRow(SectionOf(cellName.Split('.')[0]), visioShape.get_CellsU(cellName).ContainingRow.Index);
        }
        #endregion

        #region Linked data
        internal void ShowLinkDataOptions()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::ShowLinkDataOptions");
            if (IsExpired) { return; }

            // Returns with a message before LinkDataSettings is built, since that needs at least
            // one recordset.
            if (m_visioDocument.DataRecordsets.Count == 0)
            {
                MessageBox.Show("This document has no data recordsets to link to its shapes.", "QuotePix", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            int recordsetID;
            int refreshInterval;
            // An unparsable saved ID passes 0; when no recordset has that ID, the settings start
            // from the first one.
            LinkDataSettings settings = new LinkDataSettings(m_visioDocument, int.TryParse(DataRecordSetID, out recordsetID) ? recordsetID : 0, DataColumnForMatch);
            // A saved interval that parses overrides the one read from the recordset.
            if (int.TryParse(DataRecordSetRefreshInterval, out refreshInterval)) { settings.RefreshInterval = refreshInterval; }
            using (SettingsForm form = new SettingsForm("QuotePix - Link Data to Shapes", settings))
            {
                if (form.ShowDialog(new VisioWindowWrapper(m_visioDocument.Application)) != DialogResult.OK) { return; }
            }

            IgnoreEventsUntilIdle();

            // Settings are saved to the document, and the interval applied to the recordset, only
            // after OK.
            Visio.DataRecordset recordset = settings.Recordset;
            DataRecordSetID = recordset.ID.ToString(CultureInfo.InvariantCulture);
            DataColumnForMatch = settings.MatchColumn;
            DataRecordSetRefreshInterval = settings.RefreshInterval.ToString(CultureInfo.InvariantCulture);
            recordset.RefreshInterval = settings.RefreshInterval;

            // The first row whose match column holds each value.
            int column = Array.IndexOf(recordset.GetRowData(0), settings.MatchColumn);
            // Cell values become invariant-culture text for the keys, so the number 1.5 matches an
            // item id written "1.5" but not "1,5".
            Dictionary<string, int> rowIDs = new Dictionary<string, int>(StringComparer.Ordinal);
            // An empty criteria string asks for every data row of the recordset.
            foreach (int rowID in recordset.GetDataRowIDs(string.Empty))
            {
                string value = Convert.ToString(recordset.GetRowData(rowID)[column], CultureInfo.InvariantCulture);
                if (!rowIDs.ContainsKey(value)) { rowIDs.Add(value, rowID); }
            }

            string itemLabels = BOMItemPropertyLabels;
            foreach (Visio.Page visioPage in m_visioDocument.Pages)
            {
                foreach (Visio.Shape visioShape in visioPage.Shapes)
                {
                    if (!IsBOMItem(visioShape)) { continue; }
                    // Shapes without an item value, or whose value has no row, stay as they are;
                    // matching is exact and case-sensitive.
                    string item = GetShapeDataValue(visioShape, itemLabels);
                    int matchingRowID;
                    // The last argument, false, links without applying a data graphic.
                    if (item != null && rowIDs.TryGetValue(item, out matchingRowID)) { visioShape.LinkToData(recordset.ID, matchingRowID, false); }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// One line of the BOM: an item id with its description, summed quantity and unit cost.
    /// </summary>
    internal sealed class BOMLine
    {
        /// <summary>
        /// Quantity starts at 0, and GetBOMLines adds each shape's quantity after creating the
        /// line.
        /// </summary>
        internal BOMLine(string item, string description, double unitCost)
        {
            Item = item;
            Description = description;
            UnitCost = unitCost;
        }

        internal string Item { get; private set; }
        internal string Description { get; private set; }
        internal double Quantity { get; set; }
        internal double UnitCost { get; private set; }
        /// <summary>
        /// Computed on each read, so it follows the summed quantity: quantity 4 at unit cost 2.5
        /// gives 10.
        /// </summary>
        internal double Total { get { return Quantity * UnitCost; } }
    }
}
