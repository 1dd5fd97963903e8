using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

// The library keeps static settings (SYTATIAMsg.WriteLogFile, log4net), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZaltaDor.Tests
{
    /// <summary>
    /// Shared helpers: a temp folder, a log4net file log, and an answer to the dialog a call opens.
    /// </summary>
    internal static class TestSupport
    {
        public static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ZaltaDorTests", Guid.NewGuid().ToString("N"))).FullName;

        public static readonly string LogFile = Path.Combine(Dir, "logs", "test.log");

        static TestSupport()
        {
            FileAppender appender = new FileAppender { File = LogFile, AppendToFile = true, Layout = new PatternLayout("%level %message%newline") };
            appender.ActivateOptions();
            BasicConfigurator.Configure(appender);
        }

        public static string PathOf(string name)
        {
            return Path.Combine(Dir, name);
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>Starts a server program, runs action once its port answers, then stops it.</summary>
        public static void WhileServing(string program, string arguments, int port, Action action)
        {
            using (Process server = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false }))
            {
                try
                {
                    for (int i = 0; i < 100; i++)
                    {
                        try
                        {
                            using (new TcpClient("127.0.0.1", port))
                            {
                                break;
                            }
                        }
                        catch (SocketException)
                        {
                            Thread.Sleep(100);
                        }
                    }
                    action();
                }
                finally
                {
                    server.Kill();
                    server.WaitForExit();
                }
            }
        }

        /// <summary>The log lines written while the action ran.</summary>
        public static string LogOf(Action action)
        {
            long start = LogText().Length;
            action();
            return LogText().Substring((int)start);
        }

        private static string LogText()
        {
            using (FileStream stream = new FileStream(LogFile, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Mono's Windows Forms wants one UI thread, as a program has: every test that touches a
        /// control runs its body here.
        /// </summary>
        private static readonly Control UiThread = StartUiThread();

        private static Control StartUiThread()
        {
            Control control = null;
            using (ManualResetEventSlim ready = new ManualResetEventSlim())
            {
                Thread thread = new Thread(() =>
                {
                    control = new Control();
                    control.CreateControl();
                    ready.Set();
                    Application.Run();
                }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.Wait();
            }
            return control;
        }

        public static void OnUiThread(Action action)
        {
            ExceptionDispatchInfo error = null;
            UiThread.Invoke(new Action(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    error = ExceptionDispatchInfo.Capture(ex);
                }
            }));
            error?.Throw();
        }

        /// <summary>
        /// Awaits action from a form's message loop, as a Windows Forms program calls the library.
        /// </summary>
        public static void InMessageLoop(Func<Task> action)
        {
            ExceptionDispatchInfo error = null;
            OnUiThread(() =>
            {
                using (Form host = new Form())
                {
                    host.Shown += async (sender, e) =>
                    {
                        try
                        {
                            await action();
                        }
                        catch (Exception ex)
                        {
                            error = ExceptionDispatchInfo.Capture(ex);
                        }
                        host.Close();
                    };
                    host.ShowDialog();
                }
            });
            error?.Throw();
        }

        /// <summary>
        /// Runs show on the UI thread; once a dialog is open, presses its button that gives answer and returns the
        /// dialog's text (the message box body) through text.
        /// </summary>
        public static T Answer<T>(Func<T> show, DialogResult answer, out string text)
        {
            string seen = null;
            T result = default(T);
            OnUiThread(() =>
            {
                using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
                {
                    timer.Tick += (sender, e) =>
                    {
                        Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Modal);
                        if (dialog == null)
                        {
                            return;
                        }
                        timer.Stop();
                        // Mono's message box draws its body itself and keeps it in msgbox_text.
                        seen = dialog.Text + "\n" + dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(dialog);
                        Button button = AllControls(dialog).OfType<Button>().FirstOrDefault(b => b.DialogResult == answer);
                        if (button != null)
                        {
                            button.PerformClick();
                        }
                        else
                        {
                            dialog.DialogResult = answer;
                        }
                    };
                    timer.Start();
                    result = show();
                }
            });
            text = seen;
            return result;
        }

        private static System.Collections.Generic.IEnumerable<Control> AllControls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(child => AllControls(child).Prepend(child));
        }
    }
}
