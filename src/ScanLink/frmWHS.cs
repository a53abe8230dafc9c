/*
 * Records warehouse package scans: the user sets a warehouse location, then scans or types
 * tracking numbers, and each valid new number is written to the local wpkgs table under the
 * current Global.SortKey sort type and date. Input arrives through the Add button, the barcode
 * reader via BarcodeRead, or the Keypop callback, and every path ends in btnAdd_Click. That method
 * checks the location and tracking number, looks up the package status, saves the row and updates
 * the count and the recent-scan list. Tracking entry stays locked until Set accepts a location,
 * and focusing the location locks it again. The barcode reader starts on activation, stops on
 * deactivation, shuts down on closing and is released while the remove dialog is open.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using System.Xml.Serialization;

namespace ScanLink
{
    public class frmWHS : System.Windows.Forms.Form
    {
        #region Class Variables

        #region Controls
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Label lblBatch;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Label lblTrackNo;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblRecent;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblCount;
        private MyTextBox txtLocation;
        private MyTextBox txtTrackNo;
        private System.Windows.Forms.ListBox lstStatus;
        private System.Windows.Forms.ListBox lstScans;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnSet;
        #endregion

        #region Declarations
        private Keypop keybd;
        public string wLocation;
        public string status;
        NorleRio.BarCode bc = new NorleRio.BarCode();
        /// <summary>
        /// Holds the text of the previous successful scan. It moves into lstScans at the start of
        /// the next Add, so the list shows earlier scans rather than the one just made.
        /// </summary>
        private string lastscan = "";
        #endregion
        #endregion
        
        #region Class Constructor/Destructor

        public frmWHS()
        {
            InitializeComponent();
            keybd = new Keypop();
            keybd.Add(txtLocation, "Location");
            // Keypop hands text for the tracking field to CallBack, which runs the same Add path
            // as a scan.
            keybd.Add(txtTrackNo, "Warehouse Scan", false, false, new Keypop.CallbackDelegate(CallBack));
            bc.InitReader(new EventHandler(BarcodeRead));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
 
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWHS));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.lblBatch = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.lblTrackNo = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblRecent = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblCount = new System.Windows.Forms.Label();
            this.txtLocation = new MyTextBox();
            this.txtTrackNo = new MyTextBox();
            this.lstStatus = new System.Windows.Forms.ListBox();
            this.lstScans = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnSet = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.Name = "lblTitle";
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            // 
            // lblBatch
            // 
            resources.ApplyResources(this.lblBatch, "lblBatch");
            this.lblBatch.Name = "lblBatch";
            // 
            // lblLocation
            // 
            resources.ApplyResources(this.lblLocation, "lblLocation");
            this.lblLocation.Name = "lblLocation";
            // 
            // lblTrackNo
            // 
            resources.ApplyResources(this.lblTrackNo, "lblTrackNo");
            this.lblTrackNo.Name = "lblTrackNo";
            // 
            // lblStatus
            // 
            resources.ApplyResources(this.lblStatus, "lblStatus");
            this.lblStatus.Name = "lblStatus";
            // 
            // lblRecent
            // 
            resources.ApplyResources(this.lblRecent, "lblRecent");
            this.lblRecent.Name = "lblRecent";
            // 
            // lblTotal
            // 
            resources.ApplyResources(this.lblTotal, "lblTotal");
            this.lblTotal.Name = "lblTotal";
            // 
            // lblCount
            // 
            resources.ApplyResources(this.lblCount, "lblCount");
            this.lblCount.Name = "lblCount";
            // 
            // txtLocation
            // 
            resources.ApplyResources(this.txtLocation, "txtLocation");
            this.txtLocation.Name = "txtLocation";
            this.txtLocation.GotFocus += new System.EventHandler(this.txtLocation_GotFocus);
            this.txtLocation.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtLocation_KeyUp);
            // 
            // txtTrackNo
            // 
            resources.ApplyResources(this.txtTrackNo, "txtTrackNo");
            this.txtTrackNo.Name = "txtTrackNo";
            this.txtTrackNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTrackNo_KeyPress);
            // 
            // lstStatus
            // 
            resources.ApplyResources(this.lstStatus, "lstStatus");
            this.lstStatus.Name = "lstStatus";
            // 
            // lstScans
            // 
            resources.ApplyResources(this.lstScans, "lstScans");
            this.lstScans.Name = "lstScans";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnSet
            // 
            resources.ApplyResources(this.btnSet, "btnSet");
            this.btnSet.Name = "btnSet";
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // frmWHS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lstScans);
            this.Controls.Add(this.lstStatus);
            this.Controls.Add(this.txtTrackNo);
            this.Controls.Add(this.txtLocation);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.lblRecent);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblTrackNo);
            this.Controls.Add(this.lblLocation);
            this.Controls.Add(this.lblBatch);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblTitle);
            this.MinimizeBox = false;
            this.Name = "frmWHS";
            this.Deactivate += new System.EventHandler(this.frmWHS_Deactivate);
            this.Load += new System.EventHandler(this.frmWHS_Load);
            this.Activated += new System.EventHandler(this.frmWHS_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmWHS_Closing);
            this.ResumeLayout(false);
        }
        #endregion
      
        #region Class Methods
        /// <summary>
        /// A read goes to whichever field has focus and is uppercased first. A location then runs
        /// Set and a tracking number runs Add. StartRead is called again only after a read whose
        /// result is SUCCESS.
        /// </summary>
        private void BarcodeRead(Object sender, System.EventArgs e)
        {
            //Retrieve data from the barcode reader
            Symbol.Barcode.ReaderData barcodeData = bc.MyReader.GetNextReaderData();

            //If the retrieved data was valid 
            if (barcodeData.Result == Symbol.Results.SUCCESS)
            {
                //Write the data to the text box
                if (txtLocation.Focused)
                {
                    txtLocation.Text = barcodeData.Text.ToUpper();
                    btnSet_Click(null, null);
                }
                else if (txtTrackNo.Focused)
                {
                    txtTrackNo.Text = barcodeData.Text.ToUpper();

                    btnAdd_Click(null, null);
                }

                bc.StartRead(new EventHandler(BarcodeRead));
            }
        }

        public void CallBack(string text)
        {
            txtTrackNo.Text = text;
            btnAdd_Click(null, null);
        }

        #region Form events
        private void frmWHS_Activated(object sender, System.EventArgs e)
        {
            bc.StartRead(new EventHandler(BarcodeRead));
        }

        private void frmWHS_Deactivate(object sender, System.EventArgs e)
        {
            bc.StopRead();
        }

        private void frmWHS_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bc.ShutDown();
        }

        private void frmWHS_Load(object sender, EventArgs e)
        {
            // The count starts from what Global.GetCount reports for wpkgs, and after that Add and
            // the remove dialog keep it up to date locally.
            lblCount.Text = Global.GetCount("wpkgs").ToString();
            txtLocation.Focus();
        }
        #endregion

        #region Buttons
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            // Moves the previous scan to the top of the recent list. Inserting at 0 and dropping
            // index 3 keeps at most three entries, newest first.
            if (lastscan.Length > 0)
            {
                lstScans.Items.Insert(0, lastscan);
                if (lstScans.Items.Count > 3)
                    lstScans.Items.RemoveAt(3);
                lastscan = "";
            }

            //Is the location valid
            txtLocation.Text = txtLocation.Text.Trim().ToUpper();
            if (!ValidateLocation(txtLocation.Text))
            {
                //Invalid location. Notify the user
                Global.PlayAlarm();
                MessageBox.Show(Properties.Resources.msgInvalidFormat, Properties.Resources.msgInvalidEntry);
                txtLocation.Focus();
                return;
            }

            //Update the textbox text
            txtTrackNo.Text = txtTrackNo.Text.Trim().ToUpper();

            bool checksumValid = Global.UPSCheckSum(txtTrackNo.Text);

            // The number needs both a valid checksum and a length of at most 18 characters.
            if (checksumValid && txtTrackNo.Text.Length <= 18)
            {
                btnAdd.Enabled = false;
                btnRemove.Enabled = false;
                txtTrackNo.Enabled = false;

                string reasonCode = "";
                string pkgStatus = Global.GetPkgStatus(txtTrackNo.Text, ref reasonCode);

                // SavePkg returns false for a duplicate, so the count grows only for new rows,
                // while the status list and lastscan are still updated.
                if (SavePkg(txtLocation.Text, txtTrackNo.Text, pkgStatus))
                {
                    lblCount.Text = (Global.atoi(lblCount.Text) + 1).ToString();
                }
                //Set pkgs flag since they have been loaded
                Global.PendingPkgs = true;

                Global.UpdateStatus(lstStatus, txtTrackNo.Text, pkgStatus, reasonCode);

                lastscan = txtLocation.Text + "    " + txtTrackNo.Text;

                btnAdd.Enabled = true;
                btnRemove.Enabled = true;
                txtTrackNo.Enabled = true;
                txtTrackNo.Text = "";
            }
            else
            {
                Global.PlayAlarm();
                MessageBox.Show(Properties.Resources.msgInvalidFormat);
            }

            txtTrackNo.Focus();
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            // The reader is shut down before the remove dialog opens and initialised again
            // afterwards. frmWHSRemove receives the current location and count, and its PkgCount
            // after it closes becomes the new count.
            bc.ShutDown();

            frmWHSRemove frm = new frmWHSRemove();
            
            //Use current location
            frm.wLocation = txtLocation.Text.Trim().ToUpper();
            frm.PkgCount = Global.atoi(lblCount.Text);
            frm.ShowDialog();

            lblCount.Text = frm.PkgCount.ToString();

            frm.Dispose();
            frm = null;

            bc.InitReader(new EventHandler(BarcodeRead));

            txtTrackNo.Focus();
        }

        private void btnSet_Click(object sender, System.EventArgs e)
        {
            // Set only unlocks tracking entry; the location is checked again on every Add.
            if (ValidateLocation(txtLocation.Text))
            {
                btnAdd.Enabled = true;
                btnRemove.Enabled = true;
                txtTrackNo.Enabled = true;
                btnSet.Enabled = false;
                txtTrackNo.Focus();
            }
            else
            {
                Global.PlayAlarm();
                MessageBox.Show(Properties.Resources.msgInvalidFormat, Properties.Resources.msgInvalidEntry);
                txtLocation.Focus();
            }
        }
        #endregion
        
        #region Controls
        /// <summary>
        /// Any return to the location field locks tracking entry until Set accepts a location
        /// again.
        /// </summary>
        private void txtLocation_GotFocus(object sender, System.EventArgs e)
        {
            btnAdd.Enabled = false;
            btnRemove.Enabled = false;
            txtTrackNo.Enabled = false;
            btnSet.Enabled = true;
        }

        private void txtLocation_KeyUp(object sender, KeyEventArgs e)
        {
            txtLocation.Text = txtLocation.Text.ToUpper();
            // The caret goes back to the end after Text is replaced, so further keys append.
            txtLocation.Select(txtLocation.Text.Length, 0);
        }

        private void txtTrackNo_KeyPress(object sender, KeyPressEventArgs e)
        {
            Global.AlphaNumOnly(e);
        }
        #endregion

        #region Logic
        /// <summary>
        /// A location must be 3 to 11 characters long with 'W' as its second character, so "1W05"
        /// passes and "AB1" fails. The test is case-sensitive, and the text is uppercased on each
        /// key and on each scan.
        /// </summary>
        private bool ValidateLocation(string location)
        {
            //Validate Location format
            bool result = false;
            if (location.Length >= 3 && location.Length <= 11 && location[1] == 'W')
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns true only when a row was inserted. A package counts as already saved when its
        /// tracking number, location, sort type and sort date all match an existing row, and then
        /// nothing is written. Single quotes are doubled in the lookup, and the sort date is
        /// compared as a date literal without time.
        /// </summary>
        private bool SavePkg(string location, string trackNo, string status)
        {
            // save value
            bool result = false;
 
            //Check if item currently exist
            SqlStmt stmt = new SqlStmt();
            NorleRio.SqlHelper sh = new NorleRio.SqlHelper();

            stmt.Execute("SELECT * FROM wpkgs WHERE tracknum='" + trackNo.Replace("'", "''") + "' AND whslocation='"
                         + location.Replace("'", "''") + "' AND sorttype='" + Global.SortKey.SortType.Replace("'", "''") + "' AND sortdate={d '"
                         + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'}");
            if (stmt.Read())
            {
                result = false;
            }
            else
            {
                // The new row also stores the status code that was looked up and the current time
                // of the scan.
                sh.Add("whslocation", location);
                sh.Add("tracknum", trackNo);
                sh.Add("statuscode", status);
                sh.Add("sorttype", Global.SortKey.SortType);
                sh.Add("sortdate", Global.SortKey.SortDate);
                sh.Add("eventtime", System.DateTime.Now);

                stmt.ExecuteNonQuery(sh.BuildInsert("INSERT INTO wpkgs"));
                result = true;
            }
            stmt.Close();

            return result;
        }
        #endregion
        #endregion
    }
}
