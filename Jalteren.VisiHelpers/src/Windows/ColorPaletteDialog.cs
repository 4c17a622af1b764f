#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace Jalteren.VisiHelpers.Windows
{
	/// <summary>
	/// Displays a color dialog to allow the user to change the color of a 
	/// button control.
	/// </summary>
	public class ColorPaletteDialog : Form
	{
		/// <summary>
		/// Must not exceed the length of mPanels, colorPalette or colorNames (all 40), or
		/// CreateChildControls indexes past the end.
		/// </summary>
		byte selectionCount = 40;

		///The button used to represent no color
		private System.Windows.Forms.Button noColor;

		///The button used to represent the bottom button in the palette
		private System.Windows.Forms.Button bottom;

		///Array of the color panels
		private Panel[] mPanels = new Panel[40];

		///The palette of colors to choose from
		private System.Drawing.Color[] colorPalette = new Color[] {
					Color.FromArgb(0, 0, 0),     Color.FromArgb(153, 51, 0),    Color.FromArgb(51, 51, 0),    Color.FromArgb(0, 51, 0),
					Color.FromArgb(0, 51, 102),  Color.FromArgb(0, 0, 128),     Color.FromArgb(51, 51, 153),  Color.FromArgb(51, 51, 51),
					Color.FromArgb(128, 0, 0),   Color.FromArgb(255, 102, 0),   Color.FromArgb(128, 128, 0),  Color.FromArgb(0, 128, 0),
					Color.FromArgb(0, 128, 128), Color.FromArgb(0, 0, 255),     Color.FromArgb(102, 102, 153),Color.FromArgb(128, 128, 128),
					Color.FromArgb(255, 0, 0),   Color.FromArgb(255, 153, 0),   Color.FromArgb(153, 204, 0),  Color.FromArgb(51, 153, 102),
					Color.FromArgb(51, 204, 204),Color.FromArgb(51, 102, 255),  Color.FromArgb(128, 0, 128),  Color.FromArgb(153, 153, 153),
					Color.FromArgb(255, 0, 255), Color.FromArgb(255, 204, 0),   Color.FromArgb(255, 255, 0),  Color.FromArgb(0, 255, 0),
					Color.FromArgb(0, 255, 255), Color.FromArgb(0, 204, 255),   Color.FromArgb(153, 51, 102), Color.FromArgb(192, 192, 192),
					Color.FromArgb(255, 153, 204),Color.FromArgb(255, 204, 153),Color.FromArgb(255, 255, 153),Color.FromArgb(204, 255, 204),
					Color.FromArgb(204, 255, 255),Color.FromArgb(153, 204, 255),Color.FromArgb(204, 153, 255),Color.FromArgb(255, 255, 255)
											 };

		///Array of the color names
		private string[] colorNames = new string[] {
					TextHelpers.DecodeBase64Unicode("QgBsAGEAYwBrAA=="), TextHelpers.DecodeBase64Unicode("QgByAG8AdwBuAA=="), TextHelpers.DecodeBase64Unicode("TwBsAGkAdgBlACAARwByAGUAZQBuAA=="),
		TextHelpers.DecodeBase64Unicode("RABhAHIAawAgAEcAcgBlAGUAbgA="), TextHelpers.DecodeBase64Unicode("RABhAHIAawAgAFQAZQBhAGwA"), TextHelpers.DecodeBase64Unicode("RABhAHIAawAgAEIAbAB1AGUA"),
		TextHelpers.DecodeBase64Unicode("SQBuAGQAaQBnAG8A"), TextHelpers.DecodeBase64Unicode("RwByAGEAeQAtADgAMAAlAA=="), TextHelpers.DecodeBase64Unicode("RABhAHIAawAgAFIAZQBkAA=="),
		TextHelpers.DecodeBase64Unicode("TwByAGEAbgBnAGUA"), TextHelpers.DecodeBase64Unicode("RABhAHIAawAgAFkAZQBsAGwAbwB3AA=="), TextHelpers.DecodeBase64Unicode("RwByAGUAZQBuAA=="),
		TextHelpers.DecodeBase64Unicode("VABlAGEAbAA="), TextHelpers.DecodeBase64Unicode("QgBsAHUAZQA="), TextHelpers.DecodeBase64Unicode("QgBsAHUAZQAtAEcAcgBhAHkA"), TextHelpers.DecodeBase64Unicode("RwByAGEAeQAtADUAMAAlAA=="),
		TextHelpers.DecodeBase64Unicode("UgBlAGQA"), TextHelpers.DecodeBase64Unicode("TABpAGcAaAB0ACAATwByAGEAbgBnAGUA"), TextHelpers.DecodeBase64Unicode("TABpAG0AZQA="), TextHelpers.DecodeBase64Unicode("UwBlAGEAIABHAHIAZQBlAG4A"),
		TextHelpers.DecodeBase64Unicode("QQBxAHUAYQA="), TextHelpers.DecodeBase64Unicode("TABpAGcAaAB0ACAAQgBsAHUAZQA="), TextHelpers.DecodeBase64Unicode("VgBpAG8AbABlAHQA"), TextHelpers.DecodeBase64Unicode("RwByAGEAeQAtADQAMAAlAA=="),
		TextHelpers.DecodeBase64Unicode("UABpAG4AawA="), TextHelpers.DecodeBase64Unicode("RwBvAGwAZAA="), TextHelpers.DecodeBase64Unicode("WQBlAGwAbABvAHcA"), TextHelpers.DecodeBase64Unicode("QgByAGkAZwBoAHQAIABHAHIAZQBlAG4A"),
		TextHelpers.DecodeBase64Unicode("VAB1AHIAcQB1AG8AaQBzAGUA"), TextHelpers.DecodeBase64Unicode("UwBrAHkAIABCAGwAdQBlAA=="),TextHelpers.DecodeBase64Unicode("UABsAHUAbQA="), TextHelpers.DecodeBase64Unicode("RwByAGEAeQAtADIANQAlAA=="),
		TextHelpers.DecodeBase64Unicode("UgBvAHMAZQA="), TextHelpers.DecodeBase64Unicode("VABhAG4A"),TextHelpers.DecodeBase64Unicode("TABpAGcAaAB0ACAAWQBlAGwAbABvAHcA"),
		TextHelpers.DecodeBase64Unicode("TABpAGcAaAB0ACAARwByAGUAZQBuAA=="),TextHelpers.DecodeBase64Unicode("TABpAGcAaAB0ACAAVAB1AHIAcQB1AG8AaQBzAGUA"),
		TextHelpers.DecodeBase64Unicode("UABhAGwAZQAgAEIAbAB1AGUA"), TextHelpers.DecodeBase64Unicode("TABhAHYAZQBuAGQAZQByAA=="), TextHelpers.DecodeBase64Unicode("VwBoAGkAdABlAA=="),
											 };
		///The dummy button the have as the cancel button
		private System.Windows.Forms.Button cancel = new Button();

		///The selected color to return
		private Color selectedColor = Color.Empty;

		/// <summary>
		/// Initializes a new instance
		/// </summary>
		/// <param name="x">The x coordinate of the top left corner of the dialog.</param>
		/// <param name="y">The y coordinate of the top left corner of the dialog.</param>
		/// <param name="selectedColor">The currently selected color.</param>
		/// <param name="showNoColorButton">Indicator to display the "No Color" button.</param>
		/// <param name="noColorButtonText">Display text of the "No Color" button.</param>
		/// <param name="showBottomButton">Indicator to display the "Custom Color" button.</param>
		/// <param name="bottomButtonText">Display text of the "Custom Color" button.</param>
		public ColorPaletteDialog(int x, int y, Color selectedColor, bool showNoColorButton, string noColorButtonText, bool showBottomButton, string bottomButtonText)
		{
			//Select the currently chosen color
			this.selectedColor = selectedColor;

			//Set ending options
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			// With no control box the dialog closes only through its buttons, a panel click or
			// Escape.
			this.MinimizeBox = this.MaximizeBox = this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.CenterToScreen();
		
			//Set the size
			this.Location = new Point(x, y);
			// Base size for the 40 panels; each optional button adds 22 to the height, so with
			// both buttons it is 158 by 154.
			this.Size = new Size(158, 110);

			//Set the gap between the buttons
			int buttonGap = 5;

			//Add the no color button
			if(showNoColorButton)
			{
				noColor = new Button();
				noColor.Size = new Size(142, 22);
				// The height grows before the panels are laid out so they and the bottom button
				// still fit.
				this.Height = this.Height + noColor.Height;
				// The panel rows start at this button's bottom edge, 5 + 22 = 27.
				noColor.Location = new Point(buttonGap, buttonGap);
				noColor.Text = noColorButtonText;
				noColor.Click += new EventHandler(OnNoColorClicked);
				noColor.FlatStyle = FlatStyle.Popup;
				// Makes ShowDialog return OK, so ColorButton stores the Color.Empty set in
				// OnNoColorClicked.
				noColor.DialogResult = DialogResult.OK;
				this.Controls.Add(noColor);
			}

			//Add the bottom button
			if(showBottomButton)
			{
				bottom = new Button();
				bottom.Size = new Size(142, 22);
				this.Height = this.Height + bottom.Height;
				// Placed against the height already grown; with both buttons it is 154 - 22 - 10 =
				// 122.
				bottom.Location = new Point(buttonGap, this.Height - bottom.Height - buttonGap * 2);
				bottom.Text = bottomButtonText;
				bottom.Click += new EventHandler(OnBottomClicked);
				bottom.FlatStyle = FlatStyle.Popup;
				// The result is OK even when the ColorDialog is cancelled; selectedColor then
				// keeps the value given to the constructor.
				bottom.DialogResult = DialogResult.OK;
				this.Controls.Add(bottom);
			}

			//Create the panels
			CreateChildControls();

			//Create dummy cancel button
			cancel.Size = new System.Drawing.Size(5, 5);
			// Off the form so it cannot be seen, yet still a real button that CancelButton can
			// press on Escape.
			cancel.Location = new System.Drawing.Point(-10, -10);
			cancel.Click += new EventHandler(OnCancel);
			this.Controls.Add(cancel);
			cancel.TabIndex = 0;
			cancel.DialogResult = DialogResult.Cancel;
			// Escape presses this button, and its DialogResult makes ShowDialog return Cancel.
			this.CancelButton = cancel;
		}

		/// <summary>
		/// Gets the color that was selected in the dialog.
		/// </summary>
		public Color Color
		{
			get
			{
				return selectedColor;
			}
		}

		/// <summary>
		/// Creates the child controls that display the colors in the dialog.
		/// </summary>
		private void CreateChildControls()
		{
			//Put some variables in place
			byte width = 16;
			byte height = 16;
			byte buffer = 2;
			byte startX = 5;
			// Rows start under the no-color button when it exists (y 27), else at y 5.
			int currX = startX, currY = noColor==null ? startX : noColor.Top + noColor.Height;
			// A single ToolTip serves every panel; it goes with the dialog.
			ToolTip toolTip = new ToolTip();
			this.Disposed += delegate { toolTip.Dispose(); };
			//Put them in
			for(int i = 0; i < selectionCount; i++)
			{
				mPanels[i] = new Panel();
				mPanels[i].Height = height;
				mPanels[i].Width = width;
				mPanels[i].Location = new Point(currX, currY);

				// colorNames[i] labels the panel painted with colorPalette[i], so both arrays must
				// stay in the same order.
				toolTip.SetToolTip(mPanels[i], colorNames[i]);

				this.Controls.Add(mPanels[i]);	//add the newly created panel to the form

				//If the current X value (plus the width of a panel) is less than or equal to the 
				//width of the form, the next panel goes after the current one (along the same
				//horizontal line)
				if(currX < 7 * (width + buffer))
					currX += width + buffer;
				else
				{
					//If not, the next one goes in the next row, which is height(of panel) + buffer
					//pixels lower than the current one, and on the far left of the2 form.
					currX = startX;
					// With width 16 and buffer 2, x runs 5, 23, ..., 113, 131; 131 fails the test
					// against 7 * 18 = 126, so each row holds 8 panels and 40 panels make 5 rows,
					// 18 pixels apart.
					currY += height + buffer;
				}

				//Set the color of this panel
				mPanels[i].BackColor = colorPalette[i];

				//Add event hooks
				mPanels[i].MouseEnter += new EventHandler(Palette_MouseEnter);
				mPanels[i].MouseLeave += new EventHandler(Palette_MouseLeave);
				mPanels[i].MouseDown += new MouseEventHandler(Palette_MouseDown);
				mPanels[i].MouseUp += new MouseEventHandler(Palette_MouseUp);
				// Borders are drawn with CreateGraphics, which a repaint erases, so the Paint hook
				// draws the plain border again each time.
				mPanels[i].Paint	 += new PaintEventHandler(Palette_Paint);
			}
		}

		/// <summary>
		/// Event handler when the no color button is clicked.
		/// </summary>
		/// <param name="sender">The object that called this event.</param>
		/// <param name="e">The arguments provided with the event.</param>
		private void OnNoColorClicked(object sender, System.EventArgs e)
		{
			//Remove the color since the user did not select one
			selectedColor = Color.Empty;
			// The button's DialogResult property supplies OK; Close only ends the dialog.
			this.Close();
		}

		/// <summary>
		/// Event handler when the bottom button is clicked.
		/// </summary>
		/// <param name="sender">The object that called this event.</param>
		/// <param name="e">The arguments provided with the event.</param>
		private void OnBottomClicked(object sender, System.EventArgs e)
		{
			//Display the color dialog and set the selected color if it is changed
			using (ColorDialog colorDialog = new ColorDialog())
			{
				// The custom dialog starts from the color the palette currently holds.
				colorDialog.Color = this.selectedColor;
				if (colorDialog.ShowDialog(this.Parent) == DialogResult.OK)
				{
					selectedColor = colorDialog.Color;
				}
			}
			// Closes in either case, whatever the ColorDialog returned.
			this.Close();
		}

		/// <summary>
		/// Event handler when the dummy cancel button is clicked.
		/// </summary>
		/// <param name="sender">The object that called this event.</param>
		/// <param name="e">The arguments provided with the event.</param>
		private void OnCancel(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Event handler when the mouse enters a color panel.
		/// </summary>
		/// <param name="sender">The object that called this event.</param>
		/// <param name="e">The arguments provided with the event.</param>
		private void Palette_MouseEnter(object sender, System.EventArgs e)
		{
			PaintPanelBorder(sender, 1);
		}

		/// <summary>
		/// Event handler when the mouse leaves a color panel.
		/// </summary>
		/// <param name="sender">The object that called this event.</param>
		/// <param name="e">The arguments provided with the event.</param>
		private void Palette_MouseLeave(object sender, System.EventArgs e)
		{
			PaintPanelBorder(sender, 0);
		}

		/// <summary>
		/// Event handler when the mouse button is pressed in a color panel.
		/// </summary>
		/// <param name="sender">The object that called this event.</param>
		/// <param name="e">The arguments provided with the event.</param>
		private void Palette_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			PaintPanelBorder(sender, 2);
		}

		/// <summary>
		/// Event handler when the mouse button is released in a color panel.
		/// </summary>
		/// <param name="sender">The object that called this event.</param>
		/// <param name="e">The arguments provided with the event.</param>
		private void Palette_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			//Select the color in the panel
			Panel panel = (Panel)sender;
			// BackColor holds the FromArgb palette entry, so an unnamed ARGB color is returned.
			selectedColor = panel.BackColor;
			// Panels have no DialogResult property, so OK is set on the form directly.
			this.DialogResult = DialogResult.OK;
			this.Close();
			return;
		}
		
		/// <summary>
		/// Paints a border around a color panel.
		/// </summary>
		/// <param name="sender">The object that called this event.</param>
		/// <param name="state">The indicator of the border picture to display</param>
		private void PaintPanelBorder(object sender, byte state)
		{
			//Panel to modify
			Panel panel = (Panel)sender;

			//Create pens
			Pen lightPen, darkPen;
			//Determine which state to draw
			if (state == 1)
			{
				// State 1 (hover): light top and left edges with dark bottom and right edges give
				// a raised look.
				lightPen = new Pen(SystemColors.ControlLightLight);
				darkPen = new Pen(SystemColors.ControlDarkDark);
			}
			else if (state == 2 || panel.BackColor == selectedColor)
			{
				// State 2 (pressed), and the panel of the selected color: the colors are swapped
				// for a sunken look.
				lightPen = new Pen(SystemColors.ControlDarkDark);
				darkPen = new Pen(SystemColors.ControlLightLight);
			}
			else
			{
				// Otherwise (state 0): a single mid-gray on all four sides.
				lightPen = new Pen(SystemColors.ControlDark);
				darkPen = new Pen(SystemColors.ControlDark);
			}

			//Draw the border around the panel
			using (Graphics grfx = panel.CreateGraphics())
			{
				//Client Rectangle
				Rectangle cRect = panel.ClientRectangle;

				//special points
				Point topleft = new Point(cRect.Left, cRect.Top);
				// Right and Bottom are exclusive, so subtracting 1 keeps the lines inside the 16
				// by 16 client area, pixels 0 to 15.
				Point topright = new Point(cRect.Right - 1, cRect.Top);
				Point bottomleft = new Point(cRect.Left, cRect.Bottom - 1);
				Point bottomright = new Point(cRect.Right - 1, cRect.Bottom - 1);

				//Draw the lines
				grfx.DrawLine(lightPen, topleft, topright);
				grfx.DrawLine(lightPen, topleft, bottomleft);
				grfx.DrawLine(darkPen, topright, bottomright);
				grfx.DrawLine(darkPen, bottomleft, bottomright);

				// Pens are created on every call and must be disposed here.
				lightPen.Dispose();
				darkPen.Dispose();
			}
		}

		/// <summary>
		/// Event handler when a panel needs painting.
		/// </summary>
		/// <param name="sender">The object that called this event.</param>
		/// <param name="e">The arguments provided with the event.</param>
		private void Palette_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Every repaint draws the plain border (sunken for the selected color), so a hover or
			// pressed border lasts only until the next repaint.
			PaintPanelBorder(sender, 0);
		}
	}
}
