/*
 * Lays out a read-only error report: the product name across the top, the report text filling the
 * middle with both scroll bars, and an OK button at the bottom right that Enter also triggers,
 * closing the form with OK.
 */
using System;
using System.Windows.Forms;

namespace Jalteren.VisiHelpers.ErrorReporting
{
    /// <summary>
    /// Shows an error report: the caption as title, the product name, the report text (read-only, scrollable) and OK.
    /// </summary>
    internal sealed class ErrorReportingForm : Form
    {
        public ErrorReportingForm(string caption, string productName, string text)
        {
            Text = caption;
            Width = 560;
            Height = 400;
            StartPosition = FormStartPosition.CenterParent;

            Label productLabel = new Label { Text = productName, Dock = DockStyle.Top, Height = 24 };
            // Word wrap is off so long lines keep their layout and scroll sideways instead.
            TextBox reportText = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Text = text };
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // Right-to-left flow puts the OK button at the right edge of the bar.
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(okButton);

            // The Fill control is added first because docking is laid out from the last-added
            // control back, so it gets the space left after the Top label and Bottom bar.
            Controls.Add(reportText);
            Controls.Add(productLabel);
            Controls.Add(buttons);
            AcceptButton = okButton;
        }
    }
}
