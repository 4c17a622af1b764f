namespace Jalteren.VisiHelpers.MSVisio.OCXToolbars.Formatting
{
    using System.Windows.Forms;
    using MSV = Microsoft.Office.Interop.Visio;
    using Jalteren.VisiHelpers;

    /// <summary>
    /// Represents the Italic formatting command button.
    /// </summary>
    internal class ItalicToolStripButton : OCXToolStripButton
    {
        /// <summary>
        /// The Custom mode leaves the enabled state to SetControlStatus below rather than to the
        /// base class.
        /// </summary>
        public ItalicToolStripButton() : base(OCXToolStripButton.EnabledModes.Custom)
        {
        }

        protected override void InitializeComponent()
        {
            base.InitializeComponent();
            this.Text = Base.Decode("SQB0AGEAbABpAGMA");
        }

        /// <summary>
        /// Sets the tool's enabled status - is the tool relevant in the context of the current Visio selection? 
        /// </summary>
        protected override void SetControlStatus()
        {
            //ignore if the visioWindow was never assigned or 
            //the containing form is not the active form in the app
            if (m_visioWindow == null)
            {
                // No window means no selection to read, so the button keeps whatever state it had.
                return;
            }

            if (!VisioOCX.IsParentFormActive(m_AxDrawingControl))
            {
                // Selection changes while the hosting form is inactive are skipped, so an inactive
                // form does not repaint its buttons.
                return;
            }

            //enable the control only if there is one selected shape
            MSV.Selection visioSelection = m_visioWindow.Selection;
            // The iteration mode is saved because the fallback below changes it on the shared
            // selection object.
            int selectionIteration = visioSelection.IterationMode;
            MSV.Shape visioSelectedShape = visioSelection.PrimaryItem;
            if (visioSelectedShape == null)
            {
                // With nothing primary at the top level, the search retries among subselected
                // shapes, such as shapes inside a group.
                visioSelection.IterationMode = (short)MSV.VisSelectMode.visSelModeOnlySub;
                visioSelectedShape = visioSelection.PrimaryItem;
            }
            if (visioSelectedShape == null)
            {
                // With no shape at all, the document's gesture format sheet stands in, so the
                // button reflects and sets the format for new drawing.
                visioSelectedShape = m_visioWindow.Document.GestureFormatSheet;
            }
            //The button is enabled if the Gesture is there
            this.Enabled = (visioSelectedShape != null);
            //The button is pressed if the Selected Shape has the italic font style
            SetCheckedStatus(visioSelectedShape);
            // Restoring the mode keeps the sub-only setting from leaking to other code that uses
            // this selection.
            visioSelection.IterationMode = selectionIteration;
        }

        /// <summary>
        /// A null shape leaves the button unchecked.
        /// </summary>
        protected override void SetCheckedStatus(MSV.Shape visioSelectedShape)
        {
            //when the checked status of the tool pertains to a character formatting value, 
            //hand this mess off to a separate method
            bool isVisioShapeSelected = (visioSelectedShape != null);
            bool isItalic = false;
            if (isVisioShapeSelected)
            {
                //gets as italic when any one character is italic
                //so iterate through all character rows and test the italic bit
                short rowCount = visioSelectedShape.get_RowCount((short)MSV.VisSectionIndices.visSectionCharacter);
                // A shape with no character rows gives a count of 0, so the button stays
                // unchecked.
                for (short r = 0; r < rowCount; r++)
                {
                    MSV.Cell styleCell = visioSelectedShape.get_CellsSRC((short)MSV.VisSectionIndices.visSectionCharacter, r, (short)MSV.VisCellIndices.visCharacterStyle);
                    // The style cell is a bit mask; only the italic bit is tested, so bold or
                    // underline bits set with it do not matter.
                    isItalic |= (((short)styleCell.ResultIU & (short)MSV.VisCellVals.visFontItalic) == (short)MSV.VisCellVals.visFontItalic);
                }
            }
            Checked = isItalic;
        }

        protected override void HandleClick()
        {
            // The click goes through the control's own italic command, which applies to the
            // selection and handles undo itself.
            VisioOCX.SendCommand(AxDrawingControl, MSV.VisUICmds.visCmdFormatItalic);
        }
    }
}
