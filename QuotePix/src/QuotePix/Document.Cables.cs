/*
 * Implements the table-of-contents, cable copy/move and cable group-edit actions of Document,
 * working on m_visioDocument and on the selection in the host application's active window. Each of
 * these actions returns at once while IsExpired. Selected cables come from GetSelectedCables. Copy
 * and move ask for a target page through PageListForm. Group edit shows the first cable's shape
 * data in SettingsForm through ShapeDataValues, whose ShapeDataProperty entries read and write its
 * Values dictionary; changed values are then written back with FindShapeDataRow and
 * SetCellFormula.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Jalteren.VisiHelpers.MSVisio;
using Visio = Microsoft.Office.Interop.Visio;

namespace Jalteren.QuotePix
{
    // The HVAC actions: table of contents and cables.
    internal sealed partial class Document
    {
        private const string TOCPageName = "Table of Contents";
        /// <summary>
        /// This hyperlink row marks a shape as a TOC entry. OnCreateTOC uses it both to find old
        /// entries to delete and to hold each new entry's link target.
        /// </summary>
        private const string TOCEntryCell = "Hyperlink." + CellNamePrefixes.PropertyCell + "TOCEntry.SubAddress";

        /// <summary>
        /// True when a page of the document holds a cable.
        /// </summary>
        internal bool IsHVACDocument
        {
            get
            {
                foreach (Visio.Page page in m_visioDocument.Pages)
                {
                    // Stops at the first page that yields any cable shape, so later pages are not
                    // scanned.
                    if (CableUtilities.GetAllCableShapesOnPage(page, true, true).Count > 0) { return true; }
                }
                return false;
            }
        }

        /// <summary>
        /// Creates the Table of Contents page, or replaces its entries: one text shape per other page, with a hyperlink
        /// to it. The page is then shown.
        /// </summary>
        internal void OnCreateTOC(Visio.Application visioApplication)
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::OnCreateTOC");
            if (IsExpired) { return; }

            Visio.Page tocPage = null;
            // The loop does not break, so if several pages share the TOC name, the last one in the
            // Pages collection is reused.
            foreach (Visio.Page page in m_visioDocument.Pages)
            {
                if (page.Name == TOCPageName) { tocPage = page; }
            }
            if (tocPage == null)
            {
                tocPage = m_visioDocument.Pages.Add();
                tocPage.Name = TOCPageName;
            }
            // Runs backwards because the Shapes collection is 1-based and deleting a shape shifts
            // the indices of later ones. Only shapes carrying the TOC entry cell are removed, so
            // anything else the user placed on the page stays.
            for (int index = tocPage.Shapes.Count; index >= 1; index--)
            {
                Visio.Shape shape = tocPage.Shapes[index];
                if (shape.get_CellExistsU(TOCEntryCell, 0) != 0) { shape.Delete(); }
            }

            // Each entry is 0.4 tall and placed 0.5 below the one before, leaving a 0.1 gap: the
            // first spans 9.6 to 10, the second 9.1 to 9.5, and so on, in Pages order.
            double top = 10;
            foreach (Visio.Page page in m_visioDocument.Pages)
            {
                if (page == tocPage) { continue; }
                Visio.Shape entry = tocPage.DrawRectangle(1, top - 0.4, 5, top);
                entry.Text = page.Name;
                // Quote doubles embedded quotes, so a page named A"B becomes the formula "A""B".
                // The static SetCellFormula adds the hyperlink row by name when the new rectangle
                // lacks it.
                SetCellFormula(entry, TOCEntryCell, Quote(page.Name));
                top -= 0.5;
            }
            visioApplication.ActiveWindow.Page = tocPage;
        }

        internal void OnCopyCableToPage()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::OnCopyCableToPage");
            CopyCablesToPage(false);
        }

        internal void OnMoveCableToPage()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::OnMoveCableToPage");
            CopyCablesToPage(true);
        }

        /// <summary>
        /// Puts a copy of each selected cable on the page the user checks (one page), at the same place. A copy makes the
        /// original and the copy mates; a move deletes the original, and a mate of the original is linked to the copy.
        /// </summary>
        private void CopyCablesToPage(bool move)
        {
            if (IsExpired) { return; }

            List<Visio.Shape> cables = GetSelectedCables();
            if (cables.Count == 0) { return; }

            // The first cable's page is treated as the source and left out of the choices, so the
            // target is always another page.
            Visio.Page sourcePage = cables[0].ContainingPage;
            List<string> pageNames = new List<string>();
            foreach (Visio.Page page in m_visioDocument.Pages)
            {
                if (page != sourcePage) { pageNames.Add(page.Name); }
            }

            string targetName;
            // No page starts checked. The action goes ahead only when the user presses OK with
            // exactly one page checked; zero or several checks cancel it.
            using (PageListForm form = new PageListForm(move ? "Move Cables to Page" : "Copy Cables to Page", pageNames, new string[0]))
            {
                if (form.ShowDialog(new VisioWindowWrapper(m_engine.VisioApplication)) != DialogResult.OK || form.CheckedPageNames.Count != 1) { return; }
                targetName = form.CheckedPageNames[0];
            }
            Visio.Page targetPage = m_visioDocument.Pages[targetName];

            foreach (Visio.Shape cable in cables)
            {
                // Dropping at the original PinX/PinY in internal units puts each copy at the same
                // spot on the target page.
                Visio.Shape copy = targetPage.Drop(cable, cable.get_CellsU("PinX").ResultIU, cable.get_CellsU("PinY").ResultIU);
                if (move)
                {
                    // The mate must be read before the original is deleted, so that the copy can
                    // take over the link.
                    Visio.Shape mate = CableUtilities.GetMate(cable);
                    if (mate != null) { CableUtilities.MakeMates(mate, copy, m_engine.ApplicationID); }
                    cable.Delete();
                }
                else
                {
                    CableUtilities.MakeMates(cable, copy, m_engine.ApplicationID);
                }
            }
        }

        /// <summary>
        /// Shows the shape data of the first selected cable; each value the user changes is written to every selected
        /// cable that has a shape-data row with the same label.
        /// </summary>
        internal void OnCableGroupEdit()
        {
            System.Diagnostics.Trace.WriteLine("QUOTEPIX.DLL - Document::OnCableGroupEdit");
            if (IsExpired) { return; }

            List<Visio.Shape> cables = GetSelectedCables();
            if (cables.Count == 0) { return; }

            // Only the first cable's labels are offered. Other selected cables get a value only
            // when they have a row with the same label, compared ignoring case.
            ShapeDataValues values = new ShapeDataValues(cables[0]);
            using (SettingsForm form = new SettingsForm("Cable Group Edit", values))
            {
                // A cancelled dialog returns before anything is written, even though the grid may
                // already have changed Values.
                if (form.ShowDialog(new VisioWindowWrapper(m_engine.VisioApplication)) != DialogResult.OK) { return; }
            }

            foreach (string label in values.ChangedLabels)
            {
                foreach (Visio.Shape cable in cables)
                {
                    string rowName = FindShapeDataRow(cable, label);
                    // The value is written as a quoted string formula, so it is stored as text
                    // whatever it looks like.
                    if (rowName != null) { SetCellFormula(cable, "Prop." + rowName, Quote(values.Values[label])); }
                }
            }
        }

        private List<Visio.Shape> GetSelectedCables()
        {
            List<Visio.Shape> cables = new List<Visio.Shape>();
            foreach (Visio.Shape shape in m_engine.VisioApplication.ActiveWindow.Selection)
            {
                // The result keeps the order of the selection, so index 0 is the cable that
                // OnCableGroupEdit and CopyCablesToPage treat as first.
                if (CableUtilities.IsCable(shape)) { cables.Add(shape); }
            }
            return cables;
        }

        /// <summary>
        /// The labelled shape data of a shape as properties (label → value) for the property grid.
        /// </summary>
        private sealed class ShapeDataValues : CustomTypeDescriptor
        {
            /// <summary>
            /// Holds the values as read, keyed case-insensitively. It is compared against Values to
            /// find what the user edited.
            /// </summary>
            private readonly Dictionary<string, string> m_original = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            private readonly PropertyDescriptorCollection m_properties = new PropertyDescriptorCollection(null);

            internal ShapeDataValues(Visio.Shape visioShape)
            {
                Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                short section = (short)Visio.VisSectionIndices.visSectionProp;
                for (short row = 0; row < visioShape.get_RowCount(section); row++)
                {
                    string rowName = visioShape.get_RowName(section, row);
                    string label = GetCellString(visioShape, "Prop." + rowName + ".Label").Trim();
                    // Blank labels are skipped. For labels that repeat ignoring case, the first
                    // row wins, so each label maps to one property.
                    if (label.Length == 0 || m_original.ContainsKey(label)) { continue; }
                    m_original[label] = Values[label] = GetCellString(visioShape, "Prop." + rowName);
                    m_properties.Add(new ShapeDataProperty(this, label));
                }
            }

            internal Dictionary<string, string> Values { get; private set; }

            internal List<string> ChangedLabels
            {
                // Values are compared case-sensitively, so changing only letter case counts as a
                // change and is written back.
                get { return new List<string>(m_original.Keys).FindAll(label => Values[label] != m_original[label]); }
            }

            public override PropertyDescriptorCollection GetProperties() { return m_properties; }
            /// <summary>
            /// Attribute filters are ignored, and the grid always sees every label.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return m_properties; }
            public override object GetPropertyOwner(PropertyDescriptor pd) { return this; }
        }

        private sealed class ShapeDataProperty : PropertyDescriptor
        {
            private readonly ShapeDataValues m_values;

            /// <summary>
            /// The property is named by the label and has no attributes. Name is the key into the
            /// shared Values dictionary.
            /// </summary>
            internal ShapeDataProperty(ShapeDataValues values, string label) : base(label, null) { m_values = values; }

            public override Type ComponentType { get { return typeof(ShapeDataValues); } }
            public override bool IsReadOnly { get { return false; } }
            public override Type PropertyType { get { return typeof(string); } }
            public override bool CanResetValue(object component) { return false; }
            /// <summary>
            /// The component argument is ignored: reads and writes always go to the ShapeDataValues
            /// given at construction.
            /// </summary>
            public override object GetValue(object component) { return m_values.Values[Name]; }
            public override void ResetValue(object component) { }
            /// <summary>
            /// Convert.ToString turns a null from the grid into an empty string, so Values never
            /// holds null.
            /// </summary>
            public override void SetValue(object component, object value) { m_values.Values[Name] = Convert.ToString(value); }
            public override bool ShouldSerializeValue(object component) { return false; }
        }
    }
}
