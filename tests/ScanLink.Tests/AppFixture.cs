using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScanLink.Tests
{
    /// <summary>
    /// Starts the program once for the whole run, as Program.Main does: frmMain's Load handler
    /// makes the lock file, the database and its tables, imports the inbox and starts the sender.
    /// The inbox holds one file of B (status) and E (exception) lines before the start.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public const string Inbox = "/program files/ZalreLia/inbox/";
        public const string Database = "/My Documents/scanlink.sdf";
        public readonly frmMain Main;
        public readonly bool InboxLeft;

        public AppFixture()
        {
            Directory.CreateDirectory(Inbox);
            Directory.CreateDirectory("/My Documents");
            File.Delete(Database);
            File.WriteAllText(Inbox + "codes.txt",
                "B,A,1,DEL,1,Delivered\r\nB,A,2,HLD,2,Hold at terminal\r\nE,A,1,01,Damaged\r\nE,A,2,02,Refused\r\nX,A,1\r\n");
            Main = new frmMain();
            Ui.Call(Main, "frmMain_Load", null, EventArgs.Empty);
            InboxLeft = File.Exists(Inbox + "codes.txt");
        }

        public void Dispose()
        {
            if (Global.SendUld != null)
                Global.SendUld.ShutDown();
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

    /// <summary>
    /// Drives forms the way their own designer code joins them: private handlers and controls by name.
    /// </summary>
    public static class Ui
    {
        public static object Call(object target, string method, params object[] args)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Runs the test thread's messages until done is true or ms have passed; says which.
        /// </summary>
        public static bool Until(Func<bool> done, int ms)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (!done())
            {
                if (clock.ElapsedMilliseconds > ms)
                    return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        public static int Rows(string sql)
        {
            SqlStmt rs = new SqlStmt();
            rs.Execute(sql);
            int n = 0;
            while (rs.Read())
                n++;
            rs.Close();
            return n;
        }
    }
}
