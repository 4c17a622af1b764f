/*
 * Displays BOM lines as rows of a five-column details list, one row per line in the order given,
 * with quantity and money values right-aligned. The form only displays; it computes nothing, and
 * the caller decides what the dialog result means.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The report dialog: the BOM lines that the report would hold; "Generate Report" (OK) asks for the report.
    /// </summary>
    internal sealed class ReportForm : Form
    {
        public ReportForm(string caption, IEnumerable<BOMLine> lines)
        {
            Text = caption;
            Width = 560;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;

            ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };
            list.Columns.Add("Item", 110);
            list.Columns.Add("Description", 190);
            list.Columns.Add("Quantity", 70, HorizontalAlignment.Right);
            list.Columns.Add("Unit Cost", 70, HorizontalAlignment.Right);
            list.Columns.Add("Total", 80, HorizontalAlignment.Right);
            // The lines are read once here, so later changes to them do not show in the list.
            foreach (BOMLine line in lines)
            {
                // Cells must follow the column order above; numbers use the user's culture, so a
                // cost of 12.5 shows as "12,5" under a German locale.
                list.Items.Add(new ListViewItem(new string[] { line.Item, line.Description, line.Quantity.ToString(CultureInfo.CurrentCulture), line.UnitCost.ToString(CultureInfo.CurrentCulture), line.Total.ToString(CultureInfo.CurrentCulture) }));
            }

            Controls.Add(list);
            DialogButtons.Add(this, "Generate Report", "Close");
        }
    }
}
