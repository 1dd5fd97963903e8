/*
 * Extension methods that give strings, objects, forms and controls shortcuts for common chores.
 * The null-to-default conversions and the message boxes are passed straight through to SYTATIATool
 * and SYTATIAMsg. The remaining helpers do their own work on pointers, console output, dates,
 * cursors, window order, double buffering and deep copies, and none of them keeps state between
 * calls.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace ZaltaDor
{
    /// <summary>
    /// 拡張メソッドを格納するクラス
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// 文字列型データがnullだった場合に""を返す
        /// </summary>
        public static string ConvertNullToSpace(this object s)
        {
            return SYTATIATool.ConvertNullToSpace(s);
        }

        /// <summary>
        /// 文字列型データがnullだった場合に0を返す
        /// </summary>
        public static int ConvertNullToZero(this object s)
        {
            return SYTATIATool.ConvertNullToZero(s);
        }

        /// <summary>
        /// 文字列型データがnullだった場合にfalseを返す
        /// </summary>
        public static bool ConvertNullToFalse(this object s)
        {
            return SYTATIATool.ConvertNullToFalse(s);
        }

        /// <summary>
        /// 文字列型データがnullだった場合に9000/12/31を返す
        /// </summary>
        public static DateTime ConvertNullTo90001231(this object s)
        {
            return SYTATIATool.ConvertNullTo90001231(s);
        }

        /// <summary>
        /// IntptrをHexに変換する
        /// </summary>
        /// <param name="intPtr"></param>
        /// <returns></returns>
        public static string ConvertIntPtrToHexString(this IntPtr intPtr)
        {
            // Lower-case hex with a 0x prefix, so a pointer of 255 becomes "0xff".
            return "0x" + intPtr.ToString("x");
        }

        /// <summary>
        /// hexをIntPtrに変換する
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        public static IntPtr ConvertHexStringToIntPtr(this string hex)
        {
            // Convert.ToInt32 with base 16 accepts an optional 0x prefix, so text from
            // ConvertIntPtrToHexString reads back. More than eight hex digits overflow, so only
            // pointers that fit in 32 bits round-trip.
            return new IntPtr(Convert.ToInt32(hex, 16));
        }

        /// <summary>
        /// msgBoxInfoを表示する
        /// </summary>
        /// <param name="body">ダイアログに表示する文字列</param>
        /// <param name="buttons">ダイアログに表示するボタンの種類</param>
        public static DialogResult MsgBoxInfo(this string body, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return SYTATIAMsg.Info(body, buttons, null);
        }

        /// <summary>
        /// msgBoxQuestionを表示する
        /// </summary>
        /// <param name="body">ダイアログに表示する文字列</param>
        /// <param name="buttons">ダイアログに表示するボタンの種類</param>
        public static DialogResult MsgBoxQuestion(this string body, MessageBoxButtons buttons = MessageBoxButtons.OKCancel)
        {
            return SYTATIAMsg.Question(body, buttons);
        }

        /// <summary>
        /// msgBoxWarnを表示する
        /// </summary>
        /// <param name="body">ダイアログに表示する文字列</param>
        /// <param name="buttons">ダイアログに表示するボタンの種類</param>
        public static DialogResult MsgBoxWarn(this string body, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return SYTATIAMsg.Warn(body, buttons, null);
        }

        /// <summary>
        /// msgBoxErrを表示する
        /// </summary>
        /// <param name="body"></param>
        /// <param name="ex"></param>
        /// <param name="buttons"></param>
        /// <returns></returns>
        public static DialogResult MsgBoxErr(this string body, Exception ex = null, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return SYTATIAMsg.Err(body, ex, buttons, null);
        }

        /// <summary>
        /// ConsoleにWriteLineする
        /// </summary>
        /// <param name="msg"></param>
        public static void ConsoleWriteLine(this string msg)
        {
            // Each line starts with the local time down to milliseconds, followed by a tab, so
            // lines can be lined up by time.
            Console.WriteLine($"{DateTime.Now:yyyy/MM/dd HH:mm:ss.fff}\t{msg}");
        }

        /// <summary>
        /// 時分秒を切り捨てて、日付のみにする
        /// </summary>
        public static DateTime GetDateOnly(this DateTime date)
        {
            // Building a new DateTime keeps only year, month and day and sets Kind to Unspecified,
            // whereas DateTime.Date would keep the original Kind.
            return new DateTime(date.Year, date.Month, date.Day);
        }

        /// <summary>
        /// カーソル表示を砂時計表示に切り替える
        /// </summary>
        /// <param name="form"></param>
        public static void WaitCursor(this Form form)
        {
            form.Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// カーソル表示を矢印表示に切り替える
        /// </summary>
        /// <param name="form"></param>
        public static void DefaultCursor(this Form form)
        {
            form.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 一瞬だけ最前面にセットする
        /// </summary>
        public static void MomentTopMost(this Form form)
        {
            // Turning TopMost on raises the form above other windows, and turning it straight off
            // again lets other windows cover it later as usual.
            form.TopMost = true;
            form.TopMost = false;
        }

        /// <summary>
        /// ちらつきが気になるコントロールのダブルバッファリングをオンにする(リフレクション処理を使用しているのでやや低速）
        /// </summary>
        /// <param name="control"></param>
        public static void EnableDoubleBuffering(this Control control)
        {
            // DoubleBuffered is a protected property of Control, so from outside the control it
            // can only be set through reflection with NonPublic binding.
            control.GetType().InvokeMember("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetProperty, null, control, new object[] { true });
        }

        /// <summary>
        /// シリアライズ可能なオブジェクトをディープコピーする
        /// </summary>
        /// <param name="target">コピー元</param>
        /// <returns>コピーされたオブジェクト</returns>
        public static T SerializableDeepCopy<T>(this T target)
        {
            object result = null;

            // The object is serialized into memory and read back, giving a separate object graph.
            // T and every object it references must be marked serializable, or Serialize throws.
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, target);
                // The stream must be rewound to the start, or Deserialize would begin reading at
                // the end and fail.
                stream.Position = 0;
                result = formatter.Deserialize(stream);
            }

            return (T)result;
        }
    }
}
