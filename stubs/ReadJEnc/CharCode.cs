// ReadJEnc パッケージ（Hnx8.ReadJEnc）の代替：FileReader.Read が判定した文字コード。
using System.Text;

namespace Hnx8.ReadJEnc
{
    /// <summary>
    /// 判定した文字コード
    /// </summary>
    public class CharCode
    {
        private readonly Encoding encoding;

        internal CharCode(Encoding encoding)
        {
            this.encoding = encoding;
        }

        /// <summary>
        /// 文字コードに対応するEncodingを返す
        /// </summary>
        public Encoding GetEncoding()
        {
            return encoding;
        }
    }
}
