using System;
using System.IO;
using System.Reflection;
using Torvarel.VpnShield.Common;

namespace Torvarel.VpnShield.Tests
{
    /// <summary>
    /// Points the program's storage folder and the state of the Windows API stand-ins at a fresh
    /// temporary folder for the test run.
    /// </summary>
    internal static class TestStorage
    {
        private static readonly Lazy<string> Dir = new Lazy<string>(() =>
        {
            var dir = Path.Combine(Path.GetTempPath(), "vpnshield-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("VPNSHIELD_STUBS", dir);
            typeof(VsApplication).GetField("_storageDir", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, dir);
            return dir;
        });

        public static string Use()
        {
            return Dir.Value;
        }

        /// <summary>
        /// Writes a state file of the stand-ins, or removes it for null content.
        /// </summary>
        public static string Write(string file, string content)
        {
            var path = Path.Combine(Use(), file);
            if (content == null)
                File.Delete(path);
            else
                File.WriteAllText(path, content);
            return path;
        }
    }
}
