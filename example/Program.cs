/*
 * Reads the CSV named by the first argument using the encoding that SYTATIAFile.GetEncode returns,
 * and logs the start, the row count and the end. It then writes the same table as a TSV beside the
 * input and shows a message with the row count, the output path and the log folders. Any exception
 * along the way ends in a single error dialog. log4net is configured first, so the log calls that
 * follow have their settings.
 */
using log4net.Config;
using System;
using System.Data;
using System.IO;
using System.Text;

namespace ZaltaDor.Example
{
    /// <summary>
    /// ZaltaDorを参照するプログラムの例：CSVを読み込み、TSVとして書き出す
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// エントリポイント
        /// </summary>
        /// <param name="args">読み込むCSVファイルのパス</param>
        [STAThread]
        private static void Main(string[] args)
        {
            // log4netの設定はライブラリを参照するプログラム側で行う
            XmlConfigurator.Configure(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log4net.config")));

            try
            {
                string csvPath = args.Length > 0 ? args[0] : "";

                SYTATIALog.Info("CSV取込", SYTATIALog.PREFIX.START);
                Encoding encoding = SYTATIAFile.GetEncode(csvPath);
                DataTable dt = JSKCSV.ConvertCsvToDataTable(csvPath, encoding);
                SYTATIALog.Info("取込件数：" + dt.Rows.Count);
                SYTATIALog.Info("CSV取込", SYTATIALog.PREFIX.END);

                // 入力ファイルの隣にTSVとして書き出す
                string tsvPath = Path.ChangeExtension(csvPath, ".tsv");
                // The output uses the encoding detected for the input, so a Shift_JIS CSV gives a
                // Shift_JIS TSV.
                JSKCSV.ConvertDataTableToCsv(dt, tsvPath, encoding, csv: false);

                SYTATIAMsg.Info(string.Format("{0}件を取り込み、{1}に出力しました。\r\nログ出力先：{2}", dt.Rows.Count, tsvPath, string.Join(", ", SYTATIALog.getLogOutputFolder())));
            }
            catch (Exception ex)
            {
                SYTATIAMsg.Err("CSVファイルを変換できませんでした", ex);
            }
        }
    }
}
