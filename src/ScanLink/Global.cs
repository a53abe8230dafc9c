/*
 * Static state and helpers shared across the scanner app, covering sound playback, keypress
 * filtering, registry settings and validation of tracking numbers. Server data arrives through the
 * web service calls, and the Update methods replace the local mvmt, pkgstatus and uld tables with
 * it. Forms then read those tables back through the lookup and count helpers. Before use, the
 * connDb, webService, StatusCodes and SortKey fields must be assigned, and LoadStatusCodes must be
 * called so that the status lookups and UpdateStatus can find entries. PendingUlds is set by
 * CheckPendingData and changes what UpdateUld deletes.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32; // Registry, RegistryKey
using System.Runtime.InteropServices; // DllImport
using System.Net; // NetworkCredential
using System.Data.SqlServerCe; // connDb

namespace ScanLink
{
    class Global
    {
        /// <summary>
        /// Values are cast to int and OR-ed together for PlaySound; for example SND_FILENAME |
        /// SND_ASYNC gives 0x20001, which plays a named file without blocking the caller.
        /// </summary>
        public enum PlaySoundFlags
        {
            SND_SYNC = 0x0000, /* play synchronously (default) */
            SND_ASYNC = 0x0001, /* play asynchronously */
            SND_NODEFAULT = 0x0002, /* silence (!default) if sound not found */
            SND_MEMORY = 0x0004, /* pszSound points to a memory file */
            SND_LOOP = 0x0008, /* loop the sound until next sndPlaySound */
            SND_NOSTOP = 0x0010, /* don't stop any currently playing sound */
            SND_NOWAIT = 0x00002000, /* don't wait if the driver is busy */
            SND_ALIAS = 0x00010000, /* name is a registry alias */
            SND_ALIAS_ID = 0x00110000, /* alias is a predefined ID */
            SND_FILENAME = 0x00020000, /* name is file name */
            SND_RESOURCE = 0x00040004 /* name is resource name or atom */
        } // PlaySoundFlags

        // Useful for designing the right GUI for each device type
        public enum DeviceTypes
        {
            MC7090 = 0,
            MC3000 = 1
        } // DeviceTypes

        // Which language is the app in
        public enum LanguageCodes
        {
            ENGLISH = 0
        } // LanguageCodes

        /// <summary>
        /// Used by AlphaUpper to inject synthetic key presses into the input queue, which then
        /// reach the focused control as new keystrokes.
        /// </summary>
        [DllImport(
             "coredll.dll", EntryPoint = "keybd_event",
             SetLastError = true
            )]
        public static extern void keybd_event(
            byte bVk, // VirtualKey - virtual-key code 
            byte bScan, // ScanCode - hardware scan code 
            int dwFlags, // Flags - flags specifying various function options 
            int dwExtraInfo // ExtraInfo - additional data associated with keystroke 
            ); // keybd_event
        // Constants here refer to the flags parameter of the keybd_event() function 
        private const int KEYEVENTF_KEYUP = 0x0002; // Key up 
        /// <summary>
        /// Zero means key down; AlphaUpper sends this first and then KEYEVENTF_KEYUP for each key,
        /// so the shift state is pressed and then released.
        /// </summary>
        private const int KEYEVENTF_KEYDOWN = 0x0000; // Key down 

        // Holds the phone radio state information
        public static NorleRio.PhoneRadio phoneRadio = new NorleRio.PhoneRadio();

        /// <summary>
        /// Returns nonzero on success; PlayAlarm and PlayBeep ignore the result, so a missing wave
        /// file only means no sound.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern int PlaySound(
            string szSound,
            IntPtr hModule,
            int flags);

        public class Const
        {
            public const int MAX_BATCH = 20;
            public const string INBOX_DIR = @"\program files\ZalreLia\inbox\"; // where the data files from server are stored
            public const string OUTBOX_DIR = @"\program files\ZalreLia\outbox\"; // where the data files from clients are stored
            /// <summary>
            /// Attempt count for the WS_ methods: each retry loop makes up to 3 calls and stops at
            /// the first non-null reply.
            /// </summary>
            public const int MAX_RETRIES = 3;
        } // Const

        // db related objects
        public static SqlCeConnection connDb = null;

        /// <summary>
        /// Set to true by CheckPendingData when a uld row is unsent (srv=0) or waiting to close
        /// (closeuld=1); while it is true, UpdateUld keeps those rows when it refreshes from the
        /// server.
        /// </summary>
        public static bool PendingUlds = false;
        /// <summary>
        /// Set to true by CheckPendingData when any of pkgs, ipkgs, wpkgs or epkgs holds a row;
        /// that method never sets it back to false.
        /// </summary>
        public static bool PendingPkgs = false;

        public static bool BatchMode = false;

        public static sendUld SendUld = null;
        /// <summary>
        /// Must be assigned before GetCount(string) runs, because that method reads SortType and
        /// SortDate from it without a null check.
        /// </summary>
        public static sortKey SortKey = null;
        public class sortKey
        {
            /// <summary>
            /// Defaults to midnight of the day the object is created; GetCount(string) compares it
            /// by date only, through a yyyy-MM-dd literal.
            /// </summary>
            public DateTime SortDate = System.DateTime.Today;
            public string SortType;
        } // sortKey

        // Web service
        public static myService webService = null;

        // Status codes
        public static ArrayList StatusCodes; // of PkgStatus
        public class PkgStatus
        {
            public string Code;
            public string Desc;
            /// <summary>
            /// Text is trimmed and placed between "beep" and ".wav" by PlayBeep; for example "3 "
            /// plays beep3.wav.
            /// </summary>
            public string Beeps;
        } // PkgStatus

        /// <summary>
        /// Converts a string to an int and returns 0 for anything unparsable or out of range; for
        /// example "42" gives 42, and "4x" or "99999999999" give 0.
        /// </summary>
        public static int atoi(string s)
        {
            int nRet = 0;

            try
            {
                // Convert.ToInt32 returns 0 for a null string, so null also yields 0 without
                // reaching the catch.
                nRet = Convert.ToInt32(s);
            } // try
            catch { } // catch all

            return nRet;
        } // atoi

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. A null input is returned unchanged.
        /// </summary>
        private static string SqlEsc(string s)
        {
            return (s == null) ? s : s.Replace("'", "''");
        } // SqlEsc

        /// <summary>
        /// Parses server timestamps; strings of 14 or more characters are read as yyyyMMddHHmmss
        /// and shorter ones as yyyyMMdd. dateStr must not be null, because its Length is read
        /// outside the try.
        /// </summary>
        public static DateTime ParseTimeDate(string dateStr)
        {
            DateTime dt;

            if (dateStr.Length >= 14)
            {
                try
                {
                    // ParseExact needs the whole string to match, so a 15-character input fails
                    // here and the current date and time is returned instead.
                    dt = DateTime.ParseExact(dateStr, "yyyyMMddHHmmss", null);
                } // try
                catch
                {
                    dt = System.DateTime.Now;
                } // catch
            } // if
            else
            {
                try
                {
                    dt = DateTime.ParseExact(dateStr, "yyyyMMdd", null);
                } // try
                catch
                {
                    // A bad short date falls back to today at midnight, while a bad long form
                    // falls back to the current time.
                    dt = System.DateTime.Today;
                } // catch
            } // else

            return dt;
        } // ParseTimeDate

        /// <summary>
        /// Cuts s to at most max characters; a negative max leaves it whole. For example ("ABCDEF",
        /// 4) gives "ABCD" and ("AB", 4) gives "AB". s must not be null.
        /// </summary>
        public static string MaxLength(string s, int max)
        {
            string sRet = s;
            if ((max >= 0) && (s.Length > max))
                sRet = s.Substring(0, max);
            return sRet;
        } // MaxLength

        public static void PlayAlarm()
        {
            try
            {
                Global.PlaySound(@"\windows\alarm2.wav", System.IntPtr.Zero, (int)(Global.PlaySoundFlags.SND_FILENAME | Global.PlaySoundFlags.SND_ASYNC));
            } // try
            catch { } // catch all
        } // PlayAlarm

        /// <summary>
        /// Builds the path as the application folder plus \WAV\beep&lt;code&gt;.wav; an empty code
        /// plays beep.wav.
        /// </summary>
        public static void PlayBeep(string beepcode)
        {
            string beeperFile = "beep" + beepcode + ".wav";

            try
            {
                Global.PlaySound(NorleRio.FileUtil.ApplicationPath() + @"\WAV\" + beeperFile, System.IntPtr.Zero, (int)(Global.PlaySoundFlags.SND_FILENAME | Global.PlaySoundFlags.SND_ASYNC));
            } // try
            catch { } // catch all
        } // PlayBeep

        /// <summary>
        /// Syncs the app's registry key with the settings. CreateSubKey opens the key or creates
        /// it. Location is written only when it differs, and EXEVersion is written on every call.
        /// DMTAppKey is written only when it is empty, using the value chosen for the device type.
        /// </summary>
        public static void UpdateRegistryParameters(DeviceTypes devType)
        {
            RegistryKey rkApp;

            rkApp = Registry.LocalMachine.CreateSubKey(@"Software\UPS\ZalreLia");

            string location = (string)rkApp.GetValue("Location", String.Empty);
            if (location != MyAppSettings.Default.Location)
            {
                rkApp.SetValue("Location", MyAppSettings.Default.Location);
            } // if

            string exeVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            rkApp.SetValue("EXEVersion", exeVersion);

            string scannerID = (string)rkApp.GetValue("ScannerID", String.Empty);

            string dmtAppKey = (string)rkApp.GetValue("DMTAppKey", String.Empty);
            if (dmtAppKey == "")
            {
                // Need to set the application guid for this device
                switch (devType)
                {
                    case DeviceTypes.MC7090:
                        dmtAppKey = "YOUR-MC7090-APP-KEY";
                        break;
                    case DeviceTypes.MC3000:
                        dmtAppKey = "YOUR-MC3000-APP-KEY";
                        break;
                }
                // Device types not matched by the switch leave dmtAppKey as an empty string, and
                // that empty value is what gets written.
                rkApp.SetValue("DMTAppKey", dmtAppKey);
            }

            MyAppSettings.Default.Save();
            rkApp.Close();
        } // UpdateRegistryParameters

        /// <summary>
        /// Reads one string value from the same key that UpdateRegistryParameters writes; returns
        /// String.Empty when the value is absent. The key is created if it does not yet exist.
        /// </summary>
        public static string GetRegistryParameter(string paramName)
        {
            RegistryKey rkApp;

            rkApp = Registry.LocalMachine.CreateSubKey(@"Software\UPS\ZalreLia");

            string retVal = (string)rkApp.GetValue(paramName, String.Empty);

            rkApp.Close();

            return retVal;

        } // GetRegistryParameter

        /// <summary>
        /// Read from the registry on each access, so a value written by UpdateRegistryParameters is
        /// seen at once; every web service request sends it as its key.
        /// </summary>
        public static string DMTAppKey
        {
            get
            {
                return GetRegistryParameter("DMTAppKey");
            }
        } // DMTAppKey

        public static string OBRAZOAppKey
        {
            get
            {
                return MyAppSettings.Default.OBRAZOAppKey;
            }
        } // OBRAZOAppKey

        /// <summary>
        /// Appends one PkgStatus per row of the status table to StatusCodes. The list is not
        /// cleared first, so a second call adds duplicate entries; the lookups return the first
        /// match they find.
        /// </summary>
        public static void LoadStatusCodes()
        {
            SqlStmt rs = new SqlStmt();

            rs.Execute("SELECT * FROM status");
            while (rs.Read())
            {
                PkgStatus pkgStatus = new PkgStatus();

                pkgStatus.Code = rs.fetch("statuscode");
                // A blank code is stored as three spaces, the same default GetPkgStatus returns
                // for a package with no status row, so such packages find this entry.
                if (pkgStatus.Code.Trim() == "")
                    pkgStatus.Code = "   ";
                pkgStatus.Desc = rs.fetch("statusmsg");
                pkgStatus.Beeps = rs.fetch("beeps");

                StatusCodes.Add(pkgStatus);
            } // while

            rs.Close();
        } // LoadStatusCodes

        /// <summary>
        /// Linear, case-sensitive exact match over StatusCodes; returns the first matching index,
        /// or -1 when nothing matches or the list is empty.
        /// </summary>
        public static int FindStatusIndex(string statusCode)
        {
            int nRet = -1;

            for (int i = 0; i < StatusCodes.Count; i++)
            {
                PkgStatus pkgStatus = (PkgStatus)StatusCodes[i];

                if (pkgStatus.Code == statusCode)
                {
                    nRet = i;
                    break;
                } // if
            } // for i

            return nRet;
        } // FindStatusIndex

        /// <summary>
        /// Same match as FindStatusIndex, but returns the description, or "" when no code matches.
        /// </summary>
        public static string FindStatusDesc(string statusCode)
        {
            string sRet = "";

            foreach (PkgStatus pkgStatus in StatusCodes)
            {
                if (pkgStatus.Code == statusCode)
                {
                    sRet = pkgStatus.Desc;
                    break;
                }
            } // foreach

            return sRet;
        } // FindStatusDesc

        /// <summary>
        /// Clears the list box and shows two lines: the tracking number, then the reason and status
        /// codes separated by four spaces. For a known status it also plays that status's beep,
        /// adds the description and returns it; for an unknown one it returns "".
        /// </summary>
        public static string UpdateStatus(ListBox lst, string trackNo, string statusCode, string reasonCode)
        {
            string sRet = "";

            lst.Items.Clear();
            int stIndex = FindStatusIndex(statusCode);
            if (stIndex >= 0)
            {
                PkgStatus pkgStatus = (PkgStatus)StatusCodes[stIndex];

                // alarm!!
                PlayBeep(pkgStatus.Beeps.Trim());

                lst.Items.Add(trackNo);
                lst.Items.Add(reasonCode + "    " + statusCode + "    " + pkgStatus.Desc);

                sRet = pkgStatus.Desc;
            } // if
            else
            {
                lst.Items.Add(trackNo);
                lst.Items.Add(reasonCode + "    " + statusCode);
            } // else

            return sRet;
        } // UpdateStatus

        /// <summary>
        /// Reads SerialNo from the hardware key, and any failure while opening or reading gives "".
        /// This value is sent as deviceName in every web service request.
        /// </summary>
        public static string GetRegDeviceID()
        {
            // Read the device ID from registry
            string deviceID = "";

            try
            {
                RegistryKey rkHardware;
                rkHardware = Registry.LocalMachine.CreateSubKey(@"\Symbol\Hardware");
                deviceID = (string)rkHardware.GetValue("SerialNo", String.Empty);
                rkHardware.Close();
            } // try
            catch { } // try

            return deviceID;
        } // GetRegDeviceID

        /// <summary>
        /// Renders the device ID bytes as two lowercase hex digits each; for example bytes {0x0A,
        /// 0xFF} give "0aff", so the result is twice as long as the byte array.
        /// </summary>
        public static string GetUniqueName()
        {
            byte[] bID = DbFunc.GetDeviceID("MyAppString");
            StringBuilder sbID = new StringBuilder();
            for (int i = 0; i < bID.Length; i++)
            {
                sbID.Append(String.Format("{0:x2}", bID[i]));
            } // for i

            return sbID.ToString();
        } // GetUniqueName

        /// <summary>
        /// Validates a tracking number by its last character. The length rules are: a 1Z prefix
        /// needs 18 characters, SC needs 12, a leading B needs 11, and a UPS prefix passes with
        /// exactly 10 characters without any checksum. Anything under 10 characters fails. For the
        /// rest, a weighted sum of the middle characters must produce the final digit.
        /// </summary>
        public static bool UPSCheckSum(string s)
        {
            int[] sum = new int[2];
            int checkDigit;

            s = s.ToUpper();
            // len is the index of the last character, which holds the check digit, so the length
            // limits above are len + 1.
            int len = s.Length - 1;
            if (len < 9)
                return false;

            // The low four bits of a digit character give its value, so '7' (0x37) gives 7.
            int checkDigitExpected = s[len] & 0xf;

            string prefix = s.Substring(0, 2);
            if ((len != 17) && (prefix == "1Z"))
                return false;
            if ((len != 11) && (prefix == "SC"))
                return false;
            if ((len != 10) && (s[0] == 'B'))
                return false;

            if (s.Substring(0, 3) == "UPS")
            {
                if (len == 9)
                    return true;
                return false;
            }

            // For SC, 1Z and prefixes from 90 to 94 the first character is dropped, which moves
            // the weighting by one position for everything after it.
            if (prefix == "SC")
            {
                s = s.Substring(1);
            } // if
            else if ((prefix == "1Z") || ((prefix.CompareTo("90") >= 0) && (prefix.CompareTo("94") <= 0)) || (prefix == "SC"))
            {
                s = s.Substring(1);
            }

            sum[0] = 0;
            sum[1] = 0;
            // The loop runs over indexes 1 through len-1, leaving out the first character and the
            // check digit; odd positions add into sum[1] and even positions into sum[0].
            len = s.Length - 1;
            for (int i = 1; i < len; i++)
            {
                sum[i % 2] += CharToNum(s[i]);
            } // for i

            // The even-position sum counts double; for example sum[0]=10 and sum[1]=27 give
            // 2*10+27=47.
            sum[0] *= 2;
            checkDigit = sum[0] + sum[1];

            // subtract rightmost digit from next highest power of 10
            checkDigit = (((checkDigit / 10) + 1) * 10) - checkDigit;
            if (checkDigit == 10)
                checkDigit = 0;

            return (checkDigit == checkDigitExpected);
        } // UPSCheckSum

        /// <summary>
        /// Maps a character to a digit for the checksum: A-H become 2-9, I-R become 0-9 and S-Z
        /// become 0-7. Any other character keeps its low four bits, so digits map to themselves.
        /// </summary>
        private static byte CharToNum(char c)
        {
            byte n;
            if ((c >= 'A') && (c <= 'H'))
            {
                n = (byte)(c - 63);
            }
            else if ((c >= 'I') && (c <= 'R'))
            {
                n = (byte)(c - 73);
            }
            else if ((c >= 'S') && (c <= 'Z'))
            {
                n = (byte)(c - 83);
            }
            else
                n = (byte)(c & 0x0f);

            return n;
        } // CharToNum

        private static bool iswdigit(char c)
        {
            if ((c.CompareTo('0') < 0) || (c.CompareTo('9') > 0))
                return false;
            return true;
        } // iswdigit

        /// <summary>
        /// Accepts ASCII letters of either case and also the space character, so the Alpha filters
        /// let spaces through.
        /// </summary>
        private static bool iswalpha(char c)
        {
            if (((c.CompareTo('A') >= 0) && (c.CompareTo('Z') <= 0)) ||
                ((c.CompareTo('a') >= 0) && (c.CompareTo('z') <= 0)) ||
                (c.CompareTo(' ') == 0))
                return true;
            return false;
        } // iswalpha

        /// <summary>
        /// Setting Handled suppresses the keystroke; digits, '.' and backspace pass through. Use it
        /// from a KeyPress handler.
        /// </summary>
        public static void FloatOnly(KeyPressEventArgs e)
        {
            if (!iswdigit(e.KeyChar) && (e.KeyChar != '.') && (e.KeyChar != '\b'))
                e.Handled = true;
        } // FloatOnly

        /// <summary>
        /// Suppresses anything that is not a digit, letter, space or backspace. When upperCase is
        /// set, a lowercase letter is swapped for its capital through AlphaUpper.
        /// </summary>
        public static void AlphaNumOnly(
            KeyPressEventArgs e,
            bool upperCase)
        {
            if (!iswdigit(e.KeyChar) && !iswalpha(e.KeyChar) && (e.KeyChar != '\b'))
            {
                e.Handled = true;
                return;
            } // if

            // if we are here, either a valid numeric digit
            // or a letter
            if (upperCase)
                AlphaUpper(e);
        } // AlphaNumOnly

        public static void AlphaNumOnly(
            KeyPressEventArgs e)
        {
            // The default is to upper case
            AlphaNumOnly(e, true);
        } // AlphaNumOnly

        public static void AlphaOnly(
            KeyPressEventArgs e, bool upperCase)
        {
            if (!iswalpha(e.KeyChar) && (e.KeyChar != '\b'))
            {
                e.Handled = true;
                return;
            }

            if (upperCase)
                AlphaUpper(e);
        } // AlphaOnly

        public static void AlphaOnly(KeyPressEventArgs e)
        {
            // The default is to upper case
            AlphaOnly(e, true);
        } // AlphaOnly

        /// <summary>
        /// Suppresses a lowercase key and synthesizes Shift plus the letter, so the control
        /// receives the capital as a fresh keystroke. Clearing bit 0x20 turns 'a' (0x61) into 0x41,
        /// which is also the virtual-key code for A.
        /// </summary>
        private static void AlphaUpper(KeyPressEventArgs e)
        {
            if ((e.KeyChar >= 'a') && (e.KeyChar <= 'z'))
            {
                // Accepts lower-case characters and capitalizes them 
                const byte VK_SHIFT = 0x10; // The SHIFT key 
                const byte VK_CAPITAL = 0x14; // The CAPS LOCK key 

                byte upper_case = (byte)((byte)e.KeyChar & 0xDF);
                e.Handled = true;

                // Press Shift 
                keybd_event(VK_SHIFT, 0, KEYEVENTF_KEYDOWN, 0);
                // Press the current key. 
                keybd_event(upper_case, 0, KEYEVENTF_KEYDOWN, 0);
                // Release Pressed key 
                keybd_event(upper_case, 0, KEYEVENTF_KEYUP, 0);
                // Release Shift Key 
                keybd_event(VK_SHIFT, 0, KEYEVENTF_KEYUP, 0);
            } // if
        } // AlphaUpper

        public static void NumOnly(KeyPressEventArgs e)
        {
            if (!iswdigit(e.KeyChar) && (e.KeyChar != '\b'))
                e.Handled = true;
        } // NumOnly

        /// <summary>
        /// Replaces the whole mvmt table with the load plans for the configured location. The table
        /// is emptied even when loads is null, and null entries are skipped.
        /// </summary>
        public static void UpdateMvmt(WebReference.XmlLoadPlan[] loads)
        {
            SqlStmt rs = new SqlStmt();
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();

            rs.ExecuteNonQuery("DELETE FROM mvmt");

            if (loads != null)
            {
                foreach (WebReference.XmlLoadPlan load in loads)
                {
                    if (load != null)
                    {
                        // filter by current office...
                        if (load.location == MyAppSettings.Default.Location)
                        {
                            sqh.Add("location", load.location);
                            sqh.Add("mvmtnum", load.mvmtNum);
                            sqh.Add("mvmttype", load.mvmtType);
                            // Years below 2000 are raised to 2000 before the DateTime is built,
                            // and this also changes the load object that was passed in.
                            if (load.startDate.year < 2000) load.startDate.year = 2000;
                            DateTime startDate = new DateTime(load.startDate.year, load.startDate.month, load.startDate.day, 0, 0, 0);
                            DateTime endDate = new DateTime(load.endDate.year, load.endDate.month, load.endDate.day, 0, 0, 0);
                            sqh.Add("mvmtstartdate", startDate);
                            sqh.Add("mvmtenddate", endDate);
                            sqh.Add("loadname", load.loadChartId);
                            sqh.Add("sorttype", load.sortType);
                            sqh.Add("sun", load.onSunday);
                            sqh.Add("mon", load.onMonday);
                            sqh.Add("tue", load.onTuesday);
                            sqh.Add("wed", load.onWednesday);
                            sqh.Add("thu", load.onThursday);
                            sqh.Add("fri", load.onFriday);
                            sqh.Add("sat", load.onSaturday);
                            sqh.Add("datacapt", load.dataCaptReq);

                            rs.ExecuteNonQuery(sqh.BuildInsert("INSERT INTO mvmt"));

                            // The helper gathers columns across Add calls, so it must be cleared
                            // after each insert or the next row would carry these columns again.
                            sqh.Clear();
                        } // if
                    } // if
                } // foreach
            } // if

            rs.Close();
        } // UpdateMvmt

        /// <summary>
        /// Replaces pkgstatus with paired arrays; statusCodes[i] goes with trackNums[i], so
        /// statusCodes must be at least as long as trackNums. The table is emptied even when either
        /// array is null.
        /// </summary>
        public static void UpdatePkgStatus(string[] trackNums,
            string[] statusCodes)
        {
            SqlStmt rs = new SqlStmt();
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();

            rs.ExecuteNonQuery("DELETE FROM pkgstatus");

            if ((trackNums != null) && (statusCodes != null))
            {
                for (int i = 0; i < trackNums.Length; i++)
                {
                    sqh.Add("tracknum", trackNums[i]);
                    sqh.Add("statuscode", statusCodes[i]);
                    rs.ExecuteNonQuery(sqh.BuildInsert("INSERT INTO pkgstatus"));

                    sqh.Clear();
                } // for i
            } // if

            rs.Close();
        } // UpdatePkgStatus

        public static void UpdatePkgStatus(WebReference.XmlPkgStatus[] pkgStatusList)
        {
            SqlStmt rs = new SqlStmt();
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();

            rs.ExecuteNonQuery("DELETE FROM pkgstatus");

            if (pkgStatusList != null)
            {
                for (int i = 0; i < pkgStatusList.Length; i++)
                {
                    sqh.Add("tracknum", pkgStatusList[i].trkNum);
                    sqh.Add("statuscode", pkgStatusList[i].status);
                    // A null reason is left out of the insert entirely, so the row gets whatever
                    // the column's default is.
                    if (pkgStatusList[i].reason != null)
                        sqh.Add("reasoncode", pkgStatusList[i].reason);
                    rs.ExecuteNonQuery(sqh.BuildInsert("INSERT INTO pkgstatus"));

                    sqh.Clear();
                } // for i
            } // if

            rs.Close();
        } // UpdatePkgStatus

        public static void UpdateUld(WebReference.XmlUld[] ulds)
        {
            UpdateUld(ulds, false);
        } // UpdateUld

        /// <summary>
        /// Loads server ULDs into the uld table, marking them srv=true and closeuld=false. Without
        /// append, old rows are deleted first. When PendingUlds is set, only server rows that are
        /// not closing are deleted, so local ULDs still waiting to upload are kept.
        /// </summary>
        public static void UpdateUld(WebReference.XmlUld[] ulds, bool append)
        {
            SqlStmt rs = new SqlStmt();
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();

            if (append == false)
            {
                string sql = "DELETE FROM uld";
                if (PendingUlds)
                    sql += " WHERE srv=1 AND closeuld=0";
                rs.ExecuteNonQuery(sql);
            } // if

            if (ulds != null)
            {
                foreach (WebReference.XmlUld uld in ulds)
                {
                    sqh.Add("mvmtnum", uld.mvmtNum);
                    sqh.Add("loadname", uld.loadChartId);
                    DateTime sortDate = new DateTime(uld.sortDate.year, uld.sortDate.month, uld.sortDate.day, 0, 0, 0);
                    sqh.Add("sortdate", sortDate);
                    sqh.Add("sorttype", uld.sortType);
                    sqh.Add("uldnum", uld.uldNumber);
                    sqh.Add("sealnum", uld.sealNumber);
                    sqh.Add("srv", true);
                    sqh.Add("closeuld", false);
                    sqh.Add("eventtime", System.DateTime.Now);

                    rs.ExecuteNonQuery(sqh.BuildInsert("INSERT INTO uld"));

                    sqh.Clear();
                } // foreach
            } // if

            rs.Close();
        } // UpdateUld

        public static string SaveUld(WebReference.XmlUld bUld)
        {
            return SaveUld(bUld, false, 0);
        } // SaveUld

        /// <summary>
        /// Saves a ULD created on the device, or closes it when closeFlag is set; returns "" on
        /// success or a duplicate message. A matching ULD number is an error only when not closing.
        /// A matching seal number closes that row when closing and is an error otherwise. With no
        /// match, a new row with srv=false is inserted.
        /// </summary>
        public static string SaveUld(WebReference.XmlUld bUld, bool closeFlag, int prcFull)
        {
            string sRet = "";

            SqlStmt rs = new SqlStmt();
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();

            // Check for duplicate ULD or SEAL
            rs.Execute("SELECT * FROM uld WHERE uldnum='" + SqlEsc(bUld.uldNumber) + "'");
            if (rs.Read() && !closeFlag)
            {
                // ULD already exists
                sRet = "Duplicate ULD";
            } // if
            else
            {
                // Check seal number
                rs.Execute("SELECT * FROM uld WHERE sealnum='" + SqlEsc(bUld.sealNumber) + "'");
                if (rs.Read())
                {
                    // found uld with same seal #
                    if (closeFlag)
                    {
                        // close the ULD
                        rs.ExecuteNonQuery("UPDATE uld SET closeuld=1, prcFull=" + prcFull + " WHERE sealnum='" + SqlEsc(bUld.sealNumber) + "'");
                    } // if
                    else
                        sRet = "Duplicate Seal Number";
                } // if
                else
                {
                    sqh.Add("mvmtnum", bUld.mvmtNum);
                    sqh.Add("loadname", bUld.loadChartId);
                    DateTime sortDate = new DateTime(bUld.sortDate.year, bUld.sortDate.month, bUld.sortDate.day, 0, 0, 0);
                    sqh.Add("sortdate", sortDate);
                    sqh.Add("sorttype", bUld.sortType);
                    sqh.Add("uldnum", bUld.uldNumber);
                    sqh.Add("sealnum", bUld.sealNumber);
                    sqh.Add("srv", false);
                    sqh.Add("closeuld", closeFlag);
                    sqh.Add("prcFull", prcFull);
                    sqh.Add("eventtime", System.DateTime.Now);

                    // When closeFlag is set and no row has this seal yet, the new row is inserted
                    // already marked closeuld=1.
                    rs.ExecuteNonQuery(sqh.BuildInsert("INSERT INTO uld"));
                }
            } // else

            rs.Close();

            return sRet;
        } // SaveUld

        /// <summary>
        /// Read-only version of the duplicate checks in SaveUld, but it checks the seal number
        /// first, so when both match the result is "Duplicate Seal Number".
        /// </summary>
        public static string CheckUld(string uldNum, string sealNum)
        {
            string sRet = "";

            SqlStmt rs = new SqlStmt();
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();

            // Check seal number
            rs.Execute("SELECT * FROM uld WHERE sealnum='" + SqlEsc(sealNum) + "'");
            if (rs.Read())
            {
                // found uld with same seal #
                sRet = "Duplicate Seal Number";
            } // if
            else
            {
                rs.Execute("SELECT * FROM uld WHERE uldnum='" + SqlEsc(uldNum) + "'");
                if (rs.Read())
                {
                    // ULD already exists
                    sRet = "Duplicate ULD";
                } // if
            } // if

            rs.Close();

            return sRet;

        } // CheckUld

        /// <summary>
        /// Returns the highest uldid for the ULD number among rows whose uldid is not -1, or -1
        /// when there is none.
        /// </summary>
        public static int GetUldId(string uldNum)
        {
            int nRet = -1;

            SqlStmt rs = new SqlStmt();

            rs.Execute("SELECT * FROM uld WHERE uldnum='" + SqlEsc(uldNum) + "' AND uldid<>-1 ORDER BY uldid DESC");
            if (rs.Read())
            {
                nRet = rs.fetchInt("uldid");
            } // if

            rs.Close();

            return nRet;
        } // GetUldId

        /// <summary>
        /// Returns true when any uld row matches the movement, load name, sort type and sort date;
        /// the date is compared through an ODBC {d 'yyyy-MM-dd'} literal.
        /// </summary>
        public static bool FoundOpenULDs(DateTime sortDate, string mvmt, string load, string sortType)
        {
            bool bRet = false;

            SqlStmt rs = new SqlStmt();
            rs.Execute("SELECT * FROM uld WHERE mvmtnum='" + SqlEsc(mvmt) + "' AND loadname='" + SqlEsc(load) + "' AND sorttype='" + SqlEsc(sortType) + "' AND sortdate={d '" + sortDate.ToString("yyyy-MM-dd") + "'}");
            if (rs.Read())
                bRet = true;

            rs.Close();

            return bRet;
        } // FoundOpenULDs

        public static bool FoundPkgs(string uld, string seal)
        {
            bool bRet = false;

            SqlStmt rs = new SqlStmt();
            rs.Execute("SELECT * FROM pkgs WHERE uldnum='" + SqlEsc(uld) + "' AND sealnum='" + SqlEsc(seal) + "'");
            if (rs.Read())
                bRet = true;

            rs.Close();

            return bRet;
        } // FoundPkgs

        /// <summary>
        /// Net package count for one ULD and seal: distinct tracking numbers added, minus those
        /// that were both added and removed, and never below 0. For example, adding A, B and C and
        /// removing B gives 3-1=2; removing a number that was never added does not change the
        /// count.
        /// </summary>
        public static int GetCount(string uld, string seal)
        {
            int nRet = 0;
            int nCount = 0;
            int nRemoved = 0;

            SqlStmt rs = new SqlStmt();

            rs.Execute("SELECT DISTINCT tracknum FROM pkgs WHERE uldnum='" + SqlEsc(uld) + "' AND sealnum='" + SqlEsc(seal) + "' AND addp=1");

            while (rs.Read())
                nCount++;

            rs.Execute("SELECT DISTINCT tracknum FROM pkgs WHERE uldnum='" + SqlEsc(uld) + "' AND sealnum='" + SqlEsc(seal) + "' AND remp=1 AND tracknum IN (SELECT DISTINCT tracknum FROM pkgs WHERE uldnum='" + SqlEsc(uld) + "' AND sealnum='" + SqlEsc(seal) + "' AND addp=1)");
            while (rs.Read())
                nRemoved++;
            rs.Close();

            nRet = nCount - nRemoved;
            if (nRet < 0)
                nRet = 0;

            return nRet;
        } // GetCount

        /// <summary>
        /// Counts rows in the named table for the current SortKey's sort type and date. The table
        /// name is placed into the SQL as given, so it must be a known table with sorttype and
        /// sortdate columns.
        /// </summary>
        public static int GetCount(string tablename)
        {
            int nRet = 0;
            SqlStmt rs = new SqlStmt();
            rs.Execute("SELECT count(*) AS cnt FROM " + tablename + " WHERE sorttype='" + SqlEsc(SortKey.SortType) + "' AND sortdate={d '" + SortKey.SortDate.ToString("yyyy-MM-dd") + "'}");
            if (rs.Read())
            {
                nRet = rs.fetchInt("cnt");
            } // if
            rs.Close();

            return nRet;
        } // GetCount

        /// <summary>
        /// Returns the status code for a tracking number, or three spaces when there is no row;
        /// reasonCode is changed only when a row is found.
        /// </summary>
        public static string GetPkgStatus(string trackNo, ref string reasonCode)
        {
            string sRet = "   ";
            SqlStmt rs = new SqlStmt();
            rs.Execute("SELECT * FROM pkgstatus WHERE tracknum='" + SqlEsc(trackNo) + "'");
            if (rs.Read())
            {
                reasonCode = rs.fetch("reasoncode");
                sRet = rs.fetch("statuscode");
            } // if

            rs.Close();

            return sRet;
        } // GetPkgStatus

        public static ArrayList GetSortTypes(DateTime sortDate)
        {
            ArrayList arr = new ArrayList();

            // map day of week to column name
            SqlStmt rs = new SqlStmt();
            // The en-US abbreviated day name in lowercase matches the sun through sat columns
            // filled by UpdateMvmt; for example a Wednesday gives "wed", so the filter becomes
            // wed=1.
            string day = sortDate.ToString("ddd", System.Globalization.CultureInfo.CreateSpecificCulture("en-US")).ToLower();
            rs.Execute("SELECT DISTINCT sorttype FROM mvmt WHERE location = '" + SqlEsc(MyAppSettings.Default.Location) + "' AND ({d '" + sortDate.ToString("yyyy-MM-dd") + "'} BETWEEN mvmtstartdate AND mvmtenddate) AND " + day + "=1 ORDER BY sorttype");
            while (rs.Read())
            {
                arr.Add(rs.fetch("sorttype"));
            } // while

            rs.Close();

            return arr;
        } // GetSortTypes

        /// <summary>
        /// Only ever sets the two Pending flags, never clears them. Once a flag is true its queries
        /// are skipped, and the package checks stop at the first table that has a row.
        /// </summary>
        public static void CheckPendingData()
        {
            SqlStmt rs = new SqlStmt();

            if (PendingUlds == false)
            {
                // Check uld db for un-uploaded ULD or to-be-closed ULD
                rs.Execute("SELECT * FROM uld WHERE (srv=0) OR (closeuld=1)");
                if (rs.Read())
                    PendingUlds = true;
            } // if

            // The four tables pkgs, ipkgs, wpkgs, epkgs,
            // one of them has data
            if (PendingPkgs == false)
            {
                rs.Execute("SELECT * FROM pkgs");
                if (rs.Read())
                    PendingPkgs = true;
            } // if

            if (PendingPkgs == false)
            {
                rs.Execute("SELECT * FROM ipkgs");
                if (rs.Read())
                    PendingPkgs = true;
            } // if

            if (PendingPkgs == false)
            {
                rs.Execute("SELECT * FROM wpkgs");
                if (rs.Read())
                    PendingPkgs = true;
            } // if

            if (PendingPkgs == false)
            {
                rs.Execute("SELECT * FROM epkgs");
                if (rs.Read())
                    PendingPkgs = true;
            } // if

            rs.Close();
        } // CheckPendingData

        /// <summary>
        /// Calls GetLoadPlans up to MAX_RETRIES times and stops at the first non-null reply,
        /// ignoring exceptions. Returns false only when no reply arrived. A reply with
        /// success=false still returns true but leaves mvmt as it was, so callers must check
        /// reply.success.
        /// </summary>
        public static bool WS_GetMovements(ref ScanLink.WebReference.GetLoadPlansResponse reply)
        {
            Cursor.Current = Cursors.WaitCursor;

            bool bRet = true;
            for (int iTry = 0; iTry < ScanLink.Global.Const.MAX_RETRIES; iTry++)
            {
                try
                {
                    ScanLink.WebReference.GetLoadPlansRequest request = new ScanLink.WebReference.GetLoadPlansRequest();
                    request.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    request.deviceName = ScanLink.Global.GetRegDeviceID();
                    request.userName = MyAppSettings.Default.UserName;
                    request.location = MyAppSettings.Default.Location;

                    request.key = ScanLink.Global.DMTAppKey;

                    reply = webService.GetLoadPlans(request);
                } // try
                catch { }

                if (reply != null)
                    break;
            } // for iTry

            if (reply == null)
                bRet = false;
            else if (reply.success)
            {
                UpdateMvmt(reply.loadPlans);
            } // else if

            Cursor.Current = Cursors.Default;
            return bRet;
        } // WS_GetMovements

        /// <summary>
        /// Same as the overload above, but it also reports the exception text. errMsg is reset
        /// before each attempt, so only the last failure remains, and it is "" once a reply
        /// arrives.
        /// </summary>
        public static bool WS_GetMovements(ref ScanLink.WebReference.GetLoadPlansResponse reply, ref string errMsg)
        {
            Cursor.Current = Cursors.WaitCursor;

            bool bRet = true;
            for (int iTry = 0; iTry < ScanLink.Global.Const.MAX_RETRIES; iTry++)
            {
                errMsg = "";
                try
                {
                    ScanLink.WebReference.GetLoadPlansRequest request = new ScanLink.WebReference.GetLoadPlansRequest();
                    request.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    request.deviceName = ScanLink.Global.GetRegDeviceID();
                    request.userName = MyAppSettings.Default.UserName;
                    request.location = MyAppSettings.Default.Location;

                    request.key = ScanLink.Global.DMTAppKey;

                    reply = webService.GetLoadPlans(request);
                } // try
                catch (Exception ex)
                {
                    errMsg = "Exception! " + ex.Message;
                } // catch all

                if (reply != null)
                    break;
            } // for iTry

            if (reply == null)
                bRet = false;
            else if (reply.success)
            {
                UpdateMvmt(reply.loadPlans);
            } // else if

            Cursor.Current = Cursors.Default;
            return bRet;
        } // WS_GetMovements

        /// <summary>
        /// Checks connectivity by sending GetCountsForUld with a placeholder seal number. Success
        /// means a reply object arrived, whatever its content; up to MAX_RETRIES attempts are made,
        /// and each is preceded by RaiseGPRSConnection.
        /// </summary>
        public static bool WS_CheckConnection()
        {
            Cursor.Current = Cursors.WaitCursor;

            bool bRet = true;

            WebReference.GetCountsForUldResponse reply = null;
            // Checking for connection problem
            for (int iTry = 0; iTry < ScanLink.Global.Const.MAX_RETRIES; iTry++)
            {
                try
                {
                    WebReference.GetCountsForUldRequest request = new WebReference.GetCountsForUldRequest();
                    request.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    request.deviceName = ScanLink.Global.GetRegDeviceID();
                    request.location = MyAppSettings.Default.Location;
                    request.userName = MyAppSettings.Default.UserName;
                    request.key = ScanLink.Global.DMTAppKey;

                    // Setting up a dummy data so that web server side will reject it instantly.
                    request.sealNumber = "B0000000000";

                    webService.RaiseGPRSConnection();

                    reply = webService.GetCountsForUld(request);
                } // try
                catch { }

                if (reply != null)
                    break;
            } // for iTry

            if (reply == null)
                bRet = false;

            Cursor.Current = Cursors.Default;

            return bRet;
        } // WS_CheckConnection

        /// <summary>
        /// Pings the service with the given location and user, not the saved settings. The return
        /// value is false only when no reply arrived after all retries. A reply with success=false
        /// still returns true but puts the server's msgName in errMsg, so callers should check
        /// errMsg as well.
        /// </summary>
        public static bool WS_CheckConnection(
            string sLocation,
            string sUserName,
            ref string errMsg)
        {
            Cursor.Current = Cursors.WaitCursor;

            bool bRet = true;
            errMsg = "";

            WebReference.PingResponse reply = null;
            // Checking for connection problem
            for (int iTry = 0; iTry < ScanLink.Global.Const.MAX_RETRIES; iTry++)
            {
                errMsg = "";
                try
                {
                    WebReference.PingRequest request = new WebReference.PingRequest();
                    request.appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    request.deviceName = ScanLink.Global.GetRegDeviceID();
                    request.key = ScanLink.Global.DMTAppKey;
                    request.location = sLocation;
                    request.userName = sUserName;

                    webService.RaiseGPRSConnection();

                    reply = webService.Ping(request);
                } // try
                catch (Exception ex)
                {
                    // These two network-failure messages, compared without regard to case or
                    // surrounding spaces, are replaced by the resource text; any other exception
                    // text is passed on with a prefix.
                    if (ex.Message.ToUpper().Trim().Equals("THE REMOTE NAME COULD NOT BE RESOLVED") ||
                        ex.Message.ToUpper().Trim().Equals("COULD NOT ESTABLISH CONNECTION TO NETWORK."))
                    {
                        errMsg = ScanLink.Properties.Resources.msgFailedWebServiceCall;
                    } // if
                    else
                    {
                        errMsg = "Exception! " + ex.Message;
                    } // else
                } // catch all

                if (reply != null)
                    break;
            } // for iTry

            if (reply == null)
                bRet = false;
            else if ((reply != null) && (!reply.success))
            {
                errMsg = "Error! " + reply.msgName;
            } // else if

            Cursor.Current = Cursors.Default;

            return bRet;
        } // WS_CheckConnection

        public static void LoadConfig()
        {
            LoadConfig(MyAppSettings.Default.URL);
        } // LoadConfig

        /// <summary>
        /// webService must already be created; only its endpoint URL is changed.
        /// </summary>
        public static void LoadConfig(string nURL)
        {
            webService.Url = nURL;
        }

        /// <summary>
        /// Points the service at the saved URL and attaches Basic credentials. PreAuthenticate
        /// makes the Authorization header go with the first request rather than waiting for a
        /// challenge.
        /// </summary>
        public static void LoadConfig(string UserID, string Pwd)
        {
            webService.Url = MyAppSettings.Default.URL;
            NetworkCredential myCred = new NetworkCredential(UserID, Pwd);
            Uri uri = new Uri(webService.Url);
            ICredentials credCache = myCred.GetCredential(uri, "Basic");
            webService.Credentials = credCache;
            webService.PreAuthenticate = true;
        } // LoadConfig

        public static void FormBringToFront(Form frm)
        {
            // This code effectively does nothing except
            // forcing the form to the front of the z-order.
            // The TopMost property in MC provides this
            // functionality.
            // This is for the MC70 and MC3X devices only.
            frm.TopMost = true;
            // TopMost is turned on just long enough to raise and focus the form, then turned off
            // so the form returns to normal z-order above the others.
            frm.Focus();
            frm.BringToFront();
            frm.TopMost = false;
        } // FormBringToFront

    } // class Global

}
