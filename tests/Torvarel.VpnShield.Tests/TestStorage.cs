using System;
using System.IO;
using System.Reflection;
using Torvarel.VpnShield.Common;

namespace Torvarel.VpnShield.Tests
{
    /// <summary>
    /// Points the program's storage folder at a fresh temporary folder for the test run.
    /// </summary>
    internal static class TestStorage
    {
        private static readonly Lazy<string> Dir = new Lazy<string>(() =>
        {
            var dir = Path.Combine(Path.GetTempPath(), "vpnshield-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            typeof(VsApplication).GetField("_storageDir", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, dir);
            return dir;
        });

        public static string Use()
        {
            return Dir.Value;
        }
    }
}
