// Stand-in for the scanning web services (see Program.cs): the calls and the in-memory state.
// Load plans, package statuses, open movements and the scanner update come from the files in
// data/; ULDs opened, their parcels and child bags, closings, deletions, closed movements and
// received scans live in memory until the server stops. Requests and replies are read and
// written by element name, as the handheld's proxy types lay them out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace TslServer
{
    class Service
    {
        public const string TslPath = "/tsl/";
        public const string IntlPath = "/ws/intlScanning/";
        public static readonly XNamespace Tsl = "http://tsl.example/tsl/tsl.xsd";
        public static readonly XNamespace Intl = "http://www.cargoscan.example/xsd";

        class Plan
        {
            public string Location, MvmtNum, MvmtType, LoadChartId, SortType;
            public DateTime Start, End;
            public bool[] Days; // Sunday first
            public bool DataCapt;

            public bool RunsOn(DateTime d)
            {
                return d >= Start && d <= End && Days[(int)d.DayOfWeek];
            }
        }

        class Movement
        {
            public string MvmtNum, MvmtType, LoadName;
            public long LoadPlanId;
            public int CloseHour, CloseMin;
            public DateTime Start, End;
        }

        class Uld
        {
            public string Seal, UldNumber, Location, MvmtNum, LoadChartId, SortType, MvmtType, User;
            public bool DataCapt, Open = true;
            public DateTime SortDate, OpenedAt, ClosedAt;
            public int PctFull;
            public HashSet<string> Parcels = new HashSet<string>();
            public HashSet<string> Children = new HashSet<string>(); // seals of bags/containers inside
        }

        readonly List<Plan> plans = new List<Plan>();
        readonly List<Movement> movements = new List<Movement>();
        readonly List<string[]> statuses = new List<string[]>(); // tracking, status, reason
        readonly string updateFile;
        readonly long updateVersion;

        readonly Dictionary<string, Uld> ulds = new Dictionary<string, Uld>(); // by seal
        readonly List<Uld> deleted = new List<Uld>();
        readonly HashSet<long> closedMovements = new HashSet<long>();
        readonly List<XElement> received = new List<XElement>(); // Scan, WhseScan and XcpScan events

        public Service(string dataDir)
        {
            foreach (string[] f in Rows(Path.Combine(dataDir, "loadplans.txt"), 9))
            {
                plans.Add(new Plan
                {
                    Location = f[0], MvmtNum = f[1], MvmtType = f[2], LoadChartId = f[3], SortType = f[4],
                    Start = Day(f[5]), End = Day(f[6]), Days = f[7].Select(c => c == '1').ToArray(), DataCapt = f[8] == "1"
                });
            }
            foreach (string[] f in Rows(Path.Combine(dataDir, "openloads.txt"), 8))
            {
                movements.Add(new Movement
                {
                    MvmtNum = f[0], MvmtType = f[1], LoadName = f[2], LoadPlanId = long.Parse(f[3]),
                    CloseHour = int.Parse(f[4]), CloseMin = int.Parse(f[5]), Start = Day(f[6]), End = Day(f[7])
                });
            }
            statuses.AddRange(Rows(Path.Combine(dataDir, "pkgstatus.txt"), 3));
            string[] update = Rows(Path.Combine(dataDir, "update.txt"), 2).First();
            updateVersion = long.Parse(update[0]);
            updateFile = Path.Combine(dataDir, update[1]);
        }

        public IEnumerable<string> Locations
        {
            get { return plans.Select(p => p.Location).Distinct(); }
        }

        // ---- the tsl service: XmlRequest in (appVersion, deviceName, location, userName, key),
        // ---- XmlResponse out (success, msgName, then the call's own members)

        public XElement CallTsl(XElement req)
        {
            string op = req.Name.LocalName;
            if (!op.EndsWith("Request"))
                return null;
            op = op.Substring(0, op.Length - "Request".Length);

            TslCall call;
            switch (op)
            {
                case "Ping": call = (XElement r, string loc, XElement res, ref string d) => null; break;
                case "GetLoadPlans": call = GetLoadPlans; break;
                case "OpenUld": call = OpenUld; break;
                case "GetCountsForUld": call = GetCountsForUld; break;
                case "AddToUld2": call = AddToUld2; break;
                case "RemFromUld2": call = RemFromUld2; break;
                case "CloseUld": call = CloseUld; break;
                case "DeleteUld": call = DeleteUld; break;
                case "GetOpenUlds": call = GetOpenUlds; break;
                case "GetPkgStatus2": call = GetPkgStatus2; break;
                case "WhseScan":
                case "Scan":
                case "XcpScan": call = ReceiveScans; break;
                default: return null;
            }

            string user = Str(req, "userName");
            string location = Str(req, "location");
            XElement response = new XElement(Tsl + (op + "Response"));
            string refusal;
            string done = "OK";
            if (user == "")
                refusal = "Missing user name";
            else if (!plans.Any(p => p.Location == location))
                refusal = "Unknown location '" + location + "'";
            else
                refusal = call(req, location, response, ref done);

            if (refusal != null)
                response.RemoveNodes(); // a refused call carries no data
            string msg = refusal ?? done;
            response.AddFirst(new XElement(Tsl + "success", refusal == null), new XElement(Tsl + "msgName", msg));
            Console.WriteLine("{0:HH:mm:ss} {1} [{2}/{3}] {4}: {5}", DateTime.Now, op, location, user, refusal == null ? "ok" : "REFUSED", msg);
            return response;
        }

        // A tsl call: checks the request against the state, changes the state and fills res; gives
        // back null and the message for msgName in done, or why it refuses.
        delegate string TslCall(XElement r, string loc, XElement res, ref string done);

        string GetLoadPlans(XElement r, string loc, XElement res, ref string done)
        {
            XElement list = new XElement(Tsl + "loadPlans");
            foreach (Plan p in plans.Where(p => p.Location == loc))
            {
                list.Add(new XElement(Tsl + "loadPlan",
                    T("location", p.Location), T("mvmtNum", p.MvmtNum), T("mvmtType", p.MvmtType),
                    T("loadChartId", p.LoadChartId), T("sortType", p.SortType),
                    XDate("startDate", p.Start), XDate("endDate", p.End),
                    T("onSunday", p.Days[0]), T("onMonday", p.Days[1]), T("onTuesday", p.Days[2]), T("onWednesday", p.Days[3]),
                    T("onThursday", p.Days[4]), T("onFriday", p.Days[5]), T("onSaturday", p.Days[6]),
                    T("dataCaptReq", p.DataCapt)));
            }
            res.Add(list);
            done = list.Elements().Count() + " load plans";
            return null;
        }

        string OpenUld(XElement r, string loc, XElement res, ref string done)
        {
            string seal = Str(r, "sealNumber");
            string uldNumber = Str(r, "uldNumber");
            string load = Str(r, "loadChartId");
            string mvmt = Str(r, "mvmtNum");
            string sortType = Str(r, "sortType");
            DateTime? sortDate = ReadDate(r.Element(Tsl + "sortDate"));
            if (seal == "")
                return "Missing seal number";
            if (uldNumber == "")
                return "Missing ULD number";
            if (ulds.ContainsKey(seal))
                return "Duplicate seal number " + seal;
            if (ulds.Values.Any(u => u.Open && u.UldNumber == uldNumber))
                return "ULD " + uldNumber + " is already open";
            if (sortDate == null)
                return "Invalid sort date";
            if (!plans.Any(p => p.Location == loc && p.LoadChartId == load && p.MvmtNum == mvmt && p.SortType == sortType && p.RunsOn(sortDate.Value)))
                return "No load " + load + " movement " + mvmt + " for sort " + sortType + " on " + sortDate.Value.ToString("yyyy-MM-dd");

            ulds[seal] = new Uld
            {
                Seal = seal, UldNumber = uldNumber, Location = loc, MvmtNum = mvmt, LoadChartId = load, SortType = sortType,
                MvmtType = Str(r, "mvmtType"), DataCapt = Str(r, "dataCaptReq") == "true", SortDate = sortDate.Value,
                OpenedAt = ReadDate(r.Element(Tsl + "eventTime")) ?? DateTime.Now, User = Str(r, "userName")
            };
            done = "ULD " + uldNumber + " seal " + seal + " opened";
            return null;
        }

        string GetCountsForUld(XElement r, string loc, XElement res, ref string done)
        {
            Uld u;
            string refusal = Find(Str(r, "sealNumber"), loc, false, out u);
            if (refusal != null)
                return refusal;
            res.Add(T("childUldCount", u.Children.Count), T("packageCount", u.Parcels.Count));
            done = u.Seal + (u.Open ? " open: " : " closed: ") + u.Children.Count + " bags, " + u.Parcels.Count + " packages";
            return null;
        }

        string AddToUld2(XElement r, string loc, XElement res, ref string done)
        {
            Uld u;
            string refusal = Find(Str(r, "parentSeal"), loc, true, out u);
            if (refusal != null)
                return refusal;
            List<string> items = Items(r, "events", "event");
            if (items.Count == 0)
                return "No events";
            if (items.Contains(u.Seal))
                return "ULD " + u.Seal + " cannot contain itself";

            int bags = 0;
            foreach (string item in items)
            {
                // An item that is the seal of another ULD goes in as a child bag, anything else as
                // a package.
                if (ulds.ContainsKey(item))
                {
                    u.Children.Add(item);
                    bags++;
                }
                else
                    u.Parcels.Add(item);
            }
            done = "Added " + (items.Count - bags) + " packages, " + bags + " bags to " + u.Seal;
            return null;
        }

        string RemFromUld2(XElement r, string loc, XElement res, ref string done)
        {
            Uld u;
            string refusal = Find(Str(r, "parentSeal"), loc, true, out u);
            if (refusal != null)
                return refusal;
            List<string> items = Items(r, "events", "event");
            if (items.Count == 0)
                return "No events";

            // An item that is not in the ULD is not refused: a batch removal may be sent again.
            int removed = 0;
            foreach (string item in items)
            {
                if (u.Parcels.Remove(item) || u.Children.Remove(item))
                    removed++;
            }
            done = "Removed " + removed + " of " + items.Count + " from " + u.Seal;
            return null;
        }

        string CloseUld(XElement r, string loc, XElement res, ref string done)
        {
            Uld u;
            string refusal = Find(Str(r, "sealNumber"), loc, true, out u);
            if (refusal != null)
                return refusal;
            int pct = Int(r, "pctFull");
            if (pct < 1 || pct > 100)
                return "Invalid percent full " + pct;

            u.Open = false;
            u.PctFull = pct;
            u.ClosedAt = ReadDate(r.Element(Tsl + "eventTime")) ?? DateTime.Now;
            done = "ULD " + u.UldNumber + " seal " + u.Seal + " closed " + pct + "% full";
            return null;
        }

        string DeleteUld(XElement r, string loc, XElement res, ref string done)
        {
            Uld u;
            string refusal = Find(Str(r, "sealNumber"), loc, false, out u);
            if (refusal != null)
                return refusal;

            ulds.Remove(u.Seal);
            foreach (Uld parent in ulds.Values)
                parent.Children.Remove(u.Seal);
            deleted.Add(u);
            done = "ULD " + u.UldNumber + " seal " + u.Seal + " deleted (" + deleted.Count + " in all)";
            return null;
        }

        string GetOpenUlds(XElement r, string loc, XElement res, ref string done)
        {
            DateTime? sortDate = ReadDate(r.Element(Tsl + "sortDate"));
            if (sortDate == null)
                return "Invalid sort date";

            XElement list = new XElement(Tsl + "ulds");
            foreach (Uld u in ulds.Values.Where(u => u.Open && u.Location == loc && u.SortDate == sortDate.Value).OrderBy(u => u.OpenedAt))
            {
                list.Add(new XElement(Tsl + "uld",
                    T("uldNumber", u.UldNumber), T("sealNumber", u.Seal), T("mvmtNum", u.MvmtNum),
                    T("loadChartId", u.LoadChartId), T("sortType", u.SortType), XDate("sortDate", u.SortDate)));
            }
            res.Add(list);
            done = list.Elements().Count() + " open ULDs on " + sortDate.Value.ToString("yyyy-MM-dd");
            return null;
        }

        string GetPkgStatus2(XElement r, string loc, XElement res, ref string done)
        {
            XElement list = new XElement(Tsl + "pkgStatuses");
            foreach (string[] s in statuses)
            {
                XElement e = new XElement(Tsl + "pkgStatus", T("trkNum", s[0]), T("status", s[1]));
                if (s[2] != "")
                    e.Add(T("reason", s[2]));
                list.Add(e);
            }
            res.Add(list);
            done = statuses.Count + " package statuses";
            return null;
        }

        string ReceiveScans(XElement r, string loc, XElement res, ref string done)
        {
            XElement scans = r.Element(Tsl + "scans");
            List<XElement> list = (scans == null) ? new List<XElement>() : scans.Elements(Tsl + "scan").ToList();
            if (list.Count == 0)
                return "No scans";
            if (list.Any(s => Str(s, "item") == ""))
                return "A scan has no item";

            foreach (XElement s in list)
            {
                XElement kept = new XElement(s);
                kept.Name = r.Name.LocalName.Replace("Request", "");
                kept.Add(new XAttribute("location", loc), new XAttribute("user", Str(r, "userName")));
                received.Add(kept);
            }
            done = "Received " + list.Count + " scans (" + received.Count + " in all): " + string.Join(" ", list.Select(s => Str(s, "item")));
            return null;
        }

        // Looks up a ULD of this location by seal; mustBeOpen refuses a closed one.
        string Find(string seal, string loc, bool mustBeOpen, out Uld u)
        {
            if (!ulds.TryGetValue(seal, out u) || u.Location != loc)
            {
                u = null;
                return "Unknown seal number '" + seal + "'";
            }
            if (mustBeOpen && !u.Open)
                return "ULD " + u.UldNumber + " seal " + seal + " is closed";
            return null;
        }

        static List<string> Items(XElement r, string listName, string itemName)
        {
            XElement list = r.Element(r.Name.Namespace + listName);
            if (list == null)
                return new List<string>();
            return list.Elements(r.Name.Namespace + itemName).Select(e => Str(e, "item")).Where(s => s != "").ToList();
        }

        // ---- the international scanning service: authToken in, reply (success, msgName,
        // ---- msgText) first out

        public XElement CallIntl(XElement req)
        {
            string op = req.Name.LocalName;
            if (!op.EndsWith("Request"))
                return null;
            op = op.Substring(0, op.Length - "Request".Length);

            XElement response = new XElement(Intl + (op + "Response"));
            string refusal;
            string done = "OK";
            if (op != "GetOpenLoads" && op != "CloseMovement" && op != "GetScannerUpdate")
                return null;
            if (req.Element(Intl + "authToken") == null)
                refusal = "Missing authentication token";
            else if (op == "GetOpenLoads")
                refusal = GetOpenLoads(req, response, ref done);
            else if (op == "CloseMovement")
                refusal = CloseMovement(req, ref done);
            else
                refusal = GetScannerUpdate(response, ref done);

            if (refusal != null)
                response.RemoveNodes();
            string msg = refusal ?? done;
            response.AddFirst(new XElement(Intl + "reply",
                new XElement(Intl + "success", refusal == null),
                new XElement(Intl + "msgName", msg),
                new XElement(Intl + "msgText", msg)));
            Console.WriteLine("{0:HH:mm:ss} {1} {2}: {3}", DateTime.Now, op, refusal == null ? "ok" : "REFUSED", msg);
            return response;
        }

        // A movement's id is its date and its line in openloads.txt: 2024-05-10, line 2 -> 2024051002.
        static long MovementId(DateTime date, int index)
        {
            return long.Parse(date.ToString("yyyyMMdd")) * 100 + index + 1;
        }

        string GetOpenLoads(XElement r, XElement res, ref string done)
        {
            DateTime date;
            if (!DateTime.TryParseExact(Str(r, "date"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return "Invalid date '" + Str(r, "date") + "'";

            XElement list = new XElement(Intl + "loads");
            for (int i = 0; i < movements.Count; i++)
            {
                Movement m = movements[i];
                long id = MovementId(date, i);
                if (date < m.Start || date > m.End || closedMovements.Contains(id))
                    continue;
                list.Add(new XElement(Intl + "load",
                    new XElement(Intl + "mvmtId", id), new XElement(Intl + "mvmtNum", m.MvmtNum),
                    new XElement(Intl + "mvmtType", m.MvmtType), new XElement(Intl + "mvmtDate", date.ToString("yyyy-MM-dd")),
                    new XElement(Intl + "closeHour", m.CloseHour), new XElement(Intl + "closeMin", m.CloseMin),
                    new XElement(Intl + "loadPlanId", m.LoadPlanId), new XElement(Intl + "loadName", m.LoadName)));
            }
            res.Add(list);
            done = list.Elements().Count() + " open movements on " + date.ToString("yyyy-MM-dd");
            return null;
        }

        string CloseMovement(XElement r, ref string done)
        {
            XElement load = r.Element(Intl + "load");
            long id;
            if (load == null || !long.TryParse(Str(load, "mvmtId"), out id))
                return "Missing movement";

            DateTime date;
            int index = (int)(id % 100) - 1;
            if (!DateTime.TryParseExact((id / 100).ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ||
                index < 0 || index >= movements.Count || date < movements[index].Start || date > movements[index].End)
                return "Unknown movement " + id;
            if (closedMovements.Contains(id))
                return "Movement " + movements[index].MvmtNum + " on " + date.ToString("yyyy-MM-dd") + " is already closed";

            closedMovements.Add(id);
            done = "Movement " + movements[index].MvmtNum + " on " + date.ToString("yyyy-MM-dd") + " closed";
            return null;
        }

        string GetScannerUpdate(XElement res, ref string done)
        {
            if (!File.Exists(updateFile))
                return "No update available";
            byte[] image = File.ReadAllBytes(updateFile);
            StringBuilder hex = new StringBuilder(image.Length * 2);
            foreach (byte b in image)
                hex.Append(b.ToString("X2"));
            res.Add(new XElement(Intl + "version", updateVersion), new XElement(Intl + "update", hex.ToString()));
            done = "Update version " + updateVersion + ", " + image.Length + " bytes";
            return null;
        }

        // ---- helpers

        static IEnumerable<string[]> Rows(string file, int columns)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim() == "" || line.TrimStart().StartsWith("#"))
                    continue;
                string[] f = line.Split('|').Select(s => s.Trim()).ToArray();
                if (f.Length != columns)
                    throw new FormatException(file + ": expected " + columns + " columns: " + line);
                yield return f;
            }
        }

        static DateTime Day(string s)
        {
            return DateTime.ParseExact(s, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        // Text of a child element in the parent's namespace, trimmed; "" when absent.
        static string Str(XElement e, string name)
        {
            XElement c = e.Element(e.Name.Namespace + name);
            return (c == null) ? "" : c.Value.Trim();
        }

        static int Int(XElement e, string name)
        {
            int n;
            return int.TryParse(Str(e, name), out n) ? n : 0;
        }

        // An XmlDate or XmlDateTime element (year, month, day [, hour, minute, second]).
        static DateTime? ReadDate(XElement e)
        {
            if (e == null)
                return null;
            try
            {
                return new DateTime(Int(e, "year"), Int(e, "month"), Int(e, "day"), Int(e, "hour"), Int(e, "minute"), Int(e, "second"));
            }
            catch (ArgumentOutOfRangeException)
            {
                return null;
            }
        }

        static XElement T(string name, object value)
        {
            return new XElement(Tsl + name, value);
        }

        static XElement XDate(string name, DateTime d)
        {
            return new XElement(Tsl + name, T("year", d.Year), T("month", d.Month), T("day", d.Day));
        }
    }
}
