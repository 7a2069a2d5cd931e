/*
 * Main window that drives the workflow: pick a base directory, list its immediate subdirectories
 * last written on or before the chosen date, then move the selected ones into a backup folder. It
 * can also export path, date and size details of every immediate subdirectory to a CSV file
 * through Excel. Buttons unlock in order: Search turns on only after a directory is picked, and
 * Move only after a search lists at least one folder.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.OleDb;
using Excel = Microsoft.Office.Interop.Excel;

namespace OldFileFinder
{
    public class frmMain : Form
    {
        private Button btnSelectDir;
        private FolderBrowserDialog fldSelectDir;
        private TextBox txtDirPath;
        private ListBox lstSubDirs;
        private ListBox lstUnaccessible;
        private Label lblDirTree;
        private Label lblUnaccessible;
        private DateTimePicker dtPickFileModDate;
        private Label lblDate;
        private Button btnSearch;
        private Button btnMoveFiles;
        private TextBox txtSaveToPath;
        private Label lblSaveToPath;
        private FolderBrowserDialog fldSaveDir;
        private SaveFileDialog fileSave;
        private TextBox txtSaveFilePath;
        private Button btnExportToCsv;
        /// <summary>
        /// This field is static, so every instance shares it. ListDirContents clears it at the
        /// start of each call, and it holds at most one message because the first access error ends
        /// the listing.
        /// </summary>
        private static StringCollection log = new StringCollection();
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Search and Move start disabled, and the access-error list and its label start hidden;
        /// the four click handlers wired here drive all later behaviour.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSelectDir = new System.Windows.Forms.Button();
            this.fldSelectDir = new System.Windows.Forms.FolderBrowserDialog();
            this.txtDirPath = new System.Windows.Forms.TextBox();
            this.lstSubDirs = new System.Windows.Forms.ListBox();
            this.lstUnaccessible = new System.Windows.Forms.ListBox();
            this.lblDirTree = new System.Windows.Forms.Label();
            this.lblUnaccessible = new System.Windows.Forms.Label();
            this.dtPickFileModDate = new System.Windows.Forms.DateTimePicker();
            this.lblDate = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.btnMoveFiles = new System.Windows.Forms.Button();
            this.txtSaveToPath = new System.Windows.Forms.TextBox();
            this.lblSaveToPath = new System.Windows.Forms.Label();
            this.fldSaveDir = new System.Windows.Forms.FolderBrowserDialog();
            this.fileSave = new System.Windows.Forms.SaveFileDialog();
            this.txtSaveFilePath = new System.Windows.Forms.TextBox();
            this.btnExportToCsv = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSelectDir
            // 
            this.btnSelectDir.Location = new System.Drawing.Point(33, 31);
            this.btnSelectDir.Name = "btnSelectDir";
            this.btnSelectDir.Size = new System.Drawing.Size(131, 23);
            this.btnSelectDir.TabIndex = 0;
            this.btnSelectDir.Text = "Select Base Directory";
            this.btnSelectDir.UseVisualStyleBackColor = true;
            this.btnSelectDir.Click += new System.EventHandler(this.btnSelectDir_Click);
            // 
            // txtDirPath
            // 
            this.txtDirPath.BackColor = System.Drawing.SystemColors.Info;
            this.txtDirPath.Enabled = false;
            this.txtDirPath.Location = new System.Drawing.Point(186, 33);
            this.txtDirPath.Name = "txtDirPath";
            this.txtDirPath.Size = new System.Drawing.Size(407, 20);
            this.txtDirPath.TabIndex = 1;
            // 
            // lstSubDirs
            // 
            this.lstSubDirs.FormattingEnabled = true;
            this.lstSubDirs.HorizontalScrollbar = true;
            this.lstSubDirs.Location = new System.Drawing.Point(33, 149);
            this.lstSubDirs.Name = "lstSubDirs";
            this.lstSubDirs.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.lstSubDirs.Size = new System.Drawing.Size(560, 134);
            this.lstSubDirs.TabIndex = 2;
            // 
            // lstUnaccessible
            // 
            this.lstUnaccessible.FormattingEnabled = true;
            this.lstUnaccessible.HorizontalScrollbar = true;
            this.lstUnaccessible.Location = new System.Drawing.Point(328, 149);
            this.lstUnaccessible.Name = "lstUnaccessible";
            this.lstUnaccessible.Size = new System.Drawing.Size(265, 134);
            this.lstUnaccessible.TabIndex = 3;
            this.lstUnaccessible.Visible = false;
            // 
            // lblDirTree
            // 
            this.lblDirTree.AutoSize = true;
            this.lblDirTree.Location = new System.Drawing.Point(33, 130);
            this.lblDirTree.Name = "lblDirTree";
            this.lblDirTree.Size = new System.Drawing.Size(95, 13);
            this.lblDirTree.TabIndex = 4;
            this.lblDirTree.Text = "Accessible Folders";
            // 
            // lblUnaccessible
            // 
            this.lblUnaccessible.AutoSize = true;
            this.lblUnaccessible.Location = new System.Drawing.Point(328, 129);
            this.lblUnaccessible.Name = "lblUnaccessible";
            this.lblUnaccessible.Size = new System.Drawing.Size(108, 13);
            this.lblUnaccessible.TabIndex = 5;
            this.lblUnaccessible.Text = "Unaccessible Folders";
            this.lblUnaccessible.Visible = false;
            // 
            // dtPickFileModDate
            // 
            this.dtPickFileModDate.Location = new System.Drawing.Point(186, 74);
            this.dtPickFileModDate.Name = "dtPickFileModDate";
            this.dtPickFileModDate.Size = new System.Drawing.Size(200, 20);
            this.dtPickFileModDate.TabIndex = 6;
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(36, 80);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(109, 13);
            this.lblDate.TabIndex = 7;
            this.lblDate.Text = "Where date is before:";
            // 
            // btnSearch
            // 
            this.btnSearch.Enabled = false;
            this.btnSearch.Location = new System.Drawing.Point(491, 75);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(102, 23);
            this.btnSearch.TabIndex = 8;
            this.btnSearch.Text = "Search and List";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnMoveFiles
            // 
            this.btnMoveFiles.Enabled = false;
            this.btnMoveFiles.Location = new System.Drawing.Point(476, 325);
            this.btnMoveFiles.Name = "btnMoveFiles";
            this.btnMoveFiles.Size = new System.Drawing.Size(117, 23);
            this.btnMoveFiles.TabIndex = 9;
            this.btnMoveFiles.Text = "Move Selected Files";
            this.btnMoveFiles.UseVisualStyleBackColor = true;
            this.btnMoveFiles.Click += new System.EventHandler(this.btnMoveFiles_Click);
            // 
            // txtSaveToPath
            // 
            this.txtSaveToPath.BackColor = System.Drawing.SystemColors.Info;
            this.txtSaveToPath.Enabled = false;
            this.txtSaveToPath.Location = new System.Drawing.Point(39, 327);
            this.txtSaveToPath.Name = "txtSaveToPath";
            this.txtSaveToPath.Size = new System.Drawing.Size(419, 20);
            this.txtSaveToPath.TabIndex = 10;
            // 
            // lblSaveToPath
            // 
            this.lblSaveToPath.AutoSize = true;
            this.lblSaveToPath.Location = new System.Drawing.Point(39, 308);
            this.lblSaveToPath.Name = "lblSaveToPath";
            this.lblSaveToPath.Size = new System.Drawing.Size(92, 13);
            this.lblSaveToPath.TabIndex = 11;
            this.lblSaveToPath.Text = "Back up Directory";
            // 
            // txtSaveFilePath
            // 
            this.txtSaveFilePath.BackColor = System.Drawing.SystemColors.Info;
            this.txtSaveFilePath.Enabled = false;
            this.txtSaveFilePath.Location = new System.Drawing.Point(39, 386);
            this.txtSaveFilePath.Name = "txtSaveFilePath";
            this.txtSaveFilePath.Size = new System.Drawing.Size(419, 20);
            this.txtSaveFilePath.TabIndex = 12;
            // 
            // btnExportToCsv
            // 
            this.btnExportToCsv.Location = new System.Drawing.Point(476, 382);
            this.btnExportToCsv.Name = "btnExportToCsv";
            this.btnExportToCsv.Size = new System.Drawing.Size(117, 23);
            this.btnExportToCsv.TabIndex = 13;
            this.btnExportToCsv.Text = "Export To CSV";
            this.btnExportToCsv.UseVisualStyleBackColor = true;
            this.btnExportToCsv.Click += new System.EventHandler(this.btnExportToCsv_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(629, 452);
            this.Controls.Add(this.btnExportToCsv);
            this.Controls.Add(this.txtSaveFilePath);
            this.Controls.Add(this.lblSaveToPath);
            this.Controls.Add(this.txtSaveToPath);
            this.Controls.Add(this.btnMoveFiles);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.dtPickFileModDate);
            this.Controls.Add(this.lblUnaccessible);
            this.Controls.Add(this.lblDirTree);
            this.Controls.Add(this.lstUnaccessible);
            this.Controls.Add(this.lstSubDirs);
            this.Controls.Add(this.txtDirPath);
            this.Controls.Add(this.btnSelectDir);
            this.Name = "frmMain";
            this.Text = "File Oraganizer";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public frmMain()
        {
            InitializeComponent();
        }

        private void btnSelectDir_Click(System.Object sender, System.EventArgs e)
        {
            lstSubDirs.Items.Clear();
            lstUnaccessible.Items.Clear();
            fldSelectDir.ShowDialog();
            string dirTreeTarget = fldSelectDir.SelectedPath;
            // An empty selection leaves the text box and the Search button as they were.
            if (dirTreeTarget != "")
            {
                txtDirPath.Text = dirTreeTarget;
                btnSearch.Enabled = true;
            }
        }

        public void ListDirContents(string dirPath)
        {
            log.Clear();
            lstUnaccessible.Items.Clear();
            try {
                string[] directories = Directory.GetDirectories(dirPath);
                for (int i = 0; i <= directories.Length - 1; i++) {
                    // The picker value carries a time of day, so a folder written on the picked
                    // date is listed only if it was written at or before that time.
                    if (dtPickFileModDate.Value >= Directory.GetLastWriteTime(directories[i])) {
                        lstSubDirs.Items.Add(directories[i]);
                    }
                }
            } catch (UnauthorizedAccessException e) {
                log.Add(e.Message);
            }
            if (log.Count > 0) {
                lblUnaccessible.Visible = true;
                lstUnaccessible.Visible = true;
                // A width of 265 keeps this list (x 33 to 298) clear of the error list that starts
                // at x 328; 560 restores the full row.
                lstSubDirs.Width = 265;
                for (int i = 0; i <= log.Count - 1; i++) {
                    lstUnaccessible.Items.Add(log[i]);
                }
            } else {
                lblUnaccessible.Visible = false;
                lstUnaccessible.Visible = false;
                lstSubDirs.Width = 560;
            }
        }

        private void btnSearch_Click(System.Object sender, System.EventArgs e)
        {
            lstSubDirs.Items.Clear();
            string baseFolderPath = txtDirPath.Text;
            ListDirContents(baseFolderPath);
            // Move is only enabled here, never disabled; it is switched off after a completed
            // move.
            if (!(lstSubDirs.Items.Count < 1)) {
                btnMoveFiles.Enabled = true;
            }
        }

        private void btnMoveFiles_Click(System.Object sender, System.EventArgs e)
        {
            fldSaveDir.ShowDialog();
            string saveToPath = fldSaveDir.SelectedPath;
            if (saveToPath != "") { // Select Back up Folder
                txtSaveToPath.Text = saveToPath;
                DialogResult dialogResult = MessageBox.Show("Are you ready to move your files?", "Moving Files", MessageBoxButtons.YesNo);
                if (dialogResult == DialogResult.Yes) {
                    // The selections are copied to an array first because the list is cleared
                    // afterwards; with nothing selected the array is empty and no folder moves.
                    string[] dirCollection = new string[lstSubDirs.SelectedItems.Count];
                    for (int i = 0; i < lstSubDirs.SelectedItems.Count; i++) { // Iterating Over Items
                        dirCollection[i] = lstSubDirs.SelectedItems[i].ToString();
                    }
                    FolderActions FolderActionsObj = new FolderActions();
                    FolderActionsObj.MoveFolder(saveToPath, dirCollection); // Moving Files
                    btnMoveFiles.Enabled = false;
                    // Clearing the list and disabling Move forces a fresh search before the next
                    // move, since the listed paths no longer exist at their old location.
                    lstSubDirs.Items.Clear();
                }
            }
        }

        private void btnExportToCsv_Click(System.Object sender, System.EventArgs e)
        {
            string mainDirPath = txtDirPath.Text;
            FolderActions FolderActionsObj = new FolderActions();
            fileSave.Filter = "csv files (*.csv)|*.csv";
            if (fileSave.ShowDialog() == DialogResult.OK) { // Save File Dialog Box
                if (fileSave.FileName != "") {
                    string filePath = fileSave.FileName;
                    txtSaveFilePath.Text = filePath;
                    // This covers every immediate subdirectory of the base path, regardless of the
                    // date filter.
                    DataTable dirOutput = FolderActionsObj.ExportDirInfo(mainDirPath);
                    Excel.ApplicationClass excelDoc = new Excel.ApplicationClass();
                    excelDoc.DisplayAlerts = false; // The file dialog has already asked about replacing the file
                    excelDoc.Application.Workbooks.Add(Type.Missing);
                    excelDoc.Columns.ColumnWidth = 20;

                    //Following code writes the header of the column in the file
                    int positionKey = 0;
                    foreach (DataColumn dc in dirOutput.Columns) {
                        ++positionKey;
                        excelDoc.Cells[1, positionKey] = dc.ColumnName;
                    }

                    // Following code writes the rows in the csv document
                    int positionRow = 0;
                    foreach (DataRow dr in dirOutput.Rows) {
                        ++positionRow;
                        positionKey = 0;
                        foreach (DataColumn dc in dirOutput.Columns) { 
                            ++positionKey;
                            // Row 1 holds the headers, so data row n goes to sheet row n + 1; for
                            // example, the first folder fills cells (2,1) to (2,3).
                            excelDoc.Cells[positionRow + 1, positionKey] = dr[dc.ColumnName];
                        }
                    }

                    excelDoc.ActiveWorkbook.SaveAs(filePath, Excel.XlFileFormat.xlCSV);
                    excelDoc.ActiveWorkbook.Saved = true;//Avoiding the prompt to save changes
                    excelDoc.Quit();
                } // Finish saving if
            } // Finish Dialog Result If
        }
    }    
}
