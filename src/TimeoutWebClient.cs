/*
 * A WebClient that gives every request a 30-second timeout, set in the GetWebRequest hook that
 * WebClient calls before each request.
 */
using System;
using System.Net;

namespace ZaltaDor
{
    /// <summary>
    /// リクエストごとにタイムアウトを設定するWebClient
    /// </summary>
    public class TimeoutWebClient : WebClient
    {
        /// <summary>
        /// タイムアウト（ミリ秒）
        /// </summary>
        private const int TIMEOUT_MILLISECONDS = 30000;

        /// <summary>
        /// リクエスト作成時にタイムアウトを設定する
        /// </summary>
        /// <param name="address">送信先</param>
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            request.Timeout = TIMEOUT_MILLISECONDS;
            return request;
        }
    }
}
