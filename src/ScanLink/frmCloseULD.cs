/*
 * Closes a ULD. On load it fills labels from the uld field and, unless batch mode is on, asks the
 * web service for the container and loose-package counts under that seal number. Confirm checks a
 * 1–100 percent-full entry and asks for a yes/no confirmation. It then either stores the close
 * locally in batch mode or sends a CloseUld request. Both web calls follow one pattern: build a
 * request with version, device, location, user and key, raise the GPRS connection, and retry up to
 * MAX_RETRIES times, swallowing exceptions until a non-null response arrives.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Web.Services;
using System.Web.Services.Protocols;
using OpenNETCF.Net;
using System.Xml.Serialization;
using System.Reflection; 

namespace ScanLink
{
	public class frmCloseULD : System.Windows.Forms.Form
	{
        private Keypop keybd;
        /// <summary>
        /// Must be set by the caller before the form loads, because Load dereferences it without a
        /// null check.
        /// </summary>
        public ScanLink.WebReference.XmlUld uld;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.Label lblCloseULD;
        private System.Windows.Forms.Button btnExit;
        public System.Windows.Forms.Label lblLoose;
        public System.Windows.Forms.Label lblBags;
        private System.Windows.Forms.Label lblPerFull;
        private MyTextBox txtPerFull;
        private System.Windows.Forms.Button btnConfirm;
        public System.Windows.Forms.Label lblULDNum;
        private System.Windows.Forms.Label lblSortDate;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.Label lblSortType;
        private System.Windows.Forms.Label lblSort;
        private System.Windows.Forms.Label lblLoad;
        private System.Windows.Forms.Label lblMvmtNum;
        private System.Windows.Forms.Label lblMovement;
        private System.Windows.Forms.Label lblULD;
        private System.Windows.Forms.Label lblSeal;
        private System.Windows.Forms.Label lblSealNum;
        private System.Windows.Forms.Label lblLoadName;
        private System.Windows.Forms.Label lblBatch;

		public frmCloseULD()
		{
			InitializeComponent();
            keybd = new Keypop();
            keybd.Add(txtPerFull, "% Full");
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCloseULD));
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.lblCloseULD = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.lblLoose = new System.Windows.Forms.Label();
            this.lblBags = new System.Windows.Forms.Label();
            this.lblPerFull = new System.Windows.Forms.Label();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.lblULDNum = new System.Windows.Forms.Label();
            this.lblSortDate = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblSortType = new System.Windows.Forms.Label();
            this.lblSort = new System.Windows.Forms.Label();
            this.lblLoad = new System.Windows.Forms.Label();
            this.lblMvmtNum = new System.Windows.Forms.Label();
            this.lblMovement = new System.Windows.Forms.Label();
            this.lblULD = new System.Windows.Forms.Label();
            this.lblSeal = new System.Windows.Forms.Label();
            this.lblSealNum = new System.Windows.Forms.Label();
            this.lblLoadName = new System.Windows.Forms.Label();
            this.lblBatch = new System.Windows.Forms.Label();
            this.txtPerFull = new ScanLink.MyTextBox();
            this.SuspendLayout();
            // 
            // lblCloseULD
            // 
            resources.ApplyResources(this.lblCloseULD, "lblCloseULD");
            this.lblCloseULD.Name = "lblCloseULD";
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            // 
            // lblLoose
            // 
            resources.ApplyResources(this.lblLoose, "lblLoose");
            this.lblLoose.Name = "lblLoose";
            // 
            // lblBags
            // 
            resources.ApplyResources(this.lblBags, "lblBags");
            this.lblBags.Name = "lblBags";
            // 
            // lblPerFull
            // 
            resources.ApplyResources(this.lblPerFull, "lblPerFull");
            this.lblPerFull.Name = "lblPerFull";
            // 
            // btnConfirm
            // 
            resources.ApplyResources(this.btnConfirm, "btnConfirm");
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // lblULDNum
            // 
            resources.ApplyResources(this.lblULDNum, "lblULDNum");
            this.lblULDNum.Name = "lblULDNum";
            // 
            // lblSortDate
            // 
            resources.ApplyResources(this.lblSortDate, "lblSortDate");
            this.lblSortDate.Name = "lblSortDate";
            // 
            // lblDate
            // 
            resources.ApplyResources(this.lblDate, "lblDate");
            this.lblDate.Name = "lblDate";
            // 
            // lblSortType
            // 
            resources.ApplyResources(this.lblSortType, "lblSortType");
            this.lblSortType.Name = "lblSortType";
            // 
            // lblSort
            // 
            resources.ApplyResources(this.lblSort, "lblSort");
            this.lblSort.Name = "lblSort";
            // 
            // lblLoad
            // 
            resources.ApplyResources(this.lblLoad, "lblLoad");
            this.lblLoad.Name = "lblLoad";
            // 
            // lblMvmtNum
            // 
            resources.ApplyResources(this.lblMvmtNum, "lblMvmtNum");
            this.lblMvmtNum.Name = "lblMvmtNum";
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
            // lblSeal
            // 
            resources.ApplyResources(this.lblSeal, "lblSeal");
            this.lblSeal.Name = "lblSeal";
            // 
            // lblSealNum
            // 
            resources.ApplyResources(this.lblSealNum, "lblSealNum");
            this.lblSealNum.Name = "lblSealNum";
            // 
            // lblLoadName
            // 
            resources.ApplyResources(this.lblLoadName, "lblLoadName");
            this.lblLoadName.Name = "lblLoadName";
            // 
            // lblBatch
            // 
            resources.ApplyResources(this.lblBatch, "lblBatch");
            this.lblBatch.Name = "lblBatch";
            // 
            // txtPerFull
            // 
            resources.ApplyResources(this.txtPerFull, "txtPerFull");
            this.txtPerFull.Name = "txtPerFull";
            this.txtPerFull.Tag = "1";
            this.txtPerFull.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPerFull_KeyPress);
            // 
            // frmCloseULD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.lblBatch);
            this.Controls.Add(this.lblSealNum);
            this.Controls.Add(this.lblSeal);
            this.Controls.Add(this.lblULD);
            this.Controls.Add(this.lblSortDate);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblSortType);
            this.Controls.Add(this.lblSort);
            this.Controls.Add(this.lblLoadName);
            this.Controls.Add(this.lblLoad);
            this.Controls.Add(this.lblMvmtNum);
            this.Controls.Add(this.lblMovement);
            this.Controls.Add(this.lblULDNum);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.txtPerFull);
            this.Controls.Add(this.lblPerFull);
            this.Controls.Add(this.lblLoose);
            this.Controls.Add(this.lblBags);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblCloseULD);
            this.Menu = this.mainMenu;
            this.MinimizeBox = false;
            this.Name = "frmCloseULD";
            this.Load += new System.EventHandler(this.frmCloseULD_Load);
            this.ResumeLayout(false);
        }
		#endregion

        private void frmCloseULD_Load(object sender, System.EventArgs e)
        {
            lblULDNum.Text = uld.uldNumber;
            lblSealNum.Text = uld.sealNumber;
            lblMvmtNum.Text = uld.mvmtNum;
            lblLoadName.Text = uld.loadChartId;
            lblSortType.Text = uld.sortType;
            // Builds a DateTime from the service's separate year, month and day fields; the format
            // d-MMM gives, for example, 5-Mar for 5 March, with the month abbreviation taken from
            // the current culture.
            DateTime date = new DateTime(uld.sortDate.year, uld.sortDate.month, uld.sortDate.day);
            lblSortDate.Text = date.ToString("d-MMM");

            // In batch mode no counts are fetched: the batch label is shown and the count labels
            // keep their resource text.
            if (Global.BatchMode)
            {
                lblBatch.Visible = true;
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            ScanLink.WebReference.GetCountsForUldResponse response = null;
            // Each attempt rebuilds the request, and any exception leaves response null so the
            // loop tries again; after MAX_RETRIES failed attempts, response is still null.
            for (int t = 0; t < Global.Const.MAX_RETRIES; t++)
            {
                try
                {

                    ScanLink.WebReference.GetCountsForUldRequest req = new ScanLink.WebReference.GetCountsForUldRequest();
                    req.appVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    req.deviceName = Global.GetRegDeviceID();
                    req.location = MyAppSettings.Default.Location;
                    req.userName = MyAppSettings.Default.UserName;
                    req.key = Global.OBRAZOAppKey;
                    req.sealNumber = uld.sealNumber;

                    Global.webService.RaiseGPRSConnection();
                    response = Global.webService.GetCountsForUld(req);
                }
                catch
                {
                }
                if (response != null)
                    break;
            }
            Cursor.Current = Cursors.Default;
            if (response != null)
            {
                // A reply with success false appends its msgName to the error text and closes the
                // form, as it also does when no reply came at all.
                if (response.success)
                {
                    lblBags.Text = response.childUldCount + " Containers/Bags";
                    lblLoose.Text = response.packageCount + " Loose";
                }
                else
                {
                    MessageBox.Show(Properties.Resources.msgErrorReply + response.msgName);
                    Close();
                }
            }
            else
            {
                MessageBox.Show(Properties.Resources.msgConnectionFailure);
                Close();
            }
        }

        private void btnConfirm_Click(object sender, System.EventArgs e)
        {
            // Global.atoi turns the typed text into an int; the range check accepts only 1 to 100,
            // so 0 and 101 are both rejected and focus returns to the box.
            int pctFull = Global.atoi(txtPerFull.Text);

            if (pctFull <= 0 || pctFull > 100)
            {
                MessageBox.Show(Properties.Resources.msgPerFullError, Properties.Resources.msgInvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                txtPerFull.Focus();
                return;
            }

            // Button2 makes No the default answer, so pressing Enter alone does not close the ULD.
            if (MessageBox.Show(Properties.Resources.msgCloseULD, Properties.Resources.msgConfirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
            {
                // Batch mode saves the close locally with the percent, raises the PendingUlds
                // flag, then returns OK without any network call.
                if (Global.BatchMode)
                {
                    Global.SaveUld(uld, true, pctFull);
                    Global.PendingUlds = true;
                    this.DialogResult = DialogResult.OK;
                    return;
                }

                ScanLink.WebReference.CloseUldResponse response = null;
                Cursor.Current = Cursors.WaitCursor;
                for (int t = 0; t < Global.Const.MAX_RETRIES; t++)
                {
                    try
                    {
                        ScanLink.WebReference.CloseUldRequest req = new ScanLink.WebReference.CloseUldRequest();
                        req.appVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        req.deviceName = Global.GetRegDeviceID();
                        req.location = MyAppSettings.Default.Location;
                        req.userName = MyAppSettings.Default.UserName;
                        req.key = Global.OBRAZOAppKey;
                        req.sealNumber = uld.sealNumber;
                        req.pctFull = pctFull;
                        // The event time is the device's local clock split into fields down to
                        // whole seconds; milliseconds are dropped.
                        System.DateTime now = System.DateTime.Now;
                        req.eventTime = new WebReference.XmlDateTime();
                        req.eventTime.year = now.Year;
                        req.eventTime.month = now.Month;
                        req.eventTime.day = now.Day;
                        req.eventTime.hour = now.Hour;
                        req.eventTime.minute = now.Minute;
                        req.eventTime.second = now.Second;

                        Global.webService.RaiseGPRSConnection();
                        response = Global.webService.CloseUld(req);
                    }
                    catch
                    {
                    }
                    if (response != null)
                        break;
                }
                Cursor.Current = Cursors.Default;
                if (response != null)
                {
                    // Only a successful reply sets DialogResult OK, which closes the form when it
                    // is shown with ShowDialog. A refused close shows the server's msgName but
                    // keeps the form open so the user can confirm again, while no reply at all
                    // closes it.
                    if (response.success)
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        MessageBox.Show(Properties.Resources.msgErrorReply + response.msgName);
                    }
                }
                else
                {
                    MessageBox.Show(Properties.Resources.msgFailedWebServiceCall, Properties.Resources.msgConnectionFailure);
                    Close();
                }
            }
        }

        /// <summary>
        /// Global.NumOnly filters each keystroke typed into the percent box.
        /// </summary>
        private void txtPerFull_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Global.NumOnly(e);
        }
	}
}
