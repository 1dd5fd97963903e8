/*
 * Wraps one log4net logger in static helpers that add Japanese start and end markers or exception
 * text, log the message, and return the final string. ProcessingCount throttles progress messages
 * and keeps the last reported values in shared static state so that an identical line is not
 * written twice. getLogOutputFolder walks every log4net repository to collect the folders its file
 * appenders write to.
 */
using log4net;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using log4net.Appender;
using log4net.Repository;

namespace ZaltaDor
{
    public static class SYTATIALogWriter{

        // ログレベル
        public enum LogLevel {
            /// <summary>
            /// Starting at 1 numbers the levels FATAL 1 through DEBUG 5.
            /// </summary>
            FATAL = 1,      // 致命的なエラー
            ERROR,          // エラー
            WARNING,        // 警告
            INFORMATION,    // 情報
            DEBUG           // デバッグ
        }

        //メッセージプレフィックス
        public enum PREFIX { NONE, START, END};

        public const string START = "【開始】";
        public const string END = "【終了】";

        //log4netインスタンスを作成
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds the name and counts of the last progress line written; being a struct field, its
        /// members are updated in place.
        /// </summary>
        private static OutputData beforeData = new OutputData();

        public static string Debug(string s, PREFIX prefix = PREFIX.NONE)
        {
            // PREFIX.NONE matches no case, so the message is logged unchanged.
            switch (prefix)
            {
                case PREFIX.START: s = START + s; break;
                case PREFIX.END: s = END + s; break;
            }
            Log.Debug(s);
            return s;
        }

        public static string Information(string s, PREFIX prefix = PREFIX.NONE)
        {
            switch (prefix)
            {
                case PREFIX.START: s = START + s; break;
                case PREFIX.END: s = END + s; break;
            }
            Log.Info(s);
            return s;
        }

        public static string Warning(string s){
            Log.Warn(s);
            return s;
        }

        public static string Error(string s, System.Exception e = null) {
            if (e != null)
            {
                // Exception.ToString adds the exception type, message and stack trace after the
                // marker.
                s = $"{s}【例外エラー】{e.ToString()}";
            }
            Log.Error(s);

            return s;
        }

        public static string Fatal(string s, System.Exception e = null) {
            if (e != null)
            {
                s = $"{s}【例外エラー】{e.ToString()}";
            }
            Log.Fatal(s);

            return s;
        }

        public static string ProcessingCount(string processName, int totalCount, int fixCount, int processLogCount)
        {
            // For example, with processLogCount 100 and totalCount 250, lines are logged at
            // fixCount 1, 100, 200 and 250. processLogCount must be nonzero, or the modulus throws
            // DivideByZeroException.
            if (fixCount % processLogCount == 0 || totalCount == fixCount || fixCount == 1)
            {
                // A repeated call with the same name and counts returns an empty string instead of
                // logging again.
                if (beforeData.processName == processName && beforeData.totalCount == totalCount && beforeData.fixCount == fixCount)
                {
                    return "";
                }

                beforeData.processName = processName;
                beforeData.totalCount = totalCount;
                beforeData.fixCount = fixCount;

                // Pads the count to the width of the total, so 7 of 250 becomes "  7" and the
                // lines align.
                string fixCountStr = fixCount.ToString().PadLeft(totalCount.ToString().Length);
                return Information(string.Format("{0}処理済み件数：{1}/{2}", processName, fixCountStr, totalCount), PREFIX.NONE);
            }
            return "";
        }

        /// <summary>
        /// 標準ログの出力先フォルダを取得する（重複しない）
        /// </summary>
        public static List<string> getLogOutputFolder()
        {
            List<string> outputFolderList = new List<string>();

            foreach (ILoggerRepository publicLogRepository in LogManager.GetAllRepositories())
            {
                foreach (IAppender publicLogAppender in publicLogRepository.GetAppenders())
                {
                    FileAppender fileAppender = publicLogAppender as FileAppender;
                    if (fileAppender != null)
                    {
                        string outputFolder = Path.GetDirectoryName(fileAppender.File);
                        // 重複する場合は追加しないようにする
                        if (!"".Equals(outputFolder) && !outputFolderList.Contains(outputFolder))
                        {
                            outputFolderList.Add(outputFolder);
                        }
                    };
                }
            }
            return outputFolderList;
        }

        private struct OutputData {
            public string processName;
            public int totalCount;
            public int fixCount;
        }
    }

}
