/*
 * xUnit tests that write small UTF-8 files to test paths, read them back through JSKCSV and
 * compare the cells as string arrays. They then check the write side and the SYTATIADataTableTool
 * helpers for column selection, distinct values, sorting and header matching. Write and Rows are
 * the shared helpers. Rows casts every cell to string, so it only works on tables whose cells are
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace ZaltaDor.Tests
{
    public class CsvTests
    {
        private static readonly Encoding Utf8 = SYTATIAConst.ENCODE_UTF8;

        private static string Write(string name, string text)
        {
            string path = TestSupport.PathOf(name);
            File.WriteAllText(path, text, Utf8);
            return path;
        }

        private static string[][] Rows(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(row => row.ItemArray.Cast<string>().ToArray()).ToArray();
        }

        [Fact]
        public void ConvertCsvToDataTableReadsQuotedFields()
        {
            // The input has a quoted comma, doubled quotes, a line break inside quotes and spaces
            // around an unquoted field. The expected rows show that field trimmed to 鈴木.
            string path = Write("quoted.csv", "名前,メモ\r\n\"山田, 太郎\",\"彼は\"\"はい\"\"と\r\n言った\"\r\n 鈴木 ,なし\r\n");

            DataTable dt = JSKCSV.ConvertCsvToDataTable(path, Utf8);

            Assert.Equal(new[] { "名前", "メモ" }, dt.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
            Assert.Equal(new[] { new[] { "山田, 太郎", "彼は\"はい\"と\r\n言った" }, new[] { "鈴木", "なし" } }, Rows(dt));
            // CheckCSVAddDoubleQuotes is expected to be true for a file that starts with a quoted
            // field and false for quoted.csv, whose header line is unquoted.
            Assert.True(JSKCSV.CheckCSVAddDoubleQuotes(Write("first.csv", "\"a\",b"), Utf8));
            Assert.False(JSKCSV.CheckCSVAddDoubleQuotes(path, Utf8));
        }

        [Fact]
        public void ConvertCsvToDataTableSplitsTsvOnTabs()
        {
            // The upper-case .TSV extension makes the reader split on tabs, so "a,1" stays one
            // cell. CheckCSVFile gives true for x.Csv and false for the TSV, so it ignores letter
            // case.
            string path = Write("data.TSV", "A\tB\r\na,1\t2\r\n");

            Assert.False(JSKCSV.CheckCSVFile(path));
            Assert.True(JSKCSV.CheckCSVFile("x.Csv"));
            Assert.Equal(new[] { new[] { "a,1", "2" } }, Rows(JSKCSV.ConvertCsvToDataTable(path, Utf8)));
        }

        [Fact]
        public void ConvertCsvToDataTableNamesColumnsWhenTheHeaderCannotBeUsed()
        {
            // Duplicate header names: the columns become 列1..列N and the header line is dropped.
            DataTable duplicate = JSKCSV.ConvertCsvToDataTable(Write("dup.csv", "A,A\r\n1,2\r\n"), Utf8);
            Assert.Equal(new[] { "列1", "列2" }, duplicate.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
            Assert.Equal(new[] { new[] { "1", "2" } }, Rows(duplicate));

            string headerless = Write("noheader.csv", "1,2\r\n3,4\r\n");
            // autoHeader treats the first line as data, so both lines become rows under 列1 and 列2.
            DataTable auto = JSKCSV.ConvertCsvToDataTable(headerless, Utf8, autoHeader: true);
            Assert.Equal(new[] { "列1", "列2" }, auto.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
            Assert.Equal(new[] { new[] { "1", "2" }, new[] { "3", "4" } }, Rows(auto));

            DataTable header = new DataTable();
            header.Columns.Add("X").Caption = "コード";
            header.Columns.Add("Y").Caption = "数量";
            // With dtHeader given, the captions of that table, not its column names X and Y,
            // become the column names, and the first file line is kept as data.
            DataTable named = JSKCSV.ConvertCsvToDataTable(headerless, Utf8, dtHeader: header);
            Assert.Equal(new[] { "コード", "数量" }, named.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
            Assert.Equal(new[] { new[] { "1", "2" }, new[] { "3", "4" } }, Rows(named));

            // readHeaderOnly is expected to give back both columns and no rows.
            DataTable headerOnly = JSKCSV.ConvertCsvToDataTable(Write("big.csv", "A,B\r\n1,2\r\n"), Utf8, readHeaderOnly: true);
            Assert.Equal(2, headerOnly.Columns.Count);
            Assert.Empty(headerOnly.Rows);
        }

        [Fact]
        public void ConvertCsvRejectsBrokenData()
        {
            // The third line has three fields against a two-column header. Assert.Throws checks
            // the exact type, so a plain Exception is required, not a subclass. The message must
            // end with the 1-based line number, 3, which counts the header line.
            Exception error = Assert.Throws<Exception>(() => JSKCSV.ConvertCsvToDataTable(Write("wide.csv", "A,B\r\n1,2\r\n1,2,3\r\n"), Utf8));
            Assert.StartsWith("CSVファイルの変換に失敗しました。", error.Message);
            Assert.EndsWith("【 該当行数：3 行目 】", error.Message);
            // A quote that is opened and never closed before the end of the input is expected to
            // raise ApplicationException from ConvertCsvToList.
            Assert.Throws<ApplicationException>(() => JSKCSV.ConvertCsvToList("a,\"b\r\nc"));
        }

        [Fact]
        public void BothConvertDataTableToCsvWriteWhatImportReadsBack()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("名前");
            dt.Columns.Add("メモ");
            dt.Rows.Add("山田, 太郎", "\"引用\"");
            dt.Rows.Add("鈴木", "");

            string csv = TestSupport.PathOf("out.csv");
            // With the defaults, every field including the header is quoted and inner quotes are
            // doubled, so "引用" in quotes becomes """引用""". Reading the file back must give the
            // same cells.
            JSKCSV.ConvertDataTableToCsv(dt, csv, Utf8);
            Assert.Equal("\"名前\",\"メモ\"\r\n\"山田, 太郎\",\"\"\"引用\"\"\"\r\n\"鈴木\",\"\"\r\n", File.ReadAllText(csv, Utf8));
            Assert.Equal(Rows(dt), Rows(JSKCSV.ConvertCsvToDataTable(csv, Utf8)));

            string tsv = TestSupport.PathOf("out.tsv");
            // Written to a .tsv path and read back through the tab-split reader, the table must
            // come out unchanged.
            SYTATIADataTableTool.ConvertDataTableToCsv(dt, tsv, Utf8, true, true, false);
            Assert.Equal(Rows(dt), Rows(JSKCSV.ConvertCsvToDataTable(tsv, Utf8)));

            // The expected text shows this call writing no header and no quotes, so the comma in
            // 山田, 太郎 and the quotes around 引用 stay bare.
            SYTATIADataTableTool.ConvertDataTableToCsv(dt, csv, Utf8, false, false);
            Assert.Equal("山田, 太郎,\"引用\"\r\n鈴木,\r\n", File.ReadAllText(csv, Utf8));
            // With three false flags, this JSKCSV call is expected to write tab-separated text
            // with no header and no added quotes.
            JSKCSV.ConvertDataTableToCsv(dt, tsv, Utf8, false, false, false);
            Assert.Equal("山田, 太郎\t\"引用\"\r\n鈴木\t\r\n", File.ReadAllText(tsv, Utf8));
        }

        /// <summary>
        /// Column A holds numbers as text, chosen as 10 and 9 so that text order ("10" before "9")
        /// and numeric order differ.
        /// </summary>
        private static DataTable Table()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("A");
            dt.Columns.Add("B");
            dt.Columns.Add("C");
            dt.Rows.Add("10", "x", "p");
            dt.Rows.Add("9", "x", "q");
            dt.Rows.Add("10", "y", "r");
            return dt;
        }

        [Fact]
        public void DataTableToolsKeepDistinctAndSort()
        {
            Assert.Equal(new[] { "A", "C" }, SYTATIADataTableTool.KeepDataField(Table(), true, "A", "C").Columns.Cast<DataColumn>().Select(column => column.ColumnName));
            Assert.Equal(new[] { "B" }, SYTATIADataTableTool.KeepDataField(Table(), false, "A", "C").Columns.Cast<DataColumn>().Select(column => column.ColumnName));

            DataTable distinct = SYTATIADataTableTool.DistinctDataTable(Table(), "A");
            // Only column A is kept, with its distinct values in order of first appearance: 10,
            // then 9.
            Assert.Equal(new[] { new[] { "10" }, new[] { "9" } }, Rows(distinct));
            // Expected false for A, which repeats 10, and true for C, whose three values all
            // differ.
            Assert.False(SYTATIADataTableTool.CheckDistinctDataTable(Table(), "A"));
            Assert.True(SYTATIADataTableTool.CheckDistinctDataTable(Table(), "C"));

            DataTable numbers = Table();
            // The sort on A is numeric: 9 comes before both 10 rows, which keep their input order
            // (p before r).
            Assert.Equal(new[] { new[] { "9", "x", "q" }, new[] { "10", "x", "p" }, new[] { "10", "y", "r" } }, Rows(SYTATIADataTableTool.SortDataTable(numbers, "A")));
            // Sorting must return a new order without reordering the input table.
            Assert.Equal(Rows(Table()), Rows(numbers));
            // Sorting by B, which holds the text values x and y, is expected to give null.
            Assert.Null(SYTATIADataTableTool.SortDataTable(Table(), "B"));
        }

        [Fact]
        public void CheckDataTableFieldMatchNamesEachMismatch()
        {
            string message;
            Assert.False(SYTATIADataTableTool.CheckDataTableFieldMatch(null, Table(), out message));
            // Each failing case returns false with its own message. A null CSV table and a null
            // master table are reported separately.
            Assert.Equal("CSVの読み込みに失敗しています", message);
            Assert.False(SYTATIADataTableTool.CheckDataTableFieldMatch(Table(), null, out message));
            Assert.Equal("マスタの読み込みに失敗しています", message);
            Assert.False(SYTATIADataTableTool.CheckDataTableFieldMatch(Table(), SYTATIADataTableTool.KeepDataField(Table(), true, "A"), out message));
            // The column count is checked first: 3 against 1 here.
            Assert.Equal("項目数が一致しません。(CSV:3項目、マスタ定義:1項目)", message);
            DataTable renamed = Table();
            renamed.Columns["C"].ColumnName = "D";
            Assert.False(SYTATIADataTableTool.CheckDataTableFieldMatch(Table(), renamed, out message));
            // When the counts are equal, the message lists both sets of names, joined by commas.
            Assert.Equal("項目名が一致しません。(CSV:A,B,C、マスタ定義:A,B,D)", message);
            Assert.True(SYTATIADataTableTool.CheckDataTableFieldMatch(Table(), Table(), out message));
            // A full match returns true and leaves the message empty, not null.
            Assert.Equal("", message);
        }
    }
}
