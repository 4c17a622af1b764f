#region Using Directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace Jalteren.VisiHelpers.Windows
{
	/// <summary>
	/// Displays a button with its color available to be changed by the user.
	/// When the user clicks the button, a ColorPaletteDialog will be displayed
	/// that allows the user to select a new color for the button.
	/// </summary>
	public class ColorButton : ToolStripSplitButton
	{
		/// <summary>
		/// Set through ShowNoColorButton and passed to ColorPaletteDialog on each click; changing
		/// it affects only the next dialog.
		/// </summary>
		private bool isNoColorButtonAvailable;
		private bool isBottomButtonAvailable;
		/// <summary>
		/// Color.Empty until a color is assigned, and again after the user picks the no-color
		/// button.
		/// </summary>
		private Color color;
		private string noColorButtonText = string.Empty;
		private string bottomButtonText = string.Empty;
        
		/// <summary>
		/// Initializes a new instance
		/// </summary>
		public ColorButton()
		{
			this.Click += new System.EventHandler(this.OnChangeColor);
			this.MouseEnter += new System.EventHandler(this.ColorButton_MouseEnter);
			this.MouseLeave += new System.EventHandler(this.ColorButton_MouseLeave);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ColorButton_MouseUp);
			// The strip is drawn from this handler, so every invalidation below (hover, release,
			// color change) draws it again.
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ColorButton_Paint);
		}
        
		/// <summary>
		/// Occurs when the center color is changed.
		/// </summary>
		public event EventHandler ColorChanged;

		/// <summary>
		/// Gets or sets the status of the no-color button.
		/// Shows and hides the no-color check-box in the ColorPaletteDialog box.
		/// </summary>
		public bool ShowNoColorButton
		{
			get
			{
				return isNoColorButtonAvailable;
			}
			set
			{
				isNoColorButtonAvailable = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the no-color button.
		/// This changes the button text in the ColorPaletteDialog display.
		/// </summary>
		public string NoColorButtonText 
		{
			get
			{
				return noColorButtonText;
			}
			set
			{
				noColorButtonText = value;
			}
		}

		/// <summary>
		/// Gets or sets the status of the bottom button.
		/// Shows and hides the bottom button in the ColorPaletteDialog box.
		/// </summary>
		public bool ShowBottomButton
		{
			get
			{
				return isBottomButtonAvailable;
			}
			set
			{
				isBottomButtonAvailable = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the bottom button.
		/// This changes the button text in the ColorPaletteDialog display.
		/// </summary>
		public string BottomButtonText 
		{
			get
			{
				return bottomButtonText;
			}
			set
			{
				bottomButtonText = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the center color of the ColorButton.
		/// </summary>
		public Color CenterColor
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
				// Invalidate so the strip shows the new color; this setter never raises
				// ColorChanged, only a dialog selection does.
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// Called when the mouse enters the control.
		/// </summary>
		/// <param name="sender">The object that raised this event</param>
		/// <param name="e">The event arguments</param>
		private void ColorButton_MouseEnter(object sender, System.EventArgs e)
		{
			// Hover changes the button face, so the color strip has to be painted again on top of
			// it.
			this.Invalidate();		//Repaint the control
		}

		/// <summary>
		/// Called when the mouse leaves the control.
		/// </summary>
		/// <param name="sender">The object that raised this event</param>
		/// <param name="e">The event arguments</param>
		private void ColorButton_MouseLeave(object sender, System.EventArgs e)
		{
			this.Invalidate();		//Repaint the control
		}

		/// <summary>
		/// Called when the mouse is released.
		/// </summary>
		/// <param name="sender">The object that raised this event</param>
		/// <param name="e">The event arguments</param>
		private void ColorButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Invalidate();		//Repaint the control
		}

		/// <summary>
		/// Called when the control is repainted.
		/// </summary>
		/// <param name="sender">The object that raised this event</param>
		/// <param name="e">The event arguments</param>
		private void ColorButton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//Draw a strip at the bottom of the control to represent the currently selected color
			Graphics g = e.Graphics;
		    // Fixed strip covering x 2 to 17 and y 15 to 18 (16 by 4 pixels) near the bottom of
		    // the button face.
		    System.Drawing.Rectangle r = new System.Drawing.Rectangle(2,15,16,4);
			using (SolidBrush b = new SolidBrush(color))
			{
				g.FillRectangle(b, r);
			}
		}

		/// <summary>
		/// Called when the mouse has been released over the control.
		/// Displays a new ColorPaletteDialog
		/// </summary>
		/// <param name="sender">The object that raised this event</param>
		/// <param name="e">The event arguments</param>
		private void OnChangeColor(object sender, System.EventArgs e)
		{
            // Valid only because this handler is attached to this instance's own Click, so sender
            // is always a ColorButton.
            ColorButton b = (ColorButton)sender;
			//Determine where to show the color picker dialog
            Point loc = new Point(b.Bounds.Left, b.Bounds.Top + b.Height);
			// Bounds are relative to the owning ToolStrip, so the point below the button is
			// converted through Owner; the button must be on a ToolStrip.
			loc = this.Owner.PointToScreen(loc);

			//Display the click
			using (ColorPaletteDialog palDlg = new ColorPaletteDialog(loc.X, loc.Y, Color.Empty, isNoColorButtonAvailable, 
				noColorButtonText, isBottomButtonAvailable, bottomButtonText))
			{
				//If a color was selected, update fire an event (if set) and update the color
				palDlg.ShowDialog(this.Owner);
				// Escape reaches the dialog's hidden cancel button and returns Cancel, which
				// leaves CenterColor unchanged.
				if (palDlg.DialogResult == DialogResult.OK)
				{
					//Update the Color Property
					Color tmpColor = b.CenterColor;
					// The no-color button returns OK with Color.Empty, which is stored like any
					// other choice.
					b.CenterColor = palDlg.Color;

					//Update the control
					this.Invalidate();

					//Notify any listeners
					if (ColorChanged != null && tmpColor != b.CenterColor)
					{
						// Raised only when the value really changed; Color equality also compares
						// named state, so a named color and the same ARGB from FromArgb count as
						// different.
						ColorChanged(this, new System.EventArgs());
					}
				}
			}
		}
    }
}
