/*
 * Drains the queue file data.txt to the tsl service on a background thread. DoWork polls every 50
 * ms and reads records in file order into a batch that holds one seal's records, up to
 * Global.Const.MAX_BATCH. It hands the batch to SendBatch, which posts it with AddToUld2 and
 * deletes the sent records from the file only on success. After a failure the loop waits naptime
 * milliseconds, showing a countdown, before it reads the file again. Status text is shared through
 * statusMessage and shown with _parent.Invoke, so the status bar is touched only on the UI thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Web.Services;
using System.Web.Services.Protocols;
using NorleRio;
using OpenNETCF.Net;

namespace ScanLink
{
    public class Worker
    {
        /// <summary>
        /// volatile so the loop on the worker thread sees the write that RequestStop makes from
        /// another thread.
        /// </summary>
        private volatile bool _shouldStop;
        public StatusBar _statusBar;
        private EventHandler _eventHandler;
        public Control _parent;
        /// <summary>
        /// Written on the worker thread before each Invoke and read by UpdateStatus on the UI
        /// thread.
        /// </summary>
        private string statusMessage = "";

        public void DoWork()
        {
            _eventHandler = new EventHandler(UpdateStatus);
            bool fail = false;
            // naptime is read only while fail is true, so this 1 ms start value never delays the
            // first pass.
            naptime = 1;
            DateTime Now = DateTime.Now;
            TimeSpan ts = TimeSpan.FromTicks(Now.Ticks);
            // -1 never equals a whole count of elapsed seconds, so the first waiting pass always
            // posts a countdown message.
            int lastCount = -1;

            while (!_shouldStop)
            {
                Thread.Sleep(50);
                bool sendNow = true;
                if (fail)
                {
                    Now = DateTime.Now;
                    // Example: after a failure naptime is 30000. At 12.4 s elapsed, TotalSeconds
                    // truncates to 12 and the status reads Retry in 18 seconds; later passes
                    // within that same second post nothing new.
                    TimeSpan elapsed = TimeSpan.FromTicks(Now.Ticks).Subtract(ts);
                    if ((int)elapsed.TotalSeconds != lastCount)
                    {
                        lastCount = (int)elapsed.TotalSeconds;
                        MyStatusUpdate("Retry in " + (naptime / 1000 - (int)elapsed.TotalSeconds).ToString() + " seconds");
                    }
                    // The file is not read at all until naptime has passed since the failure.
                    if (elapsed.TotalMilliseconds < naptime)
                        sendNow = false;
                }
                if (sendNow)
                {
                    string SealNum = "";
                    ArrayList arrUld = new ArrayList();
                    // Opened on each pass and closed before sending, so SendBatch can reopen the
                    // file to delete entries.
                    FileUtil fl = FileUtil.NewFileUtil("data.txt");
                    fl.Seek(0, SeekOrigin.Begin);
                    string rData = "";
                    int offset;
                    // NextString yields each record's text and its offset. The offset is kept so
                    // SendBatch can delete exactly these records.
                    while (fl.NextString(out rData, out offset))
                    {
                        // Fields are tab-separated: item, seal, then a 14-character time of four
                        // year digits followed by two digits each for month, day, hour, minute and
                        // second.
                        string[] fields = rData.Split('\t');
                        UldData rec = new UldData();
                        rec.Item = fields[0];
                        // The six slices must form a valid date and time, or the DateTime
                        // constructor throws.
                        rec.EventTime = new DateTime(Global.atoi(fields[2].Substring(0, 4)), Global.atoi(fields[2].Substring(4, 2)), Global.atoi(fields[2].Substring(6, 2)), Global.atoi(fields[2].Substring(8, 2)), Global.atoi(fields[2].Substring(10, 2)), Global.atoi(fields[2].Substring(12, 2)));
                        rec.offset = offset;
                        // One batch holds at most 20 records for one seal. A record with a new
                        // seal ends the batch before it is added, so the next pass starts with it.
                        if (SealNum != "" && SealNum != fields[1])
                            break;
                        arrUld.Add(rec);
                        // The first record's seal fixes the seal for the whole batch.
                        if (SealNum == "")
                            SealNum = fields[1];
                        if (arrUld.Count == Global.Const.MAX_BATCH)
                            break;
                    }
                    fl.Close();
                    // A pass that finds no records means the queue is empty, which is what AllSent
                    // then reports.
                    if (arrUld.Count > 0)
                    {
                        // fail carries into the next iteration, where it turns on the wait.
                        fail = SendBatch(arrUld, SealNum);
                        if (fail)
                        {
                            // A failed batch waits 30 s measured from now. The same records are
                            // read again afterwards because they are still in the file.
                            naptime = 30 * 1000;
                            ts = TimeSpan.FromTicks(DateTime.Now.Ticks);
                        }
                    }
                    else
                        _allSent = true;
                }
            }
        }
        /// <summary>
        /// SendBatch clears this at the start of every send, and DoWork sets it only when a pass
        /// finds no records.
        /// </summary>
        private bool _allSent;
        public bool AllSent
        {
            get {return _allSent;}
        }

        /// <summary>
        /// Runs on the UI thread through Control.Invoke. An exception raised while setting the text
        /// is swallowed.
        /// </summary>
        private void UpdateStatus(object sender, EventArgs args)
        {
            try
            {
                if (_statusBar != null)
                    _statusBar.Text = statusMessage;
            }
            catch
            { }
        }

        /// <summary>
        /// Only sets the flag. The loop exits at its next check, after any send in progress, which
        /// is why sendUld.ShutDown joins the thread afterwards.
        /// </summary>
        public void RequestStop()
        {
            _shouldStop = true;
        }

        /// <summary>
        /// Control.Invoke blocks the worker until the UI thread has run UpdateStatus.
        /// </summary>
        private void MyStatusUpdate(string m)
        {
            statusMessage = m;
            if (_parent != null)
                _parent.Invoke(_eventHandler);
        }

        /// <summary>
        /// Milliseconds to wait after a failed send. DoWork sets it to 30000 on every failure, and
        /// sendUld.NapTime can read or change it.
        /// </summary>
        public int naptime;
        private bool SendBatch(ArrayList list, string SealNum)
        {
            statusMessage = "Sending";
            if (_parent != null)
                _parent.Invoke(_eventHandler);
            _allSent = false;
            bool fail = false;

            int i = 0;
            // One XmlEvent per queued record, in the order read; only item and time are filled.
            WebReference.XmlEvent[] ev = new ScanLink.WebReference.XmlEvent[list.Count];
            foreach (UldData xdl in list)
            {
                ev[i] = new ScanLink.WebReference.XmlEvent();
                ev[i].item = xdl.Item;
                ev[i].time = new ScanLink.WebReference.XmlDateTime();
                ev[i].time.year = xdl.EventTime.Year;
                ev[i].time.month = xdl.EventTime.Month;
                ev[i].time.day = xdl.EventTime.Day;
                ev[i].time.hour = xdl.EventTime.Hour;
                ev[i].time.minute = xdl.EventTime.Minute;
                ev[i].time.second = xdl.EventTime.Second;
                i++;
            }

            ScanLink.WebReference.AddToUld2Response res = null;
            try
            {
                ScanLink.WebReference.AddToUld2Request par = new ScanLink.WebReference.AddToUld2Request();
                par.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                par.deviceName = Global.GetRegDeviceID();
                par.location = MyAppSettings.Default.Location;
                par.userName = MyAppSettings.Default.UserName;
                par.key = Global.OBRAZOAppKey;
                par.parentSeal = SealNum;
                par.events = ev;
                // Brings up the GPRS radio first when the settings enable it.
                Global.webService.RaiseGPRSConnection();
                // Any exception from these calls leaves res null, which is handled below the same
                // way as a failed reply.
                res = Global.webService.AddToUld2(par);
            }
            catch
            {
            }

            // Records are deleted only on success. A reply with success false counts as a failure
            // too, so the same records are sent again only after naptime.
            if (res != null)
            {
                if (res.success)
                {
                    // Reopens the file to delete the records by the offsets DoWork remembered.
                    FileUtil fl = FileUtil.NewFileUtil("data.txt");
                    foreach (UldData xdl in list)
                    {
                        fl.Delete(xdl.offset);
                    }
                    // Truncate runs once, after all deletes of the batch.
                    fl.Truncate();
                    fl.Close();
                }
                else
                    fail = true;
            }
            else
            {
                fail = true;
            }
            if (fail)
                statusMessage = "Error sending";
            else
                statusMessage = "Success";
            if (_parent != null)
                _parent.Invoke(_eventHandler);
            // true means failure, the opposite sense of res.success.
            return fail;
        }
    }
}
