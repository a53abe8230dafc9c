/*
 * Shows the caller-supplied container's number, seal, movement and load, then asks the web service
 * how much that container holds. The request is keyed by the seal number and carries the app
 * version, device ID, location, user name and app key, and a connection is raised before each
 * call. If no reply arrives, the form warns of a connection failure and closes. If the reply
 * reports failure, it shows the service's message and closes. Otherwise it shows the child
 * container/bag count and the loose package count, and Exit closes the form with Cancel.
 */
using System;
using System.Windows.Forms;

namespace ScanLink
{
    /// <summary>
    /// Shows what the service counts in one container: the containers or bags inside it and the
    /// loose packages. The caller sets uld. Without counts (no reply, or a refusal) the screen
    /// says why and closes.
    /// </summary>
    public class frmULDCount : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblULDCap;
        private System.Windows.Forms.Label lblULD;
        private System.Windows.Forms.Label lblSealCap;
        private System.Windows.Forms.Label lblSeal;
        private System.Windows.Forms.Label lblMvmtCap;
        private System.Windows.Forms.Label lblMvmt;
        private System.Windows.Forms.Label lblLoadCap;
        private System.Windows.Forms.Label lblLoad;
        private System.Windows.Forms.Label lblBags;
        private System.Windows.Forms.Label lblLoose;
        private System.Windows.Forms.Button btnExit;

        /// <summary>
        /// Must be set to a non-null value before the form is shown, because Load reads its fields
        /// immediately.
        /// </summary>
        public ScanLink.WebReference.XmlUld uld;

        public frmULDCount()
        {
            InitializeComponent();
        }

        private void frmULDCount_Load(object sender, System.EventArgs e)
        {
            lblULD.Text = uld.uldNumber;
            lblSeal.Text = uld.sealNumber;
            lblMvmt.Text = uld.mvmtNum;
            lblLoad.Text = uld.loadChartId;

            // The wait cursor covers every attempt and is reset before any message box appears.
            Cursor.Current = Cursors.WaitCursor;
            ScanLink.WebReference.GetCountsForUldResponse response = null;
            // Up to three attempts; only a missing reply is retried.
            for (int t = 0; t < Global.Const.MAX_RETRIES; t++)
            {
                try
                {
                    // The request is rebuilt on each attempt.
                    ScanLink.WebReference.GetCountsForUldRequest req = new ScanLink.WebReference.GetCountsForUldRequest();
                    req.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    req.deviceName = Global.GetRegDeviceID();
                    req.location = MyAppSettings.Default.Location;
                    req.userName = MyAppSettings.Default.UserName;
                    req.key = Global.OBRAZOAppKey;
                    // The count is looked up by seal number, not by ULD number.
                    req.sealNumber = uld.sealNumber;
                    // A connection is raised again before each attempt, so a retry also retries
                    // bringing up the connection.
                    Global.webService.RaiseGPRSConnection();
                    response = Global.webService.GetCountsForUld(req);
                }
                catch { }
                if (response != null)
                    break;
            }
            Cursor.Current = Cursors.Default;
            if (response == null)
            {
                MessageBox.Show(Properties.Resources.msgFailedWebServiceCall, Properties.Resources.msgConnectionFailure, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                // Closing from inside the Load handler ends the form without showing any counts.
                Close();
            }
            else if (!response.success)
            {
                // The service's msgName is appended directly after the resource text, with no
                // separator added here.
                MessageBox.Show(Properties.Resources.msgErrorReply + response.msgName);
                Close();
            }
            else
            {
                // The numbers are concatenated into the label text; for example, a childUldCount
                // of 4 shows "4 Containers/Bags".
                lblBags.Text = response.childUldCount + " Containers/Bags";
                lblLoose.Text = response.packageCount + " Loose";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblULDCap = new System.Windows.Forms.Label();
            this.lblULD = new System.Windows.Forms.Label();
            this.lblSealCap = new System.Windows.Forms.Label();
            this.lblSeal = new System.Windows.Forms.Label();
            this.lblMvmtCap = new System.Windows.Forms.Label();
            this.lblMvmt = new System.Windows.Forms.Label();
            this.lblLoadCap = new System.Windows.Forms.Label();
            this.lblLoad = new System.Windows.Forms.Label();
            this.lblBags = new System.Windows.Forms.Label();
            this.lblLoose = new System.Windows.Forms.Label();
            this.btnExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(224, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "ULD Count";
            // 
            // lblULDCap
            // 
            this.lblULDCap.Location = new System.Drawing.Point(8, 40);
            this.lblULDCap.Name = "lblULDCap";
            this.lblULDCap.Size = new System.Drawing.Size(76, 20);
            this.lblULDCap.TabIndex = 1;
            this.lblULDCap.Text = "ULD:";
            // 
            // lblULD
            // 
            this.lblULD.Location = new System.Drawing.Point(88, 40);
            this.lblULD.Name = "lblULD";
            this.lblULD.Size = new System.Drawing.Size(144, 20);
            this.lblULD.TabIndex = 2;
            // 
            // lblSealCap
            // 
            this.lblSealCap.Location = new System.Drawing.Point(8, 64);
            this.lblSealCap.Name = "lblSealCap";
            this.lblSealCap.Size = new System.Drawing.Size(76, 20);
            this.lblSealCap.TabIndex = 3;
            this.lblSealCap.Text = "Seal:";
            // 
            // lblSeal
            // 
            this.lblSeal.Location = new System.Drawing.Point(88, 64);
            this.lblSeal.Name = "lblSeal";
            this.lblSeal.Size = new System.Drawing.Size(144, 20);
            this.lblSeal.TabIndex = 4;
            // 
            // lblMvmtCap
            // 
            this.lblMvmtCap.Location = new System.Drawing.Point(8, 88);
            this.lblMvmtCap.Name = "lblMvmtCap";
            this.lblMvmtCap.Size = new System.Drawing.Size(76, 20);
            this.lblMvmtCap.TabIndex = 5;
            this.lblMvmtCap.Text = "Movement:";
            // 
            // lblMvmt
            // 
            this.lblMvmt.Location = new System.Drawing.Point(88, 88);
            this.lblMvmt.Name = "lblMvmt";
            this.lblMvmt.Size = new System.Drawing.Size(144, 20);
            this.lblMvmt.TabIndex = 6;
            // 
            // lblLoadCap
            // 
            this.lblLoadCap.Location = new System.Drawing.Point(8, 112);
            this.lblLoadCap.Name = "lblLoadCap";
            this.lblLoadCap.Size = new System.Drawing.Size(76, 20);
            this.lblLoadCap.TabIndex = 7;
            this.lblLoadCap.Text = "Load:";
            // 
            // lblLoad
            // 
            this.lblLoad.Location = new System.Drawing.Point(88, 112);
            this.lblLoad.Name = "lblLoad";
            this.lblLoad.Size = new System.Drawing.Size(144, 20);
            this.lblLoad.TabIndex = 8;
            // 
            // lblBags
            // 
            this.lblBags.Location = new System.Drawing.Point(8, 152);
            this.lblBags.Name = "lblBags";
            this.lblBags.Size = new System.Drawing.Size(224, 20);
            this.lblBags.TabIndex = 9;
            // 
            // lblLoose
            // 
            this.lblLoose.Location = new System.Drawing.Point(8, 176);
            this.lblLoose.Name = "lblLoose";
            this.lblLoose.Size = new System.Drawing.Size(224, 20);
            this.lblLoose.TabIndex = 10;
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Location = new System.Drawing.Point(124, 258);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(108, 28);
            this.btnExit.TabIndex = 11;
            this.btnExit.Text = "Exit";
            // 
            // frmULDCount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.ControlBox = false;
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblLoose);
            this.Controls.Add(this.lblBags);
            this.Controls.Add(this.lblLoad);
            this.Controls.Add(this.lblLoadCap);
            this.Controls.Add(this.lblMvmt);
            this.Controls.Add(this.lblMvmtCap);
            this.Controls.Add(this.lblSeal);
            this.Controls.Add(this.lblSealCap);
            this.Controls.Add(this.lblULD);
            this.Controls.Add(this.lblULDCap);
            this.Controls.Add(this.lblTitle);
            this.MinimizeBox = false;
            this.Name = "frmULDCount";
            this.Text = "ULD Count";
            this.Load += new System.EventHandler(this.frmULDCount_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
