/*
 * Tests the HTTP helper against a local HttpListener started for each test on a free loopback
 * port. The constructor starts the listener and a background accept loop, each request is answered
 * on its own task, and Dispose closes the listener, which ends the loop. The server echoes the
 * method, path and body so tests can see what arrived. It delays /slow by two seconds to force a
 * timeout and answers /missing with 404.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ZaltaDor.Tests
{
    public class HttpTests : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string url;

        public HttpTests()
        {
            // HttpListener prefixes must end with a slash, and tests append paths such as "get"
            // straight onto this url.
            url = $"http://127.0.0.1:{TestSupport.FreePort()}/";
            listener.Prefixes.Add(url);
            listener.Start();
            // The loop is not awaited and runs until Dispose closes the listener.
            Task.Run(Serve);
        }

        /// <summary>/slow answers after two seconds, /missing is a 404, others echo the method, path and body.</summary>
        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Once Dispose closes the listener, GetContextAsync throws, and the catch
                    // below ends the loop quietly.
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                // Each request gets its own task, so the two-second sleep for /slow does not hold
                // up later requests.
                _ = Task.Run(() => Answer(context));
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            try
            {
                // The body is read before answering; for a GET it is empty, which is why the
                // expected echoes end in a trailing space.
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                if (context.Request.Url.AbsolutePath == "/slow")
                {
                    Thread.Sleep(2000);
                }
                context.Response.StatusCode = context.Request.Url.AbsolutePath == "/missing" ? 404 : 200;
                byte[] answer = Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body);
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                // Closing the response sends it; until then the client keeps waiting.
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client gave up on a slow answer.
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        [Fact]
        public async Task RequestsReachTheServer()
        {
            TimeSpan timeout = TimeSpan.FromSeconds(10);
            using (HttpResponseMessage response = await HttpClientProvider.GetAsync(url + "get", timeout))
            {
                Assert.Equal("GET /get ", await response.Content.ReadAsStringAsync());
            }
            using (HttpResponseMessage response = await HttpClientProvider.PostAsync(url + "post", new StringContent("送信"), timeout))
            {
                Assert.Equal("POST /post 送信", await response.Content.ReadAsStringAsync());
            }
            using (StreamReader reader = new StreamReader(await HttpClientProvider.GetStreamAsync(url + "stream", timeout)))
            {
                Assert.Equal("GET /stream ", reader.ReadToEnd());
            }
        }

        [Fact]
        public async Task GetStreamAsyncThrowsOnTimeoutAndErrorStatus()
        {
            // 300 ms is well under the server's 2 s delay, so the timeout fires first, and the
            // message shows it as 0.3 seconds followed by the full url.
            TimeoutException timeout = await Assert.ThrowsAsync<TimeoutException>(() => HttpClientProvider.GetStreamAsync(url + "slow", TimeSpan.FromMilliseconds(300)));
            Assert.Equal($"GetStreamAsyncタイムアウト(0.3秒): {url}slow", timeout.Message);
            // An error status must surface as HttpRequestException rather than as a stream of the
            // 404 body.
            await Assert.ThrowsAsync<HttpRequestException>(() => HttpClientProvider.GetStreamAsync(url + "missing", TimeSpan.FromSeconds(10)));
        }
    }
}
