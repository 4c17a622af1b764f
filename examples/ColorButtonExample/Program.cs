using System;
using System.Drawing;
using System.Windows.Forms;
using Jalteren.VisiHelpers.Windows;

namespace Jalteren.Examples
{
    /// <summary>
    /// A form with a tool strip holding a ColorButton: click it, pick a palette panel, and the colour shows in the
    /// button's strip and as the form's back colour.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Form form = new Form();
            form.Text = "ColorButton example";
            form.ClientSize = new Size(320, 200);
            ToolStrip strip = new ToolStrip();
            ColorButton button = new ColorButton();
            button.ToolTipText = "Pick a colour";
            strip.Items.Add(button);
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = "Click the button and pick a colour.";
            button.ColorChanged += delegate
            {
                form.BackColor = button.CenterColor;
                label.Text = "Picked " + button.CenterColor.ToArgb().ToString("X8");
            };
            form.Controls.Add(label);
            form.Controls.Add(strip);
            Application.Run(form);
        }
    }
}
