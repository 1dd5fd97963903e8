/*
 * Sends HTTP GET and POST requests through one HttpClient shared by the whole process, and bounds
 * each call with its own timeout. The client's own timeout is switched off, so the
 * CancellationTokenSource made inside each method decides when a call gives up. Disposing the
 * returned response or stream is left to the caller.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ZaltaDor
{
    /// <summary>
    /// 通信用プロバイダ
    /// </summary>
    public class HttpClientProvider
    {
        /// <summary>
        /// Created once in the static constructor and reused by every call, so connections can be
        /// pooled across requests.
        /// </summary>
        private static readonly HttpClient _httpClient;


        static HttpClientProvider()
        {
            _httpClient = new HttpClient()
            {
                Timeout = Timeout.InfiniteTimeSpan
            };

            //ビジネスに合わせて送信時調整してください
            _httpClient.DefaultRequestHeaders.ConnectionClose = false;
        }


        /// <summary>
        /// Httpにレクエストを送信し、レスポンスを返す。QueryStringを含む場合はQueryStringにエンコードが必要かどうかは確認してください。
        /// </summary>
        /// <param name="url"></param>
        public static async Task<HttpResponseMessage> GetAsync(string url, TimeSpan timeout)
        {
            using (CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(timeout))
            {
                HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url);
                // With the default completion option the whole body is read before this returns,
                // so the timeout also covers the download. When it expires, the cancellation
                // surfaces as TaskCanceledException rather than TimeoutException.
                return await _httpClient.SendAsync(requestMessage, cancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Httpにレクエストを送信し、ストリームを返す。QueryStringを含む場合はQueryStringにエンコードが必要かどうかは確認してください。
        /// </summary>
        /// <param name="url"></param>
        public static async Task<System.IO.Stream> GetStreamAsync(string url, TimeSpan timeout)
        {
            using (CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(timeout))
            {
                HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Get, url);

                HttpResponseMessage response = null;

                try
                {
                    response = await _httpClient.SendAsync
                    (
                        requestMessage,

                        //・HttpCompletionOption.ResponseContentReadは本体全体を読み込んでから戻って来る （約1-5秒程度）
                        //・HttpCompletionOption.ResponseHeadersReadはHttpResponseMessageのヘッダ情報を読み終わった状態で戻ってくるので、
                        //   await response.Content.ReadAsStreamAsync(); で本体をダウンロードする必要がある。（約500ミリ秒）
                        HttpCompletionOption.ResponseHeadersRead,
                        cancellationTokenSource.Token
                    );

                    response.EnsureSuccessStatusCode();
                    // The timeout token is disposed once this method returns, so later reads from
                    // the returned stream are not bounded by it.
                    return await response.Content.ReadAsStreamAsync();
                }
                catch (OperationCanceledException)
                {
                    // TaskCanceledException derives from OperationCanceledException, so an expired
                    // timeout lands here and is reported as a TimeoutException naming the URL.
                    throw new TimeoutException($"GetStreamAsyncタイムアウト({timeout.TotalSeconds}秒): {url}");
                }
                catch
                {
                    // For any other failure, such as EnsureSuccessStatusCode rejecting a
                    // non-success status, the response is disposed before rethrowing. It is still
                    // null if SendAsync itself failed.
                    response?.Dispose();

                    throw;
                }
            }
        }

        /// <summary>
        /// Httpにレクエストを送信し、レスポンスを返す
        /// </summary>
        /// <param name="url"></param>
        public static async Task<HttpResponseMessage> PostAsync(string url, HttpContent content, TimeSpan timeout)
        {
            using (CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(timeout))
            {
                HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
                return await _httpClient.SendAsync(requestMessage, cancellationTokenSource.Token);
            }
        }
    }
}
