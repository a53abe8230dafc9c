/*
 * Runs the startup and main menu of a handheld app. On load it takes an exclusive write handle on
 * a lock file, and if that fails the app exits. Otherwise it saves settings, updates registry
 * parameters, creates the local database and its tables, imports and deletes every .txt file in
 * the inbox directory, sets up the web service connection, loads config and creates the shared
 * Global objects. Each import file goes through ProcessTXT, which hands every comma-separated line
 * to HandleTextInput, which refills the status and exception tables through SaveStringList. The
 * buttons open the sort, batch sync, end-of-movement and about dialogs, and Exit shuts down
 * Global.SendUld before quitting.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ScanLink
{
	public class frmMain : System.Windows.Forms.Form
	{
        const int CUSTFIELD_CNT = 6;
        const int SRVFIELD_CNT = 6;
        /// <summary>
        /// Column counts for status and exception records; HandleTextInput adds the leading words
        /// of a line to these to get the exact word count a line must have.
        /// </summary>
        const int STATUSFIELD_CNT = 3;
        const int EXCEPTFIELD_CNT = 3;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnScan;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.Button btnEndOfMovement;
        private System.Windows.Forms.Label lblMainMenu;
        private System.Windows.Forms.Button btnAbout;
        private System.Windows.Forms.Label lblCopyright;
        private System.Windows.Forms.Button btnBatchScan;

        /// <summary>
        /// Held for the life of the form; because it was opened with FileShare.None, any other
        /// attempt to open the lock file fails while this handle exists.
        /// </summary>
        private FileStream onceFs;
        private int recs;
        /// <summary>
        /// Parallel arrays: index j of a names array, its types array and its lengths array
        /// describe one column. Type S is text, B is a value converted with Convert.ToInt32, and D
        /// is a date parsed by Global.ParseTimeDate.
        /// </summary>
        private String[] custFields = { "name", "address", "city", "prov", "postal", "createdate" };
        private String[] custTypes = { "S", "S", "S", "S", "S", "D" };
        /// <summary>
        /// -1 marks columns whose type is not S; SaveStringList reads a length only for S columns,
        /// so these entries are never used as lengths.
        /// </summary>
        private int[] custLengths = { 25, 35, 20, 9, 15, -1 };
        private String[] srvFields = { "code", "sigreq", "asigreq", "cod", "wcod", "rs" };
        private String[] srvTypes = { "S", "B", "B", "B", "B", "B" };
        private int[] srvLengths = { 2, -1, -1, -1, -1, -1 };
        private String[] statusFields = { "statuscode", "beeps", "statusmsg" };
        private String[] statusTypes = { "S", "S", "S" };
        private int[] statusLengths = { 3, 1, 20 };
        private String[] exceptFields = { "disporder", "exceptcode", "exceptmsg" };
        private String[] exceptTypes = { "B", "S", "S" };
        private int[] exceptLengths = { -1, 2, 20 };

		//* HHP Form Code *
		public frmMain()
		{
			InitializeComponent();
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.btnScan = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnEndOfMovement = new System.Windows.Forms.Button();
            this.lblMainMenu = new System.Windows.Forms.Label();
            this.btnAbout = new System.Windows.Forms.Button();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.btnBatchScan = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnScan
            // 
            resources.ApplyResources(this.btnScan, "btnScan");
            this.btnScan.Name = "btnScan";
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // btnExit
            // 
            resources.ApplyResources(this.btnExit, "btnExit");
            this.btnExit.Name = "btnExit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnEndOfMovement
            // 
            resources.ApplyResources(this.btnEndOfMovement, "btnEndOfMovement");
            this.btnEndOfMovement.Name = "btnEndOfMovement";
            this.btnEndOfMovement.Click += new System.EventHandler(this.btnEndOfMovement_Click);
            // 
            // lblMainMenu
            // 
            resources.ApplyResources(this.lblMainMenu, "lblMainMenu");
            this.lblMainMenu.Name = "lblMainMenu";
            // 
            // btnAbout
            // 
            resources.ApplyResources(this.btnAbout, "btnAbout");
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // lblCopyright
            // 
            resources.ApplyResources(this.lblCopyright, "lblCopyright");
            this.lblCopyright.Name = "lblCopyright";
            // 
            // btnBatchScan
            // 
            resources.ApplyResources(this.btnBatchScan, "btnBatchScan");
            this.btnBatchScan.Name = "btnBatchScan";
            this.btnBatchScan.Click += new System.EventHandler(this.btnBatchScan_Click);
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnBatchScan);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.btnAbout);
            this.Controls.Add(this.lblMainMenu);
            this.Controls.Add(this.btnEndOfMovement);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnScan);
            this.MinimizeBox = false;
            this.Name = "frmMain";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);
        }

		private void button1_Click(object sender, System.EventArgs e)
		{

		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{

			// SendUld is shut down before the application exits; it is created only in the branch
			// of frmMain_Load that got the lock.
			Global.SendUld.ShutDown();
			Application.Exit();
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			// Set up overall form info, if needed
            bool isOnce;
            // The lock file is created or truncated here; any failure, such as another instance
            // holding it open, leaves isOnce false.
            try
            {
                onceFs = new FileStream("\\program files\\ZalreLia\\lock.txt", FileMode.Create, FileAccess.Write, FileShare.None);
                isOnce = true;
            }
            catch
            {
                isOnce = false;
            }

            if (isOnce)
            {
                MyAppSettings.Default.Save();
                Global.UpdateRegistryParameters(Global.DeviceTypes.MC7090);

                // Create Database and Tables
                string dbConnectionString = "";

                DbFunc.CreateDatabase("\\My Documents\\scanlink.sdf", dbConnectionString);
                // Tables are created before the inbox import below, because HandleTextInput
                // deletes from and inserts into status and exception.
                DbFunc.CreateTable("mvmt", "CREATE TABLE mvmt (location nchar(5), mvmtstartdate Datetime, mvmtenddate Datetime, mvmtnum nchar(20), mvmttype nchar(1), loadname nchar(20), sorttype nchar(2), sun BIT, mon BIT, tue BIT, wed BIT, thu BIT, fri BIT, sat BIT, datacapt BIT)");
                DbFunc.CreateTable("uld", "CREATE TABLE uld (mvmtnum nchar(20), loadname nchar(20), sortdate Datetime, sorttype nchar(2), uldnum nchar(12), sealnum nchar(12), srv BIT, closeuld BIT, prcFull int, eventtime Datetime)");
                DbFunc.CreateTable("pkgs", "CREATE TABLE pkgs (uldnum nchar(12), sealnum nchar(12), tracknum nchar(20), addp BIT, remp BIT, eventtime Datetime)");
                DbFunc.CreateTable("wpkgs", "CREATE TABLE wpkgs (whslocation nchar(11), tracknum nchar(20), statuscode nchar(3), sorttype nchar(2), sortdate Datetime, eventtime Datetime)");
                DbFunc.CreateTable("ipkgs", "CREATE TABLE ipkgs (tracknum nchar(20), statuscode nchar(3), sorttype nchar(2), sortdate Datetime, eventtime Datetime)");
                DbFunc.CreateTable("epkgs", "CREATE TABLE epkgs (tracknum nchar(20), exceptcode nchar(2), sorttype nchar(2), sortdate Datetime, eventtime Datetime)");
                DbFunc.CreateTable("pkgstatus", "CREATE TABLE pkgstatus (tracknum nchar(20), statuscode nchar(3), reasoncode nchar(2))");
                DbFunc.CreateTable("status", "CREATE TABLE status (statuscode nchar(3), beeps nchar(1), statusmsg nchar(20))");
                DbFunc.CreateTable("exception", "CREATE TABLE exception (disporder int, exceptcode nchar(2), exceptmsg nchar(20))");

                // Get any files in the data directory
                Directory.CreateDirectory(Global.Const.INBOX_DIR);
                DirectoryInfo dirInfo = new DirectoryInfo(Global.Const.INBOX_DIR);
                FileInfo[] files = dirInfo.GetFiles("*.txt");
                foreach (FileInfo fInfo in files)
                {
                    // Load file to db and delete
                    String fileName = Global.Const.INBOX_DIR + fInfo.Name;
                    ProcessTXT(fileName);
                    // The file is deleted whatever ProcessTXT returns, so a file that did not load
                    // is not tried again on the next start.
                    File.Delete(fileName);
                }

                Global.webService = new ScanLink.myService();
                System.Net.ServicePointManager.CertificatePolicy = new TrustAllCertificatePolicy();
                try
                {
                    // A failure here is only reported in a message box; startup carries on with
                    // the rest of the setup.
                    Global.webService.SetupConnectionManager();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(String.Format("Error setting up GPRS connection. {0}", ex.Message));
                }

                LoadSettings();
                Global.CheckPendingData();
                Global.SendUld = new sendUld();
                Global.SortKey = new Global.sortKey();
                Global.StatusCodes = new System.Collections.ArrayList();
                Global.LoadStatusCodes();
            }
            else
            {
                // The lock file could not be opened, so this instance quits without touching the
                // database.
                Application.Exit();
            }
		}

        private void btnAbout_Click(object sender, System.EventArgs e)
        {
            frmAbout fm = new frmAbout();
            fm.ShowDialog();
            fm.Dispose();
            fm = null;
            // Config is reloaded after the dialog closes, so the SuperUser button state is applied
            // again.
            LoadSettings();
        }

        private void btnScan_Click(object sender, System.EventArgs e)
        {
            string errorMsg = "";
            // WS_CheckConnection reports problems by filling errorMsg; any non-empty text blocks
            // the sort dialog.
            Global.WS_CheckConnection(MyAppSettings.Default.Location, MyAppSettings.Default.UserName, ref errorMsg);
            if (errorMsg.Length > 0)
            {
                MessageBox.Show(errorMsg, Properties.Resources.msgConnectionFailure);
            }
            else
            {
                frmSort fm = new frmSort();
                fm.ShowDialog();
                fm.Dispose();
                fm = null;
                // If batch mode is on once the sort dialog closes, the batch sync dialog opens at
                // once through its click handler.
                if (Global.BatchMode)
                {
                    btnBatchScan_Click(null, null);
                }
            }
        }

        private void btnEndOfMovement_Click(object sender, System.EventArgs e)
        {
            frmEOODate fm = new frmEOODate();
            fm.ShowDialog();
            fm.Dispose();
            fm = null;
        }

        private void btnBatchScan_Click(object sender, EventArgs e)
        {
            frmSync fm = new frmSync();
            fm.ShowDialog();
            fm.Dispose();
            fm = null;
        } 

        private void LoadSettings()
        {
            // Config load errors are swallowed, so the button state below is still set from the
            // current MyAppSettings values.
            try
            {
                Global.LoadConfig();
            }
            catch
            {
            }

            // Customize for SuperUser.
            if (MyAppSettings.Default.SuperUser)
            {
                // Show EndOfMovement button.
                btnEndOfMovement.Enabled = true;
                btnEndOfMovement.BackColor = System.Drawing.Color.Red;
            }
            else
            {
                // Hide EndOfMovement button.
                btnEndOfMovement.Enabled = false;
                btnEndOfMovement.BackColor = System.Drawing.SystemColors.Control;
            }
        }

        /// <summary>
        /// Builds one INSERT into tableName from cnt columns, taking one word per column from index
        /// startField onward. For a status line B,f,x,200,1,OK with startField 3, words 3 to 5
        /// become statuscode, beeps and statusmsg, and words 0 to 2 are not stored. Text values
        /// pass through Global.MaxLength with the column length. A B value that Convert.ToInt32
        /// rejects is stored as false instead of throwing.
        /// </summary>
        private void SaveStringList(String tableName, int startField, String[] fields, String[] types, int[] fieldLengths, int cnt, String[] words)
        {
            SqlStmt sqlstmt = new SqlStmt();
            NorleRio.SqlHelper sqlhelper = new NorleRio.SqlHelper();
            bool execSql = true;
            recs = 0;
            if (execSql)
            {
                recs++;
                int wordPtr = startField;
                for (int j = 0; j < cnt; j++)
                {
                    if (types[j] == "D")
                    {
                        DateTime dt = Global.ParseTimeDate(words[wordPtr]);
                        sqlhelper.Add(fields[j], dt);
                    }
                    else if (types[j] == "B")
                    {
                        try
                        {
                            sqlhelper.Add(fields[j], Convert.ToInt32(words[wordPtr]));
                        }
                        catch
                        {
                            sqlhelper.Add(fields[j], false);
                        }
                    }
                    else
                    {
                        sqlhelper.Add(fields[j], Global.MaxLength(words[wordPtr], fieldLengths[j]));
                    }
                    wordPtr++;
                }
                sqlstmt.ExecuteNonQuery(sqlhelper.BuildInsert("INSERT INTO " + tableName));
            }
        }

        /// <summary>
        /// Lines of two words or fewer are ignored. The first word, uppercased, picks the record
        /// type: B needs exactly 6 words and goes to status, E needs exactly 5 and goes to
        /// exception, and any other line is dropped. The delete flags are passed by reference, so
        /// each table is emptied once, before the first matching line of a file, and later lines
        /// append to it.
        /// </summary>
        private void HandleTextInput(String[] words, ref bool delFlagE, ref bool delFlagB)
        {
            int n,
                wds = words.Length;

            if (wds > 2)
            {
                n = 0;
                String recType = words[n++].ToUpper(),
                    recFunction = words[n++];

                if (recType == "B" && wds == (STATUSFIELD_CNT + 3))
                {
                    if (delFlagB)
                    {
                        SqlStmt sqlstmt = new SqlStmt();
                        sqlstmt.ExecuteNonQuery("DELETE FROM status");
                        delFlagB = false;
                    }
                    SaveStringList("status", 3, statusFields, statusTypes, statusLengths, STATUSFIELD_CNT, words);
                }
                if (recType == "E" && wds == (EXCEPTFIELD_CNT + 2))
                {
                    if (delFlagE)
                    {
                        SqlStmt sqlstmt = new SqlStmt();
                        sqlstmt.ExecuteNonQuery("DELETE FROM exception");
                        delFlagE = false;
                    }
                    SaveStringList("exception", 2, exceptFields, exceptTypes, exceptLengths, EXCEPTFIELD_CNT, words);
                }
            }
        }

        /// <summary>
        /// Returns true whenever the file exists, even if Delim cannot open it. Each call starts
        /// with both delete flags set, so every file holding B or E lines replaces the rows that
        /// earlier files loaded into that table.
        /// </summary>
        private bool ProcessTXT(String fileName)
        {
            recs = 0;
            bool found = false;
            if (File.Exists(fileName))
            {
                SqlStmt sqlstmt = new SqlStmt();
                NorleRio.SqlHelper sqlhelper = new NorleRio.SqlHelper();
                found = true;
                String[] words;

                NorleRio.Delim dl = new NorleRio.Delim();
                if (dl.Open(fileName, ","))
                {
                    long fileSz = dl.FileSize;
                    bool delFlagE = true,
                        delFlagB = true;
                    while (dl.ReadWords(out words))
                    {
                        HandleTextInput(words, ref delFlagE, ref delFlagB);
                    }
                }
            }
            return found;
        }
	}
}
