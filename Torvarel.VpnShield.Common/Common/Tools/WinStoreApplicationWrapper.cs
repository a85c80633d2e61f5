/*
 * Loads the WinStore assembly by reflection from the application's base directory on Windows 8 or
 * later, and forwards IsInstalled and Launch to the instance it creates. When the OS is too old or
 * loading fails, the instance stays null, a warning is logged for the failure, IsInstalled reports
 * false and Launch does nothing.
 */
using System;
using System.IO;
using System.Reflection;

namespace Torvarel.VpnShield.Common.Tools
{
    public class WinStoreApplicationWrapper : IWinStoreApplicationWrapper, IWinStoreApplication
    {
        /// <summary>
        /// Null means the WinStore part is unavailable; every member checks it before use.
        /// </summary>
        private IWinStoreApplication _instance;

        public WinStoreApplicationWrapper()
        {
            // The version check runs first, so older systems never try to load the assembly.
            if (CanInstall == true)
            {
                // Try create WinStoreApplication
                try
                {
                    // Loads assembly from file
                    Type winStoreType = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Torvarel.VpnShield.WinStore.dll"))
                        // From specified assembly try get a type of WinStoreApplication
                        .GetType("Torvarel.VpnShield.WinStore.WinStoreApplication");

                    // Gets if WinStoreApplication is not found
                    if (winStoreType == null)
                    {
                        // Thrown only to reach the catch below, where it is logged the same way as
                        // a missing file.
                        throw new Exception("Couldn't load Torvarel.VpnShield.WinStore.WinStoreApplication type.");
                    }

                    // Create instance of loaded WinStoreApplication
                    _instance = Activator.CreateInstance(winStoreType) as IWinStoreApplication;

                    // Gets if instance of WinStoreApplication is not found
                    if (_instance == null)
                    {
                        throw new Exception("Couldn't create instance of Torvarel.VpnShield.WinStore.WinStoreApplication type.");
                    }
                }
                catch (Exception ex)
                {
                    // Binary not found - cannot install
                    this._instance = null;

                    // Log warning
                    const string text = "Error occurred during load WinStore assembly. \r\n{0}";
                    VsLogger.Warning(text, ex);
                }

            }
        }

        public bool CanInstall
        {
            get
            {
                var version = Environment.OSVersion.Version;
                // Example: Windows 7 reports 6.1 and gives false; 6.2 gives true, as does any
                // major version above 6.
                return version.Major > 6 || (version.Major == 6 && version.Minor >= 2);
            }
        }

        public bool IsAssemblyLoaded
        {
            get { return _instance != null; }
        }

        public bool IsInstalled
        {
            // Reports false instead of throwing when the assembly could not be loaded.
            get { return _instance != null && _instance.IsInstalled; }
        }

        public void Launch()
        {
            if (_instance != null)
            {
                _instance.Launch();
            }
        }
    }
}
