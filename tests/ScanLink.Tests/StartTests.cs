/*
 * Checks the state the shared AppFixture leaves after start-up: the database file with its nine
 * tables, an emptied inbox, the exception rows, status lookups for HLD, and the web service and
 * SendUld objects.
 */
using System.IO;
using Xunit;

namespace ScanLink.Tests
{
    [Collection("App")]
    public class StartTests
    {
        private readonly AppFixture app;

        public StartTests(AppFixture app)
        {
            this.app = app;
        }

        [Fact]
        public void StartMakesDatabaseTablesAndImportsTheInbox()
        {
            Assert.True(File.Exists(AppFixture.Database));
            foreach (string table in new string[] { "mvmt", "uld", "pkgs", "wpkgs", "ipkgs", "epkgs", "pkgstatus", "status", "exception" })
                Assert.True(Ui.Rows("SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME='" + table + "'") == 1, table);
            Assert.False(app.InboxLeft);
            // Exactly two exception rows exist, one being code 02, Refused, at display order 2.
            Assert.Equal(2, Ui.Rows("SELECT * FROM exception"));
            Assert.Equal(1, Ui.Rows("SELECT * FROM exception WHERE exceptcode='02' AND exceptmsg='Refused' AND disporder=2"));
            Assert.Equal("Hold at terminal", Global.FindStatusDesc("HLD"));
            Assert.Equal(1, Global.FindStatusIndex("HLD"));
            Assert.NotNull(Global.webService);
            Assert.NotNull(Global.SendUld);
        }
    }
}
