using log4net;
using log4net.Appender;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ZaltaDor
{
    /// <summary>
    /// ログ出力
    /// </summary>
    public static class SYTATIALog
    {
        public const string START = "【開始】";
        public const string END = "【終了】";

        /// <summary>
        /// The logger is named after SYTATIALog, not the calling class.
        /// </summary>
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public enum PREFIX
        {
            NONE,
            START,
            END
        }

        /// <summary>
        /// デバッグメッセージ出力
        /// </summary>
        /// <param name="s">出力する文字列</param>
        /// <param name="prefix">プレフィックス</param>
        /// <returns>出力した文字列</returns>
        public static string Debug(string s, PREFIX prefix = PREFIX.NONE)
        {
            switch (prefix)
            {
                case PREFIX.START:
                    s = START + s;
                    break;
                case PREFIX.END:
                    s = END + s;
                    break;
                case PREFIX.NONE:
                    break;
            }

            // Returns the prefixed text so callers can reuse it, e.g. as an exception message.
            Log.Debug(s);
            return s;
        }

        /// <summary>
        /// 情報メッセージ出力
        /// </summary>
        /// <param name="s">出力する文字列</param>
        /// <param name="prefix">プレフィックス</param>
        /// <returns>出力した文字列</returns>
        public static string Info(string s, PREFIX prefix = PREFIX.NONE)
        {
            switch (prefix)
            {
                case PREFIX.START:
                    s = START + s;
                    break;
                case PREFIX.END:
                    s = END + s;
                    break;
                case PREFIX.NONE:
                    break;
            }

            Log.Info(s);
            return s;
        }

        /// <summary>
        /// 警告メッセージ出力
        /// </summary>
        /// <param name="s">出力する文字列</param>
        /// <returns>出力した文字列</returns>
        public static string Warn(string s)
        {
            Log.Warn(s);
            return s;
        }

        /// <summary>
        /// エラーメッセージ出力
        /// </summary>
        /// <param name="s">出力する文字列</param>
        /// <returns>出力した文字列</returns>
        public static string Err(string s, Exception e = null)
        {
            if (e != null)
            {
                // The full exception including stack trace is appended after the marker.
                s = s + "【例外エラー】" + e.ToString();
            }

            Log.Error(s);
            return s;
        }

        /// <summary>
        /// 致命的なエラーメッセージ出力
        /// </summary>
        /// <param name="s">出力する文字列</param>
        /// <returns>出力した文字列</returns>
        public static string Fatal(string s, Exception e = null)
        {
            if (e != null)
            {
                s = s + "【例外エラー】" + e.ToString();
            }

            Log.Fatal(s);
            return s;
        }

        /// <summary>
        /// Remembers the last progress line logged so repeated calls with the same values are not
        /// logged twice.
        /// </summary>
        struct OutputData
        {
            public string processName;
            public int totalCount;
            public int fixCount;
        }

        /// <summary>
        /// Shared across all callers and threads, so interleaved processes can reset each other's
        /// suppression.
        /// </summary>
        static OutputData beforeData;

        /// <summary>
        /// ループカウントによる処理件数ログ出力
        /// </summary>
        /// <param name="processName">処理名</param>
        /// <param name="totalCount">全体の件数</param>
        /// <param name="fixCount">判定に使用する件数</param>
        /// <param name="processLogCount">何件のループごとにloggingするかを記載</param>
        /// <returns>処理件数ログ</returns>
        public static string ProcessingCount(string processName, int totalCount, int fixCount, int processLogCount)
        {
            //処理ログ出力件数で割った値が0の場合にログ出力を行う
            //または、fixCount=1、totalCount=fixCountの場合にログ出力を行う
            if (fixCount % processLogCount == 0 || totalCount == fixCount || fixCount == 1)
            {
                // Skips a repeat call with the same count, e.g. when the last item also hits a
                // multiple of processLogCount.
                if (beforeData.processName == processName && beforeData.totalCount == totalCount && beforeData.fixCount == fixCount)
                {
                    return "";
                }

                beforeData.processName = processName;
                beforeData.totalCount = totalCount;
                beforeData.fixCount = fixCount;

                // Pads the current count to the width of the total, so 5 of 1000 appears as "
                // 5/1000".
                string nowCount = fixCount.ToString().PadLeft(totalCount.ToString().Length);
                return Info(string.Format("{0}処理済み件数：{1}/{2}", processName, nowCount, totalCount), SYTATIALog.PREFIX.NONE);
            }

            // A processLogCount of zero throws DivideByZeroException on the modulo above.
            return "";
        }
        public static List<string> getLogOutputFolder()
        {
            List<string> result = new List<string>();

            foreach (log4net.Repository.ILoggerRepository repository in LogManager.GetAllRepositories())
            {
                foreach (IAppender appender in repository.GetAppenders())
                {
                    FileAppender fileAppender = appender as FileAppender;
                    if (fileAppender != null)
                    {
                        // Files in the working directory give "" and are skipped; duplicates
                        // across appenders are listed once.
                        string appDir = Path.GetDirectoryName(fileAppender.File);
                        if (!"".Equals(appDir) && !result.Contains(appDir))
                        {
                            result.Add(appDir);
                        }
                    }
                }
            }

            return result;
        }
    }
}
