/*
 * Deletes a ULD by seal number through the web service. A seal reaches txtSeal from the scanner or
 * the keypad. Validate checks its shape and checksum, then btnDone_Click sends a DeleteUld request
 * with retries and writes the outcome into lstInfo through UpdateInfo. The scanner reads only
 * while the form is active and is shut down when the form closes.
 */
#region using
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using Symbol.Barcode;
#endregion

namespace ScanLink
{
public class frmDeleteULD : System.Windows.Forms.Form
{
  private System.Windows.Forms.MainMenu mainMenu1;
  private System.Windows.Forms.Label lblTitle;
  private System.Windows.Forms.Button btnExit;
  private MyTextBox txtSeal;
  private System.Windows.Forms.Label lblSeal;
  private System.Windows.Forms.Button btnDone;
  private System.Windows.Forms.ListBox lstInfo;
  private Keypop keybd;
  private NorleRio.BarCode bc=new NorleRio.BarCode();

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
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDeleteULD));
    this.mainMenu1 = new System.Windows.Forms.MainMenu();
    this.lblTitle = new System.Windows.Forms.Label();
    this.btnExit = new System.Windows.Forms.Button();
    this.txtSeal = new MyTextBox();
    this.lblSeal = new System.Windows.Forms.Label();
    this.btnDone = new System.Windows.Forms.Button();
    this.lstInfo = new System.Windows.Forms.ListBox();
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
    // txtSeal
    // 
    resources.ApplyResources(this.txtSeal, "txtSeal");
    this.txtSeal.Name = "txtSeal";
    this.txtSeal.TextChanged += new System.EventHandler(this.txtSeal_TextChanged);
    this.txtSeal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtSeal_KeyUp);
    // 
    // lblSeal
    // 
    resources.ApplyResources(this.lblSeal, "lblSeal");
    this.lblSeal.Name = "lblSeal";
    // 
    // btnDone
    // 
    resources.ApplyResources(this.btnDone, "btnDone");
    this.btnDone.Name = "btnDone";
    this.btnDone.Click += new System.EventHandler(this.btnDone_Click);
    // 
    // lstInfo
    // 
    resources.ApplyResources(this.lstInfo, "lstInfo");
    this.lstInfo.Name = "lstInfo";
    // 
    // frmDeleteULD
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
    resources.ApplyResources(this, "$this");
    this.ControlBox = false;
    this.Controls.Add(this.lstInfo);
    this.Controls.Add(this.btnDone);
    this.Controls.Add(this.txtSeal);
    this.Controls.Add(this.lblSeal);
    this.Controls.Add(this.btnExit);
    this.Controls.Add(this.lblTitle);
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "frmDeleteULD";
    this.Deactivate += new System.EventHandler(this.frmDeleteULD_Deactivate);
    this.Activated += new System.EventHandler(this.frmDeleteULD_Activated);
    this.Closing += new System.ComponentModel.CancelEventHandler(this.frmDeleteULD_Closing);
    this.ResumeLayout(false);

  }
  #endregion

  public frmDeleteULD()
  {
    InitializeComponent();
    keybd = new Keypop();
    keybd.Add(txtSeal,"Seal");
    bc.InitReader(new System.EventHandler(BarcodeRead));

  }

  /// <summary>
  /// Fills the seal box only when that box has focus, and arms the next read only after a
  /// successful one.
  /// </summary>
  private void BarcodeRead(Object sender, System.EventArgs e)
  {
    Symbol.Barcode.ReaderData td = bc.MyReader.GetNextReaderData();
    if (td.Result == Symbol.Results.SUCCESS)
    {    
      if(txtSeal.Focused)
      {
        txtSeal.Text = td.Text.ToUpper();
      }
      bc.StartRead(new System.EventHandler(BarcodeRead));
    }
  }

  private void frmDeleteULD_Activated(object sender, System.EventArgs e)
  {
    bc.StartRead(new System.EventHandler(BarcodeRead));
  }

  private void frmDeleteULD_Deactivate(object sender, System.EventArgs e)
  {
    bc.StopRead();
  }

  private void frmDeleteULD_Closing(object sender, System.ComponentModel.CancelEventArgs e)
  {
    bc.ShutDown();
  }

  /// <summary>
  /// Rewriting Text moves the caret, so it is placed back at the end to let typing continue.
  /// </summary>
  private void txtSeal_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
  {
    txtSeal.Text = txtSeal.Text.ToUpper();
    txtSeal.Select(txtSeal.Text.Length,0);
  }

  /// <summary>
  /// Any edit clears old results, including the edits that Validate and btnDone_Click make
  /// themselves.
  /// </summary>
  private void txtSeal_TextChanged(object sender, System.EventArgs e)
  {
    lstInfo.Items.Clear();
  }

  private void btnDone_Click(object sender, System.EventArgs e)
  {
    lstInfo.Items.Clear();
    if (!Validate()) return;
    ScanLink.WebReference.DeleteUldResponse resp = null;
    Cursor.Current= Cursors.WaitCursor;
    // Each attempt builds a fresh request stamped with the current time. Any exception is
    // swallowed and leaves resp null, so the loop tries up to MAX_RETRIES times until a response
    // arrives.
    for (int i=0;i<Global.Const.MAX_RETRIES;i++)
    {
      try
      {
        ScanLink.WebReference.DeleteUldRequest req = new ScanLink.WebReference.DeleteUldRequest();
        req.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        req.deviceName = Global.GetRegDeviceID();
        req.location = MyAppSettings.Default.Location;
        req.userName = MyAppSettings.Default.UserName;
        req.key = Global.OBRAZOAppKey;
        req.sealNumber = txtSeal.Text;
        DateTime now = DateTime.Now;
        req.eventTime = new ScanLink.WebReference.XmlDateTime();
        req.eventTime.year  = now.Year;
        req.eventTime.month = now.Month;
        req.eventTime.day   = now.Day;
        req.eventTime.hour   = now.Hour;
        req.eventTime.minute = now.Minute;
        req.eventTime.second = now.Second;  
        Global.webService.RaiseGPRSConnection();
        resp = Global.webService.DeleteUld(req);
      }
      catch{}
      if (resp !=null)
        break;   // Web service call success 
    }
    Cursor.Current= Cursors.Default;
    if (resp != null)
    {
      if (resp.success)
      {
        string deletedSeal = txtSeal.Text;
        // Clearing the box fires txtSeal_TextChanged, which empties lstInfo, so the result message
        // has to be added after this line.
        txtSeal.Text = "";
        UpdateInfo("ULD " + deletedSeal + " deleted.");
      }
      else
      {
        UpdateInfo(Properties.Resources.msgErrorReply + resp.msgName) ;
      } 
      txtSeal.Focus(); 
    }
    else
    {
      // If no response came back after every retry, the form reports a connection failure and
      // closes.
      MessageBox.Show(Properties.Resources.msgFailedWebServiceCall,Properties.Resources.msgConnectionFailure);
      this.Close();
    }
  }

  /// <summary>
  /// Trims and uppercases the seal in place. It accepts the seal only if it passes
  /// Global.UPSCheckSum and is either 11 characters starting with B or 12 starting with SC. On
  /// failure it sounds the alarm, shows a message and returns focus to the box.
  /// </summary>
  bool Validate()
  {
    bool valid = true;
    txtSeal.Text = txtSeal.Text.Trim().ToUpper();
    // Short-circuiting keeps Text[0] and Substring(0,2) from running on input that is too short;
    // an empty box fails the length test before any indexing.
    if ((txtSeal.Text.Length != 11 || txtSeal.Text[0] != 'B') && 
      (txtSeal.Text.Length != 12 || txtSeal.Text.Substring(0,2) != "SC") ||
      !Global.UPSCheckSum(txtSeal.Text))
    {
      Global.PlayAlarm();
      MessageBox.Show(Properties.Resources.msgSealError, 
        Properties.Resources.msgInvalidEntry,
        MessageBoxButtons.OK,
        MessageBoxIcon.Exclamation,
        MessageBoxDefaultButton.Button1);
      txtSeal.Focus();
      valid = false; 
    }
    return valid;
  }

  /// <summary>
  /// Appends msg to lstInfo in 35-character slices and selects the last one; an 80-character
  /// message becomes lines of 35, 35 and 10.
  /// </summary>
  void UpdateInfo(string msg)
  {
    string buf = msg.Trim();
    int wLen = 35;    // Wrap width
    while (buf != "")
    {
      if (buf.Length > wLen)
      {
        lstInfo.Items.Insert(lstInfo.Items.Count,buf.Substring(0,wLen));
        buf = buf.Substring(wLen);
      }
      else
      {
        lstInfo.Items.Insert(lstInfo.Items.Count,buf);
        buf = "";
      }
    }
    lstInfo.Refresh();
    lstInfo.SelectedIndex = lstInfo.Items.Count-1;
  }

}  // end class
}  // end namespace
