/*
 * Runs the app's online jobs end to end. Each test opens an Online context, which supplies the
 * service Url, Location and User, and a Screens context. Screens answers each modal child form
 * with the handler registered for it by On<T>, and its Said list holds the messages the run
 * showed. Form handlers are called by name through Press and Ui.Call. The checks cover list boxes,
 * labels, local table rows, the data.txt queue and counts read back from the service. State is
 * shared through Global (SortKey, webService, SendUld and the Pending and Batch flags), the local
 * tables and data.txt. Tests that change that state reset it when they finish, so later tests in
 * the App collection start clean.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ScanLink.WebReference;
using Xunit;

namespace ScanLink.Tests
{
    /// <summary>
    /// The online jobs against a stand-in hosted in the test run, each started where a user starts
    /// it and driven through the screens' own handlers, the child screens worked inside their modal
    /// loops; then the error paths they rest on: refused calls, no reply at all, a sync that stops.
    /// </summary>
    [Collection("App")]
    public class OnlineTests
    {
        /// <summary>
        /// Tracking numbers shared by the tests. The status-row assertion and the pkgstatus cleanup
        /// match them by the prefix '1Z999AA1012345%', so any new value must keep that prefix.
        /// </summary>
        private const string Track1 = "1Z999AA10123456784";
        private const string Track2 = "1Z999AA10123456793";
        private const string Track3 = "1Z999AA10123456800";
        private const string Track4 = "1Z999AA10123456819";

        /// <summary>
        /// Shared fixture for the App collection; its Main form is the main screen whose handlers
        /// the tests press.
        /// </summary>
        private readonly AppFixture app;

        public OnlineTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void SettingsUnlockWithTheAdminLoginTestTheConnectionAndSave()
        {
            using (Online online = new Online())
            using (Screens screens = new Screens())
            {
                // Location and URL are blanked, so the values checked at the end can only come
                // from what this test typed.
                MyAppSettings.Default.Location = "";
                MyAppSettings.Default.URL = "";
                // Holds txtURL.Enabled before and after Edit. The expected {false, true} means the
                // fields start locked and unlock only once the admin login inside btnEdit_Click
                // succeeds.
                bool[] unlocked = new bool[2];
                screens.On<frmAbout>(delegate (frmAbout about)
                {
                    // Registered before Edit is pressed, so the login dialog that btnEdit_Click
                    // opens is filled in and confirmed inside its own modal loop.
                    screens.On<frmAdminLogin>(delegate (frmAdminLogin login)
                    {
                        Ui.Get<TextBox>(login, "txtAdminPwd").Text = "admin_password_placeholder";
                        Press(login, "btnOK_Click");
                    });
                    unlocked[0] = Ui.Get<TextBox>(about, "txtURL").Enabled;
                    Press(about, "btnEdit_Click");
                    unlocked[1] = Ui.Get<TextBox>(about, "txtURL").Enabled;
                    Ui.Get<TextBox>(about, "txtLocation").Text = Online.Location;
                    Ui.Get<TextBox>(about, "txtURL").Text = online.Url;
                    Ui.Get<CheckBox>(about, "chkSuperUser").Checked = true;
                    // The connection test must leave ': Success.' as the only entry in Said; any
                    // failure message would add a second entry.
                    Press(about, "btnTestConn_Click");
                    Press(about, "btnOk_Click");
                });
                Press(app.Main, "btnAbout_Click");
                screens.Done();

                // OK must save the URL to settings and Location to the registry, and enable End of
                // Movement on the main screen.
                Assert.Equal(new bool[] { false, true }, unlocked);
                Assert.Equal(new string[] { ": Success." }, screens.Said);
                Assert.Equal(online.Url, MyAppSettings.Default.URL);
                Assert.Equal(Online.Location, Global.GetRegistryParameter("Location"));
                Assert.True(Ui.Get<Button>(app.Main, "btnEndOfMovement").Enabled);
            }
            // Restores the device's registry defaults and reloads the main screen's settings, so
            // later tests start from the app's own settings and not the values typed here.
            Global.UpdateRegistryParameters(Global.DeviceTypes.MC7090);
            Ui.Call(app.Main, "LoadSettings");
        }

        [Fact]
        public void CheckForUpdateSavesTheNewerImage()
        {
            // The cab is deleted before and after, so the byte comparison can only see the file
            // this run saved.
            string cab = Path.Combine(NorleRio.FileUtil.ApplicationPath(), "update.cab");
            File.Delete(cab);
            using (new Online())
            using (Screens screens = new Screens())
            {
                // A new frmAbout is pressed without being shown. The only message must name
                // version 2 and the save path, and the saved bytes must equal
                // data/scannerupdate.bin.
                Press(new frmAbout(), "btnCheckUpdate_Click");
                screens.Done();

                Assert.Equal(new string[] { "Update: Version 2 was saved to " + cab + ". Install it to update." }, screens.Said);
                Assert.Equal(File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "scannerupdate.bin")), File.ReadAllBytes(cab));
            }
            File.Delete(cab);
        }

        [Fact]
        public void OnlineScanOpensAUldOnAChosenMovementCountsRemovesAndClosesIt()
        {
            using (new Online())
            using (Screens screens = new Screens())
            {
                // Each handler adds what its screen shows, in the order the screens appear; the
                // expected list in the first assertion traces the whole flow.
                List<string> seen = new List<string>();
                screens.On<frmSort>(delegate (frmSort sort)
                {
                    ComboBox types = Ui.Get<ComboBox>(sort, "cbxType");
                    seen.Add(string.Join(",", types.Items.Cast<string>()));
                    types.SelectedItem = "PR";
                    Press(sort, "btnSelect_Click");
                });
                // Every entry from the movement list to 'closing 1 Loose' is added while
                // btnNew_Click runs, because those screens open inside it. That is why 'open 0'
                // comes last, after the new ULD has been closed.
                screens.On<frmActiveULDs>(delegate (frmActiveULDs list)
                {
                    Press(list, "btnNew_Click");
                    seen.Add("open " + Ui.Get<ListView>(list, "lvwUlds").Items.Count);
                    // Cancel ends the active list's modal loop and returns control to
                    // btnScan_Click.
                    list.DialogResult = DialogResult.Cancel;
                });
                screens.On<frmULDInfo>(delegate (frmULDInfo info)
                {
                    Ui.Get<TextBox>(info, "txtLoad").Text = "load01";
                    Ui.Get<TextBox>(info, "txtSeal").Text = "B1234567895";
                    Press(info, "btnDone_Click");
                });
                screens.On<frmMovements>(delegate (frmMovements movements)
                {
                    ListBox lst = Ui.Get<ListBox>(movements, "lstMvmt");
                    seen.Add(string.Join(",", lst.Items.Cast<string>()));
                    // MV1002 is picked from the two movements offered, and the scan screen's
                    // lblMovement then shows it.
                    lst.SelectedItem = "MV1002";
                    Press(movements, "btnOK_Click");
                });
                screens.On<frmULDCount>(delegate (frmULDCount count)
                {
                    seen.Add(Ui.Get<Label>(count, "lblLoose").Text);
                    // The count screen is only read for lblLoose; Cancel closes it.
                    count.DialogResult = DialogResult.Cancel;
                });
                screens.On<frmRemove>(delegate (frmRemove remove)
                {
                    // Taking Track2 back out and then counting from the remove screen gives the
                    // third entry, '1 Loose'.
                    Ui.Get<TextBox>(remove, "txtScan").Text = Track2;
                    Press(remove, "btnRemove_Click");
                    Press(remove, "btnULDCount_Click");
                    remove.DialogResult = DialogResult.Cancel;
                });
                screens.On<frmCloseULD>(delegate (frmCloseULD close)
                {
                    seen.Add("closing " + Ui.Get<Label>(close, "lblLoose").Text);
                    // Confirming passes through the 'Confirm: Close this ULD?' question, which
                    // must be the only message in Said.
                    Ui.Get<TextBox>(close, "txtPerFull").Text = "75";
                    Press(close, "btnConfirm_Click");
                });
                screens.On<frmScanULD>(delegate (frmScanULD scan)
                {
                    seen.Add(Ui.Get<Label>(scan, "lblMovement").Text);
                    // Sent runs after each add, so the count asked for next reflects the server
                    // once the background sender has delivered the scan: 1 Loose after Track1, 2
                    // Loose after Track2.
                    foreach (string track in new string[] { Track1, Track2 })
                    {
                        Ui.Get<TextBox>(scan, "txtTrackNo").Text = track;
                        Press(scan, "btnAdd_Click");
                        Sent();
                        Press(scan, "btnULDCount_Click");
                    }
                    Press(scan, "btnRemovePkg_Click");
                    Press(scan, "btnClose_Click");
                });
                Press(app.Main, "btnScan_Click");
                screens.Done();

                Assert.Equal(new string[] { "PR,TW", "MV1001,MV1002", "MV1002", "1 Loose", "2 Loose", "1 Loose", "closing 1 Loose", "open 0" }, seen);
                Assert.Equal(new string[] { "Confirm: Close this ULD?" }, screens.Said);
                // Once the flow ends, SortKey.SortType is empty again, so the PR sort chosen here
                // does not carry over to the next scan.
                Assert.Equal("", Global.SortKey.SortType);
            }
        }

        [Fact]
        public void DeleteAUldChosenFromTheActiveListAfterScanningIntoIt()
        {
            using (new Online())
            using (Screens screens = new Screens())
            {
                // Opens SC1234567902 at the service for today's PR sort, so the active list shows
                // it as its only row.
                Open("SC1234567902", "AKE00001", DateTime.Today);
                Global.SortKey.SortDate = DateTime.Today;
                Global.SortKey.SortType = "PR";
                List<string> seen = new List<string>();
                screens.On<frmActiveULDs>(delegate (frmActiveULDs list)
                {
                    ListView rows = Ui.Get<ListView>(list, "lvwUlds");
                    // Joins the text of the row's sub-items, giving seal, ULD number and load:
                    // 'SC1234567902 AKE00001 LOAD02'.
                    seen.Add(string.Join(" ", rows.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
                    rows.Items[0].Selected = true;
                    // Select opens the scan screen on that row, whose lblSeal shows the seal.
                    // Delete then opens frmDeleteULD, whose lstInfo lines are added before 'open
                    // 0'.
                    Press(list, "btnSelect_Click");
                    Press(list, "btnDelete_Click");
                    seen.Add("open " + rows.Items.Count);
                    list.DialogResult = DialogResult.Cancel;
                });
                screens.On<frmScanULD>(delegate (frmScanULD scan)
                {
                    seen.Add(Ui.Get<Label>(scan, "lblSeal").Text);
                    Ui.Get<TextBox>(scan, "txtTrackNo").Text = Track4;
                    Press(scan, "btnAdd_Click");
                    // Waits for the Track4 line to leave the queue, so the queue is empty before
                    // the ULD is deleted.
                    Sent();
                    scan.DialogResult = DialogResult.Cancel;
                });
                screens.On<frmDeleteULD>(delegate (frmDeleteULD delete)
                {
                    Ui.Get<TextBox>(delete, "txtSeal").Text = "SC1234567902";
                    Press(delete, "btnDone_Click");
                    seen.AddRange(Ui.Get<ListBox>(delete, "lstInfo").Items.Cast<string>());
                    delete.DialogResult = DialogResult.Cancel;
                });
                // The active list is shown directly, not from the main screen, so it is built from
                // the SortKey set above.
                frmActiveULDs active = new frmActiveULDs();
                active.ShowDialog();
                active.Dispose();
                screens.Done();

                Assert.Equal(new string[] { "SC1234567902 AKE00001 LOAD02", "SC1234567902", "ULD SC1234567902 deleted.", "open 0" }, seen);
                Assert.Empty(screens.Said);
            }
        }

        [Fact]
        public void SyncUploadsEveryBatchTableThenDownloadsMovementsOpenUldsAndStatuses()
        {
            using (Online online = new Online())
            using (Screens screens = new Screens())
            {
                GetLoadPlansResponse plans = null;
                // Movements are fetched first and the call must succeed before any batch data is
                // stored.
                Assert.True(Global.WS_GetMovements(ref plans));
                // B1234567911 is opened at the service for tomorrow. After the sync it must be the
                // only uld row, with srv=1, closeuld=0 and tomorrow's sort date.
                Open("B1234567911", "B1234567911", DateTime.Today.AddDays(1));
                // B1234567902 exists only locally. It is saved as a batch ULD and later saved
                // again with true and 50; after the sync, removing from it is refused as closed.
                XmlUld uld = Uld("B1234567902", "B1234567902", "LOAD01", "MV1001");
                Global.SaveUld(uld);
                // Track1 and Track3 are added and Track3 is removed, leaving one parcel. The
                // queued Track4 line below adds a second, giving the packageCount of 2 checked for
                // B1234567902.
                Pkg(uld, Track1, true);
                Pkg(uld, Track3, true);
                Pkg(uld, Track3, false);
                Global.SaveUld(uld, true, 50);
                // One row each goes into the warehouse, inbound and exception tables; the sync
                // must send all of them and empty every table.
                Scan("wpkgs", Track2);
                Scan("ipkgs", Track1);
                Scan("epkgs", Track4);
                // Both pending flags are set, and the sync must clear them along with BatchMode.
                Global.PendingUlds = true;
                Global.PendingPkgs = true;

                frmSync sync = new frmSync();
                // The current sender is kept so the test can prove the sync replaced it with a new
                // one.
                sendUld sender = Global.SendUld;
                Press(sync, "frmSync_Load");
                // Queue lines are item, seal and a yyyyMMddHHmmss stamp, separated by tabs. Track2
                // under B1234567911 gives that ULD its count of 1.
                NorleRio.FileUtil queue = NorleRio.FileUtil.NewFileUtil("data.txt");
                queue.Add(Track4 + "\t" + uld.sealNumber + "\t" + DateTime.Now.ToString("yyyyMMddHHmmss"));
                queue.Add(Track2 + "\t" + "B1234567911" + "\t" + DateTime.Now.ToString("yyyyMMddHHmmss"));
                queue.Close();
                // Ticking chkGetInbounds adds the status download, reported as '4 status records
                // received'; the four rows are then found by the tracking-number prefix.
                Ui.Get<CheckBox>(sync, "chkGetInbounds").Checked = true;
                Press(sync, "btnSync_Click");
                string[] info = Ui.Get<ListBox>(sync, "lstInfo").Items.Cast<string>().ToArray();
                Press(sync, "btnExit_Click");
                screens.Done();

                // The step lines fix the order: batch ULDs, queued scans, each kind of batch scan,
                // closing batch ULDs, then the three downloads.
                Assert.Equal(new string[] { "Sending Batch ULDs", "Sending pending scans", "Sending Batch scans", "Sending Warehouse Scans",
                    "Sending Inbound Scans", "Sending Exception Scans", "Closing Batch ULDs", "Getting active movements/loads",
                    "Getting active ULDs", "Getting inbound status data", "4 status records received", "Done" }, info);
                foreach (string table in new string[] { "pkgs", "wpkgs", "ipkgs", "epkgs" })
                    Assert.Equal(0, Ui.Rows("SELECT * FROM " + table));
                Assert.Equal(0, Queued());
                Assert.Equal(1, Ui.Rows("SELECT * FROM uld"));
                Assert.Equal(1, Ui.Rows("SELECT * FROM uld WHERE sealnum='B1234567911' AND srv=1 AND closeuld=0 AND sortdate={d '" + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd") + "'}"));
                Assert.Equal(5, Ui.Rows("SELECT * FROM mvmt"));
                Assert.Equal(4, Ui.Rows("SELECT * FROM pkgstatus WHERE tracknum LIKE '1Z999AA1012345%'"));
                Assert.Equal(2, Count("B1234567902").packageCount);
                Assert.Equal(1, Count("B1234567911").packageCount);
                // A remove from B1234567902 is refused with 'is closed', which shows the sync
                // closed the batch ULD.
                Assert.Contains("is closed", Remove("B1234567902", Track1).msgName);
                Assert.False(Global.PendingUlds || Global.PendingPkgs || Global.BatchMode);
                Assert.NotSame(sender, Global.SendUld);
                Assert.Empty(screens.Said);
            }
            // The sync wrote open ULDs and statuses into shared tables; they are deleted so other
            // tests start without them.
            new SqlStmt().ExecuteNonQuery("DELETE FROM uld");
            new SqlStmt().ExecuteNonQuery("DELETE FROM pkgstatus WHERE tracknum LIKE '1Z999AA1012345%'");
        }

        [Fact]
        public void EndOfMovementListsTheOpenMovementsAndClosesTheChosenOne()
        {
            using (new Online())
            using (Screens screens = new Screens())
            {
                List<string> seen = new List<string>();
                screens.On<frmEOODate>(delegate (frmEOODate eom)
                {
                    ListView loads = Ui.Get<ListView>(eom, "lvwLoads");
                    seen.Add(string.Join(",", loads.Items.Cast<ListViewItem>().Select(i => i.Text)));
                    // The third row, MV2001, is selected; after the close it must drop out of the
                    // list.
                    loads.Items[2].Selected = true;
                    Press(eom, "btnCloseMvmt_Click");
                    seen.Add(string.Join(",", loads.Items.Cast<ListViewItem>().Select(i => i.Text)));
                    eom.DialogResult = DialogResult.Cancel;
                });
                Press(app.Main, "btnEndOfMovement_Click");
                screens.Done();

                Assert.Equal(new string[] { "MV1001,MV1002,MV2001,MV3001", "MV1001,MV1002,MV3001" }, seen);
                // Closing first asks for confirmation naming the movement and its load, then
                // reports the movement closed.
                Assert.Equal(new string[] { "Confirm: Close movement MV2001 (LOAD02)?", ": Movement MV2001 closed." }, screens.Said);
            }
        }

        [Fact]
        public void ExitStopsTheBackgroundSender()
        {
            // The sender's worker thread is captured before Exit so it can be checked after
            // shutdown.
            Thread worker = Ui.Get<Thread>(Global.SendUld, "workerThread");
            // Exit ends the message loop it runs in; here that is a loop of its own, so the test
            // run goes on.
            Thread ui = new Thread(delegate ()
            {
                Form host = new Form();
                // btnExit_Click runs from the host form's Load event, so it runs on this thread
                // inside the loop that Application.Run started.
                host.Load += delegate { Press(app.Main, "btnExit_Click"); };
                Application.Run(host);
            });
            ui.Start();
            // The test needs both results: the loop must end within 20,000 ms, and the worker must
            // no longer be alive.
            bool ended = ui.Join(20000);
            bool stopped = !worker.IsAlive;
            // A new sender replaces the stopped one, so later tests still have a queue that
            // drains.
            Global.SendUld = new sendUld();

            Assert.True(ended);
            Assert.True(stopped);
        }

        [Fact]
        public void RefusedCallsShowTheStandInsReason()
        {
            using (new Online())
            using (Screens screens = new Screens())
            {
                // SC1234567902 is opened so a second open with that seal is refused. B1234567911
                // is opened and then closed at 90 percent, so a remove from it is refused.
                Open("SC1234567902", "AKE00002", DateTime.Today);
                Open("B1234567911", "B1234567911", DateTime.Today);
                CloseUldRequest close = Ask(new CloseUldRequest());
                close.sealNumber = "B1234567911";
                close.pctFull = 90;
                Assert.True(Global.webService.CloseUld(close).success);

                // Unknown seal: the delete screen lists the reason.
                frmDeleteULD delete = new frmDeleteULD();
                Ui.Get<TextBox>(delete, "txtSeal").Text = "B1234567895";
                Press(delete, "btnDone_Click");
                // In lstInfo the reason follows msgErrorReply directly; the lines are joined with
                // no separator before comparing.
                Assert.Equal(Properties.Resources.msgErrorReply + "Unknown seal number 'B1234567895'", string.Join("", Ui.Get<ListBox>(delete, "lstInfo").Items.Cast<string>()));
                // These forms are never shown, so their Closing handlers are pressed by hand, with
                // the form as sender and a new CancelEventArgs.
                Press(delete, "frmDeleteULD_Closing", delete, new System.ComponentModel.CancelEventArgs());

                // Duplicate seal: the new ULD is not opened and no scanning starts.
                GetLoadPlansResponse plans = null;
                // Movements are loaded and today's PR sort is set, as the scan flow does before
                // the info screen opens.
                Global.WS_GetMovements(ref plans);
                Global.SortKey.SortDate = DateTime.Today;
                Global.SortKey.SortType = "PR";
                frmULDInfo info = new frmULDInfo();
                Press(info, "frmULDInfo_Load");
                Ui.Get<TextBox>(info, "txtLoad").Text = "LOAD02";
                Ui.Get<TextBox>(info, "txtSeal").Text = "SC1234567902";
                Ui.Get<TextBox>(info, "txtULD").Text = "AKE00003";
                Press(info, "btnDone_Click");
                // A refused open must leave DialogResult other than OK, so no scan screen would
                // follow.
                Assert.NotEqual(DialogResult.OK, info.DialogResult);
                Press(info, "frmULDInfo_Closing", info, new System.ComponentModel.CancelEventArgs());

                // Closed ULD: a parcel can no longer be taken out.
                frmRemove remove = new frmRemove();
                remove.uld = Uld("B1234567911", "B1234567911", "LOAD02", "MV2001");
                Press(remove, "frmRemove_Load");
                Ui.Get<TextBox>(remove, "txtScan").Text = Track1;
                Press(remove, "btnRemove_Click");
                Press(remove, "frmRemove_Closing", remove, new System.ComponentModel.CancelEventArgs());
                screens.Done();

                // Refusals reach the user as ': ' plus msgErrorReply and the reason, in the order
                // the screens were used. The delete screen's reason is not in Said because it went
                // to lstInfo.
                Assert.Equal(new string[] {
                    ": " + Properties.Resources.msgErrorReply + "Duplicate seal number SC1234567902",
                    ": " + Properties.Resources.msgErrorReply + "ULD B1234567911 seal B1234567911 is closed" }, screens.Said);
                // After a refused remove, the item number stays in the scan box.
                Assert.Equal(Track1, Ui.Get<TextBox>(remove, "txtScan").Text);
            }
        }

        [Fact]
        public void NoReplyAtAllIsReportedAndQueuedScansWaitForTheStandIn()
        {
            using (Online online = new Online())
            using (Screens screens = new Screens())
            {
                Open("B1234567895", "B1234567895", DateTime.Today);
                // Pointing webService at the URL from StandIn.Down() makes every call fail to
                // connect.
                string down = StandIn.Down();
                Global.webService.Url = down;
                // The first message in Said is expected to be the connection failure, which starts
                // with msgConnectionFailure.
                Press(app.Main, "btnScan_Click");

                string[] status = new string[2];
                screens.On<frmScanULD>(delegate (frmScanULD scan)
                {
                    StatusBar bar = Ui.Get<StatusBar>(scan, "statusBar");
                    Ui.Get<TextBox>(scan, "txtTrackNo").Text = Track1;
                    Press(scan, "btnAdd_Click");
                    // The scan is queued. The sender cannot connect and shows a 'Retry in' status.
                    // Only the first eight characters are kept, which is exactly 'Retry in'.
                    Wait(delegate { return bar.Text.StartsWith("Retry in"); });
                    status[0] = Queued() + " queued, " + bar.Text.Substring(0, 8);
                    // The working URL is restored before Close. Said[1] is expected to be
                    // msgBufferError from this close, and Sent then waits until the line is
                    // delivered and the bar shows 'Success'.
                    Global.webService.Url = online.Url;
                    Press(scan, "btnClose_Click");
                    Sent();
                    status[1] = bar.Text;
                    scan.DialogResult = DialogResult.Cancel;
                });
                frmScanULD form = new frmScanULD();
                form.uld = Uld("B1234567895", "B1234567895", "LOAD02", "MV2001");
                form.ShowDialog();
                form.Dispose();
                screens.Done();

                Assert.Equal(2, screens.Said.Count);
                Assert.StartsWith(Properties.Resources.msgConnectionFailure + ": ", screens.Said[0]);
                Assert.Equal(": " + Properties.Resources.msgBufferError, screens.Said[1]);
                Assert.Equal(new string[] { "1 queued, Retry in", "Success" }, status);
                // The queued scan arrived at the service after all, giving a count of 1.
                Assert.Equal(1, Count("B1234567895").packageCount);
            }
        }

        [Fact]
        public void QueuedScansGoOutUnderTheirOwnSealAndARefusedOneWaitsToBeSentAgain()
        {
            using (new Online())
            {
                try
                {
                    Open("B1234567895", "B1234567895", DateTime.Today);
                    Open("SC1234567902", "AKE00004", DateTime.Today);
                    // Two lines, each under a different seal. A count of 1 on each seal shows
                    // every line goes out under the seal written in it.
                    Requeue(Track1 + "\tB1234567895", Track2 + "\tSC1234567902");
                    Sent();
                    int[] counts = { Count("B1234567895").packageCount, Count("SC1234567902").packageCount };
                    // SC1234567902 is closed, so the next line queued under it is refused.
                    CloseUldRequest close = Ask(new CloseUldRequest());
                    close.sealNumber = "SC1234567902";
                    close.pctFull = 90;
                    Assert.True(Global.webService.CloseUld(close).success);
                    // Track3 under the closed seal is refused. The sender keeps the line and moves
                    // to 'Retry in', which leaves Queued at 1.
                    Requeue(Track3 + "\tSC1234567902");
                    // The worker object's statusMessage is read directly, because no screen is
                    // open to display it.
                    object worker = Ui.Get<object>(Global.SendUld, "workerObject");
                    Wait(delegate { return Ui.Get<string>(worker, "statusMessage").StartsWith("Retry in"); });

                    Assert.Equal(new int[] { 1, 1 }, counts);
                    Assert.Equal(1, Queued());
                }
                finally
                {
                    // An empty Requeue leaves data.txt empty with a fresh sender, so the refused
                    // line cannot reach later tests even when an assertion fails.
                    Requeue();
                }
            }
        }

        [Fact]
        public void SyncKeepsRefusedScansAndStillCountsThemPending()
        {
            using (new Online())
            using (Screens screens = new Screens())
            using (new System.Threading.Timer(delegate { Global.webService.Url = StandIn.Down(); }, null, 20000, Timeout.Infinite))
            {
                // An empty tracking number in each of the three tables makes each send fail with
                // 'Error! A scan has no item'.
                Scan("wpkgs", "");
                Scan("ipkgs", "");
                Scan("epkgs", "");
                frmSync sync = new frmSync();
                Press(sync, "frmSync_Load");
                Press(sync, "btnSync_Click");
                string[] first = Ui.Get<ListBox>(sync, "lstInfo").Items.Cast<string>().ToArray();
                // Giving the epkgs row a tracking number lets it go on the second sync. Errors
                // drop from 3 to 2, and the row counts end at 1, 1, 0.
                new SqlStmt().ExecuteNonQuery("UPDATE epkgs SET tracknum='" + Track4 + "'");
                Press(sync, "btnSync_Click");
                string[] second = Ui.Get<ListBox>(sync, "lstInfo").Items.Cast<string>().ToArray();
                // PendingPkgs must stay set while refused rows remain.
                bool pending = Global.PendingPkgs;
                Press(sync, "btnExit_Click");
                screens.Done();

                Assert.Equal(3, first.Count(line => line == "Error! A scan has no item"));
                Assert.Equal(2, second.Count(line => line == "Error! A scan has no item"));
                Assert.True(pending);
                Assert.Equal(new int[] { 1, 1, 0 }, new string[] { "wpkgs", "ipkgs", "epkgs" }.Select(t => Ui.Rows("SELECT * FROM " + t)));
                // Leaving with unsent scans asks the msgExitNoSync question, which is the only
                // message.
                Assert.Equal(new string[] { Properties.Resources.msgConfirm + ": " + Properties.Resources.msgExitNoSync }, screens.Said);
            }
            // The rows that were never sent are deleted here.
            foreach (string table in new string[] { "wpkgs", "ipkgs" })
                new SqlStmt().ExecuteNonQuery("DELETE FROM " + table);
        }

        [Fact]
        public void SyncStopsAfterAnOpeningThatGetsNoReply()
        {
            using (Online online = new Online())
            using (Screens screens = new Screens())
            {
                GetLoadPlansResponse plans = null;
                Assert.True(Global.WS_GetMovements(ref plans));
                XmlUld uld = Uld("B1234567902", "B1234567902", "LOAD01", "MV1001");
                Global.SaveUld(uld);
                Pkg(uld, Track1, true);
                Scan("wpkgs", Track2);
                Global.PendingPkgs = true;

                frmSync sync = new frmSync();
                Press(sync, "frmSync_Load");
                // The connection is cut after Load and before Sync, so the failure happens inside
                // the sync itself.
                Global.webService.Url = StandIn.Down();
                Press(sync, "btnSync_Click");
                string[] info = Ui.Get<ListBox>(sync, "lstInfo").Items.Cast<string>().ToArray();
                bool connected = Ui.Get<Label>(sync, "lblConn").Visible;
                bool pending = Global.PendingUlds;
                Press(sync, "btnExit_Click");
                screens.Done();

                // The sync reaches pending scans and then stops: there are no batch scans and no
                // closing step, and the last two lines are the failure and Done.
                Assert.Equal("Sending Batch ULDs", info[0]);
                Assert.Contains("Sending pending scans", info);
                Assert.DoesNotContain("Sending Batch scans", info);
                Assert.DoesNotContain("Closing Batch ULDs", info);
                Assert.Equal(new string[] { Properties.Resources.msgConnectionFailure, "Done" }, info.Skip(info.Length - 2));
                Assert.True(pending);
                Assert.False(connected);
                Assert.Equal(new string[] { Properties.Resources.msgConfirm + ": " + Properties.Resources.msgExitNoSync }, screens.Said);
                // Nothing was uploaded: the ULD is still srv=0, the pkgs and wpkgs rows remain,
                // and PendingUlds stays set.
                Assert.Equal(1, Ui.Rows("SELECT * FROM uld WHERE sealnum='B1234567902' AND srv=0"));
                Assert.Equal(1, Ui.Rows("SELECT * FROM pkgs"));
                Assert.Equal(1, Ui.Rows("SELECT * FROM wpkgs"));
                // BatchMode is still false after the stopped sync.
                Assert.False(Global.BatchMode);
            }
            foreach (string table in new string[] { "uld", "pkgs", "wpkgs" })
                new SqlStmt().ExecuteNonQuery("DELETE FROM " + table);
        }

        /// <summary>
        /// Calls a form's event handler by name with a null sender and EventArgs.Empty.
        /// </summary>
        private static void Press(object form, string handler)
        {
            Ui.Call(form, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Overload for handlers that need a real sender or event arguments, such as the Closing
        /// handlers.
        /// </summary>
        private static void Press(object form, string handler, object sender, EventArgs e)
        {
            Ui.Call(form, handler, sender, e);
        }

        /// <summary>
        /// Lines still queued in data.txt for the background sender.
        /// </summary>
        private static int Queued()
        {
            NorleRio.FileUtil fl = NorleRio.FileUtil.NewFileUtil("data.txt");
            // Seeks to the start first so every line is counted, not just those after the file's
            // current position.
            fl.Seek(0, SeekOrigin.Begin);
            string line;
            int offset, n = 0;
            // Counts one line per successful NextString until it returns false.
            while (fl.NextString(out line, out offset))
                n++;
            fl.Close();
            return n;
        }

        /// <summary>
        /// Stops the sender, leaves data.txt holding just these lines (item and seal, stamped now)
        /// and starts a new sender, as the sync screen does.
        /// </summary>
        private static void Requeue(params string[] lines)
        {
            // The sender is shut down before data.txt is deleted, so the file is replaced while no
            // sender is running.
            Global.SendUld.ShutDown();
            File.Delete(Path.Combine(NorleRio.FileUtil.ApplicationPath(), "data.txt"));
            NorleRio.FileUtil queue = NorleRio.FileUtil.NewFileUtil("data.txt");
            foreach (string line in lines)
                queue.Add(line + "\t" + DateTime.Now.ToString("yyyyMMddHHmmss"));
            queue.Close();
            Global.SendUld = new sendUld();
        }

        /// <summary>
        /// Waits, with the screens still answering, until the sender has sent every queued line.
        /// </summary>
        private static void Sent()
        {
            // Needs both an empty data.txt and the sender's AllSent to be true.
            Wait(delegate { return Queued() == 0 && Global.SendUld.AllSent; });
        }

        private static void Wait(Func<bool> done)
        {
            // Throws after 20,000 ms, so a stuck sender fails the test instead of hanging it.
            if (!Ui.Until(done, 20000))
                throw new TimeoutException("Waited in vain");
        }

        private static T Ask<T>(T request) where T : XmlRequest
        {
            // Every request carries Online's Location and User.
            request.location = Online.Location;
            request.userName = Online.User;
            return request;
        }

        /// <summary>
        /// Copies only year, month and day; the time of day is dropped.
        /// </summary>
        private static XmlDate Date(DateTime d)
        {
            XmlDate x = new XmlDate();
            x.year = d.Year;
            x.month = d.Month;
            x.day = d.Day;
            return x;
        }

        /// <summary>
        /// Opens a ULD on LOAD02 (movement MV2001, sort PR) at the stand-in, as another scanner would.
        /// </summary>
        private static void Open(string seal, string uldNumber, DateTime sortDate)
        {
            OpenUldRequest request = Ask(new OpenUldRequest());
            request.sealNumber = seal;
            request.uldNumber = uldNumber;
            // Load, movement, movement type and sort are fixed, so every ULD opened here is on
            // LOAD02, MV2001, sort PR.
            request.loadChartId = "LOAD02";
            request.mvmtNum = "MV2001";
            request.mvmtType = "A";
            request.sortType = "PR";
            request.sortDate = Date(sortDate);
            // The test fails at once if the service does not report success for the open.
            Assert.True(Global.webService.OpenUld(request).success);
        }

        private static GetCountsForUldResponse Count(string seal)
        {
            GetCountsForUldRequest request = Ask(new GetCountsForUldRequest());
            request.sealNumber = seal;
            return Global.webService.GetCountsForUld(request);
        }

        private static RemFromUld2Response Remove(string seal, string track)
        {
            RemFromUld2Request request = Ask(new RemFromUld2Request());
            request.parentSeal = seal;
            // A single event carrying only the item number.
            XmlEvent ev = new XmlEvent();
            ev.item = track;
            request.events = new XmlEvent[] { ev };
            return Global.webService.RemFromUld2(request);
        }

        private static XmlUld Uld(string seal, string uldNumber, string load, string mvmt)
        {
            XmlUld uld = new XmlUld();
            uld.sealNumber = seal;
            uld.uldNumber = uldNumber;
            uld.loadChartId = load;
            uld.mvmtNum = mvmt;
            // The sort is always PR with today's date, whatever seal or load is passed in.
            uld.sortType = "PR";
            uld.sortDate = Date(DateTime.Today);
            return uld;
        }

        /// <summary>
        /// A batch parcel row as the batch scan (add) and remove screens store it.
        /// </summary>
        private static void Pkg(XmlUld uld, string track, bool add)
        {
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();
            sqh.Add("uldnum", uld.uldNumber);
            sqh.Add("sealnum", uld.sealNumber);
            sqh.Add("tracknum", track);
            sqh.Add("addp", add);
            // addp and remp are always opposite, so each row is either an add or a remove.
            sqh.Add("remp", !add);
            sqh.Add("eventtime", DateTime.Now);
            new SqlStmt().ExecuteNonQuery(sqh.BuildInsert("INSERT INTO pkgs"));
        }

        /// <summary>
        /// A batch warehouse (wpkgs), inbound (ipkgs) or exception (epkgs) scan of today's PR sort.
        /// </summary>
        private static void Scan(string table, string track)
        {
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();
            // Only wpkgs gets a warehouse location. epkgs gets an exception code where the other
            // tables get a three-space status code.
            if (table == "wpkgs")
                sqh.Add("whslocation", "AW0102");
            sqh.Add("tracknum", track);
            if (table == "epkgs")
                sqh.Add("exceptcode", "01");
            else
                sqh.Add("statuscode", "   ");
            sqh.Add("sorttype", "PR");
            sqh.Add("sortdate", DateTime.Today);
            sqh.Add("eventtime", DateTime.Now);
            // The table name is joined straight into the insert, so callers must pass one of the
            // batch table names.
            new SqlStmt().ExecuteNonQuery(sqh.BuildInsert("INSERT INTO " + table));
        }
    }
}
