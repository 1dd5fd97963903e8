using Hnx8.ReadJEnc;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace ZaltaDor
{
    /// <summary>
    /// ファイル関連処理
    /// </summary>
    public class SYTATIAFile
    {
        #region ファイルの存在チェック

        /// <summary>
        /// ファイルの存在チェック
        /// </summary>
        /// <param name="s">ファイル名</param>
        /// <returns>存在する場合はtrue、そうでない場合はfalse</returns>
        public static bool FileExists(string s)
        {
            // Returns false for a null, empty or malformed path and for files the caller cannot
            // read, instead of throwing.
            return File.Exists(s);
        }

        #endregion

        #region 使用中かチェック

        /// <summary>
        /// ファイルが使用中かチェック
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <returns>使用中の場合はtrue</returns>
        public static bool CheckFileInUse(string fileName)
        {
            // Only IOException counts as in use; other exceptions such as
            // UnauthorizedAccessException propagate to the caller.
            try
            {
                // A missing file is reported as not in use rather than as an error.
                if (!(File.Exists(fileName)))
                {
                    return false;
                }

                //ファイル移動時に使用中の場合は「IOException」が発生する
                File.Move(fileName, fileName);
            }
            catch (System.IO.IOException)
            {
                return true;
            }

            // Reached when the self-move succeeded, meaning no other process held the file open.
            return false;
        }

        #endregion

        #region 文字コード取得

        /// <summary>
        /// 文字コード取得
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>文字コード</returns>
        public static System.Text.Encoding GetEncode(string filePath)
        {
            // ファイルオブジェクト作成
            System.IO.FileInfo fi = new System.IO.FileInfo(filePath);

            //ReadJEncの場合
            using (Hnx8.ReadJEnc.FileReader fr = new Hnx8.ReadJEnc.FileReader(fi))
            {
                // The whole file is read to detect the code page, so large files cost a full read.
                Hnx8.ReadJEnc.CharCode cc = fr.Read(fi);
                // The detected CharCode decides the Encoding; with BOM detection the returned
                // Encoding emits a preamble, which GetBom relies on.
                return cc.GetEncoding();
            }
        }

        #endregion

        #region BOM取得

        /// <summary>
        /// BOM取得
        /// </summary>
        /// <param name="enc">文字コード</param>
        /// <returns>BOMありの場合はtrue</returns>
        public static bool GetBom(Encoding enc)
        {
            //nullの場合は処理を抜ける
            if (enc == null)
            {
                return false;
            }

            // A non-empty preamble means this Encoding writes a BOM, e.g. UTF-8 with BOM gives 3
            // bytes, so true.
            if (enc.GetPreamble().Length != 0)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region エンコードの名称取得

        /// <summary>
        /// エンコードの名称取得
        /// </summary>
        /// <param name="enc">文字コード</param>
        /// <returns>エンコード名称</returns>
        public static string GetEncodeName(Encoding enc)
        {
            if (enc == null)
            {
                return "";
            }

            // Example: UTF-8 with a BOM yields "Unicode (UTF-8) BOM有り".
            string bomStr = GetBom(enc) ? " BOM有り" : "";

            return enc.EncodingName + bomStr;
        }

        #endregion

        #region ファイルパスに\を足す

        /// <summary>
        /// ファイルパスに\を足す
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <returns>ファイルパス</returns>
        public static string AddLastYenMark(string path)
        {
            // Null, empty or whitespace-only paths all become "", never "\".
            if (path == null || path.Trim().Length == 0)
            {
                return "";
            }

            // An empty string never reaches here, so Length - 1 is at least 0.
            if (path.LastIndexOf("\\") == path.Length - 1)
            {
                return path;
            }
            else
            {
                return path + "\\";
            }
        }

        #endregion

        #region 画像Load

        /// <summary>
        /// 画像ファイルからBitmapを返却
        /// </summary>
        /// <param name="filePath">ファイルパス</param>
        /// <returns>Bitmapデータ</returns>
        public static Bitmap GetBitmap(string filePath)
        {
            Bitmap bmp;

            using (var fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                // GDI+ may keep reading the stream after FromStream, so the Bitmap reads a copy in memory
                // that stays open with it.
                var ms = new System.IO.MemoryStream();
                fs.CopyTo(ms);
                bmp = (Bitmap)Image.FromStream(ms);
                fs.Close();
                fs.Dispose();
            }

            // The caller owns the Bitmap and must dispose it.
            return bmp;
        }

        #endregion

        #region デスクトップパス取得

        /// <summary>
        /// デスクトップパス取得
        /// </summary>
        /// <returns>デスクトップフォルダのパス</returns>
        public static string GetDesktopPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        }

        #endregion

        #region ダウンロードフォルダパス取得

        /// <summary>
        /// ダウンロードフォルダパス取得
        /// </summary>
        /// <returns>ダウンロードフォルダのパス</returns>
        public static string GetLocalDownloadFolderPath()
        {
            try
            {
                // Uses the Shell COM object so a relocated Downloads folder is found, not just a
                // path under the user profile.
                dynamic shell = Activator.CreateInstance(Type.GetTypeFromProgID("Shell.Application"));

                dynamic folder = shell.Namespace("shell:Downloads");
                string path = folder.Self.Path;

                // Other COM failures are not caught here and reach the caller.
                return path;
            }
            catch (UnauthorizedAccessException)
            {
                //万が一、ダウンロード(フォルダが存在しない場合は通常は発生しない)にアクセスできなかった場合はデスクトップのパスを返す
                return GetDesktopPath();
            }
        }

        #endregion
    }
}
