#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Extensions.Custom;
using Torvarel.VpnShield.Common.Utility;

#endregion

namespace Torvarel.VpnShield.Common
{
    /// <summary>
    /// Represents service application settings
    /// </summary>
    [Serializable, XmlRoot]
    public class VsApplicationSettings
    {
        #region Public Constructors

        /// <summary>
        /// Service application settings constructor.<param />
        /// </summary>
        public VsApplicationSettings()
        {
            // Locker
            this._locker = new object();

            // Setup storage directory
            this._storageDir = VsApplication.StorageDir;
            // The file name follows the product short name, e.g. "VPN Shield.settings" inside
            // StorageDir.
            this._settingsFile = Path.Combine(VsApplication.StorageDir, "{0}.settings".FormatFor(VsApplication.ProductShortName));
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Locker
        /// </summary>
        private readonly object _locker;

        /// <summary>
        /// Storage directory
        /// </summary>
        private string _storageDir;

        /// <summary>
        /// Settings file
        /// </summary>
        private string _settingsFile;

        /// <summary>
        /// Settings version
        /// </summary>
        private int _settingsVersion;

        /// <summary>
        /// App logger level
        /// </summary>
        private VsLoggerLevel _loggerLevel;

        /// <summary>
        /// Start VPN Shield client automatically
        /// </summary>
        private bool _startAutomatically;

        /// <summary>
        /// Reconnect VPN service automatically
        /// </summary>
        private bool _reconnectAutomatically;

        /// <summary>
        /// Connect automatically
        /// </summary>
        private bool _connectAutomatically;

        /// <summary>
        /// Use custom VPN profile
        /// </summary>
        private bool _useCustomVpnProfile;

        /// <summary>
        /// Default VPN profiles
        /// </summary>
        private string _defaultVpnProfiles;

        /// <summary>
        /// Custom VPN profile ID
        /// </summary>
        private Guid _customVpnProfileId;

        /// <summary>
        /// Created VPN profile IDs
        /// </summary>
        private List<Guid> _createdVpnProfileIds;

        /// <summary>
        /// Default VPN profile ID
        /// </summary>
        private Guid _defaultVpnProfileId;

        /// <summary>
        /// Default VPN strategy
        /// </summary>
        private VpnStrategyUi _defaultVpnStrategy;

        /// <summary>
        /// Account email
        /// </summary>
        private string _accountEmail;

        /// <summary>
        /// Account session id
        /// </summary>
        private string _accountSessionId;

        /// <summary>
        /// Account login
        /// </summary>
        private string _accountLogin;

        /// <summary>
        /// Default VPN profiles hash
        /// </summary>
        private string _defaultVpnProfilesHash;

        /// <summary>
        /// Wait server task timeout
        /// </summary>
        private double _waitServerTaskTimeout;

        /// <summary>
        /// Wait to task timeout
        /// </summary>
        private double _waitToTaskTimeout;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets current settings version.<param />
        /// </summary>
        [XmlIgnore]
        public int CurrentVersion { get { return 2; } }
        
        /// <summary>
        /// Gets or sets settings version.<param />
        /// </summary>
        [XmlElement]
        public int SettingsVersion { get => _settingsVersion; set => _settingsVersion = value; }

        /// <summary>
        /// Gets or sets application logger level
        /// </summary>
        [XmlElement]
        public VsLoggerLevel LoggerLevel { get => _loggerLevel; set => _loggerLevel = value; }

        /// <summary>
        /// Gets or sets boolean - start VPN Shield client automatically?
        /// </summary>
        [XmlElement]
        public bool StartAutomatically { get => _startAutomatically; set => _startAutomatically = value; }

        /// <summary>
        /// Gets or sets boolean - reconnect VPN profiles automatically when disconnected?
        /// </summary>
        [XmlElement]
        public bool ReconnectAutomatically { get => _reconnectAutomatically; set => _reconnectAutomatically = value; }

        /// <summary>
        /// Gets or sets boolean - connect VPN profile automatically when starting or reconnecting?
        /// </summary>
        [XmlElement]
        public bool ConnectAutomatically { get => _connectAutomatically; set => _connectAutomatically = value; }

        /// <summary>
        /// Gets or sets boolean - use custom VPN profile?
        /// </summary>
        [XmlElement]
        public bool UseCustomVpnProfile { get => _useCustomVpnProfile; set => _useCustomVpnProfile = value; }

        /// <summary>
        /// Gets or sets default VPN profiles.
        /// </summary>
        [XmlElement]
        public string DefaultVpnProfiles { get => _defaultVpnProfiles; set => _defaultVpnProfiles = value; }

        /// <summary>
        /// Gets or sets custom VPN profile id
        /// </summary>
        [XmlElement]
        public Guid CustomVpnProfileId { get => _customVpnProfileId; set => _customVpnProfileId = value; }

        /// <summary>
        /// Gets or sets created VPN profile ids
        /// </summary>
        [XmlArray]
        public List<Guid> CreatedVpnProfileIds { get => _createdVpnProfileIds; set => _createdVpnProfileIds = value; }

        /// <summary>
        /// Gets or sets default VPN profile id
        /// </summary>
        [XmlElement]
        public Guid DefaultVpnProfileId { get => _defaultVpnProfileId; set => _defaultVpnProfileId = value; }

        /// <summary>
        /// Gets or sets default VPN strategy
        /// </summary>
        [XmlElement]
        public VpnStrategyUi DefaultVpnStrategy { get => _defaultVpnStrategy; set => _defaultVpnStrategy = value; }

        /// <summary>
        /// Gets or sets account email
        /// </summary>
        [XmlElement]
        public string AccountEmail { get => _accountEmail; set => _accountEmail = value; }

        /// <summary>
        /// Gets or sets account session id
        /// </summary>
        [XmlElement]
        public string AccountSessionId { get => _accountSessionId; set => _accountSessionId = value; }

        /// <summary>
        /// Gets or sets account login
        /// </summary>
        [XmlElement]
        public string AccountLogin { get => _accountLogin; set => _accountLogin = value; }

        /// <summary>
        /// Gets or sets default VPN profiles hash
        /// </summary>
        [XmlElement]
        public string DefaultVpnProfilesHash { get => _defaultVpnProfilesHash; set => _defaultVpnProfilesHash = value; }

        /// <summary>
        /// Gets or sets wait server task timeout
        /// </summary>
        [XmlElement]
        public double WaitServerTaskTimeout { get => _waitServerTaskTimeout; set => _waitServerTaskTimeout = value; }

        /// <summary>
        /// Gets or sets wait to task timeout
        /// </summary>
        [XmlElement]
        public double WaitToTaskTimeout { get => _waitToTaskTimeout; set => _waitToTaskTimeout = value; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Loads the application settings from appropriate xml file
        /// </summary>
        public void Load()
        {
            // Perform synchronized loading
            lock (_locker)
            {
                // Format text for the error log; the caught exception is passed as its argument.
                const string text = "Load user settings failed. {0}";

                // Try get applicationSettings from file?
                VsApplicationSettings loadedSettings = null;
                // A missing file is not an error: loadedSettings stays null and defaults are
                // applied below.
                if (File.Exists(_settingsFile))
                {
                    try
                    {
                        string content = null;

                        using (FileStream fileStream = File.OpenRead(_settingsFile))
                        {
                            using (StreamReader streamReader = new StreamReader(fileStream, Encoding.UTF8))
                            {
                                // The whole file is read before parsing so a read failure and a
                                // parse failure are both caught by the same handler.
                                content = streamReader.ReadToEnd();
                            }
                        }

                        // Try deserialize the content
                        if (content.IsValid())
                        {
                            // An empty file also leaves loadedSettings null, which leads to
                            // defaults just like a missing file.
                            loadedSettings = VsSerializer.FromXml<VsApplicationSettings>(content);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A corrupt or unreadable file is logged and swallowed; Load still
                        // continues with defaults, and the next Save overwrites the file.
                        VsLogger.Error(text, ex);
                    }
                }

                // Apply settings
                Init(loadedSettings);
            }
        }

        /// <summary>
        /// Saves the application settings to appropriate xml file
        /// </summary>
        public void Save()
        {
            // Perform synchronized saving
            lock (_locker)
            {
                // Create directory, when doesn't exist
                if (!Directory.Exists(_storageDir))
                {
                    // Created on first save, since Load never creates the folder.
                    Directory.CreateDirectory(_storageDir);
                }

                // Delete previous settings file, when exists
                if (File.Exists(_settingsFile))
                {
                    // The old file is removed before the new one is written, so a failure between
                    // here and the write leaves no settings file and the next Load falls back to
                    // defaults.
                    File.Delete(_settingsFile);
                }

                // Create and write new settings
                string content = VsSerializer.ToXml(this);
                // FileMode.Create also truncates, so the new content never mixes with old bytes.
                using (FileStream fileStream = File.Open(_settingsFile, FileMode.Create))
                {
                    byte[] buffer = Encoding.UTF8.GetBytes(content);

                    fileStream.Write(buffer, 0, buffer.Length);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Initializes settings from source entry
        /// </summary>
        /// <param name="source"> Source entry </param>
        private void Init(VsApplicationSettings source = null)
        {
            // Assign default settings, when null
            if (source == null)
            {
                // Defaults are marked as version 0 so InitVersioningSettings runs every upgrade
                // step on them; the strategy and timeouts set here are therefore replaced by the
                // later version values.
                source = new VsApplicationSettings
                {
                    SettingsVersion = 0,

                    LoggerLevel = VsLoggerLevel.Debug | VsLoggerLevel.Information | VsLoggerLevel.Warning | VsLoggerLevel.Error,
                    StartAutomatically = true,
                    ConnectAutomatically = true,
                    ReconnectAutomatically = true,

                    UseCustomVpnProfile = false,
                    DefaultVpnProfiles = null,
                    CustomVpnProfileId = Guid.Empty,
                    CreatedVpnProfileIds = new List<Guid>(),
                    DefaultVpnProfileId = Guid.Empty,
                    DefaultVpnStrategy = VpnStrategyUi.PPTP,

                    AccountEmail = null,
                    AccountSessionId = null,
                    AccountLogin = null,

                    DefaultVpnProfilesHash = null,

                    WaitServerTaskTimeout = 60,
                    WaitToTaskTimeout = 30
                };
            }

            // Copy properties
            this.VsCopier(source);

            // Versioning settings update
            this.InitVersioningSettings();

            // Apply settings in develop environment
            if (VsApplication.IsDevEnvironment)
            {
                // Debug logging is forced on developer machines on every load, whatever level the
                // file holds.
                LoggerLevel = LoggerLevel | VsLoggerLevel.Debug;
            }
        }

        /// <summary>
        /// Method updates the settings due settings version
        /// </summary>
        private void InitVersioningSettings()
        {
            // Current version
            if (SettingsVersion == CurrentVersion)
            {
                // Skip
            }
            else
            {
                // Update to version 1 in any case !!!
                if (SettingsVersion == 0)
                {
                    // Steps run in sequence: a version 0 file becomes 1 here, then the next check
                    // upgrades it to 2 in the same call.
                    this.InitVersioningSettingsFrom0To1();
                }

                // Update to version 2 in any case !!!
                if (SettingsVersion == 1)
                {
                    // Any version other than 0, 1 or the current one skips both steps yet is still
                    // stamped as current below.
                    this.InitVersioningSettingsFrom1To2();
                }

                // Set new settings version
                SettingsVersion = CurrentVersion;
            }
        }

        /// <summary>
        /// Method updates the settings due settings version
        /// </summary>
        private void InitVersioningSettingsFrom0To1()
        {
            // Update to version 1
            DefaultVpnStrategy = VpnStrategyUi.L2TP;

            // Set new settings version
            SettingsVersion = 1;
        }

        /// <summary>
        /// Method updates the settings due settings version
        /// </summary>
        private void InitVersioningSettingsFrom1To2()
        {
            // Update to version 2
            WaitServerTaskTimeout = 120;
            // Timeouts are doubled from the defaults of 60 and 30; values loaded from a version 1
            // file are overwritten too.
            WaitToTaskTimeout = 60;
            
            // Set new settings version
            SettingsVersion = 2;
        }

        #endregion
    }
}
