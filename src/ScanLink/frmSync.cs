/*
 * Synchronizes a device's locally stored scan data with a web service through one form.
 * btnSync_Click runs every step on the UI thread in this order: it opens ULDs from joined mvmt and
 * uld rows, uploads seal batches from data.txt, uploads scans from the pkgs, wpkgs, ipkgs and
 * epkgs tables, and closes flagged ULDs. It then downloads movements, open ULDs for three sort
 * dates and, if requested, package statuses. Each web call is retried up to
 * Global.Const.MAX_RETRIES times, but only while it returns no response or throws; a reply with
 * success false ends the retries at once. Local rows and lines are deleted only after the server
 * accepts them, and Global.PendingUlds, Global.PendingPkgs and connError carry the outcome to
 * other code.
 */
namespace ScanLink
{
  using System;
  using System.Collections;
  using System.Drawing;
  using System.Windows.Forms;
  using NorleRio;
  using ScanLink.WebReference;

  public class frmSync : System.Windows.Forms.Form
  {
    /// <summary>
    /// The upload helpers set this to true whenever a web call gives no response. This class never
    /// sets it back to false, so it records whether any such failure has happened since the form
    /// was created.
    /// </summary>
    public bool         connError = false;

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.Label lblSyncScanner;
    private System.Windows.Forms.Button btnExit;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lblURL;
    private System.Windows.Forms.CheckBox chkUpdates;
    private System.Windows.Forms.Button btnSync;
    private System.Windows.Forms.ListBox lstInfo;
    private System.Windows.Forms.Label lblUpload;
    private System.Windows.Forms.Label lblConn;
    private System.Windows.Forms.Button btnNext;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.CheckBox chkGetInbounds;

    public frmSync()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Shuts Global.SendUld down while this form is open; btnExit_Click puts a new sendUld in its
    /// place when the form closes.
    /// </summary>
    private void frmSync_Load(object sender, System.EventArgs e)
    {
      Global.SendUld.ShutDown();
    }

    /// <summary>
    /// Runs each time the form gets focus and makes a network check every time, with the wait
    /// cursor shown until it finishes.
    /// </summary>
    private void frmSync_GotFocus(object sender, System.EventArgs e)
    {
      Cursor.Current = Cursors.WaitCursor;
      // The upload warning is shown when ULD or package data is still pending, or when
      // Global.SendUld still holds unsent items.
      lblUpload.Visible = Global.PendingUlds || Global.PendingPkgs || ! Global.SendUld.AllSent;
      String msg = "";
      Global.WS_CheckConnection(MyAppSettings.Default.Location, MyAppSettings.Default.UserName, ref msg);
      // Here WS_CheckConnection reports problems only through msg, and its return value is
      // ignored, so an empty msg is taken to mean the connection works.
      lblConn.Visible = msg.Length == 0;
      Cursor.Current = Cursors.Default;
    }

    private void frmSync_LostFocus(object sender, System.EventArgs e)
    {
      // Because the log is cleared whenever focus is lost, the messages from a sync are gone once
      // another window takes over.
      lstInfo.Items.Clear();
    }

    private void btnExit_Click(object sender, System.EventArgs e)
    {
      // Confirmation is asked only when something is still unsent. No is the default button, so
      // dismissing the box without choosing keeps the form open.
      if (! Global.SendUld.AllSent || Global.PendingUlds || Global.PendingPkgs)
      {
        if (MessageBox.Show(Properties.Resources.msgExitNoSync, Properties.Resources.msgConfirm,
          MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
            return;
      }
      // Leaving the form ends batch mode and installs a fresh sendUld, replacing the one shut down
      // in frmSync_Load.
      Global.BatchMode = false;
      Global.SendUld   = new sendUld();
      this.Close();
    }

    private void btnNext_Click(object sender, System.EventArgs e)
    {
      // BatchMode is set before frmSort opens, so it is already true while frmSort runs. The
      // dialog is modal, so control returns here, and the form is disposed, only after it closes.
      Global.BatchMode = true;
      frmSort frmSort  = new frmSort();
      frmSort.ShowDialog();
      frmSort.Dispose();
      frmSort = null;
    }

    private void btnSync_Click(object sender, System.EventArgs e)
    {
      // All three buttons stay disabled until the end of this method, so a second sync or an exit
      // cannot start while this one is running.
      btnExit.Enabled = false;
      btnNext.Enabled = false;
      btnSync.Enabled = false;

      // fatalError marks a ULD open or close call that got no response; it skips the remaining ULD
      // and package uploads. error holds the outcome of the latest phase and, after the reset
      // before the downloads, decides whether lblConn is shown.
      bool      fatalError = false;
      bool      error      = false;
      bool      endSync    = false;
      string    msg        = "";

      lstInfo.Items.Clear();

      if (! fatalError)
      {
        UpdateInfo("Sending Batch ULDs");
        // PendingUlds is cleared before sending and set back to true only if an open call gets no
        // response, so rejections from the server do not leave it set.
        Global.PendingUlds = false;

        OpenUldResponse  response = null;
        OpenUldRequest   request  = new OpenUldRequest();

        // These hold the key of the last row handled. Because the query sorts by uldnum, sorttype,
        // loadname and mvmtnum, rows with the same key are adjacent and only the first row of each
        // run is considered. Example: rows keyed A, A, B lead to two OpenUld checks, one for A and
        // one for B.
        string currUld     = "";
        string currSort    = "";
        string currLoad    = "";
        string currMovement= "";
        SqlStmt stmt       = new SqlStmt();

        // Joins each uld row to its mvmt row on movement number, load name and sort type.
        stmt.Execute("SELECT m.mvmtnum, m.mvmttype, m.loadname, m.sorttype, m.datacapt, u.sortdate, u.uldnum, u.sealnum, u.srv, u.eventtime "
                    + "FROM mvmt m, uld u "
                    + "WHERE m.mvmtnum=u.mvmtnum AND m.loadname=u.loadname AND m.sorttype=u.sorttype "
                    + "ORDER BY u.uldnum, u.sorttype, u.loadname, u.mvmtnum");
        while (stmt.Read())
        {
          if (currUld != stmt.fetch("uldnum") || currSort != stmt.fetch("sorttype") || currLoad != stmt.fetch("loadname") ||
            currMovement != stmt.fetch("mvmtnum"))
          {
            // A row is sent when its srv flag is false, or when srv is true and Global.FoundPkgs
            // reports packages for its ULD and seal; otherwise it is skipped.
            if (stmt.fetchBool("srv") == false || Global.FoundPkgs(stmt.fetch("uldnum"), stmt.fetch("sealnum")))
            {
              response = null;

              // The same request object is reused for every row and every attempt, and each
              // attempt refills all of its fields before calling OpenUld.
              for (int retries = 0; retries < Global.Const.MAX_RETRIES; retries++)
              {                
                msg   = "";
                try
                {
                  // The version reported to the server is the executing assembly's version, read
                  // again on each attempt.
                  request.appVersion  = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                  request.deviceName  = Global.GetRegDeviceID();
                  request.location    = MyAppSettings.Default.Location;
                  request.userName    = MyAppSettings.Default.UserName;
                  request.key         = Global.OBRAZOAppKey;
                  request.sealNumber  = stmt.fetch("sealnum");
                  request.uldNumber   = stmt.fetch("uldnum");
                  request.loadChartId = stmt.fetch("loadname");
                  request.mvmtNum     = stmt.fetch("mvmtnum");
                  request.mvmtType    = stmt.fetch("mvmttype");
                  request.dataCaptReq = stmt.fetchBool("datacapt");
                  request.sortType    = stmt.fetch("sorttype");
                  // Only year, month and day go into sortDate. eventTime carries the time down to
                  // the second, and milliseconds are dropped.
                  DateTime sortDate   = stmt.fetchDateTime("sortdate");
                  request.sortDate    = new XmlDate();
                  request.sortDate.year      = sortDate.Year;
                  request.sortDate.month     = sortDate.Month;
                  request.sortDate.day       = sortDate.Day;
                  DateTime eventTime         = stmt.fetchDateTime("eventtime");
                  request.eventTime          = new XmlDateTime();
                  request.eventTime.year     = eventTime.Year;
                  request.eventTime.month    = eventTime.Month;
                  request.eventTime.day      = eventTime.Day;
                  request.eventTime.hour     = eventTime.Hour;
                  request.eventTime.minute   = eventTime.Minute;
                  request.eventTime.second   = eventTime.Second;
                  // Global.webService.RaiseGPRSConnection is called before every web call in this
                  // form, both here and in each helper below.
                  Global.webService.RaiseGPRSConnection();
                  response            = Global.webService.OpenUld(request);
                }
                catch (Exception err)
                {
                  msg = "Exception! " + err.Message;
                }
                if (response != null)
                  break;
              }
              // No response after every retry ends the whole ULD loop. stmt.Close still runs
              // afterwards, fatalError makes the package uploads and the close phase be skipped,
              // and PendingUlds stays true.
              if (response == null)
              {
                error             = true;
                fatalError        = true;
                Global.PendingUlds= true;
                if (msg.Length > 0)
                {
                  UpdateInfo(msg);
                  msg = "";
                }
                break;
              }
              else if (! response.success)
              {
                // A rejected ULD is only logged with its number and the server's msgName. It is
                // not counted as an error, and processing moves on to the next row.
                UpdateInfo(request.uldNumber + ": " + response.msgName);
              }
            }
            // The key is stored even when the row was skipped, so later rows with the same key are
            // not checked again.
            currUld      = stmt.fetch("uldnum");
            currSort     = stmt.fetch("sorttype");
            currLoad     = stmt.fetch("loadname");
            currMovement = stmt.fetch("mvmtnum");
          }
        }
        stmt.Close();
      }

      // The data.txt upload runs even after a fatal ULD error, because it sits outside the
      // fatalError check.
      endSync = false;
      UpdateInfo("Sending pending scans");
      ArrayList list = new System.Collections.ArrayList();
      
      // Each pass reopens data.txt from its start. Accepted lines are deleted, so the next pass
      // reads the next batch, and a pass that reads no lines ends the loop.
      while (! endSync)
      {
        int  size    = 0;
        string sealno= "";
        list.Clear();
        FileUtil fileUtil = FileUtil.NewFileUtil("data.txt");
        fileUtil.Seek(0, System.IO.SeekOrigin.Begin);
        string line;
        int	 offset;
        // NextString yields each line together with its offset in the file; reading stops when it
        // returns false.
        while (fileUtil.NextString(out line, out offset))
        {
          size++;
          // A line holds tab-separated fields: values[0] is the item, values[1] the seal and
          // values[2] a yyyyMMddHHmmss time. The time is cut at fixed positions 0-3, 4-5, 6-7,
          // 8-9, 10-11 and 12-13. A line with fewer than three fields, or a time shorter than 14
          // characters, throws here.
          string[] values = line.Split('\t');
          UldData item = new UldData();
          item.Item    = values[0];
          item.EventTime = new DateTime(Global.atoi(values[2].Substring(0, 4)), 
                                        Global.atoi(values[2].Substring(4, 2)),
                                        Global.atoi(values[2].Substring(6, 2)),
                                        Global.atoi(values[2].Substring(8, 2)),
                                        Global.atoi(values[2].Substring(10, 2)),
                                        Global.atoi(values[2].Substring(12, 2)));
          // The offset is kept so that SendUldBatch can delete exactly this line once the server
          // accepts the batch.
          item.offset     = offset;
          // A batch holds one seal and at most 20 lines. A line with a different seal ends the
          // batch before it is added, so the next pass starts with it.
          if (sealno != "" && sealno != values[1])
            break;
          list.Add(item);
          if (sealno == "")
            sealno = values[1];
          if (size == Global.Const.MAX_BATCH)
            break;
        }
        fileUtil.Close();
        if (list.Count > 0)
        {
          // batch is false, so SendUldBatch removes the accepted lines from data.txt. addp is
          // true, so the lines are sent as additions.
          if (! SendUldBatch(list, sealno, false, true, ref msg))
          {
            // On failure the loop stops and the unsent lines stay in data.txt for the next sync.
            // error is set but fatalError is not, so the package uploads still run.
            error    = true;
            if (msg.Length > 0)
            {
              UpdateInfo(msg);
              msg = "";
            }
            break;
          }
        }
        else
          endSync = true;
      }

      // Package uploads and the ULD close phase run only when opening ULDs did not fail for lack
      // of a response.
      if (! fatalError)
      {
        UpdateInfo("Sending Batch scans");
        msg        = "";
        // Each scan phase overwrites error; PendingPkgs stays true once any phase has left scans
        // unsent.
        error      = ! SendBatchPkgs(ref msg);
        Global.PendingPkgs = error;
        if (msg.Length > 0)
        {
          UpdateInfo(msg);
          msg = "";
        }

        // Each scan phase runs whether or not the phase before it failed; only fatalError stops
        // the sequence.
        UpdateInfo("Sending Warehouse Scans");
        msg        = "";
        error      = ! SendWhsPkgs(ref msg);
        Global.PendingPkgs |= error;
        if (msg.Length > 0)
        {
          UpdateInfo(msg);
          msg = "";
        }

        UpdateInfo("Sending Inbound Scans");
        msg        = "";
        error      = ! SendInbPkgs(ref msg);
        Global.PendingPkgs |= error;
        if (msg.Length > 0)
        {
          UpdateInfo(msg);
          msg = "";
        }

        UpdateInfo("Sending Exception Scans");
        msg        = "";
        error      = ! SendExcPkgs(ref msg);
        Global.PendingPkgs |= error;
        if (msg.Length > 0)
        {
          UpdateInfo(msg);
          msg = "";
        }


        UpdateInfo("Closing Batch ULDs");
        // Clearing PendingUlds here gives the close phase the same rule as the open phase: only a
        // missing response sets it again.
        Global.PendingUlds = false;

        CloseUldResponse  closeResponse = null;
        CloseUldRequest   closeRequest  = new CloseUldRequest();
        SqlStmt closeStmt               = new SqlStmt();

        // Rows flagged with closeuld=1 are closed oldest first. This method does not delete or
        // unflag them.
        closeStmt.Execute("SELECT * FROM uld WHERE closeuld=1 ORDER BY eventtime");
        while (closeStmt.Read())
        {
          closeResponse = null;
          for (int retries = 0; retries < Global.Const.MAX_RETRIES; retries++)
          {
            msg  = "";
            try
            {
              closeRequest.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
              closeRequest.deviceName = Global.GetRegDeviceID();
              closeRequest.location   = MyAppSettings.Default.Location;
              closeRequest.userName   = MyAppSettings.Default.UserName;
              closeRequest.key        = Global.OBRAZOAppKey;
              closeRequest.sealNumber = closeStmt.fetch("sealnum");
              // The percentage full is read from the prcFull column as an integer.
              closeRequest.pctFull    = closeStmt.fetchInt("prcFull");
              DateTime eventTime  = closeStmt.fetchDateTime("eventtime");
              closeRequest.eventTime  = new XmlDateTime();
              closeRequest.eventTime.year     = eventTime.Year;
              closeRequest.eventTime.month    = eventTime.Month;
              closeRequest.eventTime.day      = eventTime.Day;
              closeRequest.eventTime.hour     = eventTime.Hour;
              closeRequest.eventTime.minute   = eventTime.Minute;
              closeRequest.eventTime.second   = eventTime.Second;
              Global.webService.RaiseGPRSConnection();
              closeResponse           = Global.webService.CloseUld(closeRequest);
            }
            catch (Exception err)
            {
              msg = "Exception! " + err.Message;
            }
            if (closeResponse != null)
              break;
          }
          // As with OpenUld, a missing response is fatal and ends the loop. A rejection is logged
          // with the seal number, and the loop goes on.
          if (closeResponse == null)
          {
            error             = true;
            fatalError        = true;
            Global.PendingUlds= true;
            if (msg.Length > 0)
            {
              UpdateInfo(msg);
              msg = "";
            }
            break;
          }
          else if (! closeResponse.success)
          {
            UpdateInfo(closeRequest.sealNumber + ": " + closeResponse.msgName);
          }
        }
        closeStmt.Close();
      }
                    
      if (! fatalError)
      {
        // Global.UpdateUld is called with null only when neither ULD phase lost its connection.
        Global.UpdateUld(null);
      }

      // error is reset here, so lblConn at the end reflects only the download steps; PendingUlds
      // and PendingPkgs keep the upload results.
      error = false;
      UpdateInfo("Getting active movements/loads");
      GetLoadPlansResponse movementsResponse = null;
      // WS_GetMovements fills movementsResponse through its ref parameter, and false means no
      // usable reply. A reply with success false is logged, and the open ULD download is then
      // skipped.
      if (! Global.WS_GetMovements(ref movementsResponse, ref msg))
      {
        error  = true;
        if (msg.Length > 0)
        {
          UpdateInfo(msg);
          msg = "";
        }
      }
      else if (! movementsResponse.success)
        UpdateInfo(Properties.Resources.msgErrorReply + movementsResponse.msgName);
      else
      {
        UpdateInfo("Getting active ULDs");
        // Sort dates run from yesterday to tomorrow. sortDate starts at today minus one day and
        // gains a day after each of the three passes, so one request is made per day unless a day
        // fails.
        DateTime sortDate = DateTime.Today.AddDays(-1);
        for (int day = 0; day < 3; day++)
        {
          GetOpenUldsResponse openUldsResponse = null;
          for (int retries = 0; retries < Global.Const.MAX_RETRIES; retries++)
          {
            msg  = "";
            try
            {
              GetOpenUldsRequest openUldsRequest = new GetOpenUldsRequest();
              openUldsRequest.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
              openUldsRequest.deviceName   = Global.GetRegDeviceID();
              openUldsRequest.location     = MyAppSettings.Default.Location;
              openUldsRequest.userName     = MyAppSettings.Default.UserName;
              openUldsRequest.key          = Global.OBRAZOAppKey;
              openUldsRequest.sortDate     = new XmlDate();
              openUldsRequest.sortDate.year  = sortDate.Year;
              openUldsRequest.sortDate.month = sortDate.Month;
              openUldsRequest.sortDate.day   = sortDate.Day;
              Global.webService.RaiseGPRSConnection();
              openUldsResponse           = Global.webService.GetOpenUlds(openUldsRequest);
            }
            catch (Exception err)
            {
              msg = "Exception! " + err.Message;
            }
            if (openUldsResponse != null)
              break;
          }
          if (openUldsResponse == null)
          {
            error  = true;
            if (msg.Length > 0)
            {
              UpdateInfo(msg);
              msg = "";
            }
          }
          else
          {
            if (! openUldsResponse.success)
              UpdateInfo(Properties.Resources.msgErrorReply + openUldsResponse.msgName);
            // The returned ulds are passed to Global.UpdateUld even when success is false, after
            // the server message has been logged.
            Global.UpdateUld(openUldsResponse.ulds, true);
          }

          // Only a missing response breaks this loop, and it stops the remaining days.
          if (error)
            break;
          sortDate  = sortDate.AddDays(1);
        }
      }

      // The status download depends only on the checkbox and runs whether or not the earlier
      // downloads succeeded.
      if (chkGetInbounds.Checked)
      {
        UpdateInfo("Getting inbound status data");
        GetPkgStatus2Response  statusResponse  = null;
        for (int retries = 0; retries < Global.Const.MAX_RETRIES; retries++)
        {
          msg   = "";
          try
          {
            GetPkgStatus2Request statusRequest = new GetPkgStatus2Request();
            statusRequest.appVersion   = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            statusRequest.deviceName   = Global.GetRegDeviceID();
            statusRequest.location     = MyAppSettings.Default.Location;
            statusRequest.userName     = MyAppSettings.Default.UserName;
            statusRequest.key          = Global.OBRAZOAppKey;
            Global.webService.RaiseGPRSConnection();
            statusResponse             = Global.webService.GetPkgStatus2(statusRequest);
          }
          catch (Exception err)
          {
            msg = "Exception! " + err.Message;
          }
          if (statusResponse != null)
            break;
        }
        if (statusResponse == null)
        {
          error  = true;
          if (msg.Length > 0)
          {
            UpdateInfo(msg);
            msg = "";
          }
        }
        else if (! statusResponse.success)
          UpdateInfo(Properties.Resources.msgErrorReply + statusResponse.msgName);
        else
        {
          // The status list is passed to Global.UpdatePkgStatus, and a null pkgStatuses array is
          // counted as zero records.
          Global.UpdatePkgStatus(statusResponse.pkgStatuses);
          int numReceived = 0;
          if (statusResponse.pkgStatuses != null)
            numReceived   = statusResponse.pkgStatuses.Length;
          UpdateInfo(numReceived.ToString() + " status records received");
        }
      }

      // The generic connection message is added after a fatal upload error, or after a download
      // error whose own message is no longer held in msg.
      if (fatalError || (error && msg.Length == 0))
        UpdateInfo(Properties.Resources.msgConnectionFailure);

      UpdateInfo("Done");
      lblConn.Visible   = ! error;
      // Unlike the focus handler, this check does not include Global.SendUld.AllSent.
      lblUpload.Visible = Global.PendingUlds || Global.PendingPkgs;
      btnExit.Enabled   = true;
      btnNext.Enabled   = true;
      btnSync.Enabled   = true;
    }

    /// <summary>
    /// Appends msg to lstInfo in pieces of at most 35 characters after trimming it. Example: a
    /// trimmed message of 80 characters becomes items of 35, 35 and 10 characters, and a blank
    /// message adds nothing. Refresh repaints the list at once, which matters because btnSync_Click
    /// keeps the UI thread busy until it ends. The last item is then selected so the newest text
    /// stays in view.
    /// </summary>
    private void UpdateInfo(string msg)
    {
      string buffer = msg.Trim();
      int    size   = 35;
      while (buffer != "")
      {
        if (buffer.Length > size)
        {
          lstInfo.Items.Insert(lstInfo.Items.Count, buffer.Substring(0, size));
          buffer = buffer.Substring(size);
        }
        else
        {
          lstInfo.Items.Insert(lstInfo.Items.Count, buffer);
          buffer = "";
        }
      }
      lstInfo.Refresh();
      lstInfo.SelectedIndex = lstInfo.Items.Count - 1;
    }

    /// <summary>
    /// Sends one seal's events as a single add (addp) or remove request, and returns true when the
    /// server accepted them. When batch is false the sent lines are also deleted from data.txt.
    /// </summary>
    private bool SendUldBatch(ArrayList list, string sealnumber, bool batch, bool addp, ref string errMsg)
    {
      // failed starts as true, so if every attempt gets no response the method returns false and
      // no lines are deleted.
      bool failed = true;
      int size       = 0;
      // One event is made per list entry, in list order, carrying the item and its time down to
      // the second.
      XmlEvent[] events= new XmlEvent[list.Count];
      System.Collections.IEnumerator listAux = list.GetEnumerator();
      while (listAux.MoveNext())
      {
        UldData data= (UldData)listAux.Current;
        events[size]  = new XmlEvent();
        events[size].item    = data.Item;
        events[size].time = new XmlDateTime();
        events[size].time.year    = data.EventTime.Year;
        events[size].time.month   = data.EventTime.Month;
        events[size].time.day     = data.EventTime.Day;
        events[size].time.hour    = data.EventTime.Hour;
        events[size].time.minute  = data.EventTime.Minute;
        events[size].time.second  = data.EventTime.Second;
        size++;
      }

      // Both branches retry only while no response arrives. An accepted or rejected reply ends the
      // loop, and each missing response sets connError.
      for (int retries = 0; retries < Global.Const.MAX_RETRIES; retries++)
      {
        if (addp)
        {
          AddToUld2Response addResponse = null;
          errMsg                      = "";
          try
          {
            AddToUld2Request addRequest = new AddToUld2Request();
            addRequest.appVersion   = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            addRequest.deviceName   = Global.GetRegDeviceID();
            addRequest.location     = MyAppSettings.Default.Location;
            addRequest.userName     = MyAppSettings.Default.UserName;
            addRequest.key          = Global.OBRAZOAppKey;
            addRequest.parentSeal   = sealnumber;
            addRequest.events       = events;
            Global.webService.RaiseGPRSConnection();
            addResponse             = Global.webService.AddToUld2(addRequest);
          }
          catch (Exception err)
          {
            errMsg = "Exception! " + err.Message;
          }
          if (addResponse != null)
          {
            failed     = ! addResponse.success;
            if (addResponse.success)
              break;
            else
            {
              errMsg = "Error! " + addResponse.msgName;
              break;
            }
          }
          else
            connError   = true;
        }
        else
        {
          RemFromUld2Response removeResponse   = null;
          errMsg                          = "";
          try
          {
            RemFromUld2Request removeRequest   = new RemFromUld2Request();
            removeRequest.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            removeRequest.deviceName = Global.GetRegDeviceID();
            removeRequest.location   = MyAppSettings.Default.Location;
            removeRequest.userName   = MyAppSettings.Default.UserName;
            removeRequest.key        = Global.OBRAZOAppKey;
            removeRequest.parentSeal = sealnumber;
            removeRequest.events     = events;
            Global.webService.RaiseGPRSConnection();
            removeResponse           = Global.webService.RemFromUld2(removeRequest);
          }
          catch (Exception err)
          {
            errMsg = "Exception! " + err.Message;
          }
          if (removeResponse != null)
          {
            failed     = ! removeResponse.success;
            if (removeResponse.success)
              break;
            else
            {
              errMsg = "Error! " + removeResponse.msgName;
              break;
            }
          }
          else
            connError   = true;
        }
      }
      
      // Lines are deleted by the offsets recorded when the batch was read, so data.txt has to stay
      // unchanged between that read and this step. Truncate runs after all deletions and before
      // Close.
      if (! failed && ! batch)
      {
        FileUtil fileUtil = FileUtil.NewFileUtil("data.txt");
        System.Collections.IEnumerator tempEnumerator = list.GetEnumerator();
        while (tempEnumerator.MoveNext())
        {
          UldData data = (UldData)tempEnumerator.Current;
          fileUtil.Delete(data.offset);
        }
        fileUtil.Truncate();
        fileUtil.Close();
      }

      return ! failed;
    }

    /// <summary>
    /// Sends each pkgs row as its own one-event request, under the row's seal number: rows with
    /// addp go to AddToUld2 and rows with remp go to RemFromUld2. A rejected row is kept and the
    /// loop moves on, while a row that gets no response ends the loop. Accepted rows are deleted
    /// only after stmt is closed, so pkgs is not changed while the SELECT is still being read. The
    /// result is false when any row was rejected or the loop ended on a missing response.
    /// </summary>
    private bool SendBatchPkgs(ref string errMsg)
    {
      bool failed        = false;
      bool rejected       = false;
      ArrayList list      = new System.Collections.ArrayList();
      SqlStmt stmt       = new SqlStmt();
      stmt.Execute("SELECT * FROM pkgs");
      while (stmt.Read())
      {
        XmlEvent[] events   = new XmlEvent[1];
        events[0]           = new XmlEvent();
        events[0].item      = stmt.fetch("tracknum");
        DateTime eventTime= stmt.fetchDateTime("eventtime");
        events[0].time      = new XmlDateTime();
        events[0].time.year     = eventTime.Year;
        events[0].time.month    = eventTime.Month;
        events[0].time.day      = eventTime.Day;
        events[0].time.hour     = eventTime.Hour;
        events[0].time.minute   = eventTime.Minute;
        events[0].time.second   = eventTime.Second;

        if (stmt.fetchBool("addp"))
        {
          AddToUld2Response  addResponse = null;
                    
          for (int retries = 0; retries < Global.Const.MAX_RETRIES; retries++)
          {
            errMsg = "";
            try
            {
              AddToUld2Request addRequest = new AddToUld2Request();
              addRequest.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
              addRequest.deviceName = Global.GetRegDeviceID();
              addRequest.location   = MyAppSettings.Default.Location;
              addRequest.userName   = MyAppSettings.Default.UserName;
              addRequest.key        = Global.OBRAZOAppKey;
              addRequest.parentSeal = stmt.fetch("sealnum");
              addRequest.events     = events;
              Global.webService.RaiseGPRSConnection();
              addResponse           = Global.webService.AddToUld2(addRequest);
            }
            catch (Exception err)
            {
              errMsg = "Exception! " + err.Message;
            }
            if (addResponse != null)
            {
              failed = ! addResponse.success;
              if (addResponse.success)
                break;
              else
              {
                errMsg = "Error! " + addResponse.msgName;
                break;
              }
            }
          }
          // When every retry gets no response, the row loop stops and leaves this row and all
          // later rows in pkgs; connError is set.
          if (addResponse == null)
          {
            failed = true;
            connError = true;
            break;
          }
        }
        else if (stmt.fetchBool("remp"))
        {
          RemFromUld2Response  removeResponse = null;

          for (int retries = 0; retries < Global.Const.MAX_RETRIES; retries++)
          {
            errMsg    = "";
            try
            {
              RemFromUld2Request removeRequest = new RemFromUld2Request();
              removeRequest.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
              removeRequest.deviceName = Global.GetRegDeviceID();
              removeRequest.location   = MyAppSettings.Default.Location;
              removeRequest.userName   = MyAppSettings.Default.UserName;
              removeRequest.key        = Global.OBRAZOAppKey;
              removeRequest.parentSeal = stmt.fetch("sealnum");
              removeRequest.events     = events;
              Global.webService.RaiseGPRSConnection();
              removeResponse           = Global.webService.RemFromUld2(removeRequest);
            }
            catch (Exception err)
            {
              errMsg = "Exception! " + err.Message;
            }
            if (removeResponse != null)
            {
              failed     = ! removeResponse.success;
              if (removeResponse.success)
                break;
              else
              {
                errMsg = "Error! " + removeResponse.msgName;
                break;
              }
            }
          }
          if (removeResponse == null)
          {
            failed = true;
            connError = true;
            break;
          }
        }

        // failed is set only by replies, so it reflects the last reply received. Rows judged
        // accepted are queued for deletion, and the rest mark the phase as rejected.
        if (! failed)
        {
          UldData pkg  = new UldData();
          pkg.SealNum  = stmt.fetch("sealnum");
          pkg.Item     = stmt.fetch("tracknum");
          pkg.EventTime= stmt.fetchDateTime("eventtime");
          pkg.Add      = stmt.fetchBool("addp");
          // An offset of -1 marks an entry that did not come from data.txt.
          pkg.offset   = -1;
          list.Add(pkg);
        }
        else
          rejected = true;
      }
      stmt.Close();
      if (list.Count > 0)
      {
        System.Collections.IEnumerator tempEnumerator = list.GetEnumerator();
        while (tempEnumerator.MoveNext())
        {
          UldData pkg  = (UldData)tempEnumerator.Current;
          DeletePkgs(pkg.SealNum, pkg.Item, pkg.Add, pkg.EventTime);
        }
      }

      return ! (failed || rejected);
    }

    private bool SendBatchPkgsOld(ref string errMsg)
    {
      bool failed        = false;
      bool endSend        = false;
      string seal = "";
      SqlStmt stmt   = new SqlStmt();
      System.Collections.ArrayList pkglist = new System.Collections.ArrayList();
      while (! endSend)
      {
        seal = "";
        pkglist.Clear();
        stmt.Execute("SELECT * FROM pkgs WHERE addp=1 ORDER BY sealnum");
        while (stmt.Read())
        {
          if ((seal != stmt.fetch("sealnum") && pkglist.Count > 0) || pkglist.Count == Global.Const.MAX_BATCH)
            break;
          seal = stmt.fetch("sealnum");
          UldData pkg = new UldData();
          pkg.Item    = stmt.fetch("tracknum");
          pkg.EventTime= stmt.fetchDateTime("eventtime");
          pkg.offset   = -1;
          pkglist.Add(pkg);
        }
        if (pkglist.Count > 0)
        {
          if (SendUldBatch(pkglist, seal, true, true, ref errMsg))
            DeletePkgs(seal, pkglist, true);
          else
          {
            failed = true;
            break;
          }
        }
        else
          endSend     = true;
      }

      if (! failed)
      {
        endSend         = false;
        while (! endSend)
        {
          seal = "";
          pkglist.Clear();
          stmt.Execute("SELECT * FROM pkgs WHERE remp=1 ORDER BY sealnum");
          while (stmt.Read())
          {
            if ((seal != stmt.fetch("sealnum") && pkglist.Count > 0) || pkglist.Count == Global.Const.MAX_BATCH)
              break;
            seal = stmt.fetch("sealnum");
            UldData pkg = new UldData();
            pkg.Item    = stmt.fetch("tracknum");
            pkg.EventTime= stmt.fetchDateTime("eventtime");
            pkg.offset   = -1;
            pkglist.Add(pkg);
          }
          if (pkglist.Count > 0)
          {
            if (SendUldBatch(pkglist, seal, true, false, ref errMsg))
              DeletePkgs(seal, pkglist, false);
            else
            {
              failed = true;
              break;
            }
          }
          else
            endSend     = true;
        }
      }
      stmt.Close();
      return ! failed;
    }

    /// <summary>
    /// Doubles each single quote so the value fits inside a quoted SQL literal; for example, A'B
    /// becomes A''B. A null value is returned unchanged, and string concatenation then adds nothing
    /// for it.
    /// </summary>
    private static string SqlEscape(string value)
    {
      if (value == null)
        return value;
      return value.Replace("'", "''");
    }

    private void DeletePkgs(int uldID, bool addp)
    {
      SqlStmt stmt          = new SqlStmt();
      string  fullStmt;
      if (addp)
        fullStmt = "DELETE FROM pkgs WHERE uldid = " + uldID.ToString() + " AND addp=1";
      else
        fullStmt = "DELETE FROM pkgs WHERE uldid = " + uldID.ToString() + " AND remp=1";
      stmt.ExecuteNonQuery(fullStmt);
      stmt.Close();
    }

    /// <summary>
    /// Builds one DELETE for a seal and a flag, limited to the listed tracking numbers. Example:
    /// items X and Y give "AND tracknum IN ('X', 'Y')". A comma is added only while number is below
    /// the count, so none follows the last item. With an empty list no tracknum filter is added, so
    /// every row for that seal and flag is removed.
    /// </summary>
    private void DeletePkgs(string sealNum, System.Collections.ArrayList pkglist, bool addp)
    {
      int number        = 0;
      SqlStmt stmt      = new SqlStmt();
      string  fullStmt  = "DELETE FROM pkgs WHERE sealnum = '" + SqlEscape(sealNum) + "'";

      if (addp)
        fullStmt       += " AND addp=1";
      else
        fullStmt       += " AND remp=1";
      if (pkglist.Count > 0)
      {
        fullStmt       += " AND tracknum IN (";
        System.Collections.IEnumerator tempEnumerator = pkglist.GetEnumerator();
        while (tempEnumerator.MoveNext())
        {
          UldData item = (UldData)tempEnumerator.Current;
          fullStmt    += "'" + SqlEscape(item.Item) + "'";
          number ++;
          if (number < pkglist.Count)
            fullStmt  += ", ";
        }
        fullStmt       += ")";
      }

      stmt.ExecuteNonQuery(fullStmt);
      stmt.Close();
    }

    /// <summary>
    /// Removes the pkgs rows that match one sent event on seal, flag column, tracking number and
    /// event time. The time is written as an ODBC timestamp literal in yyyy-MM-dd HH:mm:ss form, so
    /// it matches to the whole second, and identical duplicate rows are removed together. When addp
    /// is false the filter is remp=1.
    /// </summary>
    private void DeletePkgs(string sealNum, string track, bool addp, System.DateTime eventTime)
    {
      SqlStmt stmt      = new SqlStmt();
      string  fullStmt  = "DELETE FROM pkgs WHERE sealnum = '" + SqlEscape(sealNum) + "'";

      if (addp)
        fullStmt       += " AND addp=1";
      else
        fullStmt       += " AND remp=1";
      fullStmt += " AND tracknum = '" + SqlEscape(track) + "'";
      fullStmt += " AND eventtime = {ts '" + eventTime.ToString("yyyy-MM-dd HH:mm:ss") + "'}";

      stmt.ExecuteNonQuery(fullStmt);
      stmt.Close();
    }

    /// <summary>
    /// Uploads wpkgs in chunks that share one whslocation and hold at most MAX_BATCH rows. Each
    /// pass reruns the query sorted by location and event time, sends the first chunk as one
    /// WhseScan request and deletes its rows once accepted, so the next pass starts with what
    /// remains. An empty read ends the loop. A rejection or a missing response stops it and leaves
    /// the chunk in the table.
    /// </summary>
    private bool SendWhsPkgs(ref string errMsg)
    {
      bool failed        = false;
      bool endSend        = false;
      string location = "";
      SqlStmt stmt        = new SqlStmt();
      System.Collections.ArrayList wList = new System.Collections.ArrayList();
      int size            = 0;
      while (! endSend)
      {
        location          = "";
        wList.Clear();
        stmt.Execute("SELECT * FROM wpkgs ORDER BY whslocation, eventtime");
        while (stmt.Read())
        {
          // A chunk ends when a row's location differs from the one already collected, or when
          // MAX_BATCH rows are held. The row that ends the chunk is left for the next pass.
          if ((location != stmt.fetch("whslocation") && wList.Count > 0) || wList.Count == Global.Const.MAX_BATCH)
            break;
          location        = stmt.fetch("whslocation");
          XmlWhseEvent witem = new XmlWhseEvent();
          witem.whseLoc = stmt.fetch("whslocation");
          witem.item    = stmt.fetch("tracknum");
          // statuscode is read with fetchFull, while the other text columns use fetch.
          witem.statusCode    = stmt.fetchFull("statuscode");
          witem.sortType      = stmt.fetch("sorttype");
          DateTime sortDate   = stmt.fetchDateTime("sortdate");
          witem.sortDate  = new XmlDate();
          witem.sortDate.year  = sortDate.Year;
          witem.sortDate.month = sortDate.Month;
          witem.sortDate.day   = sortDate.Day;
          DateTime eventTime  = stmt.fetchDateTime("eventtime");
          witem.time      = new XmlDateTime();
          witem.time.year = eventTime.Year;
          witem.time.month= eventTime.Month;
          witem.time.day  = eventTime.Day;
          witem.time.hour = eventTime.Hour;
          witem.time.minute = eventTime.Minute;
          witem.time.second = eventTime.Second;
          wList.Add(witem);
        }
        if (wList.Count > 0)
        {
          size                   = 0;
          // The list is copied into an array in the same order, because the request takes an
          // array.
          XmlWhseEvent[] scans   = new XmlWhseEvent[wList.Count];
          System.Collections.IEnumerator tempEnumerator = wList.GetEnumerator();
          while (tempEnumerator.MoveNext())
          {
            XmlWhseEvent data     = (XmlWhseEvent)tempEnumerator.Current;
            scans[size] = data;
            size ++;
          }
          WhseScanResponse response  = null;
          WhseScanRequest request    = new WhseScanRequest();
          
          for (int retries = 0; retries < Global.Const.MAX_RETRIES; retries++)
          {
            errMsg             = "";
            try
            {
              request.appVersion= System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
              request.deviceName= Global.GetRegDeviceID();
              request.location  = MyAppSettings.Default.Location;
              request.userName  = MyAppSettings.Default.UserName;
              request.key       = Global.OBRAZOAppKey;
              request.scans     = scans;
              Global.webService.RaiseGPRSConnection();
              response          = Global.webService.WhseScan(request);
            }
            catch (Exception err)
            {
              errMsg = "Exception! " + err.Message;
            }
            if (response != null)
            {
              failed     = ! response.success;
              if (response.success)
                break;
              else
              {
                errMsg = "Error! " + response.msgName;
                break;
              }
            }
          }
          // No response after all retries sets connError and ends the loop.
          if (response == null)
          {
            failed       = true;
            connError     = true;
            break;
          }

          // After a server rejection the chunk is kept and the upload stops.
          if (! failed)
            DeleteWPkgs(wList);
          else
            break;
        }
        else
          endSend       = true;
      }
      stmt.Close();
      return ! failed;
    }

    /// <summary>
    /// Runs one DELETE per event, matching location, tracking number, status code, sort type, sort
    /// date and event time. The sort date is written as an ODBC date literal, and the event time as
    /// a timestamp literal matched to the second. Both are rebuilt from the XML fields, so those
    /// fields must hold a valid calendar date or the DateTime constructor throws.
    /// </summary>
    private void DeleteWPkgs(System.Collections.ArrayList wList)
    {
      SqlStmt stmt        = new SqlStmt();
      string  fullStmt;
      for (int i = 0; i < wList.Count; i ++)
      {
        fullStmt          = "DELETE FROM wpkgs WHERE whslocation = '" + SqlEscape(((XmlWhseEvent)wList[i]).whseLoc) + "'";
        fullStmt         += " AND tracknum = '" + SqlEscape(((XmlWhseEvent)wList[i]).item) + "'";
        fullStmt         += " AND statuscode = '" + SqlEscape(((XmlWhseEvent)wList[i]).statusCode) + "'";
        fullStmt         += " AND sorttype = '" + SqlEscape(((XmlWhseEvent)wList[i]).sortType) + "'";
        DateTime sortDate= new DateTime(((XmlWhseEvent)wList[i]).sortDate.year,
                                        ((XmlWhseEvent)wList[i]).sortDate.month,
                                        ((XmlWhseEvent)wList[i]).sortDate.day
                                        );
        fullStmt         += " AND sortdate = {d '" + sortDate.ToString("yyyy-MM-dd") + "'}";
        DateTime eventTime  = new DateTime(((XmlWhseEvent)wList[i]).time.year,
                                           ((XmlWhseEvent)wList[i]).time.month,
                                           ((XmlWhseEvent)wList[i]).time.day,
                                           ((XmlWhseEvent)wList[i]).time.hour,
                                           ((XmlWhseEvent)wList[i]).time.minute,
                                           ((XmlWhseEvent)wList[i]).time.second
                                           );
        fullStmt         += " AND eventtime = {ts '" + eventTime.ToString("yyyy-MM-dd HH:mm:ss") + "'}";
        stmt.ExecuteNonQuery(fullStmt);
      }
      stmt.Close();
    }

    /// <summary>
    /// Uploads ipkgs oldest first in chunks of at most 40 rows, with no grouping by any field. The
    /// size is fixed and does not use MAX_BATCH. Each accepted chunk is deleted through DeleteIPkgs
    /// and the query is run again. An empty read ends the loop, and a rejection or missing response
    /// stops it and leaves the chunk in the table.
    /// </summary>
    private bool SendInbPkgs(ref string errMsg)
    {
      bool failed        = false;
      bool endSend        = false;
      SqlStmt stmt        = new SqlStmt();
      System.Collections.ArrayList wList = new System.Collections.ArrayList();
      int numScans        = 0;

      while (! endSend)
      {
        wList.Clear();
        stmt.Execute("SELECT * FROM ipkgs ORDER BY eventtime");
        while (stmt.Read())
        {
          // The limit is checked before a row is added to the list, so at most 40 rows go into one
          // request.
          if (wList.Count == 40)
            break;
          XmlScanEvent witem  = new XmlScanEvent();
          witem.item          = stmt.fetch("tracknum");
          witem.statusCode    = stmt.fetchFull("statuscode");
          witem.sortType      = stmt.fetch("sorttype");
          DateTime sortDate   = stmt.fetchDateTime("sortdate");
          witem.sortDate      = new XmlDate();
          witem.sortDate.year = sortDate.Year;
          witem.sortDate.month= sortDate.Month;
          witem.sortDate.day  = sortDate.Day;
          DateTime eventTime  = stmt.fetchDateTime("eventtime");
          witem.time          = new XmlDateTime();
          witem.time.year     = eventTime.Year;
          witem.time.month    = eventTime.Month;
          witem.time.day      = eventTime.Day;
          witem.time.hour     = eventTime.Hour;
          witem.time.minute   = eventTime.Minute;
          witem.time.second   = eventTime.Second;
          wList.Add(witem);
        }
        if (wList.Count > 0)
        {
          numScans            = 0;
          XmlScanEvent[] scans  = new XmlScanEvent[wList.Count];
          System.Collections.IEnumerator tempEnumerator = wList.GetEnumerator();
          while (tempEnumerator.MoveNext())
          {
            XmlScanEvent data     = (XmlScanEvent)tempEnumerator.Current;
            scans[numScans]  = data;
            numScans ++;
          }
          ScanResponse response  = null;
          ScanRequest request    = new ScanRequest();
          for (int retries = 0; retries < Global.Const.MAX_RETRIES; retries++)
          {
            errMsg             = "";
            try
            {
              request.appVersion= System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
              request.deviceName= Global.GetRegDeviceID();
              request.location  = MyAppSettings.Default.Location;
              request.userName  = MyAppSettings.Default.UserName;
              request.key       = Global.OBRAZOAppKey;
              request.scans     = scans;
              Global.webService.RaiseGPRSConnection();
              response          = Global.webService.Scan(request);
            }
            catch (Exception err)
            {
              errMsg = "Exception! " + err.Message;
            }
            if (response != null)
            {
              failed     = ! response.success;
              if (response.success)
                break;
              else
              {
                errMsg = "Error! " + response.msgName;
                break;
              }
            }
          }
          if (response == null)
          {
            failed       = true;
            connError     = true;
            break;
          }

          if (! failed)
            DeleteIPkgs(scans);
          else
            break;
        }
        else
          endSend         = true;
      }
      stmt.Close();
      return ! failed;
    }

    /// <summary>
    /// Uses the same matching as DeleteWPkgs but without a location: tracking number, status code,
    /// sort type, sort date and event time to the second, with one DELETE per scan.
    /// </summary>
    private void DeleteIPkgs(XmlScanEvent[] wList)
    {
      SqlStmt stmt        = new SqlStmt();
      string  fullStmt;
      for (int i = 0; i < wList.Length; i ++)
      {
        fullStmt          = "DELETE FROM ipkgs WHERE tracknum = '" + SqlEscape(wList[i].item) + "'";
        fullStmt         += " AND statuscode = '" + SqlEscape(wList[i].statusCode) + "'";
        fullStmt         += " AND sorttype = '" + SqlEscape(wList[i].sortType) + "'";
        DateTime sortDate= new DateTime(wList[i].sortDate.year, wList[i].sortDate.month, wList[i].sortDate.day);
        fullStmt         += " AND sortdate = {d '" + sortDate.ToString("yyyy-MM-dd") + "'}";
        DateTime eventTime  = new DateTime(wList[i].time.year, wList[i].time.month, wList[i].time.day,
                                           wList[i].time.hour, wList[i].time.minute, wList[i].time.second);
        fullStmt         += " AND eventtime = {ts '" + eventTime.ToString("yyyy-MM-dd HH:mm:ss") + "'}";
        stmt.ExecuteNonQuery(fullStmt);
      }
      stmt.Close();
    }

    /// <summary>
    /// Uploads epkgs the same way as SendInbPkgs, 40 rows at a time in event time order, using
    /// XcpScan requests and DeleteEPkgs. Each event carries the fixed remark "N/A", the exceptcode
    /// column as its status code, and a shipper field taken from the tracking number.
    /// </summary>
    private bool SendExcPkgs(ref string errMsg)
    {
      bool failed        = false;
      bool endSend        = false;
      SqlStmt stmt        = new SqlStmt();
      System.Collections.ArrayList wList = new System.Collections.ArrayList();
      int numScans        = 0;

      while (! endSend)
      {
        wList.Clear();
        stmt.Execute("SELECT * FROM epkgs ORDER BY eventtime");
        while (stmt.Read())
        {
          if (wList.Count == 40)
            break;
          XmlXcpEvent witem    = new XmlXcpEvent();
          witem.remark         = "N/A";
					witem.item           = stmt.fetch("tracknum");
					// The shipper defaults to "000000" and is taken from characters 2 to 7 only
					// when the item has 18 characters, starts with "1Z" and passes
					// Global.UPSCheckSum. Example: an 18-character item made of "1Z", then
					// "ABC123", then ten more characters gives the shipper "ABC123".
					string shipper       = "000000";
					if (witem.item.Length == 18 && witem.item.Substring(0, 2) == "1Z" && Global.UPSCheckSum(witem.item))
						shipper         = witem.item.Substring(2, 6);
					witem.shipper			   = shipper;
          witem.statusCode    = stmt.fetchFull("exceptcode");
          witem.sortType      = stmt.fetch("sorttype");
          DateTime sortDate   = stmt.fetchDateTime("sortdate");
          witem.sortDate      = new XmlDate();
          witem.sortDate.year = sortDate.Year;
          witem.sortDate.month= sortDate.Month;
          witem.sortDate.day  = sortDate.Day;
          DateTime eventTime  = stmt.fetchDateTime("eventtime");
          witem.time          = new XmlDateTime();
          witem.time.year     = eventTime.Year;
          witem.time.month    = eventTime.Month;
          witem.time.day      = eventTime.Day;
          witem.time.hour     = eventTime.Hour;
          witem.time.minute   = eventTime.Minute;
          witem.time.second   = eventTime.Second;
          wList.Add(witem);
        }
        if (wList.Count > 0)
        {
          numScans            = 0;
          XmlXcpEvent[] scans   = new XmlXcpEvent[wList.Count];
          System.Collections.IEnumerator tempEnumerator = wList.GetEnumerator();
          while (tempEnumerator.MoveNext())
          {
            XmlXcpEvent data  = (XmlXcpEvent)tempEnumerator.Current;
            scans[numScans]     = data;
            numScans ++;
          }
          XcpScanResponse response  = null;
          XcpScanRequest request    = new XcpScanRequest();
          for (int retries = 0; retries < Global.Const.MAX_RETRIES; retries++)
          {
            errMsg           = "";
            try
            {
              request.appVersion= System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
              request.deviceName= Global.GetRegDeviceID();
              request.location  = MyAppSettings.Default.Location;
              request.userName  = MyAppSettings.Default.UserName;
              request.key       = Global.OBRAZOAppKey;
              request.scans     = scans;
              Global.webService.RaiseGPRSConnection();
              response          = Global.webService.XcpScan(request);
            }
            catch (Exception err)
            {
              errMsg = "Exception! " + err.Message;
            }
            if (response != null)
            {
              failed     = ! response.success;
              if (response.success)
                break;
              else
              {
                errMsg = "Error! " + response.msgName;
                break;
              }
            }
          }
          if (response == null)
          {
            failed       = true;
            connError     = true;
            break;
          }

          if (! failed)
            DeleteEPkgs(scans);
          else
            break;
        }
        else
          endSend         = true;
      }
      stmt.Close();
      return ! failed;
    }

    /// <summary>
    /// Removes each sent exception by tracking number, exceptcode (matched against the event's
    /// statusCode), sort type, sort date and event time to the second.
    /// </summary>
    private void DeleteEPkgs(XmlXcpEvent[] wList)
    {
      SqlStmt stmt        = new SqlStmt();
      string  fullStmt;
      for (int i = 0; i < wList.Length; i ++)
      {
        fullStmt          = "DELETE FROM epkgs WHERE tracknum = '" + SqlEscape(wList[i].item) + "'";
        fullStmt         += " AND exceptcode = '" + SqlEscape(wList[i].statusCode) + "'";
        fullStmt         += " AND sorttype = '" + SqlEscape(wList[i].sortType) + "'";
        DateTime sortDate= new DateTime(wList[i].sortDate.year, wList[i].sortDate.month, wList[i].sortDate.day);
        fullStmt         += " AND sortdate = {d '" + sortDate.ToString("yyyy-MM-dd") + "'}";
        DateTime eventTime  = new DateTime(wList[i].time.year, wList[i].time.month, wList[i].time.day,
                                           wList[i].time.hour, wList[i].time.minute, wList[i].time.second);
        fullStmt         += " AND eventtime = {ts '" + eventTime.ToString("yyyy-MM-dd HH:mm:ss") + "'}";
        stmt.ExecuteNonQuery(fullStmt);
      }
      stmt.Close();
    }

    /// <summary>
    /// Disposes the designer components container when called with disposing true, then lets the
    /// base form release the rest.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the controls, applies their text and layout from the form's resources, and wires the
    /// button and focus handlers. chkUpdates starts checked. ControlBox is off, so the form has no
    /// title-bar buttons, and within this class btnExit is the way to close it.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSync));
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.lblSyncScanner = new System.Windows.Forms.Label();
      this.btnExit = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.lblURL = new System.Windows.Forms.Label();
      this.chkUpdates = new System.Windows.Forms.CheckBox();
      this.btnSync = new System.Windows.Forms.Button();
      this.lstInfo = new System.Windows.Forms.ListBox();
      this.lblUpload = new System.Windows.Forms.Label();
      this.lblConn = new System.Windows.Forms.Label();
      this.btnNext = new System.Windows.Forms.Button();
      this.label2 = new System.Windows.Forms.Label();
      this.chkGetInbounds = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();
      // 
      // lblSyncScanner
      // 
      resources.ApplyResources(this.lblSyncScanner, "lblSyncScanner");
      this.lblSyncScanner.Name = "lblSyncScanner";
      // 
      // btnExit
      // 
      resources.ApplyResources(this.btnExit, "btnExit");
      this.btnExit.Name = "btnExit";
      this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // lblURL
      // 
      resources.ApplyResources(this.lblURL, "lblURL");
      this.lblURL.Name = "lblURL";
      // 
      // chkUpdates
      // 
      this.chkUpdates.Checked = true;
      this.chkUpdates.CheckState = System.Windows.Forms.CheckState.Checked;
      resources.ApplyResources(this.chkUpdates, "chkUpdates");
      this.chkUpdates.Name = "chkUpdates";
      // 
      // btnSync
      // 
      resources.ApplyResources(this.btnSync, "btnSync");
      this.btnSync.Name = "btnSync";
      this.btnSync.Click += new System.EventHandler(this.btnSync_Click);
      // 
      // lstInfo
      // 
      resources.ApplyResources(this.lstInfo, "lstInfo");
      this.lstInfo.Name = "lstInfo";
      // 
      // lblUpload
      // 
      resources.ApplyResources(this.lblUpload, "lblUpload");
      this.lblUpload.ForeColor = System.Drawing.Color.Red;
      this.lblUpload.Name = "lblUpload";
      // 
      // lblConn
      // 
      resources.ApplyResources(this.lblConn, "lblConn");
      this.lblConn.ForeColor = System.Drawing.Color.ForestGreen;
      this.lblConn.Name = "lblConn";
      // 
      // btnNext
      // 
      resources.ApplyResources(this.btnNext, "btnNext");
      this.btnNext.Name = "btnNext";
      this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // chkGetInbounds
      // 
      resources.ApplyResources(this.chkGetInbounds, "chkGetInbounds");
      this.chkGetInbounds.Name = "chkGetInbounds";
      // 
      // frmSync
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.ControlBox = false;
      this.Controls.Add(this.chkGetInbounds);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.lblURL);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.btnNext);
      this.Controls.Add(this.lblConn);
      this.Controls.Add(this.lblUpload);
      this.Controls.Add(this.lstInfo);
      this.Controls.Add(this.btnSync);
      this.Controls.Add(this.chkUpdates);
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.lblSyncScanner);
      this.MinimizeBox = false;
      this.Name = "frmSync";
      this.Load += new System.EventHandler(this.frmSync_Load);
      this.LostFocus += new System.EventHandler(this.frmSync_LostFocus);
      this.GotFocus += new System.EventHandler(this.frmSync_GotFocus);
      this.ResumeLayout(false);
    }
  }
}
