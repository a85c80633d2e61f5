using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Torvarel.VpnShield.Common.Utility;

namespace Torvarel.VpnShield.Network.Api.Ras
{
   /// <summary>
   /// P/Invoke declarations of the Remote Access Service API. Functions return a Win32 or RAS
   /// error code, where zero means success.
   /// </summary>
   internal static class RasNativeMethods
   {
      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasEnumEntries(IntPtr reserved, string lpszPhonebook, IntPtr lprasentryname, ref IntPtr lpcb, ref IntPtr lpcEntries);

      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasEnumConnections(IntPtr lprasconn, ref IntPtr lpcb, out IntPtr lpcConnections);

      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasGetEntryProperties(string lpszPhonebook, string lpszEntry, IntPtr lpRasEntry, ref IntPtr lpdwEntryInfoSize, IntPtr lpbDeviceInfo, IntPtr lpdwDeviceInfoSize);

      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasSetEntryProperties(string lpszPhonebook, string lpszEntry, IntPtr lpRasEntry, int dwEntryInfoSize, IntPtr lpbDeviceInfo, int dwDeviceInfoSize);

      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasValidateEntryName(string lpszPhonebook, string lpszEntry);

      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasDeleteEntry(string lpszPhonebook, string lpszEntry);

      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasGetCredentials(string lpszPhonebook, string lpszEntry, ref RasCredentials lpCredentials);

      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasSetCredentials(string lpszPhonebook, string lpszEntry, ref RasCredentials lpCredentials, bool fClearCredentials);

      /// <summary>
      /// Without a notifier the call returns when the connection is up or has failed; on failure a
      /// returned handle must still be hung up.
      /// </summary>
      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasDial(IntPtr lpRasDialExtensions, string lpszPhonebook, ref RasDialParams lpRasDialParams, int dwNotifierType, IntPtr lpvNotifier, out IntPtr lphRasConn);

      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasHangUp(VsSafeHandle hRasConn);

      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasGetConnectStatus(VsSafeHandle hRasConn, IntPtr lpRasConnStatus);

      /// <summary>
      /// The event is signalled on every notification of the given type for the connection, or
      /// for all connections when the handle is -1.
      /// </summary>
      [DllImport("rasapi32.dll", CharSet = CharSet.Unicode)]
      public static extern int RasConnectionNotification(VsSafeHandle hRasConn, SafeWaitHandle hEvent, ConnectionNotificationType dwFlags);
   }
}
