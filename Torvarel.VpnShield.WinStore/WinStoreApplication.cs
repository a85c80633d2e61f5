namespace Torvarel.VpnShield.WinStore
{
    #region

    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using global::Windows.Management.Deployment;

    using Torvarel.VpnShield.Common;
    using Torvarel.VpnShield.Common.Tools;

    #endregion

    /// <summary>
    /// Represents the Win8 store application launcher.
    /// </summary>
    public class WinStoreApplication : IWinStoreApplication
    {
        /// <summary>
        /// The store launch uri.
        /// </summary>
        private readonly string launchedStore;

        /// <summary>
        /// The launch directory.
        /// </summary>
        private readonly string launchedDir;

        /// <summary>
        /// The launch file.
        /// </summary>
        private readonly string launchedFile;

        /// <summary>
        /// Initializes a new instance of the <see cref="WinStoreApplication"/> class.
        /// </summary>
        public WinStoreApplication()
        {
            this.launchedStore = "ms-windows-store:Search?query=VPN%20Shield%20Subscription";
            this.launchedDir = VsApplication.StorageDir;
            this.launchedFile = Path.Combine(this.launchedDir, string.Format(CultureInfo.InvariantCulture, "{0}.vpnshield-subscription", "VPN Shield"));

            // The folder must exist before File.Create, which does not create missing directories.
            if (!Directory.Exists(this.launchedDir))
            {
                Directory.CreateDirectory(this.launchedDir);
            }

            // The marker is created empty and only once; an existing file is never overwritten.
            if (!File.Exists(this.launchedFile))
            {
                using (var file = File.Create(this.launchedFile))
                {
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether VPN Shield 
        /// store application is installed.
        /// </summary>
        public bool IsInstalled
        {
            get
            {
                // The property queries the package list afresh on every read, so Launch always
                // sees the current install state.
                var packages = new PackageManager().FindPackages().ToArray();
                for (var i = 0; i < packages.Length; i++)
                {
                    // Any installed package whose publisher ID matches, compared
                    // case-insensitively, counts as installed, so another app from the same
                    // publisher would also return true.
                    if (string.Equals(packages[i].Id.PublisherId, "YOUR_PUBLISHER_ID", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Launch VPN Shield store application.
        /// </summary>
        public void Launch()
        {
            if (this.IsInstalled)
            {
                this.Launch(this.launchedFile);    
            }
            else
                this.Launch(this.launchedStore);
        }

        /// <summary>
        /// Launch process.
        /// </summary>
        /// <param name="file">
        /// The file.
        /// </param>
        private void Launch(string file)
        {
            using (var p = new Process())
            {
                // UseShellExecute defaults to true on the .NET Framework, so the shell resolves
                // the ms-windows-store URI or the marker file's extension to whatever handler is
                // registered for it.
                p.StartInfo = new ProcessStartInfo
                {
                    FileName = file
                };
                // Disposing the Process object only releases its handle; the launched app keeps
                // running.
                p.Start();
            }
        }
    }
}
