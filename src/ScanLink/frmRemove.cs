/*
 * Drives the screen that takes packages out of one open container. A number can arrive from the
 * barcode reader, from the Keypop entry or from the Remove button, and all three paths end in
 * btnRemove_Click. That method checks the number, then either stores a removal row in the local
 * pkgs table in batch mode or calls RemFromUld2 at once, repeating a call that produced no reply.
 * The caller must set uld, and uldCount in batch mode, before the form loads. The reader is
 * started on Activated, stopped on Deactivate and shut down on Closing.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.SqlServerCe;
using NorleRio;

namespace ScanLink
{
	public partial class frmRemove : System.Windows.Forms.Form
    {
        NorleRio.BarCode bc = new NorleRio.BarCode();

		public frmRemove()
		{
			InitializeComponent();
            keybd = new Keypop();
            keybd.Add(txtScan, "Scan", false, false, new Keypop.CallbackDelegate(CallBack));
            // BarcodeRead is passed to InitReader as the handler for read notifications.
            bc.InitReader(new EventHandler(BarcodeRead));
		}

        private void BarcodeRead(object sender, EventArgs evh)
        {
            // Takes the completed read; any result other than SUCCESS is ignored.
            Symbol.Barcode.ReaderData td = bc.MyReader.GetNextReaderData();
            if (td.Result == Symbol.Results.SUCCESS)
            {
                txtScan.Text = td.Text.ToUpper();
                // Rearms the reader for the next scan before the removal is processed.
                bc.StartRead(new EventHandler(BarcodeRead));
                btnRemove_Click(null, null);
            }
        }
        Keypop keybd;
        public void CallBack(string text)
        {
            txtScan.Text = text;
            // Keyed entry goes through the same path as a scan.
            this.btnRemove_Click(null, null);
        }
        /// <summary>
        /// Must be set before the form loads. Its sealNumber is sent as parentSeal for every
        /// removal.
        /// </summary>
        public ScanLink.WebReference.XmlUld uld;
        /// <summary>
        /// Count shown in batch mode; it drops by one for each stored removal.
        /// </summary>
        public int uldCount = 0;

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Upper-cased first so the checksum test and the value sent or stored use the same
            // text.
            txtScan.Text = txtScan.Text.ToUpper();
            if (Global.UPSCheckSum(txtScan.Text))
            {
                bool fail = false;
                if (Global.BatchMode)
                {
                    RemovePkg(txtScan.Text);
                    // In batch mode the removal is only stored locally, and the label goes down by
                    // one, for example from 7 to 6. PendingPkgs flags that stored rows are
                    // waiting.
                    lblCount.Text = ( Global.atoi(lblCount.Text) - 1).ToString();
                    uldCount--;
                    Global.PendingPkgs = true;
                }
                else
                {
                    Cursor.Current = Cursors.WaitCursor;

                    WebReference.XmlEvent[] ev = new ScanLink.WebReference.XmlEvent[1];
                    ev[0] = new ScanLink.WebReference.XmlEvent();
                    ev[0].item = txtScan.Text;
                    DateTime now = DateTime.Now;
                    ev[0].time = new ScanLink.WebReference.XmlDateTime();
                    ev[0].time.year = now.Year;
                    ev[0].time.month = now.Month;
                    ev[0].time.day = now.Day;
                    ev[0].time.hour = now.Hour;
                    ev[0].time.minute = now.Minute;
                    ev[0].time.second = now.Second;

                    ScanLink.WebReference.RemFromUld2Response res = null;
                    // Repeats only while no response object has come back, which here means the
                    // call threw. A reply with success false ends the loop at once.
                    for (int retryCount = 0; retryCount < Global.Const.MAX_RETRIES; retryCount++ )
                    {
                        try
                        {
                            ScanLink.WebReference.RemFromUld2Request par = new ScanLink.WebReference.RemFromUld2Request();
                            par.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                            par.deviceName = Global.GetRegDeviceID();
                            par.location = MyAppSettings.Default.Location;
                            par.userName = MyAppSettings.Default.UserName;
                            par.key = Global.OBRAZOAppKey;
                            par.parentSeal = uld.sealNumber;
                            par.events = ev;

                            Global.webService.RaiseGPRSConnection();
                            res = Global.webService.RemFromUld2(par);
                        }
                        catch
                        {
                        }
                        if (res != null)
                            break;
                    }

                    Cursor.Current = Cursors.Default;
                    // No reply after all attempts shows a connection message; a reply with success
                    // false shows its msgName.
                    if (res == null)
                    {
                        fail = true;
                        MessageBox.Show(Properties.Resources.msgFailedWebServiceCall, Properties.Resources.msgConnectionFailure, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                    else
                        if (!res.success)
                        {
                            fail = true;
                            MessageBox.Show(Properties.Resources.msgErrorReply + res.msgName);
                        }
                }

                // Only a successful removal is listed and the box cleared, so a rejected number
                // stays in txtScan for another try.
                if (!fail)
                {
                    lstScans.Items.Insert(0, txtScan.Text);
                    // Keeps the five newest entries: inserting a sixth at the top drops the one
                    // now at index 5.
                    if (lstScans.Items.Count > 5)
                        lstScans.Items.RemoveAt(5);
                    txtScan.Text = "";
                }
            }
            else
            {
                Global.PlayAlarm();
                MessageBox.Show(Properties.Resources.msgInvalidFormat, Properties.Resources.msgInvalidEntry);
            }
        }

        private void frmRemove_Activated(object sender, EventArgs e)
        {
            bc.StartRead(new EventHandler(BarcodeRead));
        }

        private void frmRemove_Deactivate(object sender, EventArgs e)
        {
            bc.StopRead();
        }

        private void frmRemove_Closing(object sender, CancelEventArgs e)
        {
            bc.ShutDown();
        }

        private void frmRemove_Load(object sender, EventArgs e)
        {
            lblMovement.Text = uld.mvmtNum;
            lblLoad.Text = uld.loadChartId;
            lblSortType.Text = uld.sortType;
            lblULD.Text = uld.uldNumber;
            lblSeal.Text = uld.sealNumber;
            // Needs a valid sortDate. The d-MMM format shows the day and short month name, for
            // example 7-Mar.
            DateTime d = new DateTime(uld.sortDate.year, uld.sortDate.month, uld.sortDate.day);
            lblCloseBy.Text = d.ToString("d-MMM");
            // Batch mode shows the running count and hides the count button.
            if (Global.BatchMode)
            {
                lblBatch.Visible = true;
                lblTotal.Visible = true;
                lblCount.Visible = true;
                lblCount.Text = uldCount.ToString();
                btnULDCount.Visible = false;
            }
        }

        private void btnULDCount_Click(object sender, EventArgs e)
        {
            frmULDCount frm = new frmULDCount();
            frm.uld = uld;
            // The dialog is modal and is disposed as soon as it closes.
            frm.ShowDialog();
            frm.Dispose();
            frm = null;
        }

        private void RemovePkg(string trackNo)
        {
            SqlStmt sqlstmt = new SqlStmt();
            SqlHelper sqlhelper = new SqlHelper();
            sqlhelper.Add("uldnum",uld.uldNumber);
            sqlhelper.Add("sealnum",uld.sealNumber);
            sqlhelper.Add("tracknum",trackNo);
            sqlhelper.Add("addp",false);
            sqlhelper.Add("remp",true);
            sqlhelper.Add("eventtime",DateTime.Now);
            // Writes one pkgs row per removal, with addp false, remp true and the current time.
            sqlstmt.ExecuteNonQuery(sqlhelper.BuildInsert("INSERT INTO pkgs"));
            sqlstmt.Close();
        }
    }
}
