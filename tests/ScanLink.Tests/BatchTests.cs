/*
 * Each test opens a BatchSort, which sets batch mode on sort type ZB for today and, on Dispose,
 * removes ZB rows and restores the global flags. Screens are created, their Load handlers called,
 * and their buttons pressed by handler name. A child screen's callback is registered through
 * sort.Screens.On before the button that opens it is pressed, then sort.Screens.Done is called.
 * The asserts check the screen counts, sort.Screens.Said and the database rows read through
 * Ui.Rows. All tests share the App fixture, so the database and the Global state carry over from
 * one test to the next.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ScanLink.Tests
{
    /// <summary>
    /// The batch jobs as a user runs them from the batch menu, each screen driven through its own
    /// handlers, with the child screens the program opens worked inside their modal loops; then
    /// the local rules they rest on.
    /// </summary>
    [Collection("App")]
    public class BatchTests
    {
        /// <summary>
        /// The seal is used both by the outbound container and by the GetCount rows; BatchSort
        /// cleans pkgs by uldnum LIKE 'ZB%', so the seal plays no part in cleanup.
        /// </summary>
        private const string Seal = "SC9876500010";

        [Fact]
        public void OutboundOpensAUldScansRemovesOneAndClosesIt()
        {
            using (BatchSort sort = new BatchSort())
            {
                // The movement has to exist before the load is typed, and the uld row checked
                // below expects mvmtnum ZBMV1 and loadname ZBLOAD, although the load is typed as
                // "zbload".
                sort.AddLoad("ZBLOAD", "ZBMV1");
                // The counts are read inside the callbacks while each screen is open and asserted
                // only after all screens have closed: after three adds, on the remove screen after
                // removing, and back on the scan screen.
                string[] counts = new string[3];
                frmULDInfo info = new frmULDInfo();
                Ui.Call(info, "frmULDInfo_Load", null, EventArgs.Empty);
                Ui.Get<TextBox>(info, "txtLoad").Text = "zbload";
                Ui.Get<TextBox>(info, "txtSeal").Text = Seal;
                Ui.Get<TextBox>(info, "txtULD").Text = "ZBULD01";
                sort.Screens.On<frmScanULD>(delegate (frmScanULD scan)
                {
                    foreach (string track in new string[] { BatchSort.Track1, BatchSort.Track2, BatchSort.Track3 })
                        Forms.Enter(scan, "txtTrackNo", "btnAdd_Click", track);
                    counts[0] = Forms.Count(scan);
                    sort.Screens.On<frmRemove>(delegate (frmRemove remove)
                    {
                        Forms.Enter(remove, "txtScan", "btnRemove_Click", BatchSort.Track2);
                        counts[1] = Forms.Count(remove);
                        remove.Close();
                    });
                    Ui.Call(scan, "btnRemovePkg_Click", null, EventArgs.Empty);
                    counts[2] = Forms.Count(scan);
                    sort.Screens.On<frmCloseULD>(delegate (frmCloseULD close)
                    {
                        Ui.Get<TextBox>(close, "txtPerFull").Text = "80";
                        Ui.Call(close, "btnConfirm_Click", null, EventArgs.Empty);
                    });
                    Ui.Call(scan, "btnClose_Click", null, EventArgs.Empty);
                });
                Ui.Call(info, "btnDone_Click", null, EventArgs.Empty);
                sort.Screens.Done();
                Forms.Close(info);

                // Trace: three distinct parcels give "3"; removing Track2 gives "2" on the remove
                // screen and again on the scan screen.
                Assert.Equal(new string[] { "3", "2", "2" }, counts);
                // The close confirmation is the only message, so neither the adds nor the removal
                // raised an error box.
                Assert.Equal(new string[] { "Confirm: Close this ULD?" }, sort.Screens.Said);
                Assert.Equal(1, Ui.Rows("SELECT * FROM uld WHERE sorttype='ZB'"));
                Assert.Equal(1, Ui.Rows("SELECT * FROM uld WHERE uldnum='ZBULD01' AND sealnum='" + Seal + "' AND mvmtnum='ZBMV1' AND loadname='ZBLOAD' AND srv=0 AND closeuld=1 AND prcFull=80"));
                // A removal writes its own row with remp=1 and leaves the add rows in place, so
                // three add rows remain next to one removal row.
                Assert.Equal(3, Ui.Rows("SELECT * FROM pkgs WHERE uldnum='ZBULD01' AND sealnum='" + Seal + "' AND addp=1 AND remp=0"));
                Assert.Equal(1, Ui.Rows("SELECT * FROM pkgs WHERE uldnum='ZBULD01' AND remp=1 AND addp=0 AND tracknum='" + BatchSort.Track2 + "'"));
                // The job sets both pending flags; BatchSort's Dispose restores them afterwards.
                Assert.True(Global.PendingUlds && Global.PendingPkgs);
            }
        }

        [Fact]
        public void InboundShowsTheStatusCountsAParcelOnceAndRemovesIt()
        {
            using (BatchSort sort = new BatchSort())
            {
                // Item 1 of the list must join the reason code, the status code and the text of
                // the fixture's B line for HLD, "Hold at terminal".
                sort.AddStatus(BatchSort.Track1, "HLD", "01");
                frmInbound inbound = new frmInbound();
                Ui.Call(inbound, "frmInbound_Load", null, EventArgs.Empty);
                Forms.Enter(inbound, "txtTrackNo", "btnSubmit_Click", BatchSort.Track1);
                Assert.Equal("01    HLD    Hold at terminal", Ui.Get<ListBox>(inbound, "lstStatus").Items[1]);
                Forms.Enter(inbound, "txtTrackNo", "btnSubmit_Click", BatchSort.Track2);
                // Scanning Track1 a second time leaves the count at 2, because a parcel is counted
                // once.
                Forms.Enter(inbound, "txtTrackNo", "btnSubmit_Click", BatchSort.Track1);
                Assert.Equal("2", Forms.Count(inbound));
                sort.Screens.On<frmInbRemove>(delegate (frmInbRemove remove)
                {
                    Forms.Enter(remove, "txtTrackNo", "btnRemove_Click", BatchSort.Track2);
                    remove.Close();
                });
                Ui.Call(inbound, "btnRemove_Click", null, EventArgs.Empty);
                sort.Screens.Done();

                Assert.Empty(sort.Screens.Said);
                Assert.Equal("1", Forms.Count(inbound));
                Forms.Close(inbound);
                // After Track2 is removed, only Track1 remains, carrying the status from
                // pkgstatus; {d '...'} is the ODBC date literal for today.
                Assert.Equal(1, Ui.Rows("SELECT * FROM ipkgs WHERE sorttype='ZB'"));
                Assert.Equal(1, Ui.Rows("SELECT * FROM ipkgs WHERE sorttype='ZB' AND tracknum='" + BatchSort.Track1 + "' AND statuscode='HLD' AND sortdate={d '" + DateTime.Today.ToString("yyyy-MM-dd") + "'}"));
            }
        }

        [Fact]
        public void WarehouseTakesALocationScansAndRemoves()
        {
            using (BatchSort sort = new BatchSort())
            {
                frmWHS whs = new frmWHS();
                Ui.Call(whs, "frmWHS_Load", null, EventArgs.Empty);
                // The location is set before any scan, and each wpkgs row is expected to carry it
                // as whslocation AW12.
                Forms.Enter(whs, "txtLocation", "btnSet_Click", "AW12");
                Forms.Enter(whs, "txtTrackNo", "btnAdd_Click", BatchSort.Track1);
                Forms.Enter(whs, "txtTrackNo", "btnAdd_Click", BatchSort.Track2);
                Assert.Equal("2", Forms.Count(whs));
                sort.Screens.On<frmWHSRemove>(delegate (frmWHSRemove remove)
                {
                    Forms.Enter(remove, "txtTrackNo", "btnRemove_Click", BatchSort.Track1);
                    remove.Close();
                });
                Ui.Call(whs, "btnRemove_Click", null, EventArgs.Empty);
                sort.Screens.Done();

                Assert.Empty(sort.Screens.Said);
                Assert.Equal("1", Forms.Count(whs));
                Forms.Close(whs);
                Assert.Equal(1, Ui.Rows("SELECT * FROM wpkgs WHERE sorttype='ZB'"));
                Assert.Equal(1, Ui.Rows("SELECT * FROM wpkgs WHERE sorttype='ZB' AND whslocation='AW12' AND tracknum='" + BatchSort.Track2 + "'"));
            }
        }

        [Fact]
        public void ExceptionTakesAReasonFromTheELinesScansAndRemoves()
        {
            using (BatchSort sort = new BatchSort())
            {
                frmException exception = new frmException();
                Ui.Call(exception, "frmException_Load", null, EventArgs.Empty);
                ComboBox reasons = Ui.Get<ComboBox>(exception, "cboScanType");
                // Only the fixture's two E lines are offered, each as "text - code"; the B and X
                // lines are not. Index 1 is "Refused - 02", which gives exceptcode '02' below.
                Assert.Equal(new object[] { "Damaged - 01", "Refused - 02" }, reasons.Items.Cast<object>());
                reasons.SelectedIndex = 1;
                Forms.Enter(exception, "txtTrackNo", "btnAdd_Click", BatchSort.Track1);
                Forms.Enter(exception, "txtTrackNo", "btnAdd_Click", BatchSort.Track2);
                sort.Screens.On<frmExcRemove>(delegate (frmExcRemove remove)
                {
                    Forms.Enter(remove, "txtTrackNo", "btnRemove_Click", BatchSort.Track1);
                    remove.Close();
                });
                Ui.Call(exception, "btnRemove_Click", null, EventArgs.Empty);
                sort.Screens.Done();
                Forms.Close(exception);

                Assert.Empty(sort.Screens.Said);
                Assert.Equal(1, Ui.Rows("SELECT * FROM epkgs WHERE sorttype='ZB'"));
                Assert.Equal(1, Ui.Rows("SELECT * FROM epkgs WHERE sorttype='ZB' AND exceptcode='02' AND tracknum='" + BatchSort.Track2 + "'"));
            }
        }

        [Fact]
        public void SortOffersSelectOnceTheDayChosenHasSortTypes()
        {
            using (BatchSort sort = new BatchSort())
            {
                string location = MyAppSettings.Default.Location;
                // AddLoad stores the configured location, so this movement sits at ZBDAY, apart
                // from any movement at the real location.
                MyAppSettings.Default.Location = "ZBDAY";
                sort.AddLoad("ZBLOAD", "ZBMV1");
                // Today's day column is cleared, for example wed=0 on a Wednesday, so the load
                // does not run today. The invariant culture gives the English abbreviations that
                // match the column names.
                new SqlStmt().ExecuteNonQuery("UPDATE mvmt SET " + DateTime.Today.ToString("ddd", System.Globalization.CultureInfo.InvariantCulture).ToLower() + "=0 WHERE sorttype='ZB'");
                frmSort frm = new frmSort();
                Ui.Call(frm, "frmSort_Load", null, EventArgs.Empty);
                bool today = Ui.Get<Button>(frm, "btnSelect").Enabled;
                // Picking another date from the list must fill the type list with ZB and enable
                // Select. The location is restored before the asserts, so a failing assert cannot
                // leave it changed.
                Ui.Get<ComboBox>(frm, "cbxDate").SelectedIndex = 2;
                MyAppSettings.Default.Location = location;

                Assert.False(today);
                Assert.Equal(new object[] { BatchSort.Type }, Ui.Get<ComboBox>(frm, "cbxType").Items.Cast<object>());
                Assert.True(Ui.Get<Button>(frm, "btnSelect").Enabled);
                frm.Dispose();
            }
        }

        [Fact]
        public void SaveUldAndCheckUldRefuseADuplicateUldOrSeal()
        {
            using (BatchSort sort = new BatchSort())
            {
                // Trace: the first save returns "". The same ULD with a new seal gives Duplicate
                // ULD, and a new ULD with the old seal gives Duplicate Seal Number.
                Assert.Equal("", Global.SaveUld(sort.Uld("ZBRULE1", "SC9876500029")));
                Assert.Equal("Duplicate ULD", Global.SaveUld(sort.Uld("ZBRULE1", "B9876500038")));
                Assert.Equal("Duplicate Seal Number", Global.SaveUld(sort.Uld("ZBRULE2", "SC9876500029")));
                // When both the ULD and the seal match, CheckUld reports the seal. A new ULD with
                // an unused seal passes.
                Assert.Equal("Duplicate Seal Number", Global.CheckUld("ZBRULE1", "SC9876500029"));
                Assert.Equal("Duplicate ULD", Global.CheckUld("ZBRULE1", "B9876500038"));
                Assert.Equal("", Global.CheckUld("ZBRULE2", "B9876500038"));
                // The refused saves wrote nothing, so only the first row exists.
                Assert.Equal(1, Ui.Rows("SELECT * FROM uld WHERE sorttype='ZB'"));
            }
        }

        [Fact]
        public void GetCountIsTheParcelsAddedLessThoseRemovedEachOnce()
        {
            using (BatchSort sort = new BatchSort())
            {
                sort.AddPkg("ZBCOUNT", Seal, BatchSort.Track1, true);
                sort.AddPkg("ZBCOUNT", Seal, BatchSort.Track2, true);
                sort.AddPkg("ZBCOUNT", Seal, BatchSort.Track2, true);
                sort.AddPkg("ZBCOUNT", Seal, BatchSort.Track3, true);
                sort.AddPkg("ZBCOUNT", Seal, BatchSort.Track2, false);
                sort.AddPkg("ZBCOUNT", Seal, BatchSort.Track4, false);
                sort.AddPkg("ZBOTHER", Seal, BatchSort.Track4, true);
                // Trace: Track1, Track2 and Track3 are added, with Track2 added twice but counted
                // once. Removing Track2 leaves 2. Removing Track4, which was never added here,
                // does not lower the count, and the ZBOTHER row is ignored.
                Assert.Equal(2, Global.GetCount("ZBCOUNT", Seal));
            }
        }

        [Fact]
        public void CheckPendingDataFlagsUnsentUldsAndAnyParcelRowAndNeverClears()
        {
            using (BatchSort sort = new BatchSort())
            {
                SqlStmt rs = new SqlStmt();
                // This clears unsent or closed ULDs and every parcel row in the whole database,
                // not only ZB rows, so the check starts from empty tables.
                rs.ExecuteNonQuery("DELETE FROM uld WHERE srv=0 OR closeuld=1");
                foreach (string table in new string[] { "pkgs", "ipkgs", "wpkgs", "epkgs" })
                    rs.ExecuteNonQuery("DELETE FROM " + table);
                Global.PendingUlds = false;
                Global.PendingPkgs = false;
                // A ULD stored through UpdateUld with true must leave both flags false.
                Global.UpdateUld(new WebReference.XmlUld[] { sort.Uld("ZBSRV1", "B9876500010") }, true);
                Global.CheckPendingData();
                Assert.False(Global.PendingUlds || Global.PendingPkgs);

                // A locally saved ULD and one pkgs row are enough to set both flags.
                Assert.Equal("", Global.SaveUld(sort.Uld("ZBRULE3", "B9876500038")));
                sort.AddPkg("ZBRULE3", "B9876500038", BatchSort.Track1, true);
                Global.CheckPendingData();
                Assert.True(Global.PendingUlds && Global.PendingPkgs);

                // Once those rows are deleted, the flags stay true, because CheckPendingData sets
                // them but does not clear them.
                rs.ExecuteNonQuery("DELETE FROM uld WHERE sorttype='ZB'");
                rs.ExecuteNonQuery("DELETE FROM pkgs WHERE uldnum='ZBRULE3'");
                Global.CheckPendingData();
                Assert.True(Global.PendingUlds && Global.PendingPkgs);
            }
        }
    }
}
