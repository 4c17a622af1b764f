namespace Jalteren.VisiHelpers.MSVisio.OCXToolbars.Formatting
{
    internal partial class LinePatternToolStripSplitButton
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Image = ButtonImage;
            this.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.Text = StringCipher.Decrypt("TABpAG4AZQAgAFAAYQB0AHQAZQByAG4A");

            System.Windows.Forms.ToolStripButton tsb;

            tsb = new System.Windows.Forms.ToolStripButton();
            tsb.Text = StringCipher.Decrypt("TgBvACAATABpAG4AZQA=");
            tsb.Name = StringCipher.Decrypt("TgBvAEwAaQBuAGUA");
            this.DropDownItems.Add(tsb);

            tsb = new System.Windows.Forms.ToolStripButton();
            tsb.Text = StringCipher.Decrypt("TABpAG4AZQAgAFAAYQB0AHQAZQByAG4AIAAxAA==");
            tsb.Image = LinePattern1Image;
            tsb.Name = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADEA");
            tsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tsb.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DropDownItems.Add(tsb);

            tsb = new System.Windows.Forms.ToolStripButton();
            tsb.Text = StringCipher.Decrypt("TABpAG4AZQAgAFAAYQB0AHQAZQByAG4AIAAxADYA");
            tsb.Image = LinePattern16Image;
            tsb.Name = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADEANgA=");
            tsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tsb.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DropDownItems.Add(tsb);

            tsb = new System.Windows.Forms.ToolStripButton();
            tsb.Text = StringCipher.Decrypt("TABpAG4AZQAgAFAAYQB0AHQAZQByAG4AIAAyAA==");
            tsb.Image = LinePattern2Image;
            tsb.Name = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADIA");
            tsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tsb.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DropDownItems.Add(tsb);

            tsb = new System.Windows.Forms.ToolStripButton();
            tsb.Text = StringCipher.Decrypt("TABpAG4AZQAgAFAAYQB0AHQAZQByAG4AIAAyADMA");
            tsb.Image = LinePattern23Image;
            tsb.Name = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADIAMwA=");
            tsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tsb.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DropDownItems.Add(tsb);

            tsb = new System.Windows.Forms.ToolStripButton();
            tsb.Text = StringCipher.Decrypt("TABpAG4AZQAgAFAAYQB0AHQAZQByAG4AIAA0AA==");
            tsb.Image = LinePattern4Image;
            tsb.Name = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADQA");
            tsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tsb.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DropDownItems.Add(tsb);

            tsb = new System.Windows.Forms.ToolStripButton();
            tsb.Text = StringCipher.Decrypt("TABpAG4AZQAgAFAAYQB0AHQAZQByAG4AIAA1AA==");
            tsb.Image = LinePattern5Image;
            tsb.Name = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADUA");
            tsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tsb.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DropDownItems.Add(tsb);

            tsb = new System.Windows.Forms.ToolStripButton();
            tsb.Text = StringCipher.Decrypt("TABpAG4AZQAgAFAAYQB0AHQAZQByAG4AIAA3AA==");
            tsb.Image = LinePattern7Image;
            tsb.Name = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADcA");
            tsb.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            tsb.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.DropDownItems.Add(tsb);

            this.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());

            tsb = new System.Windows.Forms.ToolStripButton();
            tsb.Text = StringCipher.Decrypt("TQBvAHIAZQAgAEwAaQBuAGUAIABQAGEAdAB0AGUAcgBuAHMALgAuAC4A");
            tsb.Name = StringCipher.Decrypt("TQBvAHIAZQBMAGkAbgBlAFAAYQB0AHQAZQByAG4AcwA=");
            this.DropDownItems.Add(tsb);

            this.DropDown.Width = 20;
        }   // eof method

        #endregion


    }   // eof class 
}   // eof namespace
