/*
 * Deletes inbound package records from ipkgs for the current sort. A scan, a keypad entry through
 * CallBack, or the Remove button runs btnRemove_Click, which checks the number and calls RemPkg.
 * Each record found lowers PkgCount and is shown in a five-line recent list. The reader scans only
 * while the form is active and is shut down on closing.
 */
#region using
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using Symbol.Barcode;
#endregion

namespace ScanLink
{
public class frmInbRemove : System.Windows.Forms.Form
{
   private Keypop keybd;
   /// <summary>
   /// Decremented once per removed record; this form never sets it otherwise.
   /// </summary>
   public int PkgCount;
   private System.Windows.Forms.MainMenu mainMenu1;
   private System.Windows.Forms.Button btnRemove;
   private System.Windows.Forms.ListBox lstScans;
   private MyTextBox txtTrackNo;
   private System.Windows.Forms.Label lblRecent;
   private System.Windows.Forms.Label lblTrackNo;
   private System.Windows.Forms.Button btnExit;
   private System.Windows.Forms.Label lblTitle;
   private System.Windows.Forms.Label lblBatch;
   private NorleRio.BarCode bc = new NorleRio.BarCode();

   /// <summary>
   /// Required designer variable.
   /// </summary>
   private System.ComponentModel.IContainer components = null;

   public frmInbRemove()
   {
      InitializeComponent();
      keybd = new Keypop();
      keybd.Add(txtTrackNo,"Scan",false,false,new Keypop.CallbackDelegate(CallBack));
      bc.InitReader(new System.EventHandler(BarcodeRead));
   }

 /// <summary>
 /// A good read uppercases the number, rearms the reader and runs the removal at once.
 /// </summary>
 private void BarcodeRead(Object sender, System.EventArgs evh)
{
  Symbol.Barcode.ReaderData td = bc.MyReader.GetNextReaderData();
  if (td.Result == Symbol.Results.SUCCESS)
  {    
    txtTrackNo.Text = td.Text.ToUpper();
    bc.StartRead(new System.EventHandler(BarcodeRead));
    btnRemove_Click(null,null);
   }
}

   /// <summary>
   /// Keypad text goes straight to removal, and btnRemove_Click uppercases it.
   /// </summary>
   public void CallBack(string text)
   {
      txtTrackNo.Text = text;
      btnRemove_Click(null,null);
   }

   /// <summary>
   /// Scanning runs only while the form is active; Deactivate stops it and Closing shuts the reader
   /// down.
   /// </summary>
   private void frmInbRemove_Activated(object sender, System.EventArgs e)
   {
      bc.StartRead(new System.EventHandler(BarcodeRead));
   }

   private void frmInbRemove_Deactivate(object sender, System.EventArgs e)
   {
      bc.StopRead();
   }

   private void frmInbRemove_Closing(object sender, System.ComponentModel.CancelEventArgs e)
   {
      bc.ShutDown();
   }

   private void frmInbRemove_Load(object sender, System.EventArgs e)
   {
      txtTrackNo.Focus();
   }

   private void txtTrackNo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
   {
      Global.AlphaNumOnly(e);
   }

   /// <summary>
   /// Uppercases the number but does not trim it, then removes it only if it passes
   /// Global.UPSCheckSum. A number with no matching record sounds the alarm and leaves the text in
   /// the box.
   /// </summary>
   private void btnRemove_Click(object sender, System.EventArgs e)
   {
      txtTrackNo.Text = txtTrackNo.Text.ToUpper();
      if (Global.UPSCheckSum(txtTrackNo.Text))
      {
         if (RemPkg(txtTrackNo.Text))
         {
            PkgCount--;
            lstScans.Items.Insert(0,txtTrackNo.Text);
            if (lstScans.Items.Count > 5)
               lstScans.Items.RemoveAt(5);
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
         MessageBox.Show(Properties.Resources.msgInvalidFormat,Properties.Resources.msgInvalidEntry);
      }
      txtTrackNo.Focus();
   }

   /// <summary>
   /// Looks up the number for the current sort type and sort date to learn whether it exists, then
   /// issues the DELETE either way, so the return value reflects the lookup. Quotes in the number
   /// are doubled, as in the SELECT.
   /// </summary>
   bool RemPkg(string trackNo)
   // Removes scanned package
   {
      
      bool found = false;
      SqlStmt sql = new SqlStmt();
      sql.Execute("SELECT * FROM ipkgs WHERE tracknum='" + trackNo.Replace("'","''") + "'" + " AND " + 
      "sorttype='" + Global.SortKey.SortType + "'" + " AND " +
      "sortdate={d '" + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'}");
      if (sql.Read())
         found = true;
      sql.ExecuteNonQuery("DELETE ipkgs WHERE tracknum='" + trackNo.Replace("'","''") + "'" + " AND " + 
      "sorttype='" + Global.SortKey.SortType + "'" + " AND " +
      "sortdate={d '" + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'}");
      sql.Close();
      return found;
   }

#region Windows Form Designer generated code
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

   /// <summary>
   /// Required method for Designer support - do not modify
   /// the contents of this method with the code editor.
   /// </summary>
   private void InitializeComponent()
   {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmInbRemove));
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
      // frmInbRemove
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
      this.Name = "frmInbRemove";
      this.Deactivate += new System.EventHandler(this.frmInbRemove_Deactivate);
      this.Load += new System.EventHandler(this.frmInbRemove_Load);
      this.Activated += new System.EventHandler(this.frmInbRemove_Activated);
      this.Closing += new System.ComponentModel.CancelEventHandler(this.frmInbRemove_Closing);
      this.ResumeLayout(false);

   }
   #endregion
}
}
