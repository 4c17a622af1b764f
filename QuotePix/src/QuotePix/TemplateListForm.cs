using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Jalteren.QuotePix
{
    /// <summary>
    /// The template chooser of New document and Configure from template: the templates (*.vst) of a folder in a list,
    /// with OK and Cancel. ChosenTemplate is the full path of the one selected, or null.
    /// </summary>
    internal sealed class TemplateListForm : Form
    {
        private readonly ListBox m_templates;
        private readonly List<string> m_paths = new List<string>();

        public TemplateListForm(string caption, string folder)
        {
            Text = caption;
            Width = 320;
            Height = 300;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;

            m_templates = new ListBox { Dock = DockStyle.Fill };
            if (Directory.Exists(folder))
            {
                List<string> paths = new List<string>(Directory.GetFiles(folder, "*.vst"));
                paths.Sort(System.StringComparer.OrdinalIgnoreCase);
                foreach (string path in paths)
                {
                    m_paths.Add(path);
                    m_templates.Items.Add(Path.GetFileNameWithoutExtension(path));
                }
            }
            if (m_templates.Items.Count > 0) { m_templates.SelectedIndex = 0; }

            Controls.Add(m_templates);
            DialogButtons.Add(this, "OK", "Cancel");
        }

        internal string ChosenTemplate { get { return m_templates.SelectedIndex < 0 ? null : m_paths[m_templates.SelectedIndex]; } }
    }
}
