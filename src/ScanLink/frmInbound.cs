/*
 * Drives the inbound scan screen. Each tracking number comes from the barcode reader or from the
 * keypad callback, is trimmed, upper-cased and checked with Global.UPSCheckSum and a length limit,
 * then is inserted once into ipkgs for the current sort type and date. The reader starts on
 * Activated, stops on Deactivate and shuts down on Closing. It is also shut down and re-created
 * around the remove dialog. lblCount holds the running package count as text and is parsed back on
 * each change.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;
using Symbol;
using Symbol.Barcode;
using NorleRio;

namespace ScanLink
{
	/// <summary>
	/// Summary description for frmInbound.
	/// </summary>
	public class frmInbound : System.Windows.Forms.Form
	{
		private Keypop keybd;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button btnSubmit;
		private System.Windows.Forms.ListBox lstScans;
		private System.Windows.Forms.ListBox lstStatus;
		private MyTextBox txtTrackNo;
		private System.Windows.Forms.Label lblCount;
		private System.Windows.Forms.Label lblTotal;
		private System.Windows.Forms.Label lblRecent;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Label lblTrackNo;
		private System.Windows.Forms.Label lblBatch;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Button btnRemove;
		private BarCode bc = new BarCode();
		/// <summary>
		/// Holds the previous accepted scan together with its status. The next submit pushes it
		/// onto lstScans, so that list runs one scan behind the current one.
		/// </summary>
		private string lastscan = "";

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInbound));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.btnSubmit = new System.Windows.Forms.Button();
			this.lstScans = new System.Windows.Forms.ListBox();
			this.lstStatus = new System.Windows.Forms.ListBox();
			this.txtTrackNo = new MyTextBox();
			this.lblCount = new System.Windows.Forms.Label();
			this.lblTotal = new System.Windows.Forms.Label();
			this.lblRecent = new System.Windows.Forms.Label();
			this.lblStatus = new System.Windows.Forms.Label();
			this.lblTrackNo = new System.Windows.Forms.Label();
			this.lblBatch = new System.Windows.Forms.Label();
			this.btnExit = new System.Windows.Forms.Button();
			this.lblTitle = new System.Windows.Forms.Label();
			this.btnRemove = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnSubmit
			// 
            resources.ApplyResources(this.btnSubmit, "btnSubmit");
			this.btnSubmit.Name = "btnSubmit";
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			// 
			// lstScans
			// 
            resources.ApplyResources(this.lstScans, "lstScans");
			this.lstScans.Name = "lstScans";
			// 
			// lstStatus
			// 
            resources.ApplyResources(this.lstStatus, "lstStatus");
			this.lstStatus.Name = "lstStatus";
			// 
			// txtTrackNo
			// 
            resources.ApplyResources(this.txtTrackNo, "txtTrackNo");
			this.txtTrackNo.Name = "txtTrackNo";
			this.txtTrackNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTrackNo_KeyPress);
			// 
			// lblCount
			// 
            resources.ApplyResources(this.lblCount, "lblCount");
			this.lblCount.Name = "lblCount";
			// 
			// lblTotal
			// 
            resources.ApplyResources(this.lblTotal, "lblTotal");
			this.lblTotal.Name = "lblTotal";
			// 
			// lblRecent
			// 
            resources.ApplyResources(this.lblRecent, "lblRecent");
			this.lblRecent.Name = "lblRecent";
			// 
			// lblStatus
			// 
            resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.Name = "lblStatus";
			// 
			// lblTrackNo
			// 
            resources.ApplyResources(this.lblTrackNo, "lblTrackNo");
			this.lblTrackNo.Name = "lblTrackNo";
			// 
			// lblBatch
			// 
            resources.ApplyResources(this.lblBatch, "lblBatch");
			this.lblBatch.Name = "lblBatch";
			// 
			// btnExit
			// 
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnExit, "btnExit");
			this.btnExit.Name = "btnExit";
			// 
			// lblTitle
			// 
            resources.ApplyResources(this.lblTitle, "lblTitle");
			this.lblTitle.Name = "lblTitle";
			// 
			// btnRemove
			// 
            resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// frmInbound
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnSubmit);
			this.Controls.Add(this.lstScans);
			this.Controls.Add(this.lstStatus);
			this.Controls.Add(this.txtTrackNo);
			this.Controls.Add(this.lblCount);
			this.Controls.Add(this.lblTotal);
			this.Controls.Add(this.lblRecent);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.lblTrackNo);
			this.Controls.Add(this.lblBatch);
			this.Controls.Add(this.btnExit);
			this.Controls.Add(this.lblTitle);
			this.MinimizeBox = false;
			this.Name = "frmInbound";
			this.Deactivate += new System.EventHandler(this.frmInbound_Deactivate);
			this.Load += new System.EventHandler(this.frmInbound_Load);
			this.Activated += new System.EventHandler(this.frmInbound_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmInbound_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		public frmInbound()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			keybd = new Keypop();
			// The delegate points to CallBack, which puts the keyed text in the box and submits it
			// the same way as a scan.
			keybd.Add(txtTrackNo,"Inbound Scan",false,false,new Keypop.CallbackDelegate(CallBack));

			// initialize scanner
			bc.InitReader(new EventHandler(BarcodeRead));
		}

		private void BarcodeRead(object sender, System.EventArgs evh) 
		{
			ReaderData myData = bc.MyReader.GetNextReaderData();
			// Failed reads are ignored and the reader is not re-armed. A successful read calls
			// StartRead again before the scan is submitted.
			if (myData.Result == Results.SUCCESS)
			{
				txtTrackNo.Text = myData.Text;
				bc.StartRead(new EventHandler(BarcodeRead));
				// process
				btnSubmit_Click(null,null);		
			}
		}

		public void CallBack(string text)
		{

			txtTrackNo.Text = text;
			btnSubmit_Click(null,null);	
		}

		private void frmInbound_Activated(object sender, System.EventArgs e)
		{
			// re initialize scanner
			bc.StartRead(new EventHandler(BarcodeRead));

		}

		private void frmInbound_Deactivate(object sender, System.EventArgs e)
		{
			bc.StopRead();
		}

		private void frmInbound_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bc.ShutDown();
		}

		private void frmInbound_Load(object sender, System.EventArgs e)
		{
			lblCount.Text = Global.GetCount("ipkgs").ToString();
			txtTrackNo.Focus();
		}

		private void txtTrackNo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
            Global.AlphaNumOnly(e);
		}

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			if(lastscan.Length >0)
			{
				lstScans.Items.Insert(0,lastscan);
				// Keeps at most five recent scans. Inserting a sixth at index 0 pushes the oldest
				// to index 5, which is then removed.
				if(lstScans.Items.Count > 5)
					lstScans.Items.RemoveAt(5);
				lastscan = "";
			}

			// validate scans
			txtTrackNo.Text = txtTrackNo.Text.Trim().ToUpper();
			bool checksumValid = Global.UPSCheckSum(txtTrackNo.Text);

			// Input must pass the checksum and be at most 18 characters after trimming. Otherwise
			// the alarm plays and nothing is saved.
			if(checksumValid && txtTrackNo.Text.Length <= 18)
			{
				// lock current display
				btnSubmit.Enabled=false;
				btnRemove.Enabled=false;
				txtTrackNo.Enabled=false;


				// save pkg
				string reasonCode="";
				string pkgStatus = Global.GetPkgStatus(txtTrackNo.Text,ref reasonCode);
				// SavePkg returns false for a tracking number already stored under this sort key.
				// A duplicate therefore leaves the count unchanged but still updates the status
				// display.
				if(SavePkg(txtTrackNo.Text,pkgStatus))
				{
					lblCount.Text = (Global.atoi(lblCount.Text)+1).ToString();

				}
				Global.PendingPkgs = true;
		
				pkgStatus = Global.UpdateStatus(lstStatus,txtTrackNo.Text,pkgStatus,reasonCode);
				lastscan = txtTrackNo.Text + "    " + pkgStatus;
		
				// unlock display
				btnSubmit.Enabled=true;
				btnRemove.Enabled=true;
				txtTrackNo.Enabled=true;

				txtTrackNo.Text = "";

			}
			else
			{
				Global.PlayAlarm();
				MessageBox.Show(ScanLink.Properties.Resources.msgInvalidFormat);
			}
			txtTrackNo.Focus();
		}
		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			// The reader is shut down while the remove dialog runs and re-initialized afterwards.
			// The package count is passed to the dialog and read back from it, because removals
			// there change it.
			bc.ShutDown();
			// go to remove screen
			frmInbRemove f = new frmInbRemove();
			f.PkgCount = Global.atoi(lblCount.Text);
			f.ShowDialog();
			lblCount.Text = f.PkgCount.ToString();
			f.Dispose();
			f = null;
			bc.InitReader(new EventHandler(BarcodeRead));
			txtTrackNo.Focus();
		}

		private bool SavePkg(string trackNo, string status)
		{
			bool ret = false;
			
			// See if tracknum has been loaded
			SqlStmt sql = new SqlStmt();
			SqlHelper sqlhelper = new SqlHelper();
			// Single quotes are doubled because the value is concatenated into the SELECT text.
			// The insert receives the raw trackNo through SqlHelper.
			string safeTrackNo = (trackNo == null) ? trackNo : trackNo.Replace("'", "''");
			// insert into ipkgs
			sql.Execute("SELECT * FROM ipkgs WHERE tracknum='" + safeTrackNo +
				"' AND sorttype='" + Global.SortKey.SortType +
				"' AND sortdate={d '" + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'}");
			// A matching row means the package is already loaded for this sort type and date, so
			// nothing is inserted.
			if(sql.Read())
			{
				// package already in table
				ret = false;
			}
			else
			{
				sqlhelper.Add("tracknum", trackNo);
				sqlhelper.Add("statuscode",status);
				sqlhelper.Add("sorttype",Global.SortKey.SortType);
				sqlhelper.Add("sortdate",Global.SortKey.SortDate);
				sqlhelper.Add("eventtime",DateTime.Now);
				sql.ExecuteNonQuery(sqlhelper.BuildInsert("INSERT INTO ipkgs"));
				ret = true;
			}
			sql.Close();
			return ret;
		}


	}
}
