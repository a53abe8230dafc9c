/*
 * Records exception scans against a chosen exception type. Load fills cboScanType from the
 * exception table and keeps entry disabled until a type is picked. A scan, a keypad entry through
 * CallBack, or the Add button then runs btnAdd_Click, which checks the number and stores it in
 * epkgs via SavePkg. After the first stored scan the type is locked, and Remove opens frmExcRemove
 * for the same type.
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
public class frmException : System.Windows.Forms.Form
{
   private System.Windows.Forms.MainMenu mainMenu1;
   private System.Windows.Forms.Button btnRemove;
   private System.Windows.Forms.Button btnAdd;
   private System.Windows.Forms.ListBox lstScans;
   private MyTextBox txtTrackNo;
   private System.Windows.Forms.Label lblRecent;
   private System.Windows.Forms.Label lblTrackNo;
   private System.Windows.Forms.Label lblBatch;
   private System.Windows.Forms.Button btnExit;
   private System.Windows.Forms.Label lblTitle;
   private System.Windows.Forms.ComboBox cboScanType;
   private System.Windows.Forms.Label lblScanType;
   private Keypop keybd;
   private NorleRio.BarCode bc = new NorleRio.BarCode();

   /// <summary>
   /// Required designer variable.
   /// </summary>
   private System.ComponentModel.IContainer components = null;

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
 private void InitializeComponent()
{
  System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmException));
  this.mainMenu1 = new System.Windows.Forms.MainMenu();
  this.btnRemove = new System.Windows.Forms.Button();
  this.btnAdd = new System.Windows.Forms.Button();
  this.lstScans = new System.Windows.Forms.ListBox();
  this.txtTrackNo = new MyTextBox();
  this.lblRecent = new System.Windows.Forms.Label();
  this.lblTrackNo = new System.Windows.Forms.Label();
  this.lblBatch = new System.Windows.Forms.Label();
  this.btnExit = new System.Windows.Forms.Button();
  this.lblTitle = new System.Windows.Forms.Label();
  this.cboScanType = new System.Windows.Forms.ComboBox();
  this.lblScanType = new System.Windows.Forms.Label();
  this.SuspendLayout();
  // 
  // btnRemove
  // 
  resources.ApplyResources(this.btnRemove, "btnRemove");
  this.btnRemove.Name = "btnRemove";
  this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
  // 
  // btnAdd
  // 
  resources.ApplyResources(this.btnAdd, "btnAdd");
  this.btnAdd.Name = "btnAdd";
  this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
  // 
  // lstScans
  // 
  resources.ApplyResources(this.lstScans, "lstScans");
  this.lstScans.Name = "lstScans";
  // 
  // txtTrackNo
  // 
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
  // cboScanType
  // 
  resources.ApplyResources(this.cboScanType, "cboScanType");
  this.cboScanType.Name = "cboScanType";
  this.cboScanType.SelectedIndexChanged += new System.EventHandler(this.cboScanType_SelectedIndexChanged);
  // 
  // lblScanType
  // 
  resources.ApplyResources(this.lblScanType, "lblScanType");
  this.lblScanType.Name = "lblScanType";
  // 
  // frmException
  // 
  this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
  resources.ApplyResources(this, "$this");
  this.ControlBox = false;
  this.Controls.Add(this.lblScanType);
  this.Controls.Add(this.cboScanType);
  this.Controls.Add(this.btnRemove);
  this.Controls.Add(this.btnAdd);
  this.Controls.Add(this.lstScans);
  this.Controls.Add(this.txtTrackNo);
  this.Controls.Add(this.lblRecent);
  this.Controls.Add(this.lblTrackNo);
  this.Controls.Add(this.lblBatch);
  this.Controls.Add(this.btnExit);
  this.Controls.Add(this.lblTitle);
  this.MinimizeBox = false;
  this.Name = "frmException";
  this.Deactivate += new System.EventHandler(this.frmException_Deactivate);
  this.Load += new System.EventHandler(this.frmException_Load);
  this.Activated += new System.EventHandler(this.frmException_Activated);
  this.Closing += new System.ComponentModel.CancelEventHandler(this.frmException_Closing);
  this.ResumeLayout(false);
}
    #endregion
 public frmException()
{
  InitializeComponent();
  keybd = new Keypop();
  // The keypad hands finished text to CallBack, which adds it at once, the same way a scan does.
  keybd.Add(txtTrackNo,"Exception Scan",false,false,new Keypop.CallbackDelegate(CallBack));

  bc.InitReader(new System.EventHandler(BarcodeRead));
   
}

 /// <summary>
 /// A good read is treated as an Add press, with the reader rearmed first.
 /// </summary>
 private void BarcodeRead(Object sender, System.EventArgs e)
{
  Symbol.Barcode.ReaderData td = bc.MyReader.GetNextReaderData();
  if (td.Result == Symbol.Results.SUCCESS)
  {    
    txtTrackNo.Text = td.Text;
    bc.StartRead(new System.EventHandler(BarcodeRead));
    btnAdd_Click(null,null);
   }
}

   public void CallBack(string text)
   {
      txtTrackNo.Text = text;
      btnAdd_Click(null,null);
   }

   private void frmException_Activated(object sender, System.EventArgs e)
   {
      bc.StartRead(new System.EventHandler(BarcodeRead));
   }

   private void frmException_Deactivate(object sender, System.EventArgs e)
   {
      bc.StopRead();
   }

   private void frmException_Closing(object sender, System.ComponentModel.CancelEventArgs e)
   {
      bc.ShutDown();
   }

   /// <summary>
   /// Each item is exceptmsg, then " - ", then exceptcode padded or cut to two characters; message
   /// Late with code 7 gives "Late - 7 ". btnAdd_Click and btnRemove_Click read the code back as
   /// the last two characters of the item text.
   /// </summary>
   private void frmException_Load(object sender, System.EventArgs e)
   {
      SqlStmt sql = new SqlStmt();
      sql.Execute("SELECT * FROM exception ORDER BY disporder");  
      while (sql.Read())
      {
         string et = sql.fetch("exceptcode");
         et += "  ";
         et = et.Substring(0,2);
         et = " - " + et;
         cboScanType.Items.Add(sql.fetch("exceptmsg") + et);
      }
      sql.Close();
      // Entry stays off until cboScanType_SelectedIndexChanged sees a selection.
      txtTrackNo.Enabled = false;
      btnAdd.Enabled = false;
      btnRemove.Enabled = false;
      cboScanType.Focus();
   }

   private void cboScanType_SelectedIndexChanged(object sender, System.EventArgs e)
   {
      if (cboScanType.SelectedIndex >= 0)
      {
         txtTrackNo.Enabled = true;
         btnAdd.Enabled = true;
         btnRemove.Enabled = true;
      }
      else
      {
         cboScanType.Focus();
      }
   }

   private void txtTrackNo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
   {
      Global.AlphaNumOnly(e);
   }

   /// <summary>
   /// Needs a selected type, then trims and uppercases the number. It accepts the number only if it
   /// passes Global.UPSCheckSum and is at most 18 characters.
   /// </summary>
   private void btnAdd_Click(object sender, System.EventArgs e)
   {      
      if (cboScanType.SelectedIndex == -1)
      {
         Global.PlayAlarm();
         MessageBox.Show(Properties.Resources.msgInvalidEntry);
         cboScanType.Focus();
         return;
      }
      txtTrackNo.Text = txtTrackNo.Text.Trim().ToUpper();
      bool checksumValid = Global.UPSCheckSum(txtTrackNo.Text);
      if (checksumValid && txtTrackNo.Text.Length <= 18)
      {
         btnAdd.Enabled = false;
         txtTrackNo.Enabled = false;
         // The code passed on is the last two characters of the combo text, as built in
         // frmException_Load.
         SavePkg(cboScanType.Text.Substring(cboScanType.Text.Length - 2, 2),txtTrackNo.Text);
         Global.PendingPkgs = true;
         // Keeps the five most recent numbers, newest first.
         lstScans.Items.Insert(0,txtTrackNo.Text);
         if (lstScans.Items.Count > 5)
            lstScans.Items.RemoveAt(5);
         // Once a scan is stored, the type can no longer be changed on this form.
         cboScanType.Enabled = false;
         btnAdd.Enabled = true;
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

   /// <summary>
   /// Releases the reader while frmExcRemove is shown and passes it the current two-character type
   /// code. Once the dialog closes, the reader is set up again with this form's handler.
   /// </summary>
   private void btnRemove_Click(object sender, System.EventArgs e)
   {
      bc.ShutDown();
      frmExcRemove frm = new frmExcRemove();
      frm.scanType = cboScanType.Text.Substring(cboScanType.Text.Length - 2, 2);
      frm.ShowDialog();
      frm.Dispose();
      frm = null;
      bc.InitReader(new System.EventHandler(BarcodeRead));
      txtTrackNo.Focus();
   }

   /// <summary>
   /// Returns false without writing when epkgs already holds the same number, type, sort type and
   /// sort date. Otherwise it inserts a row with the current time as the event time and returns
   /// true.
   /// </summary>
   bool SavePkg(string scanType, string trackNo)
   // Record scanned pkg
   {    
      bool result = false;
      SqlStmt sql = new SqlStmt();
      NorleRio.SqlHelper sqlParm = new NorleRio.SqlHelper();

      // Single quotes in the number and code are doubled, so O'B becomes O''B; the sort date uses
      // the {d 'yyyy-MM-dd'} escape form.
      sql.Execute("SELECT * FROM epkgs WHERE tracknum='" + trackNo.Replace("'","''") + "'" + " AND " + 
                                            "exceptcode='" + scanType.Replace("'","''") + "'" + " AND " + 
                                            "sorttype='" + Global.SortKey.SortType + "'" + " AND " +
                                            "sortdate={d '" + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'}");   
      if (sql.Read())
         result = false;   // Duplicate scan
      else
      {
         // Add data field to parm object
         sqlParm.Add("tracknum",trackNo);
         sqlParm.Add("exceptcode",scanType);
         sqlParm.Add("sorttype",Global.SortKey.SortType);
         sqlParm.Add("sortdate",Global.SortKey.SortDate);
         sqlParm.Add("eventtime",DateTime.Now);
         sql.ExecuteNonQuery(sqlParm.BuildInsert("INSERT INTO epkgs"));
         result = true;
      }
      sql.Close();
      return result;
   }
}  // end class
}  // end namespace
