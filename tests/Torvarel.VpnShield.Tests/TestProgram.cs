using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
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
            StartAccountServer();
            return true;
        });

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
        /// Writes the Wi-Fi file and makes the data service read it again.
        /// </summary>
        public static void Wifi(string content)
        {
            var data = Service<IDataService>();
            TestStorage.Write("wlan.txt", content);
            data.ResetInterfaces();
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
