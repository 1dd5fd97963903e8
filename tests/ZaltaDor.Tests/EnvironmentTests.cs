/*
 * Runs a Python server script from the repository's stubs folder on a free port, points
 * SYTATIAEnvironment at it, and checks that SendEnvironmentData posts the expected fields, with
 * the license key and the exception text encrypted. Once the server has stopped, the same call
 * must return an error text with a fixed prefix and pass that same text to the completion
 * callback.
 */
using System;
using System.IO;
using Xunit;

namespace ZaltaDor.Tests
{
    public class EnvironmentTests
    {
        [Fact]
        public void SendEnvironmentDataPostsTheFormToTheSetUrl()
        {
            int port = TestSupport.FreePort();
            string received = TestSupport.PathOf("received.txt");
            string script = Path.Combine(RepositoryRoot(), "stubs", "environment", "regist.py");
            TestSupport.WhileServing("python3", $"\"{script}\" {port} \"{received}\"", port, () =>
            {
                SYTATIAEnvironment.RegistUrl = $"http://127.0.0.1:{port}/environment/regist.php";
                string userId = SYTATIAEnvironment.CreateUserId();
                string completed = null;
                string result = null;
                // Success is shown by an empty string both as the return value and as the
                // callback's argument.
                TestSupport.InMessageLoop(async () => result = await SYTATIAEnvironment.SendEnvironmentData(typeof(SYTATIAEnvironment).Assembly, "auth-key", "例外の内容", "LICENSE-123", "user@example.com", userId, onCompleted: message => completed = message));

                Assert.Equal("", result);
                Assert.Equal("", completed);
                string fields = File.ReadAllText(received);
                Assert.Contains("\"AUTH_KEY\": \"auth-key\"", fields);
                Assert.Contains("\"APP_NAME\": \"ZaltaDor\"", fields);
                Assert.Contains("\"FORMAT_VERSION\": \"6\"", fields);
                Assert.Contains($"\"USER_ID\": \"{userId}\"", fields);
                Assert.Contains("\"VERSION\": \"" + typeof(SYTATIAEnvironment).Assembly.GetName().Version, fields);
                // These fields are compared only after SYTATIAEncrypt.DecryptString, so the server
                // must receive them encrypted.
                Assert.Equal("LICENSE-123", SYTATIAEncrypt.DecryptString(Field(fields, "LICENSE_KEY")));
                Assert.Equal("例外の内容", SYTATIAEncrypt.DecryptString(Field(fields, "EXCEPTION_MESSAGE")));
            });

            // Nothing listens on the port any more.
            string failed = null;
            string error = null;
            TestSupport.InMessageLoop(async () => error = await SYTATIAEnvironment.SendEnvironmentData(typeof(SYTATIAEnvironment).Assembly, "auth-key", onCompleted: message => failed = message));
            Assert.StartsWith("[エラー]環境情報取得失敗", error);
            Assert.Equal(error, failed);
        }

        private static string Field(string json, string name)
        {
            string start = $"\"{name}\": \"";
            // Takes the text after "NAME": " up to the next quote, so it assumes the value
            // contains no quote character.
            int from = json.IndexOf(start) + start.Length;
            return json.Substring(from, json.IndexOf('"', from) - from);
        }

        private static string RepositoryRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binaries to the first folder that contains stubs. If there is
            // none, the walk reaches the root and dir becomes null.
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }
}
