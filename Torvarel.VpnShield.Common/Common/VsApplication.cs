#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Torvarel.VpnShield.Common.Utility;

#endregion

namespace Torvarel.VpnShield.Common
{
    /// <summary>
    /// Represents application information
    /// </summary>
    public sealed class VsApplication
    {
        #region Private Constants

        /// <summary>
        /// Company name
        /// </summary>
        private const string CompanyName = "TORVAREL s.a.";

        #endregion

        #region Private Static Fields

        /// <summary>
        /// Application version
        /// </summary>
        private static Version _version = null;

        /// <summary>
        /// Machine id
        /// </summary>
        private static string _machineId = null;

        /// <summary>
        /// Storage directory.
        /// </summary>
        private static string _storageDir = null;

        #endregion

        #region Public Static Properties

        /// <summary>
        /// Gets application short name
        /// </summary>
        public static string ProductShortName
        {
            // Part of the storage folder path under common application data, so changing it moves
            // where settings are looked for and existing files are no longer found.
            get { return "VPN Shield"; }
        }

        /// <summary>
        /// Gets application long name
        /// </summary>
        public static string ProductLongName
        {
            // Invariant culture keeps the name stable regardless of the user's regional settings,
            // e.g. "TORVAREL s.a. VPN Shield".
            get { return String.Format(CultureInfo.InvariantCulture, "{0} {1}", CompanyName, ProductShortName); }
        }

        /// <summary>
        /// Gets application version
        /// </summary>
        public static Version Version
        {
            get
            {
                // Load version of executing assembly
                if (_version == null)
                {
                    // Cached after the first read; the version is that of the assembly holding
                    // this class, not necessarily the entry executable.
                    _version = Assembly.GetExecutingAssembly().GetName().Version;
                }

                // Return version
                return _version;
            }
        }

        /// <summary>
        /// Gets machine ID
        /// </summary>
        public static string MachineId
        {
            get
            {
                // Rebuilt on every read while the cached id is not valid, so a machine whose WMI
                // queries return nothing pays for both queries each time.
                if (_machineId.IsNotValid())
                {
                    // Build machine identifier list
                    List<object> ids = new List<object>();

                    // Load Volume Serial Number - specific of local disk
                    VsWmi.Execute(ids, "SELECT VolumeSerialNumber FROM Win32_LogicalDisk WHERE DeviceID = 'C:'", "VolumeSerialNumber");

                    // Load BaseBoard SerialNumber - specific of computer
                    VsWmi.Execute(ids, "SELECT SerialNumber, Product FROM Win32_BaseBoard", "SerialNumber", "Product");

                    // Build machine id
                    _machineId = String.Join("-", ids.ToArray());
                }

                // Return machine id
                return _machineId;
            }
        }

        /// <summary>
        /// Gets boolean - is development environment?
        /// </summary>
        public static bool IsDevEnvironment
        {
            get
            {
                // Exact, case-sensitive matches against the id built in MachineId; any change to
                // the WMI queries, their order or the "-" separator changes the id and these no
                // longer match.
                return
                    String.Equals(MachineId, "DC7BF666-H55M-LE") ||
                    String.Equals(MachineId, "FE75B275-H55M-LE") ||
                    String.Equals(MachineId, "548EFFB7-MT7024021505992");
            }
        }

        /// <summary>
        /// Gets storage directory
        /// </summary>
        public static string StorageDir
        {
            get
            {
                if (_storageDir.IsNotValid())
                {
                    // Example: on a default Windows install this gives C:\ProgramData\TORVAREL
                    // s.a.\VPN Shield, shared by all users of the machine.
                    _storageDir = Path.Combine(
                               Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                               CompanyName,
                               VsApplication.ProductShortName);
                }

                // Return
                return _storageDir;
            }
        }

        #endregion
    }
}
