/*
 * Builds a support dialog that lists each managed assembly found under the application base
 * folder, with its version and file date, and ties the help button and F1 to one topic in the help
 * file. The constructor builds the controls, then sets up help, then fills the data table the grid
 * is bound to. Each DLL passes through AddInstalledAssembly, which reads its name and version and
 * hands a formatted row to AddInstalledComponent. Rows are only ever added, never cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace Jalteren.QuotePix
{
    /// <summary>Displays the "public" support information for this QuotePix.</summary>
    public class SupportInfoForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridView grdComponents;
        internal System.Windows.Forms.Label lblComponentsHead;
        private System.Windows.Forms.Button buttonOK;
        /// <summary>
        /// Holds the single table dtInstalledComponents; the grid reaches it through DataSource
        /// plus a DataMember naming that table.
        /// </summary>
        private System.Data.DataSet dsInstalledComponents;
        private System.Data.DataTable dtInstalledComponents;
        private System.Data.DataColumn dcName;
        private System.Data.DataColumn dcVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn versionDataGridViewTextBoxColumn;
        private System.Windows.Forms.HelpProvider helpProvider1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The BeginInit/EndInit pairs hold off initializing the grid and data objects until all
        /// their properties and the binding are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.grdComponents = new System.Windows.Forms.DataGridView();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.versionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dsInstalledComponents = new System.Data.DataSet();
            this.dtInstalledComponents = new System.Data.DataTable();
            this.dcName = new System.Data.DataColumn();
            this.dcVersion = new System.Data.DataColumn();
            this.lblComponentsHead = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.grdComponents)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsInstalledComponents)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtInstalledComponents)).BeginInit();
            this.SuspendLayout();
            // 
            // grdComponents
            // 
            this.grdComponents.AllowUserToAddRows = false;
            this.grdComponents.AllowUserToDeleteRows = false;
            this.grdComponents.AllowUserToResizeRows = false;
            this.grdComponents.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdComponents.AutoGenerateColumns = false;
            this.grdComponents.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.grdComponents.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdComponents.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn,
            this.versionDataGridViewTextBoxColumn});
            this.grdComponents.DataMember = "dtInstalledComponents";
            this.grdComponents.DataSource = this.dsInstalledComponents;
            this.grdComponents.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.grdComponents.Location = new System.Drawing.Point(12, 27);
            this.grdComponents.MultiSelect = false;
            this.grdComponents.Name = "grdComponents";
            this.grdComponents.ReadOnly = true;
            this.grdComponents.RowHeadersVisible = false;
            this.grdComponents.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.grdComponents.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.grdComponents.ShowEditingIcon = false;
            this.grdComponents.Size = new System.Drawing.Size(389, 198);
            this.grdComponents.TabIndex = 9;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // versionDataGridViewTextBoxColumn
            // 
            this.versionDataGridViewTextBoxColumn.DataPropertyName = "Version";
            this.versionDataGridViewTextBoxColumn.HeaderText = "Version";
            this.versionDataGridViewTextBoxColumn.Name = "versionDataGridViewTextBoxColumn";
            this.versionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // dsInstalledComponents
            // 
            this.dsInstalledComponents.DataSetName = "NewDataSet";
            this.dsInstalledComponents.Tables.AddRange(new System.Data.DataTable[] {
            this.dtInstalledComponents});
            // 
            // dtInstalledComponents
            // 
            this.dtInstalledComponents.Columns.AddRange(new System.Data.DataColumn[] {
            this.dcName,
            this.dcVersion});
            this.dtInstalledComponents.TableName = "dtInstalledComponents";
            // 
            // dcName
            // 
            this.dcName.ColumnName = "Name";
            // 
            // dcVersion
            // 
            this.dcVersion.ColumnName = "Version";
            // 
            // lblComponentsHead
            // 
            this.lblComponentsHead.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblComponentsHead.Location = new System.Drawing.Point(12, 8);
            this.lblComponentsHead.Name = "lblComponentsHead";
            this.lblComponentsHead.Size = new System.Drawing.Size(160, 16);
            this.lblComponentsHead.TabIndex = 8;
            this.lblComponentsHead.Text = "Installed components:";
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(326, 231);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 10;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // SupportInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 266);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.grdComponents);
            this.Controls.Add(this.lblComponentsHead);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(421, 300);
            this.Name = "SupportInfoForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "QuotePix Support Information";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.HelpButton_Clicked);
            ((System.ComponentModel.ISupportInitialize)(this.grdComponents)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsInstalledComponents)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtInstalledComponents)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// InitializeComponent must run first, because the next two calls use helpProvider1 and
        /// dtInstalledComponents, which it creates.
        /// </summary>
        public SupportInfoForm()
        {
            InitializeComponent();
            InitHelpTopics();
            GetInstalledComponents();
        }

        private void InitHelpTopics()
        {
            // The help file is looked up in the add-in's application base folder. This literal
            // equals QuotePixFileNames.HelpFileName but does not use it.
            this.helpProvider1.HelpNamespace = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "quotepix.chm";
            this.helpProvider1.SetHelpNavigator(this, HelpNavigator.Topic);
            // With Topic navigation, F1 or the help button opens this page directly.
            this.helpProvider1.SetHelpKeyword(this, "Product_Support.htm");
            this.helpProvider1.SetShowHelp(this, true);
        }

        private void GetInstalledComponents()
        {
            // Searches subfolders too, so DLLs below the application folder are also listed.
            string[] files = Directory.GetFiles(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "*.dll", SearchOption.AllDirectories);

            // An application folder with no DLLs leaves the grid empty; an exception from GetFiles
            // itself is not caught here or in the constructor.
            foreach (string file in files)
            {
                AddInstalledAssembly(file);
            }
        }

        /// <summary>
        /// Files that aren't managed assemblies make GetAssemblyName throw; the empty catch skips
        /// them so one file can't stop the listing.
        /// </summary>
        private void AddInstalledAssembly(string fileName)
        {
            try
            {
                AssemblyName assemblyName = AssemblyName.GetAssemblyName(fileName);
                string name = assemblyName.Name;
                Version version = assemblyName.Version;
                // Last-write time is in local time; it stands in for a build date in the listing.
                DateTime date = File.GetLastWriteTime(fileName);
                string versionText = String.Format
                    ("v{0}.{1}.{2} ({3})", version.Major, version.Minor, version.Build,
                                           date.ToShortDateString());

                AddInstalledComponent(name, versionText);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The grid columns bind to these data columns by the names "Name" and "Version".
        /// </summary>
        private void AddInstalledComponent(string name, string version)
        {
            DataRow newrow = dtInstalledComponents.NewRow();
            newrow[dcName] = name;
            newrow[dcVersion] = version;
            dtInstalledComponents.Rows.Add(newrow);
        }

        /// <summary>
        /// The button's DialogResult of OK closes the dialog when it is shown modally, so no code
        /// is needed here.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Cancelling keeps the form out of the question-mark cursor mode and raises HelpRequested
        /// at once, so the support topic opens immediately.
        /// </summary>
        private void HelpButton_Clicked(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            // Point.Empty is passed as the mouse position, so the help is that of the form itself,
            // using the keyword set in InitHelpTopics.
            this.OnHelpRequested(new System.Windows.Forms.HelpEventArgs(
                                                           System.Drawing.Point.Empty));
        }
    }
}
