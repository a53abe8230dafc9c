/*
 * Lets the user scan packages into one ULD. A tracking number can come from a successful barcode
 * read, the keypad popup callback or typing, and every path ends in btnAdd_Click. That method
 * accepts a number only if Global.UPSCheckSum passes and it is at most 18 characters. In batch
 * mode an accepted number is inserted into the pkgs table and the on-screen count goes up;
 * otherwise a line is appended to data.txt. The reader starts on activation, stops on
 * deactivation, and is shut down around the remove and close dialogs and then reinitialised.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ScanLink
{
	public class frmScanULD
	: System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.Label lblScan2ULD;
        private MyTextBox txtTrackNo;
        private System.Windows.Forms.ListBox lstScans;
        private System.Windows.Forms.Label lblRecentScans;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnULDCount;
        private System.Windows.Forms.Button btnRemovePkg;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnAdd;
        public System.Windows.Forms.Label lblMovement;
        public System.Windows.Forms.Label lblULD;
        public System.Windows.Forms.Label lblCloseBy;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.Label lblBatch;
        private System.Windows.Forms.Label lblLoad;
        private System.Windows.Forms.Label lblSortType;
        private System.Windows.Forms.Label lblSeal;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblCount;
        private Keypop keybd;
        /// <summary>
        /// Set by the caller before the form is shown; Load, btnAdd_Click and SavePkg dereference
        /// it, and it is passed on to the count, remove and close dialogs.
        /// </summary>
        public ScanLink.WebReference.XmlUld uld;

	    NorleRio.BarCode bc = new NorleRio.BarCode();

		//* HHP Form Code *
		public frmScanULD()
		{
			InitializeComponent();
            keybd = new Keypop();
            keybd.Add(txtTrackNo, "Package Scan", false, false, new Keypop.CallbackDelegate(CallBack));

            // Start barcode read
            bc.InitReader(new EventHandler(BarcodeRead));
	
            // Hands SendUld this form and its status bar; the Closing handler passes nulls to undo
            // this.
            Global.SendUld.SetStatus(this, statusBar);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScanULD));
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.lblScan2ULD = new System.Windows.Forms.Label();
            this.lblMovement = new System.Windows.Forms.Label();
            this.lblULD = new System.Windows.Forms.Label();
            this.lblCloseBy = new System.Windows.Forms.Label();
            this.txtTrackNo = new MyTextBox();
            this.lstScans = new System.Windows.Forms.ListBox();
            this.lblRecentScans = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnULDCount = new System.Windows.Forms.Button();
            this.btnRemovePkg = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.lblBatch = new System.Windows.Forms.Label();
            this.lblLoad = new System.Windows.Forms.Label();
            this.lblSortType = new System.Windows.Forms.Label();
            this.lblSeal = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblCount = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblScan2ULD
            // 
            resources.ApplyResources(this.lblScan2ULD, "lblScan2ULD");
            this.lblScan2ULD.Name = "lblScan2ULD";
            // 
            // lblMovement
            // 
            resources.ApplyResources(this.lblMovement, "lblMovement");
            this.lblMovement.Name = "lblMovement";
            // 
            // lblULD
            // 
            resources.ApplyResources(this.lblULD, "lblULD");
            this.lblULD.Name = "lblULD";
            // 
            // lblCloseBy
            // 
            resources.ApplyResources(this.lblCloseBy, "lblCloseBy");
            this.lblCloseBy.Name = "lblCloseBy";
            // 
            // txtTrackNo
            // 
            resources.ApplyResources(this.txtTrackNo, "txtTrackNo");
            this.txtTrackNo.Name = "txtTrackNo";
            this.txtTrackNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTrackNo_KeyPress);
            // 
            // lstScans
            // 
            resources.ApplyResources(this.lstScans, "lstScans");
            this.lstScans.Name = "lstScans";
            // 
            // lblRecentScans
            // 
            resources.ApplyResources(this.lblRecentScans, "lblRecentScans");
            this.lblRecentScans.Name = "lblRecentScans";
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            // 
            // btnULDCount
            // 
            resources.ApplyResources(this.btnULDCount, "btnULDCount");
            this.btnULDCount.Name = "btnULDCount";
            this.btnULDCount.Click += new System.EventHandler(this.btnULDCount_Click);
            // 
            // btnRemovePkg
            // 
            resources.ApplyResources(this.btnRemovePkg, "btnRemovePkg");
            this.btnRemovePkg.Name = "btnRemovePkg";
            this.btnRemovePkg.Click += new System.EventHandler(this.btnRemovePkg_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // statusBar
            // 
            resources.ApplyResources(this.statusBar, "statusBar");
            this.statusBar.Name = "statusBar";
            // 
            // lblBatch
            // 
            resources.ApplyResources(this.lblBatch, "lblBatch");
            this.lblBatch.Name = "lblBatch";
            // 
            // lblLoad
            // 
            resources.ApplyResources(this.lblLoad, "lblLoad");
            this.lblLoad.Name = "lblLoad";
            // 
            // lblSortType
            // 
            resources.ApplyResources(this.lblSortType, "lblSortType");
            this.lblSortType.Name = "lblSortType";
            // 
            // lblSeal
            // 
            resources.ApplyResources(this.lblSeal, "lblSeal");
            this.lblSeal.Name = "lblSeal";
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
            // frmScanULD
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.lblSeal);
            this.Controls.Add(this.lblSortType);
            this.Controls.Add(this.lblLoad);
            this.Controls.Add(this.statusBar);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnRemovePkg);
            this.Controls.Add(this.btnULDCount);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblRecentScans);
            this.Controls.Add(this.lstScans);
            this.Controls.Add(this.txtTrackNo);
            this.Controls.Add(this.lblCloseBy);
            this.Controls.Add(this.lblULD);
            this.Controls.Add(this.lblMovement);
            this.Controls.Add(this.lblScan2ULD);
            this.Controls.Add(this.lblBatch);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.lblTotal);
            this.MinimizeBox = false;
            this.Name = "frmScanULD";
            this.Deactivate += new System.EventHandler(this.frmScanULD_Deactivate);
            this.Load += new System.EventHandler(this.frmScanULD_Load);
            this.Activated += new System.EventHandler(this.frmScanULD_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmScanULD_Closing);
            this.ResumeLayout(false);
        }

        private void BarcodeRead(object sender, EventArgs evh)
        {
            // Get the ReaderData that triggered this event.
            Symbol.Barcode.ReaderData TheReaderData = bc.MyReader.GetNextReaderData();
            // Only a successful read is used; the next read is armed before the add runs, so
            // scanning continues even if the add shows an error box.
            if (TheReaderData.Result == Symbol.Results.SUCCESS)
            {
                txtTrackNo.Text = TheReaderData.Text;
                bc.StartRead(new EventHandler(BarcodeRead));
                // Lookup package info by its tracking number.
                btnAdd_Click(null, null);
            }
        }

        public void CallBack(string text)
        {
            txtTrackNo.Text = text;
            btnAdd_Click( null, null);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            bool valid = Global.UPSCheckSum(txtTrackNo.Text);
            // A number of 19 or more characters is rejected even when its checksum passes.
            // Rejected input stays in the box after the alarm and the message.
            if (valid && txtTrackNo.Text.Length <= 18)
            {
                if (Global.BatchMode)
                {
                    SavePkg(txtTrackNo.Text);
                    // The count lives only in the label text and is parsed back with Global.atoi
                    // on each add.
                    lblCount.Text = (Global.atoi(lblCount.Text) + 1).ToString();
                    Global.PendingPkgs = true;
                }
                else
                {
                    NorleRio.FileUtil fp_out;
                    fp_out = NorleRio.FileUtil.NewFileUtil("data.txt");
                    // One tab-separated line per scan holds the tracking number, the seal number
                    // and the current time as 14 digits, from year down to second.
                    fp_out.Add(txtTrackNo.Text + "\t" + uld.sealNumber + "\t" + DateTime.Now.ToString("yyyyMMddHHmmss"));
                    fp_out.Close();
                }

                lstScans.Items.Insert(0, txtTrackNo.Text );
                // Newest scans go in at the top; when a sixth arrives, index 5 (the oldest) is
                // removed, so five remain.
                if (lstScans.Items.Count > 5)
                {
                    lstScans.Items.RemoveAt(5);
                }
                txtTrackNo.Text = "";
            }
            else
			{
                Global.PlayAlarm();
				MessageBox.Show(Properties.Resources.msgInvalidFormat);
			}
        }

        private void frmScanULD_Activated(object sender, EventArgs e)
        {
            // Start barcode read
            bc.StartRead(new EventHandler(BarcodeRead));
        }

        private void frmScanULD_Deactivate(object sender, EventArgs e)
        {
            bc.StopRead();
        }

		//* subroutine normally called by Form_Close *
		private void frmScanULD_Closing(
			Object sender, 
			System.ComponentModel.CancelEventArgs e)
		{
            // Free Barcode 
            bc.ShutDown();
			Global.SendUld.SetStatus( null, null);
		}

		private void frmScanULD_Load(
			Object sender, 
			System.EventArgs e)
		{
			// Set up overall form info, if needed
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            lblMovement.Text = uld.mvmtNum;
            lblLoad.Text = uld.loadChartId;
            lblSortType.Text = uld.sortType;
            lblULD.Text = uld.uldNumber;
            lblSeal.Text = uld.sealNumber;
            // Only year, month and day are used, shown as the day number and the abbreviated month
            // name.
            DateTime dateTime = new DateTime(uld.sortDate.year, uld.sortDate.month, uld.sortDate.day);
            lblCloseBy.Text = dateTime.ToString("d-MMM");
            
            if (Global.BatchMode)
            {
                lblBatch.Visible = true;
                lblTotal.Visible = true;
                lblCount.Visible = true;
                // In batch mode the count starts from the stored rows for this ULD and seal, and
                // the separate count dialog button is hidden.
                lblCount.Text = Global.GetCount(uld.uldNumber, uld.sealNumber).ToString();
                btnULDCount.Visible = false;
            }
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        private void btnULDCount_Click( object sender, EventArgs e )
        {
            frmULDCount fm = new frmULDCount();
            fm.uld = uld;
            fm.ShowDialog();
            fm.Dispose();
            fm = null;
        }

        private void btnRemovePkg_Click( object sender, EventArgs e )
        {
            // Free Barcode 
            bc.ShutDown();

            // The reader stays shut down while frmRemove is open and is reinitialised afterwards.
            // In batch mode the count is reread from the database once the dialog closes, rather
            // than adjusted locally.
            frmRemove fm = new frmRemove();
            fm.uld = uld;
            if ( Global.BatchMode )
            {
                fm.uldCount = Global.atoi( lblCount.Text ); 
            }
            fm.ShowDialog();
            fm.Dispose();

            if ( Global.BatchMode )
            {
                lblCount.Text = Global.GetCount( uld.uldNumber, uld.sealNumber ).ToString();
            }

            // Start barcode read
            bc.InitReader(new EventHandler(BarcodeRead));
        }

		private void btnClose_Click(
			Object sender, 
			System.EventArgs e)
		{
            Global.SendUld.NapTime = 1;
            // Closing is allowed only when SendUld reports everything sent, or in batch mode;
            // otherwise the buffer error is shown and nothing else changes.
            if (Global.SendUld.AllSent || Global.BatchMode)
            {
                // Free Barcode 
                bc.ShutDown();

                frmCloseULD fm = new frmCloseULD();
                fm.uld = uld;
                DialogResult result = fm.ShowDialog();
                fm.Dispose();

                // Start barcode read
                bc.InitReader(new EventHandler(BarcodeRead));

                // The reader is already reinitialised at this point, so if the dialog is
                // cancelled, scanning continues on this form. Only OK closes the form, which fires
                // Closing and shuts the reader down.
                if (result == DialogResult.OK)
                {
                    this.Close();
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.msgBufferError);
            }
		}

        /// <summary>
        /// Records one added package for this ULD and seal, with addp true, remp false and the
        /// current time. It returns true once the insert has run, and an exception from
        /// ExecuteNonQuery propagates to btnAdd_Click.
        /// </summary>
        private bool SavePkg(string trackNo)
        {
            bool status = false;
            SqlStmt sqlstmt = new SqlStmt();
            NorleRio.SqlHelper sqlhelper = new NorleRio.SqlHelper();
            sqlhelper.Add("uldnum", uld.uldNumber);
            sqlhelper.Add("sealnum", uld.sealNumber);
            sqlhelper.Add("tracknum", trackNo);
            sqlhelper.Add("addp", true);
            sqlhelper.Add("remp", false);
            sqlhelper.Add("eventtime", DateTime.Now);
            sqlstmt.ExecuteNonQuery(sqlhelper.BuildInsert("INSERT INTO pkgs"));
            status = true;
            sqlstmt.Close();
            return status;
        }

        private void txtTrackNo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Global.AlphaNumOnly(e);
        }
    }
}
