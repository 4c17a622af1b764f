using System.Windows.Forms;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The one dialog that edits settings: a property grid over a settings object, whose properties are ordered by its
    /// DataGridPropertySorter converter and DataGridPropertyOrder attributes. OK keeps what the grid changed in that
    /// object; the caller copies it on and a cancelled dialog changes nothing.
    /// </summary>
    internal sealed class SettingsForm : Form
    {
        private readonly PropertyGrid m_grid;

        public SettingsForm(string caption, object settings)
        {
            Text = caption;
            Width = 480;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;

            m_grid = new PropertyGrid { Dock = DockStyle.Fill, PropertySort = PropertySort.NoSort, ToolbarVisible = false, SelectedObject = settings };

            Controls.Add(m_grid);
            DialogButtons.Add(this, "OK", "Cancel");
        }

        internal object Settings { get { return m_grid.SelectedObject; } }
    }
}
