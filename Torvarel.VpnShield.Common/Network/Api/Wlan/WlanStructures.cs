/*
 * Mirrors Native Wifi structures, so raw interface and available-network records can be read from
 * native memory and turned into the WlanInterface and WlanNetwork models. ToWlanInterface builds
 * one interface model and converts each raw network passed with it through ToWlanNetwork.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Torvarel.VpnShield.Common.Entries;

namespace Torvarel.VpnShield.Network.Api.Wlan
{
   /// <summary>
   /// WLAN_NOTIFICATION_DATA
   /// </summary>
   [StructLayout(LayoutKind.Sequential)]
   internal struct WlanNotificationData
   {
      public WlanNotificationSource NotificationSource;
      public int NotificationCode;
      public Guid InterfaceGuid;
      /// <summary>
      /// dwDataSize is the byte count of the payload at pData, whose layout depends on
      /// NotificationSource and NotificationCode.
      /// </summary>
      public int dwDataSize;
      public IntPtr pData;
   }

   /// <summary>
   /// Header of WLAN_INTERFACE_INFO_LIST; the WLAN_INTERFACE_INFO items follow it.
   /// </summary>
   [StructLayout(LayoutKind.Sequential)]
   internal struct WlanInterfaceInfoList
   {
      /// <summary>
      /// The first WLAN_INTERFACE_INFO starts right after these two 4-byte fields, at byte offset 8
      /// of the list.
      /// </summary>
      public uint dwNumberOfItems;
      public uint dwIndex;
   }

   /// <summary>
   /// WLAN_INTERFACE_INFO
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   internal struct WlanInterfaceRaw
   {
      public Guid InterfaceGuid;
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string strInterfaceDescription;
      public WlanState isState;

      /// <summary>
      /// A null network array yields an empty Networks array, so the model never carries null
      /// there.
      /// </summary>
      public WlanInterface ToWlanInterface(WlanNetworkRaw[] networks)
      {
         return new WlanInterface
         {
            Id = InterfaceGuid,
            Description = strInterfaceDescription,
            State = isState,
            Networks = networks == null ? new WlanNetwork[0] : networks.Select(item => item.ToWlanNetwork()).ToArray()
         };
      }
   }

   /// <summary>
   /// WLAN_AVAILABLE_NETWORK
   /// </summary>
   [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
   internal struct WlanNetworkRaw
   {
      [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
      public string strProfileName;
      public uint uSSIDLength;
      /// <summary>
      /// Always 32 bytes inline; uSSIDLength says how many of them belong to the SSID.
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
      public byte[] ucSSID;
      public int dot11BssType;
      public uint uNumberOfBssids;
      /// <summary>
      /// Marshaled as 4-byte Win32 BOOL values, which is the default for bool fields.
      /// </summary>
      public bool bNetworkConnectable;
      public int wlanNotConnectableReason;
      public uint uNumberOfPhyTypes;
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
      public int[] dot11PhyTypes;
      public bool bMorePhyTypes;
      public uint wlanSignalQuality;
      public bool bSecurityEnabled;
      public int dot11DefaultAuthAlgorithm;
      public int dot11DefaultCipherAlgorithm;
      public uint dwFlags;
      public uint dwReserved;

      /// <summary>
      /// WLAN_AVAILABLE_NETWORK_CONNECTED
      /// </summary>
      private const uint FlagConnected = 0x1;

      /// <summary>
      /// The name decodes the first uSSIDLength bytes as UTF-8, clamped to 32. A length of 5 reads
      /// bytes 0 to 4, and a length above 32 reads all 32. IsConnected tests only the connected
      /// bit, so dwFlags 0x3 still counts as connected.
      /// </summary>
      public WlanNetwork ToWlanNetwork()
      {
         return new WlanNetwork
         {
            Name = System.Text.Encoding.UTF8.GetString(ucSSID, 0, (int)Math.Min(uSSIDLength, (uint)ucSSID.Length)),
            Security = bSecurityEnabled,
            IsConnected = (dwFlags & FlagConnected) == FlagConnected,
            SignalQuality = (int)wlanSignalQuality
         };
      }
   }

   /// <summary>
   /// WLAN_INTF_OPCODE
   /// </summary>
   internal enum WlanIntfOpcode
   {
      InterfaceState = 6
   }

   [Flags]
   internal enum WlanGetAvailableNetworkFlags
   {
      AllAdhocProfiles = 0x1
   }
}
