/*
 * Shows and edits the scanner settings in a dialog with a user tab and an admin tab. Load copies
 * MyAppSettings.Default into the controls. btnEdit enables the admin fields only after
 * frmAdminLogin returns OK. OK validates the location and the URL, the URL by trying
 * Global.LoadConfig with it. It then writes the settings back (admin ones only when unlocked),
 * saves them and updates registry parameters. Other buttons fetch an update through the web
 * service into the program folder, test the connection, or rewrite locale registry values and
 * restart the device.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using DR = System.Data.SqlServerCe.SqlCeDataReader;
using Microsoft.Win32;
using NorleRio;
using System.Runtime.InteropServices;

namespace ScanLink
{
	public class frmAbout : System.Windows.Forms.Form
	{
		private Keypop     keybd;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnExit;
		private System.Windows.Forms.Button btnCheckUpdate;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.TabPage tabAdmin;
		private System.Windows.Forms.TabPage tabUser;
		private System.Windows.Forms.Label lblScannerInfo;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private MyTextBox txtUserName;
		private System.Windows.Forms.Label lblLanguage;
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.ComboBox cbxLanguage;
		private System.Windows.Forms.Label lblURL;
		private System.Windows.Forms.Label lblLocationID;
		private MyTextBox txtLocation;
		private System.Windows.Forms.Button btnEdit;
		private MyTextBox txtURL;
		private System.Windows.Forms.Label lblBUILD;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.CheckBox chkSuperUser;
		private System.Windows.Forms.Label lblSuperUser;
		private System.Windows.Forms.Button btnTestConn;
		private System.Windows.Forms.CheckBox chkGPRS;
		private System.Windows.Forms.Label lblGPRS;
		/// <summary>
		/// Used only by button1_Click to restart the device.
		/// </summary>
		[DllImport("Coredll.dll")]
		extern private static int KernelIoControl(int dwIoControlCode, IntPtr lpInBuf, int nInBufSize, IntPtr lpOutBuf, int nOutBufSize, ref int lpBytesReturned);

		public frmAbout()
		{
			InitializeComponent();
			keybd = new Keypop();
			// Each text box is registered with a caption; the extra flags are passed to Keypop as
			// they stand.
			keybd.Add(txtUserName, "User Name", false, true);
			keybd.Add(txtLocation, "Location");
			keybd.Add(txtURL, "URL", false, true);
		}

		private void frmAbout_Load(object sender, System.EventArgs e)
		{
			txtUserName.Text = MyAppSettings.Default.UserName;
			// The combo index and the LanguageCodes value are treated as the same number both here
			// and in btnOk_Click, so the item order must follow the enum.
			cbxLanguage.SelectedIndex = (int)MyAppSettings.Default.LanguageCode;
			lblVersion.Text = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			chkSuperUser.Checked = MyAppSettings.Default.SuperUser;
			txtLocation.Text = MyAppSettings.Default.Location;
			chkGPRS.Checked = MyAppSettings.Default.GPRSEnabled;
			txtURL.Text = MyAppSettings.Default.URL;
		}
		
		private void btnCheckUpdate_Click(object sender, System.EventArgs e)
		{
			ScanLink.WebReference.GetScannerUpdateResponse reply = null;
			Cursor.Current = Cursors.WaitCursor;
			// Up to three attempts; only a missing reply is retried. The service sits at its relative
			// path on the configured server.
			for(int retry = 0; retry < Global.Const.MAX_RETRIES; retry++)
			{
				try
				{
					ScanLink.WebReference.IntlScanningService service = frmEOODate.NewIntlService();
					ScanLink.WebReference.GetScannerUpdateRequest request = new ScanLink.WebReference.GetScannerUpdateRequest();
					request.authToken = frmEOODate.NewAuthToken();
					Global.webService.RaiseGPRSConnection();
					reply = service.GetScannerUpdate(request);
				}
				catch {}
				// reply is assigned only when GetScannerUpdate returns, so an exception anywhere
				// in an attempt leaves it null.
				if(reply != null)
					break;
			}
			Cursor.Current = Cursors.Default;
			if(reply == null)
			{
				System.Windows.Forms.MessageBox.Show(Properties.Resources.msgFailedWebServiceCall, Properties.Resources.msgConnectionFailure);
				return;
			}
			if(reply.reply == null || !reply.reply.success)
			{
				// msgName is appended only when an inner reply exists.
				System.Windows.Forms.MessageBox.Show(Properties.Resources.msgErrorReply + (reply.reply == null ? "" : reply.reply.msgName));
				return;
			}
			// The rule: an update is newer when the reply carries a version (a whole release number)
			// above the program's own, the Major part of its assembly version (frmEOODate.AppVersion),
			// and an image. So with 1.0.0.0 running, version 2 is saved and version 1 is not.
			if(reply.versionSpecified && reply.version > frmEOODate.AppVersion() && reply.update != null && reply.update.Length > 0)
			{
				// Uses a fixed name in the application folder, so a newer download replaces the
				// file from an earlier one.
				string path = System.IO.Path.Combine(NorleRio.FileUtil.ApplicationPath(), "update.cab");
				System.IO.File.WriteAllBytes(path, reply.update);
				System.Windows.Forms.MessageBox.Show("Version " + reply.version + " was saved to " + path + ". Install it to update.", "Update");
			}
			else
			{
				// Reached when the version is missing or not higher, or when no update bytes came
				// back.
				System.Windows.Forms.MessageBox.Show("Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + " is up to date.", "Update");
			}
		}

		private void btnTest_Click(object sender, System.EventArgs e)
		{
		}

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{

		}

		private void textBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			RegistryKey		rkNls;
			Object			oTemp = null;

			// Writes DefaultLCID and DefaultACP under nls, writes the override LCID, then reads
			// the override back and shows it before restarting.
			rkNls = Registry.LocalMachine.OpenSubKey("nls", true);
			oTemp = rkNls.GetValue("DefaultLCID");
			UInt32 defLCID = Convert.ToUInt32(oTemp);
			//set the LCID to 3084
			rkNls.SetValue("DefaultLCID", Convert.ToUInt32("00000c0c",16));
			rkNls.SetValue("DefaultACP", Convert.ToUInt32("00000352",16));
			rkNls.Close();

			rkNls = Registry.LocalMachine.OpenSubKey(@"nls\overrides", true);
			rkNls.SetValue("LCID", Convert.ToUInt32("00000c0c",16));
			rkNls.Close();

			rkNls = Registry.LocalMachine.OpenSubKey(@"nls\overrides", true);
			oTemp = rkNls.GetValue("LCID");
			UInt32 lcid = Convert.ToUInt32(oTemp);
			MessageBox.Show("lcid " + lcid.ToString());
			rkNls.Close();

			// Restarts the device, so every registry key must already be written and closed by
			// this point.
			int IOCTL_HAL_REBOOT = 0x101003C;
			int nBytes = 0;
			//call KernelIoControl API to actually restart the device
			KernelIoControl(IOCTL_HAL_REBOOT,IntPtr.Zero,0,IntPtr.Zero,0,ref nBytes);
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			frmAdminLogin frmAdmLog = new frmAdminLogin();
			// Edit is disabled after unlocking. On any other result nothing changes, and the login
			// form is disposed either way.
			if(frmAdmLog.ShowDialog() == DialogResult.OK)
			{
				chkSuperUser.Enabled = true;
				txtLocation.Enabled = true;
				txtURL.Enabled = true;
				chkGPRS.Enabled = true;
				btnEdit.Enabled = false;
			}
			frmAdmLog.Dispose();
			frmAdmLog = null;
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			// On failure ValidateAll has already shown a message, and the dialog stays open.
			if(!ValidateAll())
				return;

			MyAppSettings.Default.UserName = txtUserName.Text;
			MyAppSettings.Default.LanguageCode = (Global.LanguageCodes)cbxLanguage.SelectedIndex;

			// An enabled location box is the sign that the admin login succeeded. Without it the
			// stored admin values are left as they were.
			if(txtLocation.Enabled)
			{
				MyAppSettings.Default.SuperUser = chkSuperUser.Checked;
				MyAppSettings.Default.Location = txtLocation.Text;
				MyAppSettings.Default.URL = txtURL.Text;
				MyAppSettings.Default.GPRSEnabled = chkGPRS.Checked;
			}

			MyAppSettings.Default.Save();

			// Runs after Save, so it follows the settings just stored.
			Global.UpdateRegistryParameters(Global.DeviceTypes.MC7090);
			this.DialogResult = DialogResult.OK;
		}

		private void txtLocation_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			txtLocation.Text = txtLocation.Text.ToUpper();
			// Moves the caret to the end, so typing continues after the rewritten text.
			txtLocation.Select(txtLocation.Text.Length, 0);
		}

		private void btnTestConn_Click(object sender, System.EventArgs e)
		{
			string strError = "";
			// Unlike OK, this check does not require a location.
			if(txtURL.Text.Trim() == "")
			{
				strError = "URL must be entered.";
			}
			else
			{
				strError = ValidateURL(txtURL.Text.Trim());
			}

			if(strError.Length > 0)
			{
				System.Windows.Forms.MessageBox.Show(strError, "Error");
				return;
			}
			// strError comes back by ref, and an empty string means success.
			Global.WS_CheckConnection(txtLocation.Text.Trim(),
										txtUserName.Text.Trim(), ref strError);
			if(strError.Length > 0)
			{
				System.Windows.Forms.MessageBox.Show(strError, Properties.Resources.msgConnectionFailure);
				return;
			}
			System.Windows.Forms.MessageBox.Show("Success.");
		}

		/// <summary>
		/// Returns an empty string when LoadConfig accepts the URL without throwing, otherwise the
		/// exception's message.
		/// </summary>
		private string ValidateURL(string nURL)
		{
			string strError = "";
			try
			{
				Global.LoadConfig(nURL);
			}
			catch(Exception ex)
			{
				strError = ex.Message;
			}
			return strError;
		}
		
		private bool ValidateAll()
		{ 
			// Checks run in order, and only the first failure is shown. With both fields blank,
			// only the location message appears.
			bool bValid = false;

			if(txtLocation.Text.Trim() == "")
			{
				MessageBox.Show("Location must be entered.", Properties.Resources.msgInvalidEntry);
			}
			else if(txtURL.Text.Trim() == "")
			{
				MessageBox.Show("URL must be entered.", Properties.Resources.msgInvalidEntry);
			}
			else
			{
				string strError = ValidateURL(txtURL.Text.Trim());
				if(strError.Length > 0)
				{
					System.Windows.Forms.MessageBox.Show(strError, "Error");
					return bValid;
				}
				else
					bValid = true;
			}
			return bValid;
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

		/// <summary>
		/// Layout and text come from the form's resources. btnExit and btnCancel close the dialog
		/// through their DialogResult alone, so Exit returns OK without running btnOk_Click or
		/// saving.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
			System.Windows.Forms.TabControl tabControl = new System.Windows.Forms.TabControl();
			tabUser = new System.Windows.Forms.TabPage();
			this.lblVersion = new System.Windows.Forms.Label();
			this.lblBUILD = new System.Windows.Forms.Label();
			this.cbxLanguage = new System.Windows.Forms.ComboBox();
			this.txtUserName = new ScanLink.MyTextBox();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.lblUserName = new System.Windows.Forms.Label();
			tabAdmin = new System.Windows.Forms.TabPage();
			this.lblSuperUser = new System.Windows.Forms.Label();
			this.chkSuperUser = new System.Windows.Forms.CheckBox();
			this.btnEdit = new System.Windows.Forms.Button();
			this.lblURL = new System.Windows.Forms.Label();
			this.lblLocationID = new System.Windows.Forms.Label();
			this.txtURL = new ScanLink.MyTextBox();
			this.txtLocation = new ScanLink.MyTextBox();
			this.btnExit = new System.Windows.Forms.Button();
			this.btnCheckUpdate = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.lblScannerInfo = new System.Windows.Forms.Label();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnTestConn = new System.Windows.Forms.Button();
			this.lblGPRS = new System.Windows.Forms.Label();
			this.chkGPRS = new System.Windows.Forms.CheckBox();
			tabControl.SuspendLayout();
			tabUser.SuspendLayout();
			tabAdmin.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			tabControl.Controls.Add(tabUser);
			tabControl.Controls.Add(tabAdmin);
			resources.ApplyResources(tabControl, "tabControl");
			tabControl.Name = "tabControl";
			tabControl.SelectedIndex = 0;
			// 
			// tabUser
			// 
			tabUser.Controls.Add(this.lblVersion);
			tabUser.Controls.Add(this.lblBUILD);
			tabUser.Controls.Add(this.cbxLanguage);
			tabUser.Controls.Add(this.txtUserName);
			tabUser.Controls.Add(this.lblLanguage);
			tabUser.Controls.Add(this.lblUserName);
			resources.ApplyResources(tabUser, "tabUser");
			tabUser.Name = "tabUser";
			// 
			// lblVersion
			// 
			resources.ApplyResources(this.lblVersion, "lblVersion");
			this.lblVersion.Name = "lblVersion";
			// 
			// lblBUILD
			// 
			resources.ApplyResources(this.lblBUILD, "lblBUILD");
			this.lblBUILD.Name = "lblBUILD";
			// 
			// cbxLanguage
			// 
			this.cbxLanguage.Items.Add(resources.GetString("cbxLanguage.Items"));
			resources.ApplyResources(this.cbxLanguage, "cbxLanguage");
			this.cbxLanguage.Name = "cbxLanguage";
			// 
			// txtUserName
			// 
			resources.ApplyResources(this.txtUserName, "txtUserName");
			this.txtUserName.Name = "txtUserName";
			// 
			// lblLanguage
			// 
			resources.ApplyResources(this.lblLanguage, "lblLanguage");
			this.lblLanguage.Name = "lblLanguage";
			// 
			// lblUserName
			// 
			resources.ApplyResources(this.lblUserName, "lblUserName");
			this.lblUserName.Name = "lblUserName";
			// 
			// tabAdmin
			// 
			tabAdmin.Controls.Add(this.chkGPRS);
			tabAdmin.Controls.Add(this.lblGPRS);
			tabAdmin.Controls.Add(this.lblSuperUser);
			tabAdmin.Controls.Add(this.chkSuperUser);
			tabAdmin.Controls.Add(this.btnEdit);
			tabAdmin.Controls.Add(this.lblURL);
			tabAdmin.Controls.Add(this.lblLocationID);
			tabAdmin.Controls.Add(this.txtURL);
			tabAdmin.Controls.Add(this.txtLocation);
			resources.ApplyResources(tabAdmin, "tabAdmin");
			tabAdmin.Name = "tabAdmin";
			// 
			// lblSuperUser
			// 
			resources.ApplyResources(this.lblSuperUser, "lblSuperUser");
			this.lblSuperUser.Name = "lblSuperUser";
			// 
			// chkSuperUser
			// 
			resources.ApplyResources(this.chkSuperUser, "chkSuperUser");
			this.chkSuperUser.Name = "chkSuperUser";
			// 
			// btnEdit
			// 
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// lblURL
			// 
			resources.ApplyResources(this.lblURL, "lblURL");
			this.lblURL.Name = "lblURL";
			// 
			// lblLocationID
			// 
			resources.ApplyResources(this.lblLocationID, "lblLocationID");
			this.lblLocationID.Name = "lblLocationID";
			// 
			// txtURL
			// 
			resources.ApplyResources(this.txtURL, "txtURL");
			this.txtURL.Name = "txtURL";
			// 
			// txtLocation
			// 
			resources.ApplyResources(this.txtLocation, "txtLocation");
			this.txtLocation.Name = "txtLocation";
			this.txtLocation.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtLocation_KeyUp);
			// 
			// btnExit
			// 
			this.btnExit.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnExit, "btnExit");
			this.btnExit.Name = "btnExit";
			// 
			// btnCheckUpdate
			// 
			resources.ApplyResources(this.btnCheckUpdate, "btnCheckUpdate");
			this.btnCheckUpdate.Name = "btnCheckUpdate";
			this.btnCheckUpdate.Click += new System.EventHandler(this.btnCheckUpdate_Click);
			// 
			// button1
			// 
			resources.ApplyResources(this.button1, "button1");
			this.button1.Name = "button1";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// lblScannerInfo
			// 
			resources.ApplyResources(this.lblScannerInfo, "lblScannerInfo");
			this.lblScannerInfo.Name = "lblScannerInfo";
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			// 
			// btnTestConn
			// 
			resources.ApplyResources(this.btnTestConn, "btnTestConn");
			this.btnTestConn.Name = "btnTestConn";
			this.btnTestConn.Click += new System.EventHandler(this.btnTestConn_Click);
			// 
			// lblGPRS
			// 
			resources.ApplyResources(this.lblGPRS, "lblGPRS");
			this.lblGPRS.Name = "lblGPRS";
			// 
			// chkGPRS
			// 
			resources.ApplyResources(this.chkGPRS, "chkGPRS");
			this.chkGPRS.Name = "chkGPRS";
			// 
			// frmAbout
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.ControlBox = false;
			this.Controls.Add(this.btnTestConn);
			this.Controls.Add(this.lblScannerInfo);
			this.Controls.Add(tabControl);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.btnCheckUpdate);
			this.Controls.Add(this.btnExit);
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.Load += new System.EventHandler(this.frmAbout_Load);
			tabControl.ResumeLayout(false);
			tabUser.ResumeLayout(false);
			tabAdmin.ResumeLayout(false);
			this.ResumeLayout(false);

		}

	}
}
