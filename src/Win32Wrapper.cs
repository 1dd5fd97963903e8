/*
 * Returns the icon the Windows shell shows for an executable, falling back to its associated icon.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;

namespace ZaltaDor
{
    /// <summary>Win32 API のラッパ</summary>
    public class Win32Wrapper
    {
        /// <summary>EXEファイルのパスを受けてシェルで使われているアイコンを返す</summary>
        public static Icon GetEXEIcon(string exePath)
        {
            NativeMethods.SHFILEINFO shFileInfo = new NativeMethods.SHFILEINFO();
            // With SHGFI_ICON the shell fills hIcon; a zero return means failure.
            if (NativeMethods.SHGetFileInfo(exePath, 0, ref shFileInfo, (uint)Marshal.SizeOf(shFileInfo), NativeMethods.SHGFI_ICON) != IntPtr.Zero)
            {

                return Icon.FromHandle(shFileInfo.hIcon);
            }
            // Reached only when SHGetFileInfo returned zero.
            return Icon.ExtractAssociatedIcon(exePath);

        }
    }
}
