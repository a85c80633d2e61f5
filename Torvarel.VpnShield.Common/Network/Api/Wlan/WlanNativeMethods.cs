/*
 * Declares the Native Wifi entry points in wlanapi.dll that the WLAN code calls directly.
 * WlanOpenHandle yields the client handle that every other call here takes, and WlanCloseHandle
 * releases it. Lists and query results come back as native buffers through out IntPtr parameters
 * and are released with WlanFreeMemory. The int results are Win32 error codes, with zero meaning
 * success.
 */
using System;
using System.Runtime.InteropServices;

namespace Torvarel.VpnShield.Network.Api.Wlan
{
   internal static class WlanNativeMethods
   {
      /// <summary>
      /// The caller must keep this delegate referenced for as long as the registration lasts.
      /// Otherwise the garbage collector can reclaim it while native code still calls it.
      /// </summary>
      public delegate void WlanNotificationCallbackDelegate(ref WlanNotificationData notificationData, IntPtr context);

      [DllImport("wlanapi.dll", SetLastError=true)]
      public static extern void WlanFreeMemory(IntPtr pMemory);

      [DllImport("wlanapi.dll", SetLastError=true)]
      public static extern int WlanOpenHandle([In] UInt32 dwClientVersion, [Out] [In] IntPtr pReserved, out Int32 pdwNegotiatedVersion, out IntPtr phClientHandle);

      [DllImport("wlanapi.dll", SetLastError=true)]
      public static extern int WlanCloseHandle([In] IntPtr hClientHandle, [Out] [In] IntPtr pReserved);

      [DllImport("wlanapi.dll", SetLastError=true)]
      public static extern int WlanEnumInterfaces([In] IntPtr hClientHandle, [Out] [In] IntPtr pReserved, out IntPtr ppInterfaceList);

      /// <summary>
      /// LPStruct marshals the Guid as a pointer to a native GUID, which is what the API expects.
      /// </summary>
      [DllImport("wlanapi.dll", SetLastError=true)]
      public static extern int WlanQueryInterface([In] IntPtr hClientHandle, [In] [MarshalAs(UnmanagedType.LPStruct)] Guid pInterfaceGuid, [In] WlanIntfOpcode OpCode, [Out] [In] IntPtr pReserved, out Int32 pdwDataSize, out IntPtr ppData, out WlanOpcodeValueType pWlanOpcodeValueType);

      [DllImport("wlanapi.dll", SetLastError=true)]
      public static extern int WlanGetAvailableNetworkList([In] IntPtr hClientHandle, [In] [MarshalAs(UnmanagedType.LPStruct)] Guid pInterfaceGuid, [In] WlanGetAvailableNetworkFlags dwFlags, [Out] [In] IntPtr pReserved, out IntPtr ppAvailableNetworkList);

      [DllImport("wlanapi.dll", SetLastError=true)]
      public static extern int WlanRegisterNotification([In] IntPtr hClientHandle, [In] WlanNotificationSource dwNotifSource, [In] bool bIgnoreDuplicate, [In] WlanNotificationCallbackDelegate funcCallback, [In] IntPtr pCallbackContext, [In] IntPtr pReserved, out WlanNotificationSource pdwPrevNotifSource); 
   }
}
