/*
 * Checks that clicking a toolbar color button opens a palette dialog and that the panel the mouse
 * is released over becomes the button's color, with exactly one ColorChanged.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Jalteren.VisiHelpers.Windows;
using Xunit;

namespace Jalteren.Tests
{
    public class ColorButtonTests
    {
        [Fact]
        public void A_palette_panel_clicked_in_the_dialog_becomes_the_buttons_color_and_raises_ColorChanged()
        {
            using (Form form = new Form())
            {
                ToolStrip strip = new ToolStrip();
                ColorButton button = new ColorButton();
                strip.Items.Add(button);
                form.Controls.Add(strip);
                form.Show();
                int changes = 0;
                button.ColorChanged += delegate { changes++; };
                Color picked = Color.Empty;
                // The answer is registered before PerformClick opens the dialog. OnMouseUp is
                // protected, so it is reached through reflection on Control.
                Dialogs.AnswerNext<ColorPaletteDialog>(dialog =>
                {
                    // The user releases the mouse over the blue panel.
                    Panel panel = Dialogs.Find<Panel>(dialog, p => p.BackColor.ToArgb() == Color.Blue.ToArgb());
                    picked = panel.BackColor;
                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(panel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 8, 8, 0) });
                    // Closing only a still-visible dialog lets PerformClick return whether or not
                    // the mouse-up closed it.
                    if (dialog.Visible) { dialog.Close(); }
                });

                button.PerformClick();

                // The handler set picked, so this ties the color to the panel actually found.
                Assert.Equal(picked, button.CenterColor);
                Assert.Equal(1, changes);
            }
        }
    }
}
