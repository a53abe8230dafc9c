/*
 * Removes exception records from the local epkgs table one tracking number at a time. The number
 * comes from the barcode reader, the Keypop entry callback or the Remove button, and all three
 * paths end in btnRemove_Click. The reader is started on Activated, stopped on Deactivate and shut
 * down on Closing, and each successful read re-arms it. A number must pass Global.UPSCheckSum
 * before RemPkg deletes rows matching it, the scanType field and the current Global.SortKey. The
 * last five removed numbers are listed newest first.
 */
using System;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Web;

namespace ScanLink
{
	public class frmExcRemove : System.Windows.Forms.Form
	{
        private NorleRio.BarCode bc = new NorleRio.BarCode();
        private Keypop keybd;
        /// <summary>
        /// Exception code used as the exceptcode filter in RemPkg; the caller sets it before any
        /// removal.
        /// </summary>
        public string scanType;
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

		public frmExcRemove()
		{
			InitializeComponent();

            keybd = new Keypop();
            keybd.Add(txtTrackNo, "Scan", false, false, new Keypop.CallbackDelegate(CallBack));
            bc.InitReader(new EventHandler(BarcodeRead));
        }

        private void BarcodeRead(object sender, System.EventArgs evh)
        {
            Symbol.Barcode.ReaderData barcodeResult;
            barcodeResult = bc.MyReader.GetNextReaderData();
            if (barcodeResult.Result == Symbol.Results.SUCCESS)
            {
                txtTrackNo.Text = barcodeResult.Text.ToUpper();
                // Re-arms the reader for the next scan before the removal runs.
                bc.StartRead(new System.EventHandler(BarcodeRead));
                btnRemove_Click(null, null);
            }
        }

        public void CallBack(string text)
        {
            txtTrackNo.Text = text;
            btnRemove_Click(null, null);
        }

        private void frmExcRemove_Activated(object sender, System.EventArgs e)
        {
            bc.StartRead(new System.EventHandler(BarcodeRead));
        }

        private void frmExcRemove_Deactivate(object sender, System.EventArgs e)
        {
            bc.StopRead();
        }

        private void frmExcRemove_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bc.ShutDown();
        }

        private void frmExcRemove_Load(object sender, System.EventArgs e)
        {
            txtTrackNo.Focus();
        }

        private void txtTrackNo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Global.AlphaNumOnly(e);
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            txtTrackNo.Text = txtTrackNo.Text.ToUpper();
            if (Global.UPSCheckSum(txtTrackNo.Text))
            {
                if (RemPkg(scanType, txtTrackNo.Text))
                {
                    // The newest entry goes to the top; when a sixth is inserted, the oldest (now
                    // at index 5) is removed, so the list holds at most five.
                    lstScans.Items.Insert(0, txtTrackNo.Text);
                    if (lstScans.Items.Count > 5)
                        lstScans.Items.RemoveAt(5);
                    // The box is cleared only on success, which leaves a rejected number visible
                    // for correction.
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
                MessageBox.Show(Properties.Resources.msgInvalidFormat, Properties.Resources.msgInvalidEntry);
            }
            txtTrackNo.Focus();
        }

        private static string SqlEscape(string value)
        {
            // Doubles single quotes so a value stays inside its SQL string literal, e.g. O'B
            // becomes O''B; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }
        
		private bool RemPkg(string scanType, string trackNo)
		{
            bool found = false;
            SqlStmt sql = new SqlStmt();
            // The SELECT only records whether a matching row exists. The DELETE then runs with the
            // same WHERE clause either way, and the method returns the earlier result. The sort
            // date is sent as a {d 'yyyy-MM-dd'} date escape literal.
            sql.Execute("SELECT * FROM epkgs WHERE exceptcode='" + SqlEscape(scanType) + "' AND tracknum='" + SqlEscape(trackNo)
                + "' AND sorttype='" + SqlEscape(Global.SortKey.SortType) + "' AND sortdate={d '" + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'}");
            if (sql.Read())
                found = true;                
            sql.ExecuteNonQuery("DELETE epkgs WHERE exceptcode='" + SqlEscape(scanType) + "' AND tracknum='" + SqlEscape(trackNo)
                + "' AND sorttype='" + SqlEscape(Global.SortKey.SortType) + "' AND sortdate={d '" + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'}");
            sql.Close();
            return found;
        }
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmExcRemove));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.btnRemove = new System.Windows.Forms.Button();
            this.lstScans = new System.Windows.Forms.ListBox();
            this.txtTrackNo = new ScanLink.MyTextBox();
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
            // frmExcRemove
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
            this.Name = "frmExcRemove";
            this.Deactivate += new System.EventHandler(this.frmExcRemove_Deactivate);
            this.Load += new System.EventHandler(this.frmExcRemove_Load);
            this.Activated += new System.EventHandler(this.frmExcRemove_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmExcRemove_Closing);
            this.ResumeLayout(false);
        }
	}
}
