/*
 * Builds a Visio formatting toolbar as a ToolStrip of font, style, alignment, color and line tools
 * split into groups by separators, and shares one drawing-control reference among the tools. The
 * constructor creates and lays out every tool, so the tool fields are set before the
 * AxDrawingControl property can be used. Reading that property asks only the font style combo box.
 * Setting it copies the value to each tool in turn, and each tool then works against that control
 * on its own.
 */
namespace Jalteren.VisiHelpers.MSVisio.OCXToolbars.Formatting
{
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using Jalteren.VisiHelpers;
    using Jalteren.VisiHelpers.MSVisio;
    using MSV = Microsoft.Office.Interop.Visio;

    /// <summary>
    /// Represents the Formatting toolbar for a Visio drawing control.
    /// </summary>
    internal class FormattingToolbar : System.Windows.Forms.ToolStrip
    {
        public FormattingToolbar()
        {
            // Must run before anything else touches the tool fields, since they stay null until it
            // creates them.
            InitializeComponent();
        }

        /// <summary>
        /// These fields are public, so outside code can reach each tool directly, including
        /// assigning a tool its own control apart from this toolbar.
        /// </summary>
        public FontStyleToolStripComboBox fontStyleToolStripComboBox;
        public FontSizeToolStripComboBox fontSizeToolStripComboBox;
        public System.Windows.Forms.ToolStripSeparator OCXToolbars_Formatting_toolStripSeparator1;
        public BoldToolStripButton boldToolStripButton;
        public ItalicToolStripButton italicToolStripButton;
        public UnderlineToolStripButton underlineToolStripButton;
        public System.Windows.Forms.ToolStripSeparator OCXToolbars_Formatting_toolStripSeparator2;
        public AlignLeftToolStripButton alignLeftToolStripButton;
        public AlignCenterToolStripButton alignCenterToolStripButton;
        public AlignRightToolStripButton alignRightToolStripButton;
        public System.Windows.Forms.ToolStripSeparator OCXToolbars_Formatting_toolStripSeparator3;
        public TextColorToolStripSplitButton textColorToolStripSplitButton;
        public LineColorToolStripSplitButton lineColorToolStripSplitButton;
        public FillColorToolStripSplitButton fillColorToolStripSplitButton;
        public System.Windows.Forms.ToolStripSeparator OCXToolbars_Formatting_toolStripSeparator4;
        public LineWeightToolStripSplitButton lineWeightToolStripSplitButton;
        public LinePatternToolStripSplitButton linePatternToolStripSplitButton;
        public LineEndsToolStripSplitButton lineEndsToolStripSplitButton;

        /// <summary>
        /// Gets or sets the Visio AxDrawingControl. 
        /// </summary>
        /// <remarks>On set, assigns to each tool's AxDrawingControl property.</remarks>
        public object AxDrawingControl
        {
            // Only the font style combo box is read, so this reflects the other tools only when
            // they were all assigned through this setter.
            get
            {
                //return the value held by the base tool
                return fontStyleToolStripComboBox.AxDrawingControl;
            }

            set
            {
                //get the generic AxDrawingControl from the input
                fontStyleToolStripComboBox.AxDrawingControl = value;
                // The four separators are skipped because they do not take a drawing control. A
                // newly added tool must also be assigned here, or it never receives the control.
                fontSizeToolStripComboBox.AxDrawingControl = value;
                boldToolStripButton.AxDrawingControl = value;
                italicToolStripButton.AxDrawingControl = value;
                underlineToolStripButton.AxDrawingControl = value;
                alignLeftToolStripButton.AxDrawingControl = value;
                alignCenterToolStripButton.AxDrawingControl = value;
                alignRightToolStripButton.AxDrawingControl = value;
                textColorToolStripSplitButton.AxDrawingControl = value;
                // The line color tool throws ArgumentException when a non-null value is not the
                // Visio drawing control type. In that case the tools set above already hold the
                // new value, while this one and those below keep the old one.
                lineColorToolStripSplitButton.AxDrawingControl = value;
                fillColorToolStripSplitButton.AxDrawingControl = value;
                lineWeightToolStripSplitButton.AxDrawingControl = value;
                linePatternToolStripSplitButton.AxDrawingControl = value;
                lineEndsToolStripSplitButton.AxDrawingControl = value;
            }
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.fontStyleToolStripComboBox = new FontStyleToolStripComboBox();
            this.fontSizeToolStripComboBox = new FontSizeToolStripComboBox();
            this.OCXToolbars_Formatting_toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.boldToolStripButton = new BoldToolStripButton();
            this.italicToolStripButton = new ItalicToolStripButton();
            this.underlineToolStripButton = new UnderlineToolStripButton();
            this.OCXToolbars_Formatting_toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.alignLeftToolStripButton = new AlignLeftToolStripButton();
            this.alignCenterToolStripButton = new AlignCenterToolStripButton();
            this.alignRightToolStripButton = new AlignRightToolStripButton();
            this.OCXToolbars_Formatting_toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.textColorToolStripSplitButton = new TextColorToolStripSplitButton();
            this.lineColorToolStripSplitButton = new LineColorToolStripSplitButton();
            this.fillColorToolStripSplitButton = new FillColorToolStripSplitButton();
            this.OCXToolbars_Formatting_toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.lineWeightToolStripSplitButton = new LineWeightToolStripSplitButton();
            this.linePatternToolStripSplitButton = new LinePatternToolStripSplitButton();
            this.lineEndsToolStripSplitButton = new LineEndsToolStripSplitButton();
            this.fontStyleToolStripComboBox.Name = Base.Decode("ZgBvAG4AdABTAHQAeQBsAGUAVABvAG8AbABTAHQAcgBpAHAAQwBvAG0AYgBvAEIAbwB4AA==");
            this.fontStyleToolStripComboBox.Size = new System.Drawing.Size(121, 25);
            this.fontSizeToolStripComboBox.Name = Base.Decode("ZgBvAG4AdABTAGkAegBlAFQAbwBvAGwAUwB0AHIAaQBwAEMAbwBtAGIAbwBCAG8AeAA=");
            this.fontSizeToolStripComboBox.Size = new System.Drawing.Size(75, 25);
            this.OCXToolbars_Formatting_toolStripSeparator1.Name = Base.Decode("TwBDAFgAVABvAG8AbABiAGEAcgBzAF8ARgBvAHIAbQBhAHQAdABpAG4AZwBfAHQAbwBvAGwAUwB0AHIAaQBwAFMAZQBwAGEAcgBhAHQAbwByADEA");
            this.OCXToolbars_Formatting_toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            this.boldToolStripButton.Name = Base.Decode("YgBvAGwAZABUAG8AbwBsAFMAdAByAGkAcABCAHUAdAB0AG8AbgA=");
            this.boldToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.italicToolStripButton.Name = Base.Decode("aQB0AGEAbABpAGMAVABvAG8AbABTAHQAcgBpAHAAQgB1AHQAdABvAG4A");
            this.italicToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.underlineToolStripButton.Name = Base.Decode("dQBuAGQAZQByAGwAaQBuAGUAVABvAG8AbABTAHQAcgBpAHAAQgB1AHQAdABvAG4A");
            this.underlineToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.OCXToolbars_Formatting_toolStripSeparator2.Name = Base.Decode("TwBDAFgAVABvAG8AbABiAGEAcgBzAF8ARgBvAHIAbQBhAHQAdABpAG4AZwBfAHQAbwBvAGwAUwB0AHIAaQBwAFMAZQBwAGEAcgBhAHQAbwByADIA");
            this.OCXToolbars_Formatting_toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            this.alignLeftToolStripButton.Name = Base.Decode("YQBsAGkAZwBuAEwAZQBmAHQAVABvAG8AbABTAHQAcgBpAHAAQgB1AHQAdABvAG4A");
            this.alignLeftToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.alignCenterToolStripButton.Name = Base.Decode("YQBsAGkAZwBuAEMAZQBuAHQAZQByAFQAbwBvAGwAUwB0AHIAaQBwAEIAdQB0AHQAbwBuAA==");
            this.alignCenterToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.alignRightToolStripButton.Name = Base.Decode("YQBsAGkAZwBuAFIAaQBnAGgAdABUAG8AbwBsAFMAdAByAGkAcABCAHUAdAB0AG8AbgA=");
            this.alignRightToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.OCXToolbars_Formatting_toolStripSeparator3.Name = Base.Decode("TwBDAFgAVABvAG8AbABiAGEAcgBzAF8ARgBvAHIAbQBhAHQAdABpAG4AZwBfAHQAbwBvAGwAUwB0AHIAaQBwAFMAZQBwAGEAcgBhAHQAbwByADMA");
            this.OCXToolbars_Formatting_toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            this.textColorToolStripSplitButton.Name = Base.Decode("dABlAHgAdABDAG8AbABvAHIAVABvAG8AbABTAHQAcgBpAHAAUwBwAGwAaQB0AEIAdQB0AHQAbwBuAA==");
            this.textColorToolStripSplitButton.Size = new System.Drawing.Size(32, 22);
            this.lineColorToolStripSplitButton.Name = Base.Decode("bABpAG4AZQBDAG8AbABvAHIAVABvAG8AbABTAHQAcgBpAHAAUwBwAGwAaQB0AEIAdQB0AHQAbwBuAA==");
            this.lineColorToolStripSplitButton.Size = new System.Drawing.Size(32, 22);
            this.fillColorToolStripSplitButton.Name = Base.Decode("ZgBpAGwAbABDAG8AbABvAHIAVABvAG8AbABTAHQAcgBpAHAAUwBwAGwAaQB0AEIAdQB0AHQAbwBuAA==");
            this.fillColorToolStripSplitButton.Size = new System.Drawing.Size(32, 22);
            this.OCXToolbars_Formatting_toolStripSeparator4.Name = Base.Decode("TwBDAFgAVABvAG8AbABiAGEAcgBzAF8ARgBvAHIAbQBhAHQAdABpAG4AZwBfAHQAbwBvAGwAUwB0AHIAaQBwAFMAZQBwAGEAcgBhAHQAbwByADQA");
            this.OCXToolbars_Formatting_toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            this.lineWeightToolStripSplitButton.Name = Base.Decode("bABpAG4AZQBXAGUAaQBnAGgAdABUAG8AbwBsAFMAdAByAGkAcABTAHAAbABpAHQAQgB1AHQAdABvAG4A");
            this.lineWeightToolStripSplitButton.Size = new System.Drawing.Size(32, 22);
            this.linePatternToolStripSplitButton.Name = Base.Decode("bABpAG4AZQBQAGEAdAB0AGUAcgBuAFQAbwBvAGwAUwB0AHIAaQBwAFMAcABsAGkAdABCAHUAdAB0AG8AbgA=");
            this.linePatternToolStripSplitButton.Size = new System.Drawing.Size(32, 22);
            this.lineEndsToolStripSplitButton.Name = Base.Decode("bABpAG4AZQBFAG4AZABzAFQAbwBvAGwAUwB0AHIAaQBwAFMAcABsAGkAdABCAHUAdAB0AG8AbgA=");
            this.lineEndsToolStripSplitButton.Size = new System.Drawing.Size(32, 22);
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                    this.fontStyleToolStripComboBox,
                    this.fontSizeToolStripComboBox,
                    this.OCXToolbars_Formatting_toolStripSeparator1,
                    this.boldToolStripButton,
                    this.italicToolStripButton,
                    this.underlineToolStripButton,
                    this.OCXToolbars_Formatting_toolStripSeparator2,
                    this.alignLeftToolStripButton,
                    this.alignCenterToolStripButton,
                    this.alignRightToolStripButton,
                    this.OCXToolbars_Formatting_toolStripSeparator3,
                    this.textColorToolStripSplitButton,
                    this.lineColorToolStripSplitButton,
                    this.fillColorToolStripSplitButton,
                    this.OCXToolbars_Formatting_toolStripSeparator4,
                    this.lineWeightToolStripSplitButton,
                    this.linePatternToolStripSplitButton,
                    this.lineEndsToolStripSplitButton});
        }
        #endregion
    }
}
