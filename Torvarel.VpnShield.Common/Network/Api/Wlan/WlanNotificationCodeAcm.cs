using Torvarel.VpnShield.Common;

namespace Torvarel.VpnShield.Network.Api.Wlan
{
   /// <summary>
   /// Values must match the native ACM codes exactly, because raw notification codes are cast to
   /// this enum.
   /// </summary>
   internal enum WlanNotificationCodeAcm
   {
      /// <remarks>
      /// Indicates the beginning of the range that specifies the possible values for ACM notifications
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the beginning of the range that specifies the possible values for ACM notifications")]
      Start = 0,
      /// <remarks>
      /// Autoconfiguration is enabled
      /// </remarks>
      [VsFieldInfo(Description = "Autoconfiguration is enabled")]
      AutoconfEnabled = 1,
      /// <remarks>
      /// Autoconfiguration is disabled
      /// </remarks>
      [VsFieldInfo(Description = "Autoconfiguration is disabled")]
      AutoconfDisabled = 2,
      /// <remarks>
      /// Background scans are enabled
      /// </remarks>
      [VsFieldInfo(Description = "Background scans are enabled")]
      BackgroundScanEnabled = 3,
      /// <remarks>
      /// Background scans are disabled
      /// </remarks>
      [VsFieldInfo(Description = "Background scans are disabled")]
      BackgroundScanDisabled = 4,
      /// <remarks>
      /// The BSS type for an interface has changed
      /// </remarks>
      [VsFieldInfo(Description = "The BSS type for an interface has changed")]
      BssTypeChange = 5,
      /// <remarks>
      /// The power setting for an interface has changed
      /// </remarks>
      [VsFieldInfo(Description = "The power setting for an interface has changed")]
      PowerSettingChange = 6,
      /// <remarks>
      /// A scan for networks has completed
      /// </remarks>
      [VsFieldInfo(Description = "A scan for networks has completed")]
      ScanComplete = 7,
      /// <remarks>
      /// A scan for connectable networks failed
      /// </remarks>
      [VsFieldInfo(Description = "A scan for connectable networks failed")]
      ScanFail = 8,
      /// <remarks>
      /// A connection has started to a network in range
      /// </remarks>
      [VsFieldInfo(Description = "A connection has started to a network in range")]
      ConnectionStart = 9,
      /// <remarks>
      /// A connection has completed
      /// </remarks>
      [VsFieldInfo(Description = "A connection has completed")]
      ConnectionComplete = 10,
      /// <remarks>
      /// A connection attempt has failed
      /// </remarks>
      [VsFieldInfo(Description = "A connection attempt has failed")]
      ConnectionAttemptFail = 11,
      /// <remarks>
      /// A change in the filter list has occurred, either through group policy
      /// </remarks>
      [VsFieldInfo(Description = "A change in the filter list has occurred, either through group policy")]
      FilterListChange = 12,
      /// <remarks>
      /// A wireless LAN interface is been added to or enabled on the local computer
      /// </remarks>
      [VsFieldInfo(Description = "A wireless LAN interface is been added to or enabled on the local computer")]
      InterfaceArrival = 13,
      /// <remarks>
      /// A wireless LAN interface is been removed from or disabled on the local computer
      /// </remarks>
      [VsFieldInfo(Description = "A wireless LAN interface is been removed from or disabled on the local computer")]
      InterfaceRemoval = 14,
      /// <remarks>
      /// A change in a profile or the profile list has occurred, either through group policy
      /// </remarks>
      [VsFieldInfo(Description = "A change in a profile or the profile list has occurred, either through group policy")]
      ProfileChange = 15,
      /// <remarks>
      /// A profile name has changed, either through group policy
      /// </remarks>
      [VsFieldInfo(Description = "A profile name has changed, either through group policy")]
      ProfileNameChange = 16,
      /// <remarks>
      /// All profiles were exhausted in an attempt to autoconnect.
      /// </remarks>
      [VsFieldInfo(Description = "All profiles were exhausted in an attempt to autoconnect.")]
      ProfilesExhausted = 17,
      /// <remarks>
      /// The wireless service cannot find any connectable network after a scan
      /// </remarks>
      [VsFieldInfo(Description = "The wireless service cannot find any connectable network after a scan")]
      NetworkNotAvailable = 18,
      /// <remarks>
      /// The wireless service found a connectable network after a scan, the interface was in the disconnected state, and there is no compatible auto-connect profile that the wireless service can use to connect
      /// </remarks>
      [VsFieldInfo(Description = "The wireless service found a connectable network after a scan, the interface was in the disconnected state, and there is no compatible auto-connect profile that the wireless service can use to connect")]
      NetworkAvailable = 19,
      /// <remarks>
      /// The wireless service is disconnecting from a connectable network
      /// </remarks>
      [VsFieldInfo(Description = "The wireless service is disconnecting from a connectable network")]
      Disconnecting = 20,
      /// <remarks>
      /// The wireless service has disconnected from a connectable network
      /// </remarks>
      [VsFieldInfo(Description = "The wireless service has disconnected from a connectable network")]
      Disconnected = 21,
      /// <remarks>
      /// Windows 7 and later: A state change has occurred for and adhoc network
      /// </remarks>
      [VsFieldInfo(Description = "A state change has occurred for and adhoc network")]
      AdhocNetworkStateChange = 22,
      /// <remarks>
      /// Windows 7 and later: ProfileUnblocked 
      /// </remarks>
      [VsFieldInfo(Description = "ProfileUnblocked")]
      ProfileUnblocked = 23,
      /// <remarks>
      /// Windows 7 and later:  ScreenPowerChange
      /// </remarks>
      [VsFieldInfo(Description = "ScreenPowerChange")]
      ScreenPowerChange = 24,
      /// <remarks>
      /// Indicates the end of the range that specifies the possible values for ACM notifications
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the end of the range that specifies the possible values for ACM notifications")]
      EndWin7 = 25,

      /// <remarks>
      /// Windows 8:ProfileBlocked 
      /// </remarks>
      [VsFieldInfo(Description = "ProfileBlocked")]
      ProfileBlocked = 25,
      /// <remarks>
      /// ScanListRefresh
      /// </remarks>
      [VsFieldInfo(Description = "ScanListRefresh")]
      ScanListRefresh = 26,
      /// <remarks>
      /// Indicates the end of the range that specifies the possible values for ACM notifications
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the end of the range that specifies the possible values for ACM notifications")]
      EndWin8 = 27
   }
}
