/*
 * Checks the log helpers through TestSupport's file log. Each test captures only the text appended
 * while its action ran and compares it with the lines the layout writes, with line endings
 * normalised to \n. The helpers return the message they logged, so those return values are checked
 * too.
 */
using System;
using System.IO;
using Xunit;

namespace ZaltaDor.Tests
{
    public class LogTests
    {
        [Fact]
        public void SYTATIALogWritesLevelsAndPrefixes()
        {
            InvalidOperationException error = new InvalidOperationException("原因");
            string log = TestSupport.LogOf(() =>
            {
                // START and END add a bracketed tag before the message, and the returned string is
                // the logged text without the level.
                Assert.Equal("【開始】処理A", SYTATIALog.Debug("処理A", SYTATIALog.PREFIX.START));
                Assert.Equal("【終了】処理A", SYTATIALog.Info("処理A", SYTATIALog.PREFIX.END));
                SYTATIALog.Warn("警告B");
                // Err appends the exception's ToString, so the expected text includes the
                // exception type as well as its message.
                Assert.Equal("異常C【例外エラー】" + error, SYTATIALog.Err("異常C", error));
                SYTATIALog.Fatal("致命D");
            });

            Assert.Equal("DEBUG 【開始】処理A\nINFO 【終了】処理A\nWARN 警告B\nERROR 異常C【例外エラー】" + error + "\nFATAL 致命D\n", log.Replace(Environment.NewLine, "\n"));
            // The output folder must be exactly the folder of the file appender configured in
            // TestSupport.
            Assert.Equal(new[] { Path.GetDirectoryName(TestSupport.LogFile) }, SYTATIALog.getLogOutputFolder());
        }

        [Fact]
        public void ProcessingCountLogsTheFirstEveryNthAndLastCount()
        {
            string log = TestSupport.LogOf(() =>
            {
                // With a total of 120 and an interval of 50, four lines are logged: count 1 as the
                // first, 50 and 100 as multiples, and 120 as the last. Counts are padded to the
                // three-character width of the total.
                for (int count = 1; count <= 120; count++)
                {
                    SYTATIALog.ProcessingCount("取込", 120, count, 50);
                }
                // The expected log has only one 120 line, so this repeated last count writes
                // nothing, and both calls return an empty string.
                Assert.Equal("", SYTATIALog.ProcessingCount("取込", 120, 120, 50));
                Assert.Equal("", SYTATIALog.ProcessingCount("取込", 120, 7, 50));
            });

            Assert.Equal("INFO 取込処理済み件数：  1/120\nINFO 取込処理済み件数： 50/120\nINFO 取込処理済み件数：100/120\nINFO 取込処理済み件数：120/120\n", log.Replace(Environment.NewLine, "\n"));
        }

        [Fact]
        public void SYTATIALogWriterLogsTheSameWay()
        {
            string log = TestSupport.LogOf(() =>
            {
                Assert.Equal("【開始】処理", SYTATIALogWriter.Information("処理", SYTATIALogWriter.PREFIX.START));
                Assert.Equal("異常【例外エラー】System.Exception: 原因", SYTATIALogWriter.Error("異常", new Exception("原因")));
                // Count 1 is the first, so it is logged and its text is returned.
                Assert.Equal("件数処理済み件数：1/9", SYTATIALogWriter.ProcessingCount("件数", 9, 1, 5));
            });

            Assert.Equal("INFO 【開始】処理\nERROR 異常【例外エラー】System.Exception: 原因\nINFO 件数処理済み件数：1/9\n", log.Replace(Environment.NewLine, "\n"));
            // Both logging classes must report the same output folder.
            Assert.Equal(SYTATIALog.getLogOutputFolder(), SYTATIALogWriter.getLogOutputFolder());
        }
    }
}
