using Torvarel.VpnShield.Common;

namespace Torvarel.VpnShield.Network.Api.Wlan
{
   /// <summary>
   /// Values must match the native MSM codes. Start reuses the ACM wording but marks the beginning
   /// of the MSM range.
   /// </summary>
   internal enum WlanNotificationCodeMsm
   {
      /// <remarks>
      /// Indicates the beginning of the range that specifies the possible values for ACM notifications
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the beginning of the range that specifies the possible values for ACM notifications")]
      Start = 0,
      /// <remarks>
      /// Indicates a wireless device is in the process of associating with an access point or a peer station
      /// </remarks>
      [VsFieldInfo(Description = "Indicates a wireless device is in the process of associating with an access point or a peer station")]
      Associating = 1,
      /// <remarks>
      /// Indicates the wireless device has associated with an access point or a peer station
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the wireless device has associated with an access point or a peer station")]
      Associated = 2,
      /// <remarks>
      /// Indicates the wireless device is in the process of authenticating
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the wireless device is in the process of authenticating")]
      Authenticating = 3,
      /// <remarks>
      /// Indicates the wireless device is associated with an access point or a peer station, keys have been exchanged, and the wireless device is available to send data
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the wireless device is associated with an access point or a peer station, keys have been exchanged, and the wireless device is available to send data")]
      Connected = 4,
      /// <remarks>
      /// Indicates the wireless device is connected to an access point and has initiated roaming to another access point
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the wireless device is connected to an access point and has initiated roaming to another access point")]
      RoamingStart = 5,
      /// <remarks>
      /// Indicates the wireless device was connected to an access point and has completed roaming to another access point
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the wireless device was connected to an access point and has completed roaming to another access point")]
      RoamingEnd = 6,
      /// <remarks>
      /// Indicates the radio state for an adapter has changed. Each physical layer (PHY) has its own radio state. The radio for an adapter is switched off when the radio state of every PHY is off
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the radio state for an adapter has changed. Each physical layer (PHY) has its own radio state. The radio for an adapter is switched off when the radio state of every PHY is off")]
      RadioStateChange = 7,
      /// <remarks>
      /// Indicates a signal quality change for the currently associated access point or peer station
      /// </remarks>
      [VsFieldInfo(Description = "Indicates a signal quality change for the currently associated access point or peer station")]
      SignalQualityChange = 8,
      /// <remarks>
      /// Indicates a wireless device is in the process of disassociating from an access point or a peer station
      /// </remarks>
      [VsFieldInfo(Description = "Indicates a wireless device is in the process of disassociating from an access point or a peer station")]
      Disassociating = 9,
      /// <remarks>
      /// Indicates the wireless device is not associated with an access point or a peer station
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the wireless device is not associated with an access point or a peer station")]
      Disconnected = 10,
      /// <remarks>
      /// Indicates a peer joins an adhoc network
      /// </remarks>
      [VsFieldInfo(Description = "Indicates a peer joins an adhoc network")]
      PeerJoin = 11,
      /// <remarks>
      /// Indicates a peer leaves an adhoc network
      /// </remarks>
      [VsFieldInfo(Description = "Indicates a peer leaves an adhoc network")]
      PeerLeave = 12,
      /// <remarks>
      /// Indicates a wireless adapter has been removed from the local computer
      /// </remarks>
      [VsFieldInfo(Description = "Indicates a wireless adapter has been removed from the local computer")]
      AdapterRemoval = 13,
      /// <remarks>
      /// Indicates the operation mode of the wireless device has changed
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the operation mode of the wireless device has changed")]
      AdapterOperationModeChange = 14,
      /// <remarks>
      /// Indicates the end of the range that specifies the possible values for MSM notifications
      /// </remarks>
      [VsFieldInfo(Description = "Indicates the end of the range that specifies the possible values for MSM notifications")]
      End = 15
   }
}
