using System;
using System.Windows.Forms;

namespace ZaltaDor
{
    /// <summary>
    /// MessageBox表示
    /// </summary>
    public class SYTATIAMsg
    {
        /// <summary>
        /// 情報ダイアログの表示
        /// </summary>
        /// <param name="body">内容</param>
        /// <param name="buttons">ボタンの種類</param>
        /// <param name="owner">オーナー</param>
        public static DialogResult Info(string body, MessageBoxButtons buttons = MessageBoxButtons.OK, IWin32Window owner = null)
        {
            // WriteLogFile is a shared static switch that affects every dialog in the process.
            if (WriteLogFile == true)
            {
                SYTATIALog.Info("【MessageBox出力内容】" + body);
            }

            if (owner != null)
            {
                return MessageBox.Show(owner, body, "Information", buttons, MessageBoxIcon.Information);
            }
            else
            {
                return MessageBox.Show(body, "Information", buttons, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// 情報ダイアログの表示
        /// </summary>
        /// <param name="body">内容</param>
        /// <param name="owner">オーナー</param>
        public static DialogResult Info(string body, IWin32Window owner = null)
        {
            // Calls with only body and owner are matched here, not by the buttons overload.
            return Info(body, MessageBoxButtons.OK, owner);
        }

        /// <summary>
        /// 情報ダイアログの表示
        /// </summary>
        /// <param name="body">内容</param>
        public static DialogResult Info(string body)
        {
            // The null must bind to the owner overload; a change in parameter types could make
            // this ambiguous.
            return Info(body, null);
        }

        /// <summary>
        /// 問合せダイアログの表示
        /// </summary>
        /// <param name="body">内容</param>
        /// <param name="buttons">ボタンの種類</param>
        public static DialogResult Question(string body, MessageBoxButtons buttons = MessageBoxButtons.OKCancel)
        {
            if (WriteLogFile == true)
            {
                SYTATIALog.Info("【MessageBox出力内容】" + body);
            }

            // Question always shows without an owner window.
            return MessageBox.Show(body, "Question", buttons, MessageBoxIcon.Question);
        }

        /// <summary>
        /// 警告ダイアログの表示
        /// </summary>
        /// <param name="body">内容</param>
        /// <param name="buttons">ボタンの種類</param>
        /// <param name="owner">オーナー</param>
        public static DialogResult Warn(string body, MessageBoxButtons buttons = MessageBoxButtons.OK, IWin32Window owner = null)
        {
            if (WriteLogFile == true)
            {
                SYTATIALog.Warn("【MessageBox出力内容】" + body);
            }

            if (owner != null)
            {
                return MessageBox.Show(owner, body, "Warning", buttons, MessageBoxIcon.Warning);
            }
            else
            {
                return MessageBox.Show(body, "Warning", buttons, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// 警告ダイアログの表示、ボタンはOK固定
        /// </summary>
        /// <param name="body">内容</param>
        /// <param name="owner">オーナー</param>
        public static DialogResult Warn(string body, IWin32Window owner = null)
        {
            return Warn(body, MessageBoxButtons.OK, owner);
        }

        /// <summary>
        /// 警告ダイアログの表示、ボタンはOK固定
        /// </summary>
        /// <param name="body">内容</param>
        public static DialogResult Warn(string body)
        {
            return Warn(body, null);
        }

        /// <summary>
        /// 異常ダイアログの表示
        /// </summary>
        /// <param name="body">内容</param>
        /// <param name="ex">Exceptionインスタンス</param>
        /// <param name="buttons">ボタンの種類</param>
        /// <param name="owner">オーナー</param>
        public static DialogResult Err(string body, Exception ex = null, MessageBoxButtons buttons = MessageBoxButtons.OK, IWin32Window owner = null)
        {
            // The exception text is appended before logging, so the log and dialog show the same
            // text.
            body = GetErrMsg(body, ex);

            if (WriteLogFile == true)
            {
                SYTATIALog.Err("【MessageBox出力内容】" + body);
            }

            if (owner != null)
            {
                return MessageBox.Show(owner, body, "Error", buttons, MessageBoxIcon.Error);
            }
            else
            {
                return MessageBox.Show(body, "Error", buttons, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// 異常ダイアログの表示
        /// </summary>
        /// <param name="body">内容</param>
        /// <param name="ex">Exceptionインスタンス</param>
        /// <param name="owner">オーナー</param>
        public static DialogResult Err(string body, Exception ex = null, IWin32Window owner = null)
        {
            return Err(body, ex, MessageBoxButtons.OK, owner);
        }

        /// <summary>
        /// 異常ダイアログの表示
        /// </summary>
        /// <param name="body">内容</param>
        /// <param name="ex">Exceptionインスタンス</param>
        public static DialogResult Err(string body, Exception ex = null)
        {
            // Passing all arguments avoids an ambiguous call between the Err overloads.
            return Err(body, ex, MessageBoxButtons.OK, null);
        }

        /// <summary>
        /// 異常ダイアログの表示
        /// </summary>
        /// <param name="body">内容</param>
        public static DialogResult Err(string body)
        {
            return Err(body, null);
        }

        /// <summary>
        /// 例外エラーのメッセージを取得する
        /// </summary>
        /// <param name="body">プレフィクス</param>
        /// <param name="ex">Exceptionインスタンス</param>
        /// <returns>エラー文字列</returns>
        public static string GetErrMsg(string body, Exception ex = null)
        {
            if (ex != null)
            {
                // CRLF puts the exception on a new line in the dialog.
                body += "\r\n【例外エラー】" + ex.ToString();
            }

            return body;
        }

        /// <summary>
        /// MessageBox表示内容をログ出力するか
        /// ログ出力する場合はTrueに設定すること
        /// </summary>
        public static bool WriteLogFile = false;
    }
}
