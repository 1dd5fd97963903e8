/*
 * Declares the shell32 SHGetFileInfo call and the SHFILEINFO structure it fills, used to ask
 * Windows about a file, such as its icon when SHGFI_ICON is passed.
 */
using System;
using System.Runtime.InteropServices;

namespace ZaltaDor
{
    /// <summary>
    /// Win32 API の宣言
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// SHGetFileInfoでアイコンを取得するフラグ
        /// </summary>
        public const uint SHGFI_ICON = 0x100;

        /// <summary>
        /// SHGetFileInfoが返すファイル情報
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct SHFILEINFO
        {
            /// <summary>
            /// With SHGFI_ICON, hIcon receives an icon handle that the caller has to release with
            /// DestroyIcon.
            /// </summary>
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            /// <summary>
            /// The fixed sizes 260 and 80 match the native structure's character arrays, so the
            /// marshalled layout matches what shell32 writes. CharSet.Auto on both the struct and
            /// the import keeps them at the same character width.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// ファイルのシェル情報を取得する
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);
    }
}
