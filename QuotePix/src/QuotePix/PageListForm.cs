/*
 * Shows page names as a checked list, ticking those that also appear in a second set, and after
 * the dialog returns the names still ticked.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The one dialog for page choices: a checked list of page names, with OK and Cancel.
    /// </summary>
    internal sealed class PageListForm : Form
    {
        private readonly CheckedListBox m_pages;

        public PageListForm(string caption, IEnumerable<string> pageNames, IEnumerable<string> checkedNames)
        {
            Text = caption;
            Width = 320;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;

            // Copied once so the checked names are enumerated a single time; matching is exact and
            // case-sensitive, and a checked name absent from pageNames is ignored.
            List<string> checkedList = new List<string>(checkedNames);
            m_pages = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (string pageName in pageNames) { m_pages.Items.Add(pageName, checkedList.Contains(pageName)); }

            Controls.Add(m_pages);
            DialogButtons.Add(this, "OK", "Cancel");
        }

        internal List<string> CheckedPageNames
        {
            get
            {
                List<string> names = new List<string>();
                // Names come back in list order, in a new list on each read; the cast holds
                // because only strings are added.
                foreach (object item in m_pages.CheckedItems) { names.Add((string)item); }
                return names;
            }
        }
    }
}
