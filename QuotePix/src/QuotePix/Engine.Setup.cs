using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using Jalteren.VisiHelpers.MSVisio;
using Jalteren.VisiHelpers.Windows;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    // The actions that make or configure a document.
    internal sealed partial class Engine
    {
        /// <summary>
        /// The user's templates: Documents\My QuotePix Templates.
        /// </summary>
        internal static string TemplatesFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My QuotePix Templates"); }
        }

        /// <summary>
        /// QP_NewDoc: a new host document from the template the user picks, with the defaults of the Options.
        /// </summary>
        internal void ShowNewDocumentDialog()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Engine::ShowNewDocumentDialog");
            if (IsExpired) { return; }

            string template = ChooseTemplate("New QuotePix Document");
            if (template == null) { return; }

            Document document = Documents(VisioApplication.Documents.Add(template));
            document.BOMDisplayStatusWindow = UserSettings.Current.DisplayStatusWindowDefault;
            document.BOMDisplaySmartTags = UserSettings.Current.DisplaySmartTagsDefault;
            document.RefreshBOMStatusWindowState();
        }

        /// <summary>
        /// QP_ConfigDoc (Define BOM items): edits the five label lists of the document, one label a line; the document
        /// becomes ours.
        /// </summary>
        internal void ConfigureDocument(Visio.Document visioDocument)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Engine::ConfigureDocument");
            if (IsExpired || visioDocument == null) { return; }

            Document document = Documents(visioDocument);
            BOMItemLabels labels = new BOMItemLabels
            {
                ItemLabels = document.BOMItemPropertyLabels,
                CostLabels = document.BOMCostPropertyLabels,
                DescriptionLabels = document.BOMDescriptionPropertyLabels,
                QuantityLabels = document.BOMQuantityPropertyLabels,
                TagLabels = document.BOMTagPropertyLabels,
            };
            using (SettingsForm form = new SettingsForm("Define BOM Items", labels))
            {
                if (form.ShowDialog(new VisioWindowWrapper(VisioApplication)) != DialogResult.OK) { return; }
            }

            document.BOMItemPropertyLabels = ToList(labels.ItemLabels);
            document.BOMCostPropertyLabels = ToList(labels.CostLabels);
            document.BOMDescriptionPropertyLabels = ToList(labels.DescriptionLabels);
            document.BOMQuantityPropertyLabels = ToList(labels.QuantityLabels);
            document.BOMTagPropertyLabels = ToList(labels.TagLabels);
            Document.SetCellFormula(visioDocument.DocumentSheet, CellName.UserApplication, Document.Quote(ApplicationID));
        }

        /// <summary>
        /// QP_ConfigDocFromTemplate: copies the User.Application and User.qp_* cells of the template's document sheet that
        /// the user picks into the document, which becomes ours. The template is loaded through the host and closed again.
        /// </summary>
        internal void ConfigureDocumentFromTemplate(Visio.Document visioDocument)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Engine::ConfigureDocumentFromTemplate");
            if (IsExpired || visioDocument == null) { return; }

            string template = ChooseTemplate("Configure Document from Template");
            if (template == null) { return; }

            Visio.Window activeWindow = VisioApplication.ActiveWindow;
            Visio.Document templateDocument = VisioApplication.Documents.Add(template);
            try
            {
                Visio.Shape source = templateDocument.DocumentSheet;
                short section = (short)Visio.VisSectionIndices.visSectionUser;
                for (short row = 0; row < source.get_RowCount(section); row++)
                {
                    string rowName = source.get_RowName(section, row);
                    if (rowName == CellName.Application || rowName.StartsWith(CellNamePrefixes.PropertyCell, StringComparison.Ordinal))
                    {
                        Document.SetCellFormula(visioDocument.DocumentSheet, "User." + rowName, source.get_CellsU("User." + rowName).FormulaU);
                    }
                }
            }
            finally
            {
                templateDocument.Close();
                if (activeWindow != null) { activeWindow.Activate(); }
            }
        }

        /// <summary>
        /// The template the user picks in the templates folder; null when cancelled or none is picked.
        /// </summary>
        private string ChooseTemplate(string caption)
        {
            using (TemplateListForm form = new TemplateListForm(caption, TemplatesFolder))
            {
                if (form.ShowDialog(new VisioWindowWrapper(VisioApplication)) != DialogResult.OK) { return null; }
                return form.ChosenTemplate;
            }
        }

        /// <summary>
        /// The lines of an edited text as a list (the editor may end lines with "\n" alone).
        /// </summary>
        private static string ToList(string lines)
        {
            return Document.JoinList((lines ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'));
        }
    }

    /// <summary>
    /// The five label lists that Define BOM items edits, one label a line.
    /// </summary>
    [TypeConverter(typeof(DataGridPropertySorter))]
    internal sealed class BOMItemLabels
    {
        [DataGridPropertyOrder(1), DisplayName("Item labels"), Description("Labels of the shape data that holds a BOM item's id, one a line.")]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string ItemLabels { get; set; }

        [DataGridPropertyOrder(2), DisplayName("Cost labels"), Description("Labels of the shape data that holds a BOM item's cost, one a line.")]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string CostLabels { get; set; }

        [DataGridPropertyOrder(3), DisplayName("Description labels"), Description("Labels of the shape data that holds a BOM item's description, one a line.")]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string DescriptionLabels { get; set; }

        [DataGridPropertyOrder(4), DisplayName("Quantity multiplier labels"), Description("Labels of the shape data that holds a BOM item's quantity multiplier, one a line.")]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string QuantityLabels { get; set; }

        [DataGridPropertyOrder(5), DisplayName("Tag labels"), Description("Labels of the shape data that holds a BOM item's tag, one a line.")]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        public string TagLabels { get; set; }
    }
}
