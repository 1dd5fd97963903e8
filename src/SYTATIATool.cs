/*
 * Static helpers that turn null or DBNull database values into a default string, number, flag or
 * date, dispose any object that supports it, and read facts about the machine from the network
 * stack, the registry and WMI. The two registry lookups share GetOSVersionValue, which falls back
 * to an empty string when the key or the value is missing. The class holds no state.
 */
using Microsoft.Win32;
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace ZaltaDor
{
    /// <summary>
    /// SYTATIAライブラリで利用する汎用的な処理を提供するクラス
    /// </summary>
    public class SYTATIATool
    {
        /// <summary>
        /// OSのバージョン情報を格納しているレジストリキー
        /// </summary>
        private const string OS_VERSION_KEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";

        /// <summary>
        /// データがnullまたはDBNullだった場合に""を返す
        /// </summary>
        public static string ConvertNullToSpace(object s)
        {
            // DBNull.Value is a singleton, so a reference comparison catches every database null.
            if (s == null || s == DBNull.Value)
            {
                return "";
            }

            return s.ToString();
        }

        /// <summary>
        /// データがnullまたはDBNullだった場合に0を返す
        /// </summary>
        public static int ConvertNullToZero(object s)
        {
            if (s == null || s == DBNull.Value)
            {
                return 0;
            }

            // Convert.ToInt32 rounds to even for doubles, so 2.5 gives 2 and 3.5 gives 4. Text
            // must be a whole number: "12" gives 12, while "" or "abc" throws FormatException
            // instead of giving 0.
            return Convert.ToInt32(s);
        }

        /// <summary>
        /// データがnullまたはDBNullだった場合にfalseを返す
        /// </summary>
        public static bool ConvertNullToFalse(object s)
        {
            if (s == null || s == DBNull.Value)
            {
                return false;
            }

            // Convert.ToBoolean accepts "True" or "false" text and numbers, where any non-zero
            // number is true. Text such as "1" throws FormatException.
            return Convert.ToBoolean(s);
        }

        /// <summary>
        /// データがnullまたはDBNullだった場合に9000/12/31を返す
        /// </summary>
        public static DateTime ConvertNullTo90001231(object s)
        {
            if (s == null || s == DBNull.Value)
            {
                // Null dates map to the SYTATIAConst.NULL_DATETIME sentinel, so callers must
                // compare against that constant.
                return SYTATIAConst.NULL_DATETIME;
            }

            return Convert.ToDateTime(s);
        }

        /// <summary>
        /// オブジェクトを解放する（IDisposableの場合はDisposeする）
        /// </summary>
        /// <param name="obj">解放するオブジェクト</param>
        public static void ObjectDestroy(object obj)
        {
            // A null object, or one that does not implement IDisposable, becomes null through the
            // as-cast and is left alone.
            IDisposable disposable = obj as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }

        /// <summary>
        /// OSがネットワークに接続されているか判定する
        /// </summary>
        /// <returns>接続されている場合はtrue</returns>
        public static Task<bool> ConnectInternet()
        {
            // The check runs synchronously and is only wrapped in a completed task.
            // GetIsNetworkAvailable is true when any interface other than loopback or tunnel is
            // up, which does not prove that the internet is reachable.
            return Task.FromResult(NetworkInterface.GetIsNetworkAvailable());
        }

        /// <summary>
        /// OS名称を取得する（取得できない場合は""）
        /// </summary>
        public static string GetOSName()
        {
            return GetOSVersionValue("ProductName");
        }

        /// <summary>
        /// OSの表示バージョンを取得する（取得できない場合は""）
        /// </summary>
        public static string GetOSDisplayVersion()
        {
            return GetOSVersionValue("DisplayVersion");
        }

        /// <summary>
        /// OSのBit数を取得する
        /// </summary>
        /// <returns>64または32</returns>
        public static int GetOSBit()
        {
            return Environment.Is64BitOperatingSystem ? 64 : 32;
        }

        /// <summary>
        /// 機器固有のWindowsUUIDをWMIから取得する
        /// </summary>
        public static string GetWindowsUUID()
        {
            // Only the first Win32_ComputerSystemProduct instance is read. Returning inside the
            // loop still leaves the using block, which disposes the searcher.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT UUID FROM Win32_ComputerSystemProduct"))
            {
                foreach (ManagementBaseObject product in searcher.Get())
                {
                    return ConvertNullToSpace(product["UUID"]);
                }
            }

            // Reached only when the WMI query yields no instance.
            return "";
        }

        /// <summary>
        /// OSのバージョン情報のレジストリ値を取得する
        /// </summary>
        /// <param name="name">値の名前</param>
        private static string GetOSVersionValue(string name)
        {
            // OpenSubKey opens the key read-only and returns null when it is absent, which gives
            // "" here. A missing value also gives "" through ConvertNullToSpace.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(OS_VERSION_KEY))
            {
                if (key == null)
                {
                    return "";
                }

                return ConvertNullToSpace(key.GetValue(name));
            }
        }
    }
}
