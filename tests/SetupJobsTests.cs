/*
 * These tests run the add-in's setup jobs: a new document from a template, the five BOM label
 * lists, configuring from a template, project properties, included pages, validation during undo,
 * and cancelled dialogs. Templates are written as XML files into Engine.TemplatesFolder, which
 * Dispose removes. Most tests save the document and reopen it in a new host, so the asserts read
 * what was stored rather than what is in memory. Drawing gives each test a three-page document
 * titled Old.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Jalteren.QuotePix;
using Jalteren.VisiHelpers.MSVisio;
using Xunit;
using Visio = Microsoft.Office.Interop.Visio;
using WinForms = System.Windows.Forms;

namespace Jalteren.Tests
{
    public class SetupJobsTests : IDisposable
    {
        // The test run's HOME is a scratch folder (tests/Tests.csproj); the templates written there go after each test.
        public void Dispose()
        {
            // The existence check matters because several tests write no template.
            if (Directory.Exists(Engine.TemplatesFolder)) { Directory.Delete(Engine.TemplatesFolder, true); }
        }

        [Fact]
        public void New_document_is_made_from_the_chosen_template_with_the_Options_defaults_and_shows_its_status_window()
        {
            // Two templates are written, so picking "Chosen" is what counts.
            WriteTemplate("Other", string.Empty);
            WriteTemplate("Chosen", "<Cell N='User.Application' F='\"quotepix\"'/><Cell N='User.qp_BOMItemPropertyLabels' F='\"Part\"'/><Cell N='User.qp_DisplaySmartTags' F='TRUE'/>",
                "<Shape ID='1'><Cell N='Prop.qp_IsBOMItem' F='TRUE'/><Cell N='Prop.Part.Label' F='\"Part\"'/><Cell N='Prop.Part' F='\"T-1\"'/></Shape>");
            // UserSettings.Current is shared, so the two defaults are saved here and restored in
            // finally.
            bool[] defaults = { UserSettings.Current.DisplayStatusWindowDefault, UserSettings.Current.DisplaySmartTagsDefault };
            UserSettings.Current.DisplayStatusWindowDefault = true;
            // Chosen stores smart tags as TRUE, so the FALSE read back later shows that the
            // Options default overrides the template's cell.
            UserSettings.Current.DisplaySmartTagsDefault = false;
            Visio.Application host = new Visio.Application();
            try
            {
                using (AddIn addIn = new AddIn(host).InTrial())
                {
                    Dialogs.AnswerNext<TemplateListForm>(form => { Dialogs.Find<ListBox>(form, list => true).SelectedItem = "Chosen"; form.DialogResult = DialogResult.OK; });
                    addIn.Engine.ShowNewDocumentDialog();

                    // Single requires exactly one status window. Its first row shows the template
                    // item's Part value, T-1.
                    BOMStatusWindow window = WinForms.Application.OpenForms.OfType<BOMStatusWindow>().Single();
                    Assert.Equal("T-1", Dialogs.Find<ListView>(window, list => true).Items[0].Text);
                }
            }
            finally
            {
                UserSettings.Current.DisplayStatusWindowDefault = defaults[0];
                UserSettings.Current.DisplaySmartTagsDefault = defaults[1];
            }

            // The save happens after the add-in is unloaded. host.ActiveDocument is the document
            // made from the template.
            Visio.Document saved = SavedAndReopened(host.ActiveDocument);
            Assert.True(VisioDocument.IsOurs(saved, UserCellValues.Application));
            Assert.Equal("Part", Cell(saved, DocumentCells.BOMItemPropertyLabels));
            Assert.Equal("TRUE", Cell(saved, DocumentCells.DisplayStatusWindow));
            Assert.Equal("FALSE", Cell(saved, DocumentCells.DisplaySmartTags));
        }

        [Fact]
        public void Define_BOM_items_edits_the_five_label_lists_one_a_line_and_makes_the_document_ours()
        {
            Visio.Application host;
            Visio.Document document = Drawing(string.Empty, out host);
            using (AddIn addIn = new AddIn(host).InTrial())
            {
                Dialogs.AnswerNext<SettingsForm>(form =>
                {
                    BOMItemLabels labels = Dialogs.Settings<BOMItemLabels>(form);
                    // The expected stored value is "Part\r\nSKU": entries are trimmed, blank lines
                    // are dropped, the case-insensitive duplicate "part" is dropped, and the rest
                    // are joined with CRLF.
                    labels.ItemLabels = " Part \npart\n\nSKU";
                    // Input that already uses CRLF is stored unchanged.
                    labels.CostLabels = "Cost\r\nPrice";
                    labels.DescriptionLabels = labels.QuantityLabels = labels.TagLabels = "X";
                    form.DialogResult = DialogResult.OK;
                });
                // The document starts with an empty sheet. After this call it must carry the
                // application mark.
                addIn.Engine.ConfigureDocument(document);
            }

            Visio.Document saved = SavedAndReopened(document);
            Assert.True(VisioDocument.IsOurs(saved, UserCellValues.Application));
            Assert.Equal(new[] { "Part\r\nSKU", "Cost\r\nPrice", "X", "X", "X" }, new[] { DocumentCells.BOMItemPropertyLabels, DocumentCells.BOMCostPropertyLabels,
                DocumentCells.BOMDescriptionPropertyLabels, DocumentCells.BOMQuantityPropertyLabels, DocumentCells.BOMTagPropertyLabels }.Select(name => Cell(saved, name)));
        }

        [Fact]
        public void Configure_from_template_copies_the_template_settings_into_the_active_document()
        {
            // The unrelated user cell must not be copied into the document.
            WriteTemplate("Chosen", "<Cell N='User.Application' F='\"quotepix\"'/><Cell N='User.qp_BOMItemPropertyLabels' F='\"Part\"'/><Cell N='User.Unrelated' F='1'/>");
            Visio.Application host;
            // The document's "Old" item labels must be replaced by the template's "Part".
            Visio.Document document = Drawing("<Cell N='User.qp_BOMItemPropertyLabels' F='\"Old\"'/>", out host);
            using (AddIn addIn = new AddIn(host).InTrial())
            {
                // Chosen is the only template, so OK is pressed without selecting, and its
                // settings are still expected to arrive.
                Dialogs.AnswerNext<TemplateListForm>(form => form.DialogResult = DialogResult.OK);
                addIn.Engine.ConfigureDocumentFromTemplate(document);
            }

            // No new document is opened, and the same document stays active.
            Assert.Equal(1, host.Documents.Count);
            Assert.Same(document, host.ActiveDocument);
            Visio.Document saved = SavedAndReopened(document);
            Assert.True(VisioDocument.IsOurs(saved, UserCellValues.Application));
            Assert.Equal("Part", Cell(saved, DocumentCells.BOMItemPropertyLabels));
            // CellExistsU returns 0 because the unrelated cell was not copied.
            Assert.Equal(0, saved.DocumentSheet.get_CellExistsU("User.Unrelated", 0));
        }

        [Fact]
        public void Project_properties_edits_the_document_properties()
        {
            Visio.Application host;
            Visio.Document document = Drawing(string.Empty, out host);
            using (AddIn addIn = new AddIn(host).InTrial())
            {
                Dialogs.AnswerNext<SettingsForm>(form =>
                {
                    ProjectProperties properties = Dialogs.Settings<ProjectProperties>(form);
                    properties.Title = "Title";
                    properties.Subject = properties.Company = properties.Manager = properties.Description = "X";
                    form.DialogResult = DialogResult.OK;
                });
                addIn.Perform("QP_ShowProjectProperties");
            }

            Visio.Document saved = SavedAndReopened(document);
            Assert.Equal(new[] { "Title", "X", "X", "X", "X" }, new[] { saved.Title, saved.Subject, saved.Company, saved.Manager, saved.Description });
        }

        [Fact]
        public void Include_pages_checks_the_included_pages_and_ignores_the_unchecked_ones()
        {
            Visio.Application host;
            // Page B starts on the ignore list.
            Visio.Document document = Drawing("<Cell N='User.qp_BOMPagesToIgnore' F='\"B\"'/>", out host);
            List<string> shownChecked = null;
            using (AddIn addIn = new AddIn(host).InTrial())
            {
                Dialogs.AnswerNext<PageListForm>(form =>
                {
                    // These are the names checked when the dialog opens: A and C, without the
                    // ignored B.
                    shownChecked = form.CheckedPageNames;
                    CheckedListBox pages = Dialogs.Find<CheckedListBox>(form, list => true);
                    // Index 1 is B and index 2 is C, so the pages swap roles.
                    pages.SetItemChecked(1, true);
                    pages.SetItemChecked(2, false);
                    form.DialogResult = DialogResult.OK;
                });
                addIn.Perform("QP_ShowIncludePages");
            }

            Assert.Equal(new[] { "A", "C" }, shownChecked);
            // After the swap, only C is stored as ignored.
            Assert.Equal("C", Cell(SavedAndReopened(document), DocumentCells.BOMPagesToIgnore));
        }

        [Fact]
        public void Undo_of_the_page_or_label_list_is_validated_by_the_setters()
        {
            Visio.Application host;
            Visio.Document document = Drawing(string.Empty, out host);
            using (new AddIn(host))
            {
                // With the host flagged as undoing, the values are written straight to the cells,
                // and the setters still validate them.
                host.IsUndoingOrRedoing = true;
                // "Gone" is not a page, so only A is expected to survive.
                Document.SetCellFormula(document.DocumentSheet, DocumentCells.BOMPagesToIgnore, "\"A\r\nGone\"");
                // The blank entry and the case-insensitive duplicate "PART" are expected to be
                // dropped, leaving "Part".
                Document.SetCellFormula(document.DocumentSheet, DocumentCells.BOMItemPropertyLabels, "\"Part\r\n\r\nPART\"");
                host.IsUndoingOrRedoing = false;
            }

            Assert.Equal("A", Cell(document, DocumentCells.BOMPagesToIgnore));
            Assert.Equal("Part", Cell(document, DocumentCells.BOMItemPropertyLabels));
        }

        [Fact]
        public void Cancelled_dialogs_change_nothing()
        {
            Visio.Application host;
            Visio.Document document = Drawing(string.Empty, out host);
            using (AddIn addIn = new AddIn(host).InTrial())
            {
                Dialogs.AnswerNext<TemplateListForm>(form => form.DialogResult = DialogResult.Cancel);
                addIn.Engine.ShowNewDocumentDialog();
                Dialogs.AnswerNext<SettingsForm>(form => form.DialogResult = DialogResult.Cancel);
                addIn.Engine.ConfigureDocument(document);
                Dialogs.AnswerNext<TemplateListForm>(form => form.DialogResult = DialogResult.Cancel);
                addIn.Engine.ConfigureDocumentFromTemplate(document);
                // The title is changed in the dialog and then cancelled, so "Old" must remain.
                Dialogs.AnswerNext<SettingsForm>(form => { Dialogs.Settings<ProjectProperties>(form).Title = "New"; form.DialogResult = DialogResult.Cancel; });
                addIn.Perform("QP_ShowProjectProperties");
                // The first page is unchecked before cancelling, so the ignore list must stay as
                // it was.
                Dialogs.AnswerNext<PageListForm>(form => { Dialogs.Find<CheckedListBox>(form, list => true).SetItemChecked(0, false); form.DialogResult = DialogResult.Cancel; });
                addIn.Perform("QP_ShowIncludePages");
            }

            Assert.Equal(1, host.Documents.Count);
            // Saved staying true shows that none of the five cancelled jobs modified the document.
            Assert.True(document.Saved);
            Assert.Equal("Old", document.Title);
        }

        private static Visio.Document Drawing(string sheetCells, out Visio.Application host)
        {
            return TestHost.OpenDrawing("<Drawing Title='Old'><DocumentSheet>" + sheetCells + "</DocumentSheet><Page ID='0' Name='A'/><Page ID='1' Name='B'/><Page ID='2' Name='C'/></Drawing>", out host);
        }

        private static string Cell(Visio.Document document, string name) { return Document.GetCellString(document.DocumentSheet, name); }

        private static Visio.Document SavedAndReopened(Visio.Document document)
        {
            // A fresh folder for each save keeps repeated saves in one test apart.
            string file = Path.Combine(TestHost.NewFolder(), "Saved.vsdx.xml");
            document.SaveAs(file);
            // A new host reopens the file, so nothing from the first host's memory carries over.
            return new Visio.Application().Documents.Open(file);
        }

        private static void WriteTemplate(string name, string cells, string shapes = "")
        {
            Directory.CreateDirectory(Engine.TemplatesFolder);
            // Each template is a .vst file with a single page named P.
            File.WriteAllText(Path.Combine(Engine.TemplatesFolder, name + ".vst"), "<Drawing><DocumentSheet>" + cells + "</DocumentSheet><Page ID='0' Name='P'>" + shapes + "</Page></Drawing>");
        }
    }
}
