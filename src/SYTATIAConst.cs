using System;
using System.Text;

namespace ZaltaDor
{

    /// <summary>
    /// 定数
    /// </summary>
    public class SYTATIAConst
    {
        /// <summary>
        /// DBや項目の初期化で使用する整数値初期値
        /// </summary>
        public const int DEFAULT_INT_VALUE = -1;

        /// <summary>
        /// DBや項目の初期化で使用する文字列初期値
        /// </summary>
        public const string DEFAULT_STRING_VALUE = "(未取得)";

        /// <summary>
        /// DBの日付フィールドの初期値
        /// </summary>
        public static DateTime NULL_DATETIME = new DateTime(9000, 12, 31, 23, 59, 59);

        /// <summary>
        /// 旧アプリで使用している日付フィールドの初期値
        /// </summary>
        public static DateTime NULL_OLD_DATETIME = new DateTime(2015, 1, 1, 0, 0, 0);

        /// <summary>
        /// 文字コードの列挙型
        /// </summary>
        public enum ENCODE_TYPE { SHIFT_JIS, UTF8, UTF8_BOM };

        /// <summary>
        /// Shift-JISの文字コードのテキスト名称
        /// </summary>
        public const string ENCODE_TYPE_NAME_SHIFT_JIS = "Shift-JIS";

        /// <summary>
        /// UTF-8（BOMなし）の文字コードのテキスト名称
        /// </summary>
        public const string ENCODE_TYPE_NAME_UTF8 = "UTF-8(BOM無し)";

        /// <summary>
        /// UTF-8（BOMあり）の文字コードのテキスト名称
        /// </summary>
        public const string ENCODE_TYPE_NAME_UTF8_BOM = "UTF-8(BOM有り)";

        /// <summary>
        /// Shift-JISのEncodeを格納
        /// </summary>
        public static System.Text.Encoding ENCODE_SJIS = System.Text.Encoding.GetEncoding(932);

        /// <summary>
        /// UTF8（BOMなし）のEncodeを格納
        /// </summary>
        public static System.Text.Encoding ENCODE_UTF8 = new System.Text.UTF8Encoding(false);

        /// <summary>
        /// UTF8（BOMあり）のEncodeを格納
        /// </summary>
        public static System.Text.Encoding ENCODE_UTF8_BOM = new System.Text.UTF8Encoding(true);

        /// <summary>
        /// Unicodeのエンコードを格納
        /// </summary>
        public static System.Text.Encoding ENCODE_UNICODE = System.Text.Encoding.Unicode;

        /// <summary>
        /// 改行コードCRLF
        /// </summary>
        public const string CRLF = "\r\n";

        /// <summary>
        /// 改行コードののCRLFを2つ含む文字列
        /// </summary>
        public const string CRLF2 = "\r\n\r\n";

        /// <summary>
        /// csvファイルのファイル形式
        /// </summary>
        public enum FILE_TYPE { CSV, TSV };

        /// <summary>
        /// "を格納
        /// </summary>
        public static char DOUBLE_QUOTO = Microsoft.VisualBasic.Strings.Chr(34);

        /// <summary>
        /// DateTime型を「yyyy/MM/dd HH:mm:ss」のフォーマットで文字列化する場合に指定するフォーマット文字列
        /// </summary>
        public const string YYYYMMDDHHMMSS = "yyyy/MM/dd HH:mm:ss";

    }

}
