/*
 * Two database round trips, a line file and a tracking-number check are each tested against
 * hand-picked values. A row built with SqlHelper is written through SqlStmt and read back.
 * FileUtil lines are added, read with their positions, deleted by position and truncated.
 * UPSCheckSum is tried on valid and invalid numbers.
 */
using System;
using System.IO;
using Xunit;

namespace ScanLink.Tests
{
    /// <summary>
    /// Being in the App collection makes xUnit run these tests one at a time with every other test
    /// in that collection.
    /// </summary>
    [Collection("App")]
    public class RuleTests
    {
        [Fact]
        public void SqlHelperInsertRoundTripsTextBitsAndDatesToTheSecond()
        {
            // The 890 milliseconds are dropped: the SELECT matches the time to the second, and the
            // read-back value expects no milliseconds.
            DateTime when = new DateTime(2026, 3, 4, 5, 6, 7, 890);
            SqlStmt rs = new SqlStmt();
            NorleRio.SqlHelper sqh = new NorleRio.SqlHelper();
            // The apostrophe goes in raw, so the row is only found if BuildInsert quotes it; the
            // hand-written SELECT and DELETE double it themselves.
            sqh.Add("uldnum", "O'NEIL");
            sqh.Add("sealnum", "S1");
            sqh.Add("tracknum", "1Z999AA10123456784");
            sqh.Add("addp", true);
            sqh.Add("remp", false);
            sqh.Add("eventtime", when);
            rs.ExecuteNonQuery(sqh.BuildInsert("INSERT INTO pkgs"));

            rs.Execute("SELECT * FROM pkgs WHERE uldnum='O''NEIL' AND eventtime={ts '2026-03-04 05:06:07'}");
            Assert.True(rs.Read());
            Assert.Equal("O'NEIL", rs.fetch("uldnum"));
            // fetch gives the trimmed value, while fetchFull gives it as stored, padded with
            // trailing spaces to 12 characters.
            Assert.Equal("O'NEIL      ", rs.fetchFull("uldnum"));
            Assert.True(rs.fetchBool("addp"));
            Assert.False(rs.fetchBool("remp"));
            Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), rs.fetchDateTime("eventtime"));
            // A second Read failing proves exactly one row matched.
            Assert.False(rs.Read());
            rs.ExecuteNonQuery("DELETE pkgs WHERE uldnum='O''NEIL'");
            rs.Close();
        }

        [Fact]
        public void FileUtilSkipsDeletedLinesAndTruncatesWhenAllAreGone()
        {
            string path = Path.Combine(NorleRio.FileUtil.ApplicationPath(), "rules.txt");
            // Removing any earlier file makes the three adds the only lines.
            File.Delete(path);
            NorleRio.FileUtil fl = NorleRio.FileUtil.NewFileUtil("rules.txt");
            fl.Add("one");
            fl.Add("two");
            fl.Add("three");
            string line;
            int first, second, third;
            fl.Seek(0, SeekOrigin.Begin);
            // The out number is the line's position, which is later passed to Delete.
            Assert.True(fl.NextString(out line, out first));
            Assert.Equal("one", line);
            Assert.True(fl.NextString(out line, out second));
            Assert.True(fl.NextString(out line, out third));
            Assert.Equal("three", line);
            Assert.False(fl.NextString(out line, out third));

            fl.Delete(second);
            // Truncate after a middle delete still leaves data, and reading skips the deleted
            // line.
            fl.Truncate();
            fl.Seek(0, SeekOrigin.Begin);
            Assert.True(fl.NextString(out line, out first));
            Assert.Equal("one", line);
            Assert.True(fl.NextString(out line, out third));
            Assert.Equal("three", line);
            Assert.True(new FileInfo(path).Length > 0);

            fl.Delete(first);
            fl.Delete(third);
            fl.Truncate();
            fl.Seek(0, SeekOrigin.Begin);
            // With every line deleted, Truncate empties the file to zero bytes.
            Assert.False(fl.NextString(out line, out first));
            fl.Close();
            Assert.Equal(0, new FileInfo(path).Length);
        }

        [Fact]
        public void UPSCheckSumChecksDigitPrefixesAndLengths()
        {
            // 1Z numbers pass at 18 characters in either case and fail if the last digit changes.
            // B passes at 11 characters, SC at 12 and UPS at 10. Other lengths and bare digits
            // fail.
            Assert.True(Global.UPSCheckSum("1Z999AA10123456784"));
            Assert.True(Global.UPSCheckSum("1z999aa10123456784"));
            Assert.False(Global.UPSCheckSum("1Z999AA10123456785"));
            Assert.False(Global.UPSCheckSum("1Z999AA1012345678"));
            Assert.True(Global.UPSCheckSum("B1234567895"));
            Assert.False(Global.UPSCheckSum("B12345678950"));
            Assert.True(Global.UPSCheckSum("SC1234567895"));
            Assert.False(Global.UPSCheckSum("SC123456789"));
            Assert.True(Global.UPSCheckSum("UPS1234567"));
            Assert.False(Global.UPSCheckSum("UPS12345678"));
            Assert.False(Global.UPSCheckSum("123456789"));
        }
    }
}
