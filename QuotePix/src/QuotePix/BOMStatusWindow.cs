using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The floating BOM status window of a document: each BOM item with its quantity. The document fills it and closes
    /// it (the BOM Status Window button hides it, so it has no close box of its own).
    /// </summary>
    internal sealed class BOMStatusWindow : Form
    {
        private readonly ListView m_list;

        public BOMStatusWindow()
        {
            Width = 260;
            Height = 320;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ControlBox = false;
            TopMost = true;
            ShowInTaskbar = false;

            m_list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };
            m_list.Columns.Add(string.Empty, 150);
            m_list.Columns.Add(string.Empty, 80, HorizontalAlignment.Right);
            Controls.Add(m_list);
        }

        internal void ShowLines(string itemTitle, string quantityTitle, IEnumerable<BOMLine> lines)
        {
            m_list.BeginUpdate();
            m_list.Columns[0].Text = itemTitle;
            m_list.Columns[1].Text = quantityTitle;
            m_list.Items.Clear();
            foreach (BOMLine line in lines)
            {
                m_list.Items.Add(new ListViewItem(new string[] { line.Item, line.Quantity.ToString(CultureInfo.CurrentCulture) }));
            }
            m_list.EndUpdate();
        }
    }
}
