using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ScanLink.Tests
{
    /// <summary>
    /// Batch mode on a sort of its own (type ZB, today), set as frmSync's Next and frmSort's Select
    /// set it, with Screens working the screens and message boxes opened meanwhile. Dispose puts
    /// the mode, the sort key and the pending flags back and removes the rows this sort left: ZB
    /// rows, pkgs of ZB containers, statuses of the tracking numbers below.
    /// </summary>
    internal sealed class BatchSort : IDisposable
    {
        public const string Type = "ZB";
        public const string Track1 = "1Z999AA10987654328";
        public const string Track2 = "1Z999AA10987654337";
        public const string Track3 = "1Z999AA10987654346";
        public const string Track4 = "1Z999AA10987654355";

        private readonly bool batchMode = Global.BatchMode;
        private readonly DateTime sortDate = Global.SortKey.SortDate;
        private readonly string sortType = Global.SortKey.SortType;
        private readonly bool pendingUlds = Global.PendingUlds;
        private readonly bool pendingPkgs = Global.PendingPkgs;
        public readonly Screens Screens = new Screens();

        public BatchSort()
        {
            Global.BatchMode = true;
            Global.SortKey.SortDate = DateTime.Today;
            Global.SortKey.SortType = Type;
        }

        /// <summary>
        /// One movement of a load, running every day, at the configured location, as sync stores it.
        /// </summary>
        public void AddLoad(string load, string mvmt)
        {
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();
            sqh.Add("location", MyAppSettings.Default.Location);
            sqh.Add("mvmtnum", mvmt);
            sqh.Add("mvmttype", "A");
            sqh.Add("mvmtstartdate", new DateTime(2000, 1, 1));
            sqh.Add("mvmtenddate", new DateTime(2099, 12, 31));
            sqh.Add("loadname", load);
            sqh.Add("sorttype", Type);
            foreach (string day in new string[] { "sun", "mon", "tue", "wed", "thu", "fri", "sat" })
                sqh.Add(day, true);
            sqh.Add("datacapt", false);
            new SqlStmt().ExecuteNonQuery(sqh.BuildInsert("INSERT INTO mvmt"));
        }

        public void AddStatus(string track, string status, string reason)
        {
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();
            sqh.Add("tracknum", track);
            sqh.Add("statuscode", status);
            sqh.Add("reasoncode", reason);
            new SqlStmt().ExecuteNonQuery(sqh.BuildInsert("INSERT INTO pkgstatus"));
        }

        public void AddPkg(string uld, string seal, string track, bool add)
        {
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();
            sqh.Add("uldnum", uld);
            sqh.Add("sealnum", seal);
            sqh.Add("tracknum", track);
            sqh.Add("addp", add);
            sqh.Add("remp", !add);
            sqh.Add("eventtime", DateTime.Now);
            new SqlStmt().ExecuteNonQuery(sqh.BuildInsert("INSERT INTO pkgs"));
        }

        public WebReference.XmlUld Uld(string uld, string seal)
        {
            WebReference.XmlUld bUld = new WebReference.XmlUld();
            bUld.uldNumber = uld;
            bUld.sealNumber = seal;
            bUld.mvmtNum = "ZBMV1";
            bUld.loadChartId = "ZBLOAD";
            bUld.sortType = Type;
            bUld.sortDate = new WebReference.XmlDate();
            bUld.sortDate.year = DateTime.Today.Year;
            bUld.sortDate.month = DateTime.Today.Month;
            bUld.sortDate.day = DateTime.Today.Day;
            return bUld;
        }

        public void Dispose()
        {
            Screens.Dispose();
            SqlStmt rs = new SqlStmt();
            foreach (string table in new string[] { "mvmt", "uld", "ipkgs", "wpkgs", "epkgs" })
                rs.ExecuteNonQuery("DELETE FROM " + table + " WHERE sorttype='" + Type + "'");
            rs.ExecuteNonQuery("DELETE FROM pkgs WHERE uldnum LIKE 'ZB%'");
            rs.ExecuteNonQuery("DELETE FROM pkgstatus WHERE tracknum LIKE '1Z999AA10987654%'");
            Global.BatchMode = batchMode;
            Global.SortKey.SortDate = sortDate;
            Global.SortKey.SortType = sortType;
            Global.PendingUlds = pendingUlds;
            Global.PendingPkgs = pendingPkgs;
        }
    }

    internal static class Forms
    {
        /// <summary>
        /// Types text into a box and presses the button whose handler is named.
        /// </summary>
        public static void Enter(Form form, string box, string handler, string text)
        {
            Ui.Get<TextBox>(form, box).Text = text;
            Ui.Call(form, handler, null, EventArgs.Empty);
        }

        public static string Count(Form form)
        {
            return Ui.Get<Label>(form, "lblCount").Text;
        }

        /// <summary>
        /// Raises the form's own Closing handler (which shuts its reader down), then disposes it.
        /// </summary>
        public static void Close(Form form)
        {
            Ui.Call(form, form.GetType().Name + "_Closing", form, new CancelEventArgs());
            form.Dispose();
        }
    }
}
