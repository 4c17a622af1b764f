/*
 * These tests check the add-in's BOM commands against one drawing given as XML. The drawing's
 * document sheet names which shape data labels hold the item, quantity, cost and description, and
 * names the page to ignore; the recordset supplies linked values. WithDrawing opens the drawing in
 * a test host with the add-in in trial state and hands the host, document and add-in to each test.
 * Commands run by name through Perform, with dialogs answered in advance or closed. Results are
 * read from the CSV beside the drawing, from list rows joined by Rows, from shape cells and from
 * document settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Jalteren.QuotePix;
using Xunit;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.Tests
{
    public class BomJobsTests
    {
        // Page Main: A-100 twice (quantities 2 and none), B-200 (3), C-300 that is no BOM item; page Spare (ignored): A-100 (5).
        private static readonly string Drawing = "<Drawing><DocumentSheet>" + Cell("User.Application", "quotepix") +
            Cell("User.qp_BOMItemPropertyLabels", "Part Number") + Cell("User.qp_BOMQtyMultiplerLabels", "Quantity") +
            Cell("User.qp_BOMCostPropertyLabels", "Cost") + Cell("User.qp_BOMDescriptionPropertyLabels", "Description") +
            Cell("User.qp_BOMConfigureShapeIdentifyingLabel", "Part Number") + Cell("User.qp_BOMConfigureShapeQuantityLabel", "Quantity") +
            Cell("User.qp_BOMPagesToIgnore", "Spare") + "</DocumentSheet><Page ID='0' Name='Main'>" +
            Shape(1, true, "A-100", "2", "10", "Valve") + Shape(2, true, "A-100", null, "10", "Valve") + Shape(3, true, "B-200", "3", "2.5", "Pipe, steel") +
            Shape(4, false, "C-300", "7", "1", "Spare part") + "</Page><Page ID='1' Name='Spare'>" + Shape(5, true, "A-100", "5", "10", "Valve") + "</Page>" +
            "<DataRecordset ID='1' Name='Parts'><Column Name='PartNo'/><Column Name='Supplier'/><Row><V>B-200</V><V>Bolt Co</V></Row><Row><V>A-100</V><V>Acme</V></Row></DataRecordset></Drawing>";

        /// <summary>
        /// The text is wrapped in &amp;quot; so the formula is a quoted string literal, whose
        /// result is the bare text.
        /// </summary>
        private static string Cell(string name, string text) { return "<Cell N='" + name + "' F='&quot;" + text + "&quot;'/>"; }

        private static string Shape(int id, bool bomItem, string part, string quantity, string cost, string description)
        {
            // A shape that is not a BOM item simply lacks Prop.qp_IsBOMItem, and a null quantity
            // leaves out both the label row and the value row.
            return "<Shape ID='" + id + "'>" + (bomItem ? "<Cell N='Prop.qp_IsBOMItem' F='TRUE'/>" : string.Empty) +
                Cell("Prop.Part.Label", "Part Number") + Cell("Prop.Part", part) +
                (quantity == null ? string.Empty : Cell("Prop.Qty.Label", "Quantity") + Cell("Prop.Qty", quantity)) +
                Cell("Prop.Cost.Label", "Cost") + Cell("Prop.Cost", cost) + Cell("Prop.Desc.Label", "Description") + Cell("Prop.Desc", description) + "</Shape>";
        }

        private static Visio.Shape ShapeOf(Visio.Document document, int id) { return document.Pages["Main"].Shapes.get_ItemFromID(id); }

        /// <summary>
        /// The report is expected beside the drawing under the drawing's name with .csv appended.
        /// </summary>
        private static string CsvOf(Visio.Document document) { return Path.Combine(document.Path, "Drawing.vsdx.csv"); }

        private static List<string> Rows(Control parent)
        {
            // Each list item becomes its subitem texts joined by '|', for example
            // "A-100|Valve|3|10|30"; the predicate takes the first ListView found.
            return Dialogs.Find<ListView>(parent, l => true).Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text))).ToList();
        }

        /// <summary>The drawing in a host with the add-in loaded, in the trial state without the report reminder.</summary>
        private static void WithDrawing(Action<Visio.Application, Visio.Document, AddIn> test)
        {
            Visio.Application host;
            Visio.Document visioDocument = TestHost.OpenDrawing(Drawing, out host);
            using (AddIn addIn = new AddIn(host).InTrial(true)) { test(host, visioDocument, addIn); }
        }

        [Fact]
        public void Report_sums_quantities_per_item_leaving_out_ignored_pages_and_other_shapes()
        {
            WithDrawing((host, visioDocument, addIn) =>
            {
                // One dialog titled QuotePix is expected to appear and be closed while the report
                // runs.
                Assert.Equal(new[] { "QuotePix" }, Dialogs.CloseAll(() => addIn.Perform("QP_GenerateReport")));

                // A-100 sums to 3 because its shape with no quantity counts as 1 (2 + 1), and page
                // Spare's 5 is left out; 3 × 10 = 30. B-200 gives 3 × 2.5 = 7.5. C-300 is missing
                // because it is no BOM item, and "Pipe, steel" is quoted because it holds a comma.
                Assert.Equal(new[] { "Item,Description,Quantity,Unit Cost,Total", "A-100,Valve,3,10,30", "B-200,\"Pipe, steel\",3,2.5,7.5" }, File.ReadAllLines(CsvOf(visioDocument)));
                // Saving the report must also record when it was saved.
                Assert.NotEqual(string.Empty, addIn.Engine.Documents(visioDocument).BOMLastSavedOn);
            });
        }

        [Fact]
        public void Converted_shapes_become_our_BOM_items_with_a_row_per_label_and_the_smart_tag_while_tags_are_on()
        {
            WithDrawing((host, visioDocument, addIn) =>
            {
                Document document = addIn.Engine.Documents(visioDocument);
                // Tags are turned on first, so the converted shape must receive the smart tag and
                // action rows as well.
                document.ToggleSmartTags();
                addIn.Application.RefreshBOMSmartTagsButtonState(visioDocument);
                Visio.Shape shape = ShapeOf(visioDocument, 4);
                host.ActiveWindow.Select(shape, (short)Visio.VisSelectArgs.visSelect);
                // The tag label typed here must become an empty property row on the shape and the
                // document's tag label setting; the item label comes from the document's
                // configured identifying label.
                Dialogs.AnswerNext<SettingsForm>(form => { Dialogs.Settings<ConvertShapeSettings>(form).TagLabel = "Serial No"; form.DialogResult = DialogResult.OK; });

                addIn.Perform("QP_ConvertShape");

                Assert.True(Document.IsBOMItem(shape));
                Assert.Equal("C-300", Document.GetShapeDataValue(shape, "Part Number"));
                Assert.Equal(string.Empty, Document.GetShapeDataValue(shape, "Serial No"));
                Assert.Equal("quotepix", Document.GetCellString(shape, "User.Application"));
                Assert.Equal("Serial No", document.BOMConfigureShapeTagLabel);
                Assert.Equal("Serial No", document.BOMTagPropertyLabels);
                Assert.Equal("Part Number", document.BOMItemPropertyLabels);
                foreach (string cell in new[] { "SmartTags.qp_BOMActions.TagName", "Actions.qp_IsBOMItem.Action", "Actions.qp_IsBOMItem.Menu" })
                {
                    // Shape 1 was already a BOM item while tags came on, so its cells serve as the
                    // reference for what conversion must write.
                    Assert.Equal(ShapeOf(visioDocument, 1).get_CellsU(cell).FormulaU, shape.get_CellsU(cell).FormulaU);
                }
            });
        }

        [Fact]
        public void Report_options_show_the_lines_of_the_report()
        {
            WithDrawing((host, visioDocument, addIn) =>
            {
                List<string> rows = null;
                // Rows are read while the form is open; Cancel must leave no CSV behind, as
                // checked below.
                Dialogs.AnswerNext<ReportForm>(form => { rows = Rows(form); form.DialogResult = DialogResult.Cancel; });

                addIn.Perform("QP_ShowReportOptions");

                Assert.Equal(2, rows.Count);
                Assert.Equal("A-100|Valve|3|10|30", rows[0]);
                Assert.StartsWith("B-200|Pipe, steel|3|", rows[1]);
                Assert.False(File.Exists(CsvOf(visioDocument)));
            });
        }

        [Fact]
        public void Status_window_follows_quantity_changes_except_while_events_are_ignored()
        {
            WithDrawing((host, visioDocument, addIn) =>
            {
                Document document = addIn.Engine.Documents(visioDocument);
                Visio.Cell quantity = ShapeOf(visioDocument, 3).get_CellsU("Prop.Qty");

                document.ToggleBOMStatusWindow();
                addIn.Application.RefreshBOMStatusWindowButtonState(visioDocument);
                Form window = System.Windows.Forms.Application.OpenForms.OfType<BOMStatusWindow>().Single();
                // A-100 shows 3 for the same reason as in the report: 2 plus 1 for the shape with
                // no quantity.
                Assert.Equal(new[] { "A-100|3", "B-200|3" }, Rows(window));
                Assert.Equal("Item", Dialogs.Find<ListView>(window, l => true).Columns[0].Text);

                // Setting FormulaU raises the change that the add-in follows, so the window
                // updates at once.
                quantity.FormulaU = "4";
                Assert.Equal("B-200|4", Rows(window)[1]);

                // Toggling smart tags leaves cell events ignored until the host is idle, so the
                // change to 6 shows only after DoIdle.
                document.ToggleSmartTags();
                quantity.FormulaU = "6";
                Assert.Equal("B-200|4", Rows(window)[1]);
                host.DoIdle();
                Assert.Equal("B-200|6", Rows(window)[1]);

                document.ToggleBOMStatusWindow();
                addIn.Application.RefreshBOMStatusWindowButtonState(visioDocument);
                Assert.True(window.IsDisposed);
            });
        }

        [Fact]
        public void Smart_tags_come_and_go_on_BOM_items_and_their_action_generates_the_report()
        {
            WithDrawing((host, visioDocument, addIn) =>
            {
                Document document = addIn.Engine.Documents(visioDocument);
                Visio.Shape item = ShapeOf(visioDocument, 1);

                document.ToggleSmartTags();
                addIn.Application.RefreshBOMSmartTagsButtonState(visioDocument);
                // The action queues a marker event; DoIdle delivers it, the add-in generates the
                // report, and CloseAll closes the dialog that this shows.
                item.ExecuteAction("qp_IsBOMItem");
                Dialogs.CloseAll(host.DoIdle);

                Assert.True(File.Exists(CsvOf(visioDocument)));
                Assert.Equal(Document.GetCellString(item, "SmartTags.qp_BOMActions.TagName"), Document.GetCellString(item, "Actions.qp_IsBOMItem.TagName"));
                // Shape 4 is no BOM item, so turning tags on gives it no action row.
                Assert.Equal(0, ShapeOf(visioDocument, 4).get_CellExistsU("Actions.qp_IsBOMItem.Action", 0));

                document.ToggleSmartTags();
                addIn.Application.RefreshBOMSmartTagsButtonState(visioDocument);

                Assert.False(document.BOMDisplaySmartTags);
                // An existing cell counts -1, so the sum is 0 only when both cells were removed;
                // if either remained, the sum would be -1 or -2.
                Assert.Equal(0, item.get_CellExistsU("SmartTags.qp_BOMActions.TagName", 0) + item.get_CellExistsU("Actions.qp_IsBOMItem.Action", 0));
            });
        }

        [Fact]
        public void Linked_BOM_items_carry_the_values_of_their_row()
        {
            WithDrawing((host, visioDocument, addIn) =>
            {
                Document document = addIn.Engine.Documents(visioDocument);
                Dialogs.AnswerNext<SettingsForm>(form =>
                {
                    LinkDataSettings settings = Dialogs.Settings<LinkDataSettings>(form);
                    settings.MatchColumn = "PartNo";
                    settings.RefreshInterval = 60;
                    form.DialogResult = DialogResult.OK;
                });

                addIn.Perform("QP_ShowLinkDataOptions");

                // Matching on PartNo links A-100 to Acme and B-200 to Bolt Co; shape 4, which is
                // no BOM item, gets no Supplier at all, hence null.
                Assert.Equal("Acme", Document.GetShapeDataValue(ShapeOf(visioDocument, 1), "Supplier"));
                Assert.Equal("Bolt Co", Document.GetShapeDataValue(ShapeOf(visioDocument, 3), "Supplier"));
                Assert.Null(Document.GetShapeDataValue(ShapeOf(visioDocument, 4), "Supplier"));
                // The settings are kept on the document as strings; the ID "1" is the recordset
                // declared in the drawing, and the interval also reaches the recordset itself as a
                // number.
                Assert.Equal(new[] { "1", "PartNo", "60" }, new[] { document.DataRecordSetID, document.DataColumnForMatch, document.DataRecordSetRefreshInterval });
                Assert.Equal(60, visioDocument.DataRecordsets[1].RefreshInterval);
            });
        }
    }
}
