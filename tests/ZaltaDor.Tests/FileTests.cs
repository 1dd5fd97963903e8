/*
 * Checks SYTATIAFile against files written to test paths. It covers encoding detection for the
 * same Japanese text saved as UTF-8 with and without a BOM and as code page 932. It also covers
 * the file, BOM and path helpers, including their null and blank cases, and loading a PNG into a
 * Bitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Xunit;

namespace ZaltaDor.Tests
{
    public class FileTests
    {
        [Fact]
        public void GetEncodeDetectsTheEncodingOfJapaneseText()
        {
            string bom = TestSupport.PathOf("bom.csv");
            string plain = TestSupport.PathOf("plain.csv");
            string sjis = TestSupport.PathOf("sjis.csv");
            File.WriteAllText(bom, "名前,住所\r\n山田,東京都\r\n", new UTF8Encoding(true));
            File.WriteAllText(plain, "名前,住所\r\n山田,東京都\r\n", new UTF8Encoding(false));
            File.WriteAllText(sjis, "名前,住所\r\n山田,東京都\r\n", Encoding.GetEncoding(932));

            Encoding encoding = SYTATIAFile.GetEncode(bom);
            Assert.Equal(65001, encoding.CodePage);
            // GetEncodeName adds " BOM有り" only for the BOM file. UTF-8 with and without a BOM
            // share code page 65001 but get different names.
            Assert.Equal(encoding.EncodingName + " BOM有り", SYTATIAFile.GetEncodeName(encoding));
            encoding = SYTATIAFile.GetEncode(plain);
            Assert.Equal(65001, encoding.CodePage);
            Assert.Equal(encoding.EncodingName, SYTATIAFile.GetEncodeName(encoding));
            encoding = SYTATIAFile.GetEncode(sjis);
            Assert.Equal(932, encoding.CodePage);
            Assert.Equal(encoding.EncodingName, SYTATIAFile.GetEncodeName(encoding));
            // Reading the Shift_JIS file with the detected encoding must give the header 名前 and
            // the value 山田 intact.
            Assert.Equal("山田", JSKCSV.ConvertCsvToDataTable(sjis, encoding).Rows[0]["名前"]);
            Assert.Equal("", SYTATIAFile.GetEncodeName(null));
        }

        [Fact]
        public void FileToolsAnswerForPathsAndFiles()
        {
            string path = TestSupport.PathOf("exists.txt");
            File.WriteAllText(path, "x");
            Assert.True(SYTATIAFile.FileExists(path));
            Assert.False(SYTATIAFile.FileExists(TestSupport.PathOf("missing.txt")));
            Assert.False(SYTATIAFile.FileExists(null));
            // Expected false both for a missing file and for a file that nothing holds open.
            Assert.False(SYTATIAFile.CheckFileInUse(TestSupport.PathOf("missing.txt")));
            Assert.False(SYTATIAFile.CheckFileInUse(path));

            // GetBom follows the encoding's preamble: Encoding.Unicode writes FF FE,
            // UTF8Encoding(false) writes none, and null counts as no BOM.
            Assert.True(SYTATIAFile.GetBom(Encoding.Unicode));
            Assert.False(SYTATIAFile.GetBom(new UTF8Encoding(false)));
            Assert.False(SYTATIAFile.GetBom(null));

            // A blank path gives "", and a backslash is added only when the path does not already
            // end with one.
            Assert.Equal("", SYTATIAFile.AddLastYenMark(" "));
            Assert.Equal(@"C:\work\", SYTATIAFile.AddLastYenMark(@"C:\work"));
            Assert.Equal(@"C:\work\", SYTATIAFile.AddLastYenMark(@"C:\work\"));

            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), SYTATIAFile.GetDesktopPath());
        }

        [Fact]
        public void GetBitmapLoadsAnImageFile()
        {
            string path = TestSupport.PathOf("image.png");
            using (Bitmap source = new Bitmap(3, 2))
            {
                // A single red pixel at (2, 1) shows that the loader returns the saved image and
                // not just any image of the right size.
                source.SetPixel(2, 1, Color.Red);
                source.Save(path, ImageFormat.Png);
            }

            using (Bitmap bitmap = SYTATIAFile.GetBitmap(path))
            {
                Assert.Equal(new Size(3, 2), bitmap.Size);
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(2, 1).ToArgb());
            }
        }
    }
}
