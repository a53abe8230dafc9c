/*
 * Drives the warehouse removal screen. Each scanned or keyed tracking number is checked with
 * Global.UPSCheckSum and then deleted from wpkgs where it matches wLocation and the current sort
 * type and date. wLocation and PkgCount are public fields for the code that opens the form, and
 * PkgCount drops by one for each row found. The barcode reader follows the form's Activated,
 * Deactivate and Closing events.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Symbol;
using Symbol.Barcode;
using NorleRio;

namespace ScanLink
{
	/// <summary>
	/// Summary description for frmWHSRemove.
	/// </summary>
	public class frmWHSRemove : System.Windows.Forms.Form
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.ListBox lstScans;
		private MyTextBox txtTrackNo;
		private System.Windows.Forms.Label lblRecent;
		private System.Windows.Forms.Label lblTrackNo;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.Label lblBatch;
		private Keypop keybd;
		private BarCode bc = new BarCode();
		/// <summary>
		/// Part of every match in RemPkg, so it must be set before any removal runs.
		/// </summary>
		public string wLocation;
		/// <summary>
		/// Decremented only for successful removals; the form never reads it otherwise.
		/// </summary>
		public int PkgCount;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWHSRemove));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.btnRemove = new System.Windows.Forms.Button();
			this.lstScans = new System.Windows.Forms.ListBox();
			this.txtTrackNo = new MyTextBox();
			this.lblRecent = new System.Windows.Forms.Label();
			this.lblTrackNo = new System.Windows.Forms.Label();
			this.btnExit = new System.Windows.Forms.Button();
			this.lblTitle = new System.Windows.Forms.Label();
			this.lblBatch = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnRemove
			// 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// lstScans
			// 
            resources.ApplyResources(this.lstScans, "lstScans");
			this.lstScans.ForeColor = System.Drawing.Color.Red;
            this.lstScans.Name = "lstScans";
			// 
			// txtTrackNo
			// 
			this.txtTrackNo.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.txtTrackNo, "txtTrackNo");
			this.txtTrackNo.Name = "txtTrackNo";
			this.txtTrackNo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTrackNo_KeyPress);
			// 
			// lblRecent
			// 
            resources.ApplyResources(this.lblRecent, "lblRecent");
            this.lblRecent.Name = "lblRecent";
			// 
			// lblTrackNo
			// 
            resources.ApplyResources(this.lblTrackNo, "lblTrackNo");
            this.lblTrackNo.Name = "lblTrackNo";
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
			this.lblTitle.ForeColor = System.Drawing.Color.Red;
            this.lblTitle.Name = "lblTitle";
			// 
			// lblBatch
			// 
            resources.ApplyResources(this.lblBatch, "lblBatch");
            this.lblBatch.Name = "lblBatch";
			// 
			// frmWHSRemove
			// 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.lblBatch);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.lstScans);
            this.Controls.Add(this.txtTrackNo);
            this.Controls.Add(this.lblRecent);
            this.Controls.Add(this.lblTrackNo);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblTitle);
            this.MinimizeBox = false;
            this.Name = "frmWHSRemove";
            this.Deactivate += new System.EventHandler(this.frmWHSRemove_Deactivate);
            this.Load += new System.EventHandler(this.frmWHSRemove_Load);
            this.Activated += new System.EventHandler(this.frmWHSRemove_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmWHSRemove_Closing);
            this.ResumeLayout(false);
		}
		#endregion

		public frmWHSRemove()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			keybd = new Keypop();
			keybd.Add(txtTrackNo,"Scan",false,false,new Keypop.CallbackDelegate(CallBack));

			// initialize scanner
			bc.InitReader(new EventHandler(BarcodeRead));
		}

		private void BarcodeRead(object sender, System.EventArgs evh) 
		{
			ReaderData myData = bc.MyReader.GetNextReaderData();
			if (myData.Result == Results.SUCCESS)
			{
				// Reading is re-armed before the removal is processed, and only after a successful
				// read.
				txtTrackNo.Text = myData.Text.ToUpper();
				bc.StartRead(new EventHandler(BarcodeRead));
				// process
				btnRemove_Click(null,null);		
			}
		}

		public void CallBack(string text)
		{

			txtTrackNo.Text = text;
			btnRemove_Click(null,null);	
		}

		private void frmWHSRemove_Activated(object sender, System.EventArgs e)
		{
			bc.StartRead(new EventHandler(BarcodeRead));
		}

		private void frmWHSRemove_Deactivate(object sender, System.EventArgs e)
		{
			bc.StopRead();
		}

		private void frmWHSRemove_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bc.ShutDown();
		}

		private void frmWHSRemove_Load(object sender, System.EventArgs e)
		{
			txtTrackNo.Focus();
		}

		private void txtTrackNo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
            Global.AlphaNumOnly(e);
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			// validate scans
			txtTrackNo.Text = txtTrackNo.Text.ToUpper();
			// Text is upper-cased but not trimmed, and only the checksum is checked, with no
			// length limit as on the inbound screen.
			if(Global.UPSCheckSum(txtTrackNo.Text))
			{
				if(RemPkg(wLocation,txtTrackNo.Text))
				{
					PkgCount--;
					// update status display
					lstScans.Items.Insert(0,wLocation + "  " + txtTrackNo.Text);
					// Keeps the three newest removals, newest first, each shown as the location
					// followed by the tracking number.
					if(lstScans.Items.Count > 3)
						lstScans.Items.RemoveAt(3);

					// The entry is cleared only on success. After "Record not found" it stays in
					// the box for correction.
					txtTrackNo.Text = "";

				}
				else
				{
					Global.PlayAlarm();
					MessageBox.Show("Record not found");
				}

			}
			else
			{
				Global.PlayAlarm();
                MessageBox.Show(ScanLink.Properties.Resources.msgInvalidFormat,
                    ScanLink.Properties.Resources.msgInvalidEntry);
			}
			txtTrackNo.Focus();
		}

		/// <summary>
		/// Returns whether a matching row existed. The DELETE runs either way with the same
		/// conditions, so a false result deletes nothing. Quotes in location and trackNo are
		/// doubled because both are concatenated into the SQL text.
		/// </summary>
		private bool RemPkg(string location, string trackNo)
		{
			bool ret = false;

			SqlStmt sql = new SqlStmt();
			string safeLocation = (location == null) ? location : location.Replace("'", "''");
			string safeTrackNo = (trackNo == null) ? trackNo : trackNo.Replace("'", "''");

			sql.Execute("SELECT * FROM wpkgs WHERE whslocation='"
				+ safeLocation + "' AND tracknum='" +safeTrackNo +
				"' AND sorttype='" + Global.SortKey.SortType +
				"' AND sortdate={d '" + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'}");
			if(sql.Read())
				ret = true;
			sql.ExecuteNonQuery("DELETE wpkgs WHERE whslocation='"
				+ safeLocation + "' AND tracknum='" +safeTrackNo +
				"' AND sorttype='" + Global.SortKey.SortType +
				"' AND sortdate={d '" + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'}");
			sql.Close();
			return ret;
		}
	}
}
