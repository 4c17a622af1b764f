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
        public SettingsForm(string caption, object settings)
        {
            Text = caption;
            Width = 480;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;

            PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, PropertySort = PropertySort.NoSort, ToolbarVisible = false, SelectedObject = settings };

            Controls.Add(grid);
            DialogButtons.Add(this, "OK", "Cancel");
        }
    }
}
