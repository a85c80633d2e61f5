using System;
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
            return true;
        });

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
