/*
 * Shows the open containers of the current sort for scanning. It reads them from the local SQL
 * Server CE uld table, after first refreshing that table from the service when online. RefreshList
 * builds two parallel lists together, the ListView rows and the ulds ArrayList, so a selected row
 * index picks the matching XmlUld. Each button opens a child dialog, disposes it when it closes
 * and calls RefreshList again, so the list shows whatever that dialog changed. Global.BatchMode,
 * Global.SortKey and the settings are read here, never set.
 */
using System;
using System.Collections;
using System.Data.SqlServerCe;
using System.Windows.Forms;

namespace ScanLink
{
    /// <summary>
    /// Lists the open containers of the chosen sort (Global.SortKey) from the local uld table.
    /// Online, the table is first refreshed from the service. New opens a container, Select scans
    /// into the chosen one, Delete removes a container by seal through the service. The list is
    /// read again whenever one of those screens closes.
    /// </summary>
    public class frmActiveULDs : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblBatch;
        private System.Windows.Forms.Label lblSort;
        private System.Windows.Forms.ListView lvwUlds;
        private System.Windows.Forms.ColumnHeader colSeal;
        private System.Windows.Forms.ColumnHeader colUld;
        private System.Windows.Forms.ColumnHeader colLoad;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnExit;

        // The containers behind the list rows, in row order.
        private ArrayList ulds = new ArrayList();

        public frmActiveULDs()
        {
            InitializeComponent();
        }

        private void frmActiveULDs_Load(object sender, System.EventArgs e)
        {
            lblBatch.Visible = Global.BatchMode;
            // Deleting is a service call, so it is offered online only.
            btnDelete.Visible = !Global.BatchMode;
            // The d-MMM-yyyy format gives the day without a leading zero, the abbreviated month
            // name and a four-digit year.
            lblSort.Text = Global.SortKey.SortDate.ToString("d-MMM-yyyy") + "   Sort " + Global.SortKey.SortType;
            RefreshList();
        }

        /// <summary>
        /// Online, asks the service for the open containers of the sort date and replaces the
        /// table's server rows with them; a missing or refused reply is reported and the table is
        /// left as it is. Then, in either mode, lists the table's open containers of the sort.
        /// </summary>
        private void RefreshList()
        {
            if (!Global.BatchMode)
            {
                Cursor.Current = Cursors.WaitCursor;
                // Declared outside the loop so the reply outlives it; it stays null only if no
                // attempt produced one.
                ScanLink.WebReference.GetOpenUldsResponse response = null;
                // Up to three attempts; only a missing reply is retried.
                for (int retry = 0; retry < Global.Const.MAX_RETRIES; retry++)
                {
                    try
                    {
                        // The request is rebuilt on each attempt, and the sort date goes out as
                        // separate year, month and day with no time part.
                        ScanLink.WebReference.GetOpenUldsRequest request = new ScanLink.WebReference.GetOpenUldsRequest();
                        request.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        request.deviceName = Global.GetRegDeviceID();
                        request.location = MyAppSettings.Default.Location;
                        request.userName = MyAppSettings.Default.UserName;
                        request.key = Global.OBRAZOAppKey;
                        request.sortDate = new ScanLink.WebReference.XmlDate();
                        request.sortDate.year = Global.SortKey.SortDate.Year;
                        request.sortDate.month = Global.SortKey.SortDate.Month;
                        request.sortDate.day = Global.SortKey.SortDate.Day;
                        Global.webService.RaiseGPRSConnection();
                        response = Global.webService.GetOpenUlds(request);
                    }
                    catch { }
                    // Any exception from building or sending is swallowed, so it counts only as a
                    // missing reply; a reply with success false also ends the loop.
                    if (response != null)
                        break;
                }
                Cursor.Current = Cursors.Default;
                if (response == null)
                {
                    MessageBox.Show(Properties.Resources.msgFailedWebServiceCall, Properties.Resources.msgConnectionFailure, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                else if (!response.success)
                {
                    MessageBox.Show(Properties.Resources.msgErrorReply + response.msgName);
                }
                else
                {
                    // response.ulds is passed on exactly as received; Global.UpdateUld alone
                    // decides how a null or empty array is handled.
                    Global.UpdateUld(response.ulds);
                }
            }

            // The list is rebuilt from the table in both modes, so offline the stored rows are its
            // only source.
            lvwUlds.Items.Clear();
            ulds.Clear();
            // Closed containers (closeuld=1) wait only for upload and are not offered for
            // scanning.
            SqlCeCommand cmd = new SqlCeCommand();
            cmd.CommandText = "SELECT * FROM uld WHERE sortdate = @sortdate AND sorttype = @sorttype AND closeuld = 0 ORDER BY sealnum";
            // .Date drops the time of day, so the parameter is midnight of the sort date.
            cmd.Parameters.AddWithValue("@sortdate", Global.SortKey.SortDate.Date);
            cmd.Parameters.AddWithValue("@sorttype", Global.SortKey.SortType);
            SqlStmt stmt = new SqlStmt();
            stmt.Execute(cmd);
            while (stmt.Read())
            {
                ScanLink.WebReference.XmlUld uld = new ScanLink.WebReference.XmlUld();
                // Each row becomes an XmlUld, so frmScanULD gets the same type the service uses;
                // the loadname column maps to loadChartId.
                uld.mvmtNum = stmt.fetch("mvmtnum");
                uld.loadChartId = stmt.fetch("loadname");
                uld.sortType = stmt.fetch("sorttype");
                uld.uldNumber = stmt.fetch("uldnum");
                uld.sealNumber = stmt.fetch("sealnum");
                DateTime sortDate = stmt.fetchDateTime("sortdate");
                uld.sortDate = new ScanLink.WebReference.XmlDate();
                uld.sortDate.year = sortDate.Year;
                uld.sortDate.month = sortDate.Month;
                uld.sortDate.day = sortDate.Day;
                ulds.Add(uld);

                ListViewItem item = new ListViewItem(uld.sealNumber);
                item.SubItems.Add(uld.uldNumber);
                item.SubItems.Add(uld.loadChartId);
                lvwUlds.Items.Add(item);
            }
            // The reader is closed even when the query returned no rows, in which case the list
            // stays empty.
            stmt.Close();
            // The rows were replaced and any earlier selection is gone; only a new selection
            // enables Select again.
            btnSelect.Enabled = false;
        }

        private void lvwUlds_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnSelect.Enabled = (lvwUlds.SelectedIndices.Count > 0);
        }

        /// <summary>
        /// frmULDInfo opens the container and, when that succeeds, runs the scanning screen itself
        /// before it closes.
        /// </summary>
        private void btnNew_Click(object sender, System.EventArgs e)
        {
            frmULDInfo frm = new frmULDInfo();
            frm.ShowDialog();
            frm.Dispose();
            frm = null;
            RefreshList();
        }

        private void btnSelect_Click(object sender, System.EventArgs e)
        {
            if (lvwUlds.SelectedIndices.Count == 0)
                return;
            frmScanULD frm = new frmScanULD();
            frm.uld = (ScanLink.WebReference.XmlUld)ulds[lvwUlds.SelectedIndices[0]];
            frm.ShowDialog();
            // ShowDialog does not dispose the form when it closes, so it is disposed here before
            // the list is refreshed.
            frm.Dispose();
            frm = null;
            RefreshList();
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            frmDeleteULD frm = new frmDeleteULD();
            frm.ShowDialog();
            frm.Dispose();
            frm = null;
            RefreshList();
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null because InitializeComponent never assigns it, so only the base
            // disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// ControlBox is false, so the Exit button closes the form when it is shown with
        /// ShowDialog; its DialogResult is Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblBatch = new System.Windows.Forms.Label();
            this.lblSort = new System.Windows.Forms.Label();
            this.lvwUlds = new System.Windows.Forms.ListView();
            this.colSeal = new System.Windows.Forms.ColumnHeader();
            this.colUld = new System.Windows.Forms.ColumnHeader();
            this.colLoad = new System.Windows.Forms.ColumnHeader();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(140, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Active ULDs";
            // 
            // lblBatch
            // 
            this.lblBatch.Location = new System.Drawing.Point(152, 8);
            this.lblBatch.Name = "lblBatch";
            this.lblBatch.Size = new System.Drawing.Size(80, 20);
            this.lblBatch.TabIndex = 1;
            this.lblBatch.Text = "Batch Mode";
            this.lblBatch.Visible = false;
            // 
            // lblSort
            // 
            this.lblSort.Location = new System.Drawing.Point(8, 32);
            this.lblSort.Name = "lblSort";
            this.lblSort.Size = new System.Drawing.Size(224, 20);
            this.lblSort.TabIndex = 2;
            // 
            // lvwUlds
            // 
            this.lvwUlds.Columns.Add(this.colSeal);
            this.lvwUlds.Columns.Add(this.colUld);
            this.lvwUlds.Columns.Add(this.colLoad);
            this.lvwUlds.Font = new System.Drawing.Font("Tahoma", 7.5F, System.Drawing.FontStyle.Regular);
            this.lvwUlds.FullRowSelect = true;
            this.lvwUlds.HideSelection = false;
            this.lvwUlds.Location = new System.Drawing.Point(8, 56);
            this.lvwUlds.MultiSelect = false;
            this.lvwUlds.Name = "lvwUlds";
            this.lvwUlds.Size = new System.Drawing.Size(224, 160);
            this.lvwUlds.TabIndex = 3;
            this.lvwUlds.View = System.Windows.Forms.View.Details;
            this.lvwUlds.SelectedIndexChanged += new System.EventHandler(this.lvwUlds_SelectedIndexChanged);
            // 
            // colSeal
            // 
            this.colSeal.Text = "Seal";
            this.colSeal.Width = 86;
            // 
            // colUld
            // 
            this.colUld.Text = "ULD";
            this.colUld.Width = 82;
            // 
            // colLoad
            // 
            this.colLoad.Text = "Load";
            this.colLoad.Width = 52;
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(8, 224);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(72, 28);
            this.btnNew.TabIndex = 4;
            this.btnNew.Text = "New";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Location = new System.Drawing.Point(84, 224);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(72, 28);
            this.btnSelect.TabIndex = 5;
            this.btnSelect.Text = "Select";
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(160, 224);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(72, 28);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Location = new System.Drawing.Point(124, 258);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(108, 28);
            this.btnExit.TabIndex = 7;
            this.btnExit.Text = "Exit";
            // 
            // frmActiveULDs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.ControlBox = false;
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.lvwUlds);
            this.Controls.Add(this.lblSort);
            this.Controls.Add(this.lblBatch);
            this.Controls.Add(this.lblTitle);
            this.MinimizeBox = false;
            this.Name = "frmActiveULDs";
            this.Text = "Active ULDs";
            this.Load += new System.EventHandler(this.frmActiveULDs_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
