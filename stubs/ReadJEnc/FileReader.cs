// ReadJEnc パッケージ（Hnx8.ReadJEnc）の代替：このマシンのNuGetレジストリでは提供されていないため、
// SYTATIAFile.GetEncode が呼ぶメンバーのみを持ち、ファイルのバイト列から文字コードを判定する。
using System;
using System.IO;
using System.Text;

namespace Hnx8.ReadJEnc
{
    /// <summary>
    /// ファイルを読み込んで文字コードを判定する
    /// </summary>
    public class FileReader : IDisposable
    {
        private readonly FileStream stream;

        /// <summary>
        /// コンストラクタ（ファイルを開く）
        /// </summary>
        /// <param name="file">判定するファイル</param>
        public FileReader(FileInfo file)
        {
            stream = file.OpenRead();
        }

        /// <summary>
        /// ファイルの内容から文字コードを判定する
        /// </summary>
        /// <param name="file">判定するファイル</param>
        /// <returns>判定した文字コード</returns>
        public CharCode Read(FileInfo file)
        {
            byte[] bytes;
            using (MemoryStream memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                bytes = memory.ToArray();
            }

            if (StartsWith(bytes, 0xEF, 0xBB, 0xBF))
            {
                return new CharCode(new UTF8Encoding(true));
            }
            if (StartsWith(bytes, 0xFF, 0xFE))
            {
                return new CharCode(Encoding.Unicode);
            }
            if (StartsWith(bytes, 0xFE, 0xFF))
            {
                return new CharCode(Encoding.BigEndianUnicode);
            }

            // Without a UTF-8 or UTF-16 BOM this stub knows only UTF-8 and code page 932, unlike
            // ReadJEnc, which also reports codes such as ASCII, EUC-JP, JIS and UTF-32.
            try
            {
                // 不正なバイト列で例外を投げるUTF-8として読めるか
                new UTF8Encoding(false, true).GetString(bytes);
                return new CharCode(new UTF8Encoding(false));
            }
            catch (DecoderFallbackException)
            {
                return new CharCode(Encoding.GetEncoding(932));
            }
        }

        /// <summary>
        /// ファイルを閉じる
        /// </summary>
        public void Dispose()
        {
            stream.Dispose();
        }

        /// <summary>
        /// バイト列が指定のBOMで始まるか
        /// </summary>
        private static bool StartsWith(byte[] bytes, params byte[] bom)
        {
            if (bytes.Length < bom.Length)
            {
                return false;
            }
            for (int i = 0; i < bom.Length; i++)
            {
                if (bytes[i] != bom[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
