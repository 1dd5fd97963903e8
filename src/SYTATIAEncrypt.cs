/*
 * Encrypts and decrypts strings with Rijndael, using a key and initialization vector derived from
 * a fixed password and salt. Both directions must derive identical bytes to work. Text is
 * converted to UTF-8, transformed in a single TransformFinalBlock call and carried as Base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;


namespace ZaltaDor
{
    /// <summary>
    /// 文字列の暗号化・複合化を行うクラス
    /// </summary>
    public class SYTATIAEncrypt
    {
        //css内のpasswordと当パスワードは同一であること
        const string password = "YOUR_ENCRYPTION_PASSWORD";

        /// <summary>
        /// パスワードから共有キーと初期化ベクタを生成する
        /// </summary>
        /// <param name="password">基になるパスワード</param>
        /// <param name="keySize">共有キーのサイズ（ビット）</param>
        /// <param name="key">作成された共有キー</param>
        /// <param name="blockSize">初期化ベクタのサイズ（ビット）</param>
        /// <param name="iv">作成された初期化ベクタ</param>
        private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv)
        {
            //パスワードから共有キーと初期化ベクタを作る
            byte[] salt = Encoding.UTF8.GetBytes("YOUR_ENCRYPTION_SALT");

            // PBKDF2 with 1000 iterations over the salt. The same password, salt and iteration
            // count always produce the same byte sequence.
            Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, salt)
            {
                IterationCount = 1000
            };

            key = deriveBytes.GetBytes(keySize / 8);
            // The key is taken first and the IV from the bytes that follow it. Swapping these two
            // calls would change both values, and existing encrypted text would no longer decrypt.
            iv = deriveBytes.GetBytes(blockSize / 8);
        }

        /// <summary>
        /// 文字列を暗号化する（AES256で暗号化）
        /// </summary>
        /// <param name="sourceString">暗号化する文字列</param>
        /// <returns>暗号化された文字列</returns>
        public static string EncryptString(string sourceString)
        {
            //RijndaelManagedオブジェクトを作成
            RijndaelManaged rijndael = new RijndaelManaged();

            //パスワードから共有キーと初期化ベクタを作成
            byte[] key, iv;
            // RijndaelManaged defaults to a 256-bit key and a 128-bit block, so 32 key bytes and
            // 16 IV bytes are derived. Mode and padding stay at their defaults, CBC and PKCS7.
            GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
            rijndael.Key = key;
            rijndael.IV = iv;

            //文字列をバイト型配列に変換する
            byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(sourceString);

            //対称暗号化オブジェクトの作成
            ICryptoTransform encryptor = rijndael.CreateEncryptor();
            //バイト型配列を暗号化する
            byte[] encBytes = encryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
            //リソースを解放する
            encryptor.Dispose();

            //戻り値文字列
            return Convert.ToBase64String(encBytes);
        }

        /// <summary>
        /// 文字列を複合化する
        /// </summary>
        /// <param name="sourceString">複号化する文字列</param>
        /// <returns>復号化された文字列</returns>
        public static string DecryptString(string sourceString)
        {
            //RijndaelManagedオブジェクトを作成
            RijndaelManaged rijndael = new RijndaelManaged();

            //パスワードから共有キーと初期化ベクタを作成
            byte[] key, iv;
            // Must derive exactly as EncryptString does. Input that is not valid Base64 throws
            // FormatException below, and a wrong key or damaged data normally fails in
            // TransformFinalBlock with CryptographicException.
            GenerateKeyFromPassword(password, rijndael.KeySize, out key, rijndael.BlockSize, out iv);
            rijndael.Key = key;
            rijndael.IV = iv;

            //文字列をバイト型配列に戻す
            byte[] strBytes = Convert.FromBase64String(sourceString);

            //対称復号化オブジェクトの作成
            ICryptoTransform decryptor = rijndael.CreateDecryptor();
            //バイト型配列を復号化する
            byte[] decBytes = decryptor.TransformFinalBlock(strBytes, 0, strBytes.Length);
            //リソースを解放する
            decryptor.Dispose();

            //復号化した文字列を取得
            return System.Text.Encoding.UTF8.GetString(decBytes);
        }

    }
}
