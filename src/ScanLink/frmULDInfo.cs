/*
 * Collects a load name, seal and ULD number by keypad or barcode scan, checks them, resolves a
 * single movement from the local mvmt table, then either saves the ULD locally in batch mode or
 * opens it through the web service before handing it to frmScanULD. The scanner is started when
 * the form is activated, stopped when it is deactivated and shut down when it closes. Each
 * successful scan restarts reading. Load creates curULD and loadSum, and btnDone_Click fills them
 * in, so Load must run before Done is pressed. Validate runs first in btnDone_Click and normalises
 * the text boxes, which the later steps then read.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Symbol;
using Symbol.Barcode;
using System.Globalization;

namespace ScanLink
{
    public partial class frmULDInfo : Form
    {
        /// <summary>
        /// Filled from the first matching mvmt row in btnDone_Click; its loadChartId and movement
        /// fields feed the web service request.
        /// </summary>
        public ScanLink.WebReference.XmlLoadPlan loadSum;
        /// <summary>
        /// Passed to frmScanULD once the ULD has been saved or opened; sort type and date come from
        /// Global.SortKey.
        /// </summary>
        public ScanLink.WebReference.XmlUld curULD;
        private Keypop keybd;

        NorleRio.BarCode bc = new NorleRio.BarCode();

		public frmULDInfo()
		{
			InitializeComponent();
            keybd = new Keypop();
            keybd.Add(txtULD, "Equip");
            keybd.Add(txtSeal, "Seal");
            keybd.Add(txtLoad, "Load");
            // BarcodeRead is handed to the reader here and again on each StartRead call.
            bc.InitReader(new EventHandler(BarcodeRead));
            // The batch label is only shown when ULDs are saved locally instead of sent to the web
            // service.
            lblBatch.Visible = Global.BatchMode;
        }

        /// <summary>
        /// Puts the upper-cased scan into whichever text box has focus and moves focus on, so the
        /// scan order is load, then seal, then ULD.
        /// </summary>
        void BarcodeRead(object sender, EventArgs e)
        {
            ReaderData readerData = bc.MyReader.GetNextReaderData();
            if (readerData.Result == Results.SUCCESS)
			{
                if (txtULD.Focused)
                {
                    txtULD.Text = readerData.Text.ToUpper();
                }
                else if (txtSeal.Focused)
                {
                    txtSeal.Text = readerData.Text.ToUpper();
                    // Setting txtSeal.Text fires txtSeal_TextChanged first, which clears and
                    // disables txtULD for a 'B' seal; this line then fills txtULD with the seal
                    // number.
                    if (txtSeal.Text.Length > 0 && txtSeal.Text[0] == 'B')
                    {
                        txtULD.Text = txtSeal.Text;
                    }
                    else
                    {
                        txtULD.Focus();
                    }
                }
                else if (txtLoad.Focused)
                {
                    txtLoad.Text = readerData.Text.ToUpper();
                    txtSeal.Focus();
                }

                // Reading is restarted only inside the success branch.
                bc.StartRead(new EventHandler(BarcodeRead));
			}
		}

		private void frmULDInfo_Activated(object sender, EventArgs e)
		{
            bc.StartRead(new EventHandler(BarcodeRead));
		}

        private void frmULDInfo_Deactivate(object sender, EventArgs e)
        {
            bc.StopRead();
        }

        private void frmULDInfo_Closing(object sender, CancelEventArgs e)
        {
            bc.ShutDown();
        }

        private void frmULDInfo_Load(object sender, EventArgs e)
		{
			this.loadSum = new ScanLink.WebReference.XmlLoadPlan();
            this.curULD = new ScanLink.WebReference.XmlUld();
            this.curULD.uldNumber = "";
            this.curULD.sealNumber = "";
            this.curULD.loadChartId = "";
            this.curULD.mvmtNum = "";
            // The string fields start empty rather than null, so Length checks such as the one on
            // mvmtNum in btnDone_Click do not throw.
            this.curULD.sortType = Global.SortKey.SortType;
            this.curULD.sortDate = new ScanLink.WebReference.XmlDate();
            this.curULD.sortDate.year = Global.SortKey.SortDate.Year;
            this.curULD.sortDate.month = Global.SortKey.SortDate.Month;
            this.curULD.sortDate.day = Global.SortKey.SortDate.Day;
        }

		private void txtLoad_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Re-assigning Text moves the caret to the start, so the Select call puts it back at
			// the end for the next keystroke.
			txtLoad.Text = txtLoad.Text.ToUpper();
			txtLoad.Select(txtLoad.Text.Length, 0);
		}

		private void txtULD_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			txtULD.Text = txtULD.Text.ToUpper();
			txtULD.Select(txtULD.Text.Length, 0);
		}

		private void txtSeal_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			txtSeal.Text = txtSeal.Text.ToUpper();
			txtSeal.Select(txtSeal.Text.Length, 0);
		}

		private void txtSeal_TextChanged(object sender, System.EventArgs e)
		{
			if (txtSeal.Text.Length > 0)
			{
                // A seal starting with 'B' stands in for the ULD number, so the ULD box is cleared
                // and locked; any other or empty seal unlocks it.
                if (txtSeal.Text[0] == 'B' || txtSeal.Text[0] == 'b')
				{
					lblULD.Enabled = false;
					txtULD.Text = "";
					txtULD.Enabled = false;
				}
				else
				{
					lblULD.Enabled = true;
					txtULD.Enabled = true;
				}
			}
			else
			{
				lblULD.Enabled = true;
				txtULD.Enabled = true;
			}
		}

        private static string SqlEscape(string value)
        {
            // Doubles each single quote so a value stays inside its quoted SQL literal; null
            // becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

		private void btnDone_Click(object sender, System.EventArgs e)
		{
            // Validate trims and upper-cases all three boxes and may overwrite txtULD, so
            // everything below reads the normalised values.
            if (!Validate()) return;
            
            bool fError = false;
			int cnt = 0;
            curULD.loadChartId = txtLoad.Text;
            // The lower-case English short day name of the sort date is used as a column name; a
            // Monday sort date gives "mon", so only movements whose mon column equals 1 match.
            string dayCol = Global.SortKey.SortDate.ToString("ddd", CultureInfo.CreateSpecificCulture("en-US")).ToLower();

			SqlStmt stmt = new SqlStmt();
            stmt.Execute(
                "SELECT mvmtnum FROM mvmt WHERE location = '" + SqlEscape(MyAppSettings.Default.Location) + "' AND sorttype = '" + SqlEscape(Global.SortKey.SortType) +
                "' AND loadname = '" + SqlEscape(curULD.loadChartId) + "' AND ({d '" + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'} BETWEEN mvmtstartdate AND mvmtenddate) AND " + dayCol + "=1 ORDER BY mvmtnum");
			string lastMvmt = "";
            // Rows come back ordered by mvmtnum, so equal numbers are adjacent and counting
            // changes counts distinct movements; rows A, A, B give cnt 2.
            while (stmt.Read())
			{
                if (lastMvmt != stmt.fetch("mvmtnum"))
				{
					cnt++;
                    lastMvmt = stmt.fetch("mvmtnum");
				}
			}
			// Zero movements means the load name is unknown for this location, sort type and day;
			// two or more means the user must pick one.
			if (cnt <= 0)
			{
                Global.PlayAlarm();
                MessageBox.Show(Properties.Resources.msgLoadError, Properties.Resources.msgInvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				curULD.loadChartId = "";
				txtLoad.Focus();
				fError = true;
			}
			else if (cnt > 1)
			{
				frmMovements frmMvmt = new frmMovements();
                frmMvmt.load = curULD.loadChartId;
				DialogResult ret = frmMvmt.ShowDialog();
				if (ret == DialogResult.OK)
				{
					curULD.mvmtNum = frmMvmt.mvmt;
				}
				else
				{
					fError = true;
				}
				// frmMovements is shown modally, so it is disposed here once its result has been
				// read.
				frmMvmt.Dispose();
				frmMvmt = null;
			}
			if (fError)
			{
				stmt.Close();
				return;
			}

			//we now have a unique loadname/mvmtnum combination
			if (cnt > 1 && curULD.mvmtNum.Length > 0)
			{
                stmt.Execute("SELECT * FROM mvmt WHERE location = '" + SqlEscape(MyAppSettings.Default.Location) + "' AND sorttype = '" + SqlEscape(Global.SortKey.SortType) +
                    "' AND mvmtnum = '" + SqlEscape(curULD.mvmtNum) + "' AND loadname = '" + SqlEscape(curULD.loadChartId) + "' AND ({d '" + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'} BETWEEN mvmtstartdate AND mvmtenddate) AND " + dayCol + "=1");
			}
			else
			{
                stmt.Execute("SELECT * FROM mvmt WHERE location = '" + SqlEscape(MyAppSettings.Default.Location) + "' AND sorttype = '" + SqlEscape(Global.SortKey.SortType) +
                    "' AND loadname = '" + SqlEscape(curULD.loadChartId) + "' AND ({d '" + Global.SortKey.SortDate.ToString("yyyy-MM-dd") + "'} BETWEEN mvmtstartdate AND mvmtenddate) AND " + dayCol + "=1");
			}

            // Only the first row is used; if none is found, loadSum keeps its defaults.
            if (stmt.Read())
			{
                curULD.mvmtNum = stmt.fetch("mvmtnum");
                loadSum.loadChartId = stmt.fetch("loadname");
                loadSum.mvmtNum = stmt.fetch("mvmtnum");
                loadSum.mvmtType = stmt.fetch("mvmttype");
                loadSum.dataCaptReq = stmt.fetchBool("datacapt");
			}
			stmt.Close();

            curULD.uldNumber = txtULD.Text;
            curULD.sealNumber = txtSeal.Text;

            if (Global.BatchMode)
            {
                // An empty message from SaveUld means success.
                string msg = Global.SaveUld(curULD);
                if (msg == "")
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                Cursor.Current = Cursors.WaitCursor;
                ScanLink.WebReference.OpenUldResponse ret = null;
                // Each attempt rebuilds the request, so eventTime holds the time of that attempt.
                // Exceptions are swallowed and leave ret null, which makes the loop try again, up
                // to MAX_RETRIES attempts.
                for (int retry = 0; retry < Global.Const.MAX_RETRIES; retry++)
                {
                    try
                    {
                        ScanLink.WebReference.OpenUldRequest parm = new ScanLink.WebReference.OpenUldRequest();
                        parm.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                        parm.deviceName = Global.GetRegDeviceID();
                        parm.location = MyAppSettings.Default.Location;
                        parm.userName = MyAppSettings.Default.UserName;
                        parm.key = Global.OBRAZOAppKey;
                        parm.sealNumber = txtSeal.Text;
                        parm.uldNumber = txtULD.Text;
                        parm.loadChartId = loadSum.loadChartId;
                        parm.mvmtNum = loadSum.mvmtNum;
                        parm.mvmtType = loadSum.mvmtType;
                        parm.dataCaptReq = loadSum.dataCaptReq;
                        parm.sortType = Global.SortKey.SortType;
                        parm.sortDate = new ScanLink.WebReference.XmlDate();
                        parm.sortDate.year = Global.SortKey.SortDate.Year;
                        parm.sortDate.month = Global.SortKey.SortDate.Month;
                        parm.sortDate.day = Global.SortKey.SortDate.Day;
                        DateTime now = DateTime.Now;
                        parm.eventTime = new ScanLink.WebReference.XmlDateTime();
                        parm.eventTime.year = now.Year;
                        parm.eventTime.month = now.Month;
                        parm.eventTime.day = now.Day;
                        parm.eventTime.hour = now.Hour;
                        parm.eventTime.minute = now.Minute;
                        parm.eventTime.second = now.Second;
                        Global.webService.RaiseGPRSConnection();
                        ret = Global.webService.OpenUld(parm);
                    }
                    catch { }
                    if (ret != null) break;
                }
                Cursor.Current = Cursors.Default;
                // A null ret means every attempt failed or threw.
                if (ret == null)
                {
                    MessageBox.Show(Properties.Resources.msgFailedWebServiceCall, Properties.Resources.msgConnectionFailure, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
                else if (ret.success)
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    MessageBox.Show(Properties.Resources.msgErrorReply + ret.msgName);
                }
            }
			// DialogResult doubles as the success flag for both the batch and the web service
			// paths; scanning into the ULD starts only after one of them succeeded.
			if (this.DialogResult == DialogResult.OK)
			{
				frmScanULD frmScan = new frmScanULD();
				frmScan.uld = curULD;
				frmScan.ShowDialog();
				frmScan.Dispose();
				frmScan = null;
			}
		}

		/// <summary>
		/// Checks are done in order and only the first failure is reported; the failing box gets
		/// focus.
		/// </summary>
		private bool Validate()
		{
			bool ret = true;
			
			txtULD.Text = txtULD.Text.Trim().ToUpper();
			txtSeal.Text = txtSeal.Text.Trim().ToUpper();
			txtLoad.Text = txtLoad.Text.Trim().ToUpper();
			if (txtULD.Text.Length > 11)
			{
				// ULD numbers longer than 11 characters are cut to their first 11.
				txtULD.Text = txtULD.Text.Substring(0, 11);
			}
			if (txtLoad.Text.Length == 0)
			{
                Global.PlayAlarm();
                MessageBox.Show(Properties.Resources.msgLoadError, Properties.Resources.msgInvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				txtLoad.Focus();
				ret = false;
			}
            else if (((txtSeal.Text.Length != 11 || txtSeal.Text[0] != 'B') &&
                (txtSeal.Text.Length != 12 || txtSeal.Text.Substring(0,2) != "SC")) ||
				!Global.UPSCheckSum(txtSeal.Text))
			{
                Global.PlayAlarm();
                MessageBox.Show(Properties.Resources.msgSealError, Properties.Resources.msgInvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				txtSeal.Focus();
				ret = false;
			}
            else if (txtSeal.Text[0] == 'B')
			{
				// A valid 'B' seal replaces whatever ULD was typed, so the ULD length check below
				// is skipped.
				txtULD.Text = txtSeal.Text;
			}
			else if (txtULD.Text.Length < 5)
			{
                Global.PlayAlarm();
                MessageBox.Show(Properties.Resources.msgInvalidFormat, Properties.Resources.msgInvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				txtULD.Focus();
				ret = false;
			}

            // The batch-mode check runs only after every field check above has passed.
            if (ret && Global.BatchMode)
            {
                string msg = Global.CheckUld(txtULD.Text, txtSeal.Text);
                if (msg != "")
                {
                    Global.PlayAlarm();
                    MessageBox.Show(msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				    txtULD.Focus();
				    ret = false;
                }
            }

			return ret;
		}
	}
}
