/*
 * Lists the movements the scanning service reports open on a date and closes the selected one,
 * talking to IntlScanningService directly rather than through the local database. RefreshLoads and
 * btnCloseMvmt_Click build a fresh service and authentication token on each attempt and retry
 * while no reply arrives. Both report a missing reply or a refusal in a message box. RefreshLoads
 * keeps the loads array and the list rows in the same order, so the selected index picks the Load
 * that is sent back to be closed. A successful close runs RefreshLoads again.
 */
using System;
using System.Windows.Forms;

namespace ScanLink
{
    /// <summary>
    /// End of movement, for the super user: lists the movements the service still has open on a
    /// chosen date and closes the one selected.
    /// </summary>
    public class frmEOODate : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.Button btnGet;
        private System.Windows.Forms.Label lblLoads;
        private System.Windows.Forms.ListView lvwLoads;
        private System.Windows.Forms.ColumnHeader colMvmt;
        private System.Windows.Forms.ColumnHeader colLoad;
        private System.Windows.Forms.ColumnHeader colClose;
        private System.Windows.Forms.Button btnCloseMvmt;
        private System.Windows.Forms.Button btnExit;

        // The movements behind the list rows, in row order.
        private ScanLink.WebReference.Load[] loads = new ScanLink.WebReference.Load[0];

        public frmEOODate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The program's version as the scanning service counts versions: a whole release number,
        /// the Major part of the assembly version (1 for 1.0.0.0). A larger number is a later
        /// release.
        /// </summary>
        internal static long AppVersion()
        {
            // Major is an int and widens to long without loss.
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major;
        }

        /// <summary>
        /// The scanning service, addressed by its relative path on the configured server.
        /// </summary>
        internal static ScanLink.WebReference.IntlScanningService NewIntlService()
        {
            ScanLink.WebReference.IntlScanningService service = new ScanLink.WebReference.IntlScanningService();
            // Mono hands the relative address back as a file URI (file:///ws/intlScanning/), so
            // only its path is taken.
            string path = service.Url;
            Uri absolute;
            // An absolute value is reduced to its path, and a relative one is used as it is.
            if (Uri.TryCreate(path, UriKind.Absolute, out absolute))
                path = absolute.AbsolutePath;
            // A path starting with '/' replaces any path in the configured server address, keeping
            // only its scheme, host and port. A relative path is resolved against that address's
            // last '/'. A malformed URL setting makes the Uri constructor throw, and callers
            // inside their retry loops swallow that exception.
            service.Url = new Uri(new Uri(MyAppSettings.Default.URL), path).ToString();
            return service;
        }

        /// <summary>
        /// The token every scanning service request carries, filled from what the device has: its
        /// id and the program version. No password, location id or language is configured here,
        /// so those stay unset.
        /// </summary>
        internal static ScanLink.WebReference.AuthenticationToken NewAuthToken()
        {
            ScanLink.WebReference.AuthenticationToken token = new ScanLink.WebReference.AuthenticationToken();
            token.deviceId = Global.GetRegDeviceID();
            token.appVersion = AppVersion();
            return token;
        }

        private void frmEOODate_Load(object sender, System.EventArgs e)
        {
            // Today's open movements are listed at once; Show lists those of another date.
            dtpDate.Value = DateTime.Today;
            RefreshLoads();
        }

        private void btnGet_Click(object sender, System.EventArgs e)
        {
            RefreshLoads();
        }

        /// <summary>
        /// Asks the service for the open movements of the chosen date and lists them. No reply, or
        /// a refusal, is reported and leaves the list empty.
        /// </summary>
        private void RefreshLoads()
        {
            // The list and array are emptied first, so any failure below returns with nothing
            // selectable and Close Mvmt disabled.
            lvwLoads.Items.Clear();
            loads = new ScanLink.WebReference.Load[0];
            btnCloseMvmt.Enabled = false;

            Cursor.Current = Cursors.WaitCursor;
            ScanLink.WebReference.GetOpenLoadsResponse response = null;
            // Up to three attempts; only a missing reply is retried.
            for (int retry = 0; retry < Global.Const.MAX_RETRIES; retry++)
            {
                try
                {
                    // A new service and token are built on every attempt, so an exception from
                    // NewIntlService is retried like a failed call.
                    ScanLink.WebReference.IntlScanningService service = NewIntlService();
                    ScanLink.WebReference.GetOpenLoadsRequest request = new ScanLink.WebReference.GetOpenLoadsRequest();
                    request.authToken = NewAuthToken();
                    // .Date drops any time of day the picker value carries.
                    request.date = dtpDate.Value.Date;
                    Global.webService.RaiseGPRSConnection();
                    response = service.GetOpenLoads(request);
                }
                catch { }
                if (response != null)
                    break;
            }
            Cursor.Current = Cursors.Default;
            if (response == null)
            {
                MessageBox.Show(Properties.Resources.msgFailedWebServiceCall, Properties.Resources.msgConnectionFailure, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                return;
            }
            // A reply without a Reply object counts as a refusal and is shown with an empty
            // message name.
            if (response.reply == null || !response.reply.success)
            {
                MessageBox.Show(Properties.Resources.msgErrorReply + (response.reply == null ? "" : response.reply.msgName));
                return;
            }
            // A successful reply with a null loads array leaves the list empty without any
            // message.
            if (response.loads != null)
                loads = response.loads;
            foreach (ScanLink.WebReference.Load load in loads)
            {
                ListViewItem item = new ListViewItem(load.mvmtNum);
                item.SubItems.Add(load.loadName);
                // The close time is shown as two-digit hour and minute: closeHour 7 and closeMin 5
                // give 07:05.
                item.SubItems.Add(load.closeHour.ToString("00") + ":" + load.closeMin.ToString("00"));
                lvwLoads.Items.Add(item);
            }
        }

        private void lvwLoads_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            btnCloseMvmt.Enabled = (lvwLoads.SelectedIndices.Count > 0);
        }

        private void btnCloseMvmt_Click(object sender, System.EventArgs e)
        {
            if (lvwLoads.SelectedIndices.Count == 0)
                return;
            // Taken before the question box, so the row that was selected when Close Mvmt was
            // pressed is the one closed.
            ScanLink.WebReference.Load load = loads[lvwLoads.SelectedIndices[0]];
            // No is the default button, so a movement is closed only on an explicit Yes.
            if (MessageBox.Show("Close movement " + load.mvmtNum + " (" + load.loadName + ")?", Properties.Resources.msgConfirm,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;

            Cursor.Current = Cursors.WaitCursor;
            ScanLink.WebReference.CloseMovementResponse response = null;
            for (int retry = 0; retry < Global.Const.MAX_RETRIES; retry++)
            {
                try
                {
                    ScanLink.WebReference.IntlScanningService service = NewIntlService();
                    ScanLink.WebReference.CloseMovementRequest request = new ScanLink.WebReference.CloseMovementRequest();
                    request.authToken = NewAuthToken();
                    request.load = load;
                    Global.webService.RaiseGPRSConnection();
                    response = service.CloseMovement(request);
                }
                catch { }
                if (response != null)
                    break;
            }
            Cursor.Current = Cursors.Default;
            // On a missing reply or a refusal the list and its selection are kept, so the same row
            // can be tried again.
            if (response == null)
            {
                MessageBox.Show(Properties.Resources.msgFailedWebServiceCall, Properties.Resources.msgConnectionFailure, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
            else if (response.reply == null || !response.reply.success)
            {
                MessageBox.Show(Properties.Resources.msgErrorReply + (response.reply == null ? "" : response.reply.msgName));
            }
            else
            {
                MessageBox.Show("Movement " + load.mvmtNum + " closed.");
                // The list is queried again rather than the row removed locally, so it shows what
                // the service now reports open for the date.
                RefreshLoads();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null because InitializeComponent never assigns it, so only the base
            // class disposal runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// With ControlBox false, Exit closes the form when it is shown with ShowDialog because its
        /// DialogResult is Cancel. The Close column shows each movement's close time.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.btnGet = new System.Windows.Forms.Button();
            this.lblLoads = new System.Windows.Forms.Label();
            this.lvwLoads = new System.Windows.Forms.ListView();
            this.colMvmt = new System.Windows.Forms.ColumnHeader();
            this.colLoad = new System.Windows.Forms.ColumnHeader();
            this.colClose = new System.Windows.Forms.ColumnHeader();
            this.btnCloseMvmt = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(224, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "End of Movement";
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(8, 36);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(224, 20);
            this.lblDate.TabIndex = 1;
            this.lblDate.Text = "Movement Date:";
            // 
            // dtpDate
            // 
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Location = new System.Drawing.Point(8, 58);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(140, 22);
            this.dtpDate.TabIndex = 2;
            // 
            // btnGet
            // 
            this.btnGet.Location = new System.Drawing.Point(156, 56);
            this.btnGet.Name = "btnGet";
            this.btnGet.Size = new System.Drawing.Size(76, 26);
            this.btnGet.TabIndex = 3;
            this.btnGet.Text = "Show";
            this.btnGet.Click += new System.EventHandler(this.btnGet_Click);
            // 
            // lblLoads
            // 
            this.lblLoads.Location = new System.Drawing.Point(8, 90);
            this.lblLoads.Name = "lblLoads";
            this.lblLoads.Size = new System.Drawing.Size(224, 20);
            this.lblLoads.TabIndex = 4;
            this.lblLoads.Text = "Open Movements:";
            // 
            // lvwLoads
            // 
            this.lvwLoads.Columns.Add(this.colMvmt);
            this.lvwLoads.Columns.Add(this.colLoad);
            this.lvwLoads.Columns.Add(this.colClose);
            this.lvwLoads.FullRowSelect = true;
            this.lvwLoads.HideSelection = false;
            this.lvwLoads.Location = new System.Drawing.Point(8, 112);
            this.lvwLoads.MultiSelect = false;
            this.lvwLoads.Name = "lvwLoads";
            this.lvwLoads.Size = new System.Drawing.Size(224, 138);
            this.lvwLoads.TabIndex = 5;
            this.lvwLoads.View = System.Windows.Forms.View.Details;
            this.lvwLoads.SelectedIndexChanged += new System.EventHandler(this.lvwLoads_SelectedIndexChanged);
            // 
            // colMvmt
            // 
            this.colMvmt.Text = "Mvmt";
            this.colMvmt.Width = 82;
            // 
            // colLoad
            // 
            this.colLoad.Text = "Load";
            this.colLoad.Width = 80;
            // 
            // colClose
            // 
            this.colClose.Text = "Close";
            this.colClose.Width = 56;
            // 
            // btnCloseMvmt
            // 
            this.btnCloseMvmt.Location = new System.Drawing.Point(8, 258);
            this.btnCloseMvmt.Name = "btnCloseMvmt";
            this.btnCloseMvmt.Size = new System.Drawing.Size(108, 28);
            this.btnCloseMvmt.TabIndex = 6;
            this.btnCloseMvmt.Text = "Close Mvmt";
            this.btnCloseMvmt.Click += new System.EventHandler(this.btnCloseMvmt_Click);
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Location = new System.Drawing.Point(124, 258);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(108, 28);
            this.btnExit.TabIndex = 7;
            this.btnExit.Text = "Exit";
            // 
            // frmEOODate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.ControlBox = false;
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnCloseMvmt);
            this.Controls.Add(this.lvwLoads);
            this.Controls.Add(this.lblLoads);
            this.Controls.Add(this.btnGet);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.lblTitle);
            this.MinimizeBox = false;
            this.Name = "frmEOODate";
            this.Text = "End of Movement";
            this.Load += new System.EventHandler(this.frmEOODate_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
