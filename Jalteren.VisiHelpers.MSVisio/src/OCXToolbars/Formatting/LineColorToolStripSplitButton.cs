namespace Jalteren.VisiHelpers.MSVisio.OCXToolbars.Formatting
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using Jalteren.VisiHelpers;
    using Jalteren.VisiHelpers.Windows;
    using MSV = Microsoft.Office.Interop.Visio;

    /// <summary>
    /// Represents a ToolStripButton for the OCX toolbarFormatting Line Color.
    /// </summary>
    /// <remarks>This button looks like a Color UI box from Visio. The Split-button approach is better suited for a toolstrip.</remarks>
    /// <seealso cref="System.Windows.Forms.ToolStripButton"/>
    internal partial class LineColorToolStripSplitButton : Jalteren.VisiHelpers.Windows.ColorButton
    {
        /// <summary>
        /// Only an object of the ActiveX drawing control type, or null, is stored here; the setter
        /// rejects any other type.
        /// </summary>
        private object m_AxDrawingControl;
        private MSV.Application m_visioApplication;
        private MSV.Window visioWindowForEvents;
        /// <summary>
        /// These two flags guard the event wiring and the re-entry from this button's own color
        /// change.
        /// </summary>
        private bool m_visioEventsAdded;
        private bool m_isVisioSelectionChangeEventInProcess;
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Initializes a new instance of the LineColorToolStripSplitButton class.
        /// </summary>
        public LineColorToolStripSplitButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the color button representing the selected Visio Shape's line color.
        /// </summary>
        private void InitializeComponent()
        {
            this.BottomButtonText = Base.Decode("JgBNAG8AcgBlACAATABpAG4AZQAgAEMAbwBsAG8AcgBzAC4ALgAuAA==");
            this.CenterColor = System.Drawing.Color.Empty;
            this.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.Image = global::Jalteren.VisiHelpers.MSVisio.OCXToolbars.Formatting.LineColorToolStripSplitButton.LineColorIcon;
            this.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NoColorButtonText = Base.Decode("TgBvACAATABpAG4AZQA=");
            this.ShowBottomButton = true;
            this.ShowNoColorButton = true;
            this.Text = Base.Decode("TABpAG4AZQAgAEMAbwBsAG8AcgA=");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The Visio events are released after the base disposal, and the window field is
            // cleared so a second Dispose does not remove them again.
            base.Dispose(disposing);
            if (visioWindowForEvents != null)
            {
                RemoveVisioEvents();
                visioWindowForEvents = null;
            }
        }

        /// <summary>
        /// Access the Visio drawing controls the tool applies to. 
        /// </summary>
        public object AxDrawingControl
        {
            get
            {
                return m_AxDrawingControl;
            }

            set
            {
                // The type is checked by full name, ignoring case, so the interop assembly need
                // not be referenced as a type here.
                if (value != null && !value.GetType().FullName.Equals(Base.Decode("YQB4AE0AaQBjAHIAbwBzAG8AZgB0AC4ATwBmAGYAaQBjAGUALgBJAG4AdABlAHIAbwBwAC4AVgBpAHMATwBjAHgALgBBAHgARAByAGEAdwBpAG4AZwBDAG8AbgB0AHIAbwBsAA=="), System.StringComparison.InvariantCultureIgnoreCase))
                {
                    throw new System.ArgumentException(Base.Decode("QQByAGcAdQBtAGUAbgB0ACAAdAB5AHAAZQAgAG0AaQBzAG0AYQB0AGMAaAA="));
                }
                // Assigning the same control again does nothing, which keeps event handlers from
                // being added twice.
                if (m_AxDrawingControl != value)
                {
                    // The old control's events are dropped before the new one is stored, so no
                    // handler keeps firing for a replaced control.
                    RemoveVisioEvents();
                    m_AxDrawingControl = value;
                    if (m_AxDrawingControl != null)
                    {
                        AddVisioEvents();
                        // The button shows the current selection's color at once instead of
                        // waiting for the next selection change.
                        UpdateColorFromSelection();
                    }
                }
            }
        }

        private void OnVisioSelectionChanged(MSV.Application app)
        {
            // While this button is writing the color, the selection events it causes are ignored
            // so they do not overwrite CenterColor mid-change.
            if (m_isVisioSelectionChangeEventInProcess)
            {
                return;
            }
            UpdateColorFromSelection();
        }

        /// <summary>
        /// Sets the color button to the color of the selected shape's LineColor cell
        /// </summary>
        private void UpdateColorFromSelection()
        {
            if (visioWindowForEvents == null)
            {
                return;
            }

            //ignore if the containing form is not active
            if (!VisioOCX.IsParentFormActive(m_AxDrawingControl))
            {
                return;
            }

            //Try to get the selected value.If we get one then set this control up to represent the line color of that shape.
            //otherwise disable this control
            MSV.Selection visioSelection = visioWindowForEvents.Selection;
            MSV.Shape visioSelectedShape = visioSelection.PrimaryItem;
            if (visioSelectedShape == null)
            {
                // Unlike the italic button, the changed iteration mode is not put back here.
                visioSelection.IterationMode = (short)MSV.VisSelectMode.visSelModeOnlySub;
                visioSelectedShape = visioSelection.PrimaryItem;
            }
            if (visioSelectedShape == null)
            {
                visioSelectedShape = visioWindowForEvents.Document.GestureFormatSheet;
            }
            //disable the control if the visioSelectedShape is null.
            bool enable = (visioSelectedShape != null);

            //if the visioShape is not null set the ColorButton value to the visioShape LineColor value
            //Otherwise we don't really care.
            System.Drawing.Color theCenterColor = System.Drawing.Color.Empty;
            if (enable)
            {
                //Get the color from the shape's LineColor cell.
                int lineColorIndex = (int)visioSelectedShape.get_CellsSRC((short)MSV.VisSectionIndices.visSectionObject,
                    (short)MSV.VisRowIndices.visRowLine, (short)MSV.VisCellIndices.visLineColor).ResultIU;
                // The line color cell holds an index into the document's color table, and that
                // entry gives the RGB values.
                MSV.Color theColor = visioSelectedShape.Document.Colors[lineColorIndex];
                //set the CenterColor property of the Color button
                theCenterColor = System.Drawing.Color.FromArgb(theColor.Red, theColor.Green, theColor.Blue);
            }
            // Enabled and CenterColor are set together, so a disabled button always shows
            // Color.Empty.
            this.Enabled = enable;
            this.CenterColor = theCenterColor;
        }

        /// <summary>
        /// An event handler that is activated when the button's Color has been changed.
        /// </summary>
        protected virtual void OnColorChanged(object sender, System.EventArgs e)
        {
            if (visioWindowForEvents == null)
            {
                return;
            }

            bool results = true;
            // This flag must be cleared at the end, or selection updates stay ignored.
            m_isVisioSelectionChangeEventInProcess = true;

            //Prepare for change event - Begin Undo Scope, Affect Both Shapes and Window/Document (const format)
            int undoScope = m_visioApplication.BeginUndoScope(Base.Decode("TABpAG4AZQAgAFAAcgBvAHAAZQByAHQAaQBlAHMA"));

            try
            {
                // All edits below fall in one undo scope, so a single undo reverts every shape at
                // once.
                MSV.Selection visioSelection = visioWindowForEvents.Selection;

                //change the line color of the selection
                bool visioShapeAffected = false;
                foreach (MSV.Shape visioShape in visioSelection)
                {
                    results &= Jalteren.VisiHelpers.MSVisio.VisioShape.SetLineColor(visioShape, this.CenterColor, true);
                    visioShapeAffected = true;
                }
                // The second pass covers subselected shapes; a shape found in both passes is set
                // twice.
                visioSelection.IterationMode = (short)MSV.VisSelectMode.visSelModeOnlySub;
                foreach (MSV.Shape visioShape in visioSelection)
                {
                    results &= Jalteren.VisiHelpers.MSVisio.VisioShape.SetLineColor(visioShape, this.CenterColor, true);
                    visioShapeAffected = true;
                }
                if (!visioShapeAffected)
                {
                    // With nothing selected, the color goes to the gesture format sheet so shapes
                    // drawn next take it.
                    results = Jalteren.VisiHelpers.MSVisio.VisioShape.SetLineColor(visioWindowForEvents.Document.GestureFormatSheet, this.CenterColor, false);
                }
            }
            catch (Exception)
            {
                // A Visio call that throws counts as a refused change, so the scope is still
                // ended, the error shown and the flag cleared below.
                results = false;
            }

            //Post change cleanup and event -- end undo scope and display error dialog if necessary
            m_visioApplication.EndUndoScope(undoScope, results);

            // Passing the combined result to EndUndoScope discards the whole scope when any shape
            // refused the change.
            if (!results)
            {
                //display an error since the app did not accept the change
                Form f = this.Parent.FindForm();
                if (f != null)
                {
                    MessageBox.Show(f, Properties.Resources.FormatChangeFailedMessage, f.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            // The button is refreshed from the shapes so it shows the color actually applied, not
            // only the one picked.
            UpdateColorFromSelection();
            m_isVisioSelectionChangeEventInProcess = false;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The manager is created on first use and cached; two threads racing here
                    // would at most each build one.
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Jalteren.VisiHelpers.MSVisio.OCXToolbars.Formatting.LineColorToolStripSplitButton", typeof(LineColorToolStripSplitButton).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap LineColorIcon
        {
            get
            {
                // A null resourceCulture means the current UI culture is used for the lookup.
                object obj = ResourceManager.GetObject(Base.Decode("QgB1AHQAdABvAG4ASQBjAG8AbgA="), resourceCulture);
                return (System.Drawing.Bitmap)obj;
            }
        }
    }
}
