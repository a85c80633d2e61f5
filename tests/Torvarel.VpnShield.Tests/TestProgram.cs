using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Torvarel.VpnShield.Common;

namespace Torvarel.VpnShield.Tests
{
    /// <summary>
    /// Starts the program's services once, the way App.Main does, on the test storage, and reaches
    /// the private members the tests look at.
    /// </summary>
    internal static class TestProgram
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        private static readonly Lazy<bool> Started = new Lazy<bool>(() =>
        {
            TestStorage.Use();
            TestStorage.Write("wlan.txt", "[Wi-Fi]\nHomeNet secured connected\n");
            TestStorage.Write("connections.txt", null);
            TestStorage.Write("phonebook.txt", null);
            typeof(MainForm).Assembly.GetType("Torvarel.VpnShield.App").GetMethod("Initialize", Members).Invoke(null, null);
            var settings = VsServicesLocator.GetService<ISettingsService>();
            settings.ConnectAutomatically = false;
            settings.ReconnectAutomatically = false;
            VsServicesLocator.GetService<IWlanWatcherService>().OnWlanStateChanged += (sender, args) => _lastWifiNotice = DateTime.UtcNow;
            StartAccountServer();
            return true;
        });

        private static DateTime _lastWifiNotice;

        /// <summary>
        /// The account server stand-in, at the address of the program's configuration, on the
        /// test storage; it ends with the test run.
        /// </summary>
        private static void StartAccountServer()
        {
            var address = new Uri(System.Configuration.ConfigurationManager.AppSettings["AccountServerAddress"]);
            var dir = Path.GetDirectoryName(typeof(TestProgram).Assembly.Location);
            while (!File.Exists(Path.Combine(dir, "stubs", "account_server.py")))
                dir = Path.GetDirectoryName(dir);
            var server = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" --test-grants --address {1}", Path.Combine(dir, "stubs", "account_server.py"), address))
            {
                UseShellExecute = false
            });
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => server.Kill();
            var listening = WaitFor(() =>
            {
                try
                {
                    using (new TcpClient(address.Host, address.Port))
                        return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            });
            if (!listening || server.HasExited)
                throw new InvalidOperationException("The account server stand-in did not start at " + address + "; is another one running?");
        }

        /// <summary>
        /// Gives the account a paid subscription on the stand-in, as only a test may.
        /// </summary>
        public static void Grant(string login, DateTime expiration, params string[] regions)
        {
            var address = new Uri(System.Configuration.ConfigurationManager.AppSettings["AccountServerAddress"]);
            var servers = string.Join(",", Array.ConvertAll(regions, region =>
                string.Format("{{\"RegionName\":\"{0}\",\"Address\":\"{0}.vpn.example\",\"UserName\":\"shield\",\"Password\":\"pw\"}}", region)));
            using (var client = new WebClient())
            {
                client.UploadString(new Uri(address, "test/grant"), string.Format("{{\"login\":\"{0}\",\"expiration\":\"{1:s}Z\",\"servers\":[{2}]}}", login, expiration, servers));
            }
        }

        public static T Service<T>() where T : class
        {
            if (!Started.Value)
                throw new InvalidOperationException();
            return VsServicesLocator.GetService<T>();
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Members).GetValue(target);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, Members).Invoke(target, args);
        }

        /// <summary>
        /// Writes the phonebook and makes the data service read it again.
        /// </summary>
        public static void Phonebook(string content)
        {
            var data = Service<IDataService>();
            TestStorage.Write("connections.txt", null);
            TestStorage.Write("phonebook.txt", content);
            data.ResetEntries();
        }

        /// <summary>
        /// Writes the Wi-Fi file, makes the data service read it again and waits until the
        /// watcher service has told its listeners: a notification that reaches a form made
        /// meanwhile on the test thread, which runs no message loop, would wait for it for good.
        /// </summary>
        public static void Wifi(string content)
        {
            var data = Service<IDataService>();
            var locker = Field<object>(Service<IWlanWatcherService>(), "_locker");
            TestStorage.Write("wlan.txt", content);
            data.ResetInterfaces();
            var written = DateTime.UtcNow;
            WaitFor(() =>
            {
                if (DateTime.UtcNow - written < TimeSpan.FromMilliseconds(800) || DateTime.UtcNow - _lastWifiNotice < TimeSpan.FromMilliseconds(300) || !Monitor.TryEnter(locker))
                    return false;
                Monitor.Exit(locker);
                return true;
            }, 20000);
        }

        /// <summary>
        /// Runs the action and gives the first critical issue that the app state service raises
        /// within five seconds, or null; the test thread's messages are handled meanwhile, so a
        /// form's tray icon can show it.
        /// </summary>
        public static VsException CriticalIssue(Action action)
        {
            var state = Service<IAppStateService>();
            var issues = new System.Collections.Concurrent.BlockingCollection<VsException>();
            EventHandler<GenericEventArgs<VsException>> onIssue = (sender, args) => issues.Add(args.Value);
            state.OnAppCriticalIssue += onIssue;
            try
            {
                action();
                VsException issue = null;
                WaitFor(() =>
                {
                    Application.DoEvents();
                    return issues.TryTake(out issue);
                });
                return issue;
            }
            finally
            {
                state.OnAppCriticalIssue -= onIssue;
            }
        }

        /// <summary>
        /// Runs the action on the test thread while a timer closes every message box it shows;
        /// gives how many were shown.
        /// </summary>
        public static int ClosingMessageBoxes(Action action)
        {
            var shown = 0;
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, args) =>
                {
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm").ToArray())
                    {
                        box.Close();
                        shown++;
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }

        /// <summary>
        /// Runs the action with the account server's client pointed at a server that sends the
        /// head of each answer and never its body, and with a wait for the server of one second.
        /// </summary>
        public static void WithSilentServer(Action action)
        {
            var client = Service<ServicesCommunicator.IVpnApiServer>();
            var address = client.GetType().GetField("_address", Members);
            var raw = (VsApplicationSettings)typeof(MainForm).Assembly.GetType("Torvarel.VpnShield.Tools.Services.SettingsService").GetProperty("Raw", Members).GetValue(null);
            var wait = raw.WaitServerTaskTimeout;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            var connections = new List<TcpClient>();
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var connection = listener.AcceptTcpClient();
                        connections.Add(connection);
                        connection.GetStream().Read(new byte[65536], 0, 65536);
                        var head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: 100\r\n\r\n");
                        connection.GetStream().Write(head, 0, head.Length);
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
            var original = address.GetValue(client);
            try
            {
                raw.WaitServerTaskTimeout = 1;
                address.SetValue(client, new Uri("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/"));
                action();
            }
            finally
            {
                address.SetValue(client, original);
                raw.WaitServerTaskTimeout = wait;
                listener.Stop();
                connections.ForEach(connection => connection.Close());
            }
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                System.Threading.Thread.Sleep(100);
            }
            return true;
        }
    }
}
