/*
 * Shows and sets the line pattern of shapes in a Visio drawing control from a drop-down split
 * button. Assigning AxDrawingControl disconnects from the old control, connects to the new one and
 * runs SetFormView, which checks the drop-down item whose name matches the current line pattern
 * cell. Clicking an item runs OnClick, which writes the pattern to top-level and sub-selected
 * shapes and their nested shapes through the recursive SetLinePattern, all inside one undo scope.
 * When nothing is selected, it writes to the document's gesture format sheet instead. The
 * changeFromThis flag stops the window-activated handler from refreshing while a click is being
 * applied, and images come from a static ResourceManager created on first use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Visio = Microsoft.Office.Interop.Visio;
using VisUtil = Jalteren.VisiHelpers.MSVisio.Utilities;


namespace Jalteren.VisiHelpers.MSVisio.OCXToolbars.Formatting
{
    internal partial class LinePatternToolStripSplitButton : ToolStripSplitButton
    {
        #region Private Fields
        /// <summary>
        /// Holds the parent drawing control. The setter accepts only null or an object whose
        /// runtime type full name matches a fixed name, compared case-insensitively.
        /// </summary>
        private object m_axDrawingControl = null;
        /// <summary>
        /// OnClick uses this to open and close the undo scope around its changes.
        /// </summary>
        private Visio.Application m_visioApplication = null;
        /// <summary>
        /// SetFormView and OnClick both return at once while this is null, so nothing is read or
        /// written before a window is known.
        /// </summary>
        private Visio.Window m_visioWindow = null;
        private bool formConnected = false;
        /// <summary>
        /// True while OnClick applies a change, so the activation handler skips SetFormView.
        /// OnClick refreshes the view itself before clearing the flag.
        /// </summary>
        private bool changeFromThis = false;
        /// <summary>
        /// Built on the first read of ResourceManager and then shared by every instance.
        /// </summary>
        private static System.Resources.ResourceManager resourceMan;
        /// <summary>
        /// Null by default, and GetObject with a null culture falls back to the current UI culture.
        /// </summary>
        private static System.Globalization.CultureInfo resourceCulture;
        #endregion


        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public LinePatternToolStripSplitButton()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

        }   // eof constructor
        #endregion


        #region Protected Methods

        /// <summary>
        /// Dispose method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // call the base class.
            base.Dispose(disposing);

            // important to do this so we are not holding onto references of these objects
            // after we are /disposed
            if (this.m_visioWindow != null)
            {
                // Runs only when a window was set. The reference is then cleared so the Visio
                // window is no longer held after disposal.
                DisconnectForm();
                this.m_visioWindow = null;

            }   // eof if (this.m_visioWindow != null)

        }   // eof method

        #endregion


        #region Public Properties

        /// <summary>
        /// AxDrawingControl property - this should be the parent AxDrawingControl for this control.
        /// </summary>
        public object AxDrawingControl
        {
            get
            {
                return this.m_axDrawingControl;
            }

            set
            {
                // Null skips the type check. After disconnecting, it leaves the button with no
                // control.
                if (value != null)
                {
                    // The check uses the type's full name string rather than a static type. On a
                    // mismatch it throws before anything changes, so the current control stays
                    // connected.
                    if (value.GetType().FullName.Equals(StringCipher.Decrypt("YQB4AE0AaQBjAHIAbwBzAG8AZgB0AC4ATwBmAGYAaQBjAGUALgBJAG4AdABlAHIAbwBwAC4AVgBpAHMATwBjAHgALgBBAHgARAByAGEAdwBpAG4AZwBDAG8AbgB0AHIAbwBsAA=="), StringComparison.InvariantCultureIgnoreCase) == false)
                        throw new ArgumentException(StringCipher.Decrypt("QQByAGcAdQBtAGUAbgB0ACAAdAB5AHAAZQAgAG0AaQBzAG0AYQB0AGMAaAA="));
                }

                // This is a reference comparison, so assigning the same object again neither
                // disconnects nor reconnects.
                if (this.m_axDrawingControl != value)
                {
                    // The order matters: disconnect the old control, store the new one, connect,
                    // and only then call SetFormView, which needs the window that connecting
                    // provides.
                    this.DisconnectForm();

                    this.m_axDrawingControl = value;
                    if (this.m_axDrawingControl != null)
                    {
                        this.ConnectForm();
                        SetFormView();
                    }

                }   // eof if (this.m_axDrawingControl != value)

            }   // eof set

        }   // eof property

        #endregion


        #region Resources

        /// <summary>
        /// Resource manager for this control's images.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created only on the first read and reused afterwards.
                if (object.ReferenceEquals(resourceMan, null))
                {
                    // The base name is this type's full name within its own assembly.
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Jalteren.VisiHelpers.MSVisio.OCXToolbars.Formatting.LinePatternToolStripSplitButton", typeof(LinePatternToolStripSplitButton).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }   // eof property

        /// <summary>
        /// Culture used for resource lookups.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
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
        }   // eof property

        internal static Bitmap ButtonImage
        {
            get
            {
                // Each read asks the manager again. A missing resource returns null, and a
                // resource that is not a Bitmap makes the cast throw.
                object obj = ResourceManager.GetObject(StringCipher.Decrypt("QgB1AHQAdABvAG4ASQBjAG8AbgA="), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LinePattern1Image
        {
            get
            {
                object obj = ResourceManager.GetObject(StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADEA"), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LinePattern16Image
        {
            get
            {
                object obj = ResourceManager.GetObject(StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADEANgA="), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LinePattern2Image
        {
            get
            {
                object obj = ResourceManager.GetObject(StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADIA"), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LinePattern23Image
        {
            get
            {
                object obj = ResourceManager.GetObject(StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADIAMwA="), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LinePattern4Image
        {
            get
            {
                object obj = ResourceManager.GetObject(StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADQA"), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LinePattern5Image
        {
            get
            {
                object obj = ResourceManager.GetObject(StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADUA"), resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap LinePattern7Image
        {
            get
            {
                object obj = ResourceManager.GetObject(StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADcA"), resourceCulture);
                return (Bitmap)obj;
            }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// On app activated - update our view if necessary.
        /// </summary>
        private void m_visioApplication_OnWindowActivated(Visio.Application application)
        {
            // Skips the refresh while OnClick is applying a change, because OnClick calls
            // SetFormView itself when it finishes.
            if (this.changeFromThis) return;

            SetFormView();
        }   // eof method

        /// <summary>
        /// Set our view to show the proper 'checked' item.
        /// </summary>
        private void SetFormView()
        {
            // no window yet??
            if (this.m_visioWindow == null) return;

            // If this toolstrip is hosted on a form...
            if (!VisioOCX.IsParentFormActive(this.m_axDrawingControl)) return;

            // OK
            Visio.Selection selection = this.m_visioWindow.Selection;
            // PrimaryItem is null when no top-level shape is selected.
            Visio.Shape s = selection.PrimaryItem;

            if (s == null)
            {   // maybe it's a sub-selected shape??
                // Switching the iteration mode to sub-selection lets a shape chosen inside a group
                // supply the pattern.
                selection.IterationMode = (short)(Visio.VisSelectMode.visSelModeOnlySub);
                s = selection.PrimaryItem;
            }

            // With no selected shape, it shows the pattern of the document's gesture format sheet.
            if (s == null)
                s = this.m_visioWindow.Document.GestureFormatSheet;

            if (s != null)
            {
                // This reads the line pattern cell in the object section's line row, which is the
                // same cell SetLinePattern writes.
                Visio.Cell cell = s.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowLine, (short)Visio.VisCellIndices.visLinePattern);

                string toolName = string.Empty;

                // A value of 0 maps to the same name as the first drop-down button added in
                // InitializeComponent.
                if (cell.ResultIU == 0) toolName = StringCipher.Decrypt("TgBvAEwAaQBuAGUA");
                else
                {   // check the cell
                    // The comparisons are exact. Any value other than the eight listed, for
                    // example 3, leaves toolName empty.
                    double v = cell.ResultIU;

                    if (v == 1) toolName = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADEA");
                    else if (v == 16) toolName = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADEANgA=");
                    else if (v == 2) toolName = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADIA");
                    else if (v == 23) toolName = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADIAMwA=");
                    else if (v == 4) toolName = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADQA");
                    else if (v == 5) toolName = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADUA");
                    else if (v == 7) toolName = StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADcA");

                }   // eof if (cell.ResultIU == 0) ... else

                // An empty name leaves every check mark as it was rather than clearing them. For
                // example, pattern 3 keeps the previous item checked.
                if (toolName.Length > 0)
                {
                    foreach (ToolStripItem tsi in this.DropDownItems)
                    {
                        ToolStripButton button = tsi as ToolStripButton;
                        // The as-cast skips the separator. Exactly one button becomes checked when
                        // a name matches, and the last button after the separator is never among
                        // the matched names.
                        if (button != null) button.Checked = (tsi.Name == toolName);
                    }   // eof foreach (ToolStripItem tsi in this.DropDownItems)
                }   // eof if (toolName.Length > 0)

            }   // eof if (s != null)

        }   // eof method

        /// <summary>
        /// Called when a style button is clicked.
        /// </summary>
        protected virtual void OnClick(object sender, EventArgs e)
        {
            // Without a window it returns before setting changeFromThis, so the flag is never left
            // set.
            if (this.m_visioWindow == null) return;


            this.changeFromThis = true;
            // The cast throws InvalidCastException if the sender is not a ToolStripButton.
            ToolStripButton button = (ToolStripButton)sender;

            // Matches the name of the button added after the separator. That button sends a
            // command instead of writing a cell.
            if (button.Name == StringCipher.Decrypt("TQBvAHIAZQBMAGkAbgBlAFAAYQB0AHQAZQByAG4AcwA="))
            {
                #region More options...
                // Sends command number 1065 to the drawing control. This branch opens no undo
                // scope.
                VisioOCX.SendCommand(this.m_axDrawingControl, (Visio.VisUICmds)1065);
                #endregion
            }
            else
            {
                #region Set Line Pattern
                // Combined with &=, so a single failing shape marks the whole operation as failed.
                bool success = true;

                // One scope covers every shape change made by this click.
                int undoScope = this.m_visioApplication.BeginUndoScope(StringCipher.Decrypt("TABpAG4AZQAgAFAAcgBvAHAAZQByAHQAaQBlAHMA"));
                Visio.Selection selection = this.m_visioWindow.Selection;

                // first go over the selected shapes
                bool foundShapes = false;
                // The first pass covers top-level selected shapes.
                foreach (Visio.Shape s in selection)
                {
                    success &= SetLinePattern(s, button);
                    foundShapes = true;
                }

                // The second pass covers sub-selected shapes. A shape seen in both passes is
                // written twice with the same value.
                selection.IterationMode = (short)(Visio.VisSelectMode.visSelModeOnlySub);
                foreach (Visio.Shape s in selection)
                {
                    success &= SetLinePattern(s, button);
                    foundShapes = true;
                }

                // If we didn't find any shapes then we want to set the stencil
                if (!foundShapes)
                    success = SetLinePattern(this.m_visioWindow.Document.GestureFormatSheet, button);

                // Passes the accumulated success flag as the commit argument, so a failure tells
                // Visio not to keep the scope's changes.
                this.m_visioApplication.EndUndoScope(undoScope, success);

                #endregion


                // The warning appears only when a form can be found from the parent. The dialog
                // uses that form as its owner and caption.
                if (success == false)
                {
                    Form form = this.Parent.FindForm();
                    if (form != null)
                        MessageBox.Show(form, Jalteren.VisiHelpers.MSVisio.Properties.Resources.SetLinePatternError, form.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);

                }   // eof if (success == false)
            }

            // Refreshes the check marks after either branch, then clears the flag so activation
            // refreshes resume.
            SetFormView();
            this.changeFromThis = false;

        }   // eof event method


        /// <summary>
        /// Set the LinePattern cell using the name of the button.
        /// </summary>
        private bool SetLinePattern(Visio.Shape s, ToolStripButton button)
        {
            // A null shape or button counts as a failure, for example when the gesture format
            // sheet fallback is null.
            if (s == null || button == null) return false;

            bool retval = true;

            Visio.Cell cell = s.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowLine, (short)Visio.VisCellIndices.visLinePattern);
            s.get_CellsSRC((short)Visio.VisSectionIndices.visSectionObject, (short)Visio.VisRowIndices.visRowLine, (short)Visio.VisCellIndices.visLineWeight);

            // The default is never written, because a write happens only when the name is
            // recognised.
            double value = 1;   // default

            // only known names set the cell
            bool isValidName = false;

            // Matching is done on the button's Name, not its Text.
            string name = button.Name;

            // These eight pairings mirror the value-to-name mapping in SetFormView. For example,
            // the name for 23 writes 23.
            if (name == StringCipher.Decrypt("TgBvAEwAaQBuAGUA")) { value = 0; isValidName = true; }
            else if (name == StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADEA")) { value = 1; isValidName = true; }
            else if (name == StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADEANgA=")) { value = 16; isValidName = true; }
            else if (name == StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADIA")) { value = 2; isValidName = true; }
            else if (name == StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADIAMwA=")) { value = 23; isValidName = true; }
            else if (name == StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADQA")) { value = 4; isValidName = true; }
            else if (name == StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADUA")) { value = 5; isValidName = true; }
            else if (name == StringCipher.Decrypt("TABpAG4AZQBQAGEAdAB0AGUAcgBuADcA")) { value = 7; isValidName = true; }


            // An unrecognised name, such as the command button's, writes nothing and does not
            // count as a failure. A write that throws sets the result to false but still continues
            // into the child shapes.
            if (isValidName)
                try { cell.ResultIU = value; }
                catch (Exception) { retval = false; }


            // Recursion into child shapes is skipped only for the document's gesture format sheet.
            if (s != s.Document.GestureFormatSheet)
            {
                foreach (Visio.Shape shape in s.Shapes)
                {
                    // Children are visited depth-first. A failing child makes the result false,
                    // but its siblings are still written.
                    retval &= SetLinePattern(shape, button);
                }   // eof foreach (Visio.Shape shape in s.Shapes)

            }   // eof if (s != s.Document.GestureFormatSheet)


            return retval;

        }   // eof method

        #endregion

    }   // eof class
}   // eof namespace
