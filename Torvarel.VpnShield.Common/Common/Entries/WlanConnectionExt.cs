/*
 * Opens and closes the WLAN client handle held by a WlanConnection. Failures are logged rather
 * than thrown, and UpdateState is called either way: with the handle from WlanOpenHandle on open,
 * or with IntPtr.Zero on close.
 */
using System;
using System.ComponentModel;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Network.Api.Wlan;

namespace Torvarel.VpnShield.Common.Entries
{
    public static class WlanConnectionExt
    {
        public static void Open(this WlanConnection extensible)
        {
            if (extensible.IsOpened)
            {
                return;
            }

            var retVal = 0;
            var currentVersion = 0;
            var retHandle = new IntPtr();

            try
            {
                // Requests client version 2, and the negotiated version in currentVersion is not
                // used further.
                retVal = WlanNativeMethods.WlanOpenHandle(2, IntPtr.Zero, out currentVersion, out retHandle);
                if (retVal != 0)
                {
                    throw new Win32Exception(retVal);
                }
            }
            catch (Exception ex)
            {
                VsLogger.Error("Open wlan connection failed: {0}", ex);
            }

            // Runs even after a failed open, passing whatever retHandle holds at that point.
            extensible.UpdateState(retHandle);
        }

        public static void Close(this WlanConnection extensible)
        {
            if (extensible.IsClosed)
            {
                return;
            }

            try
            {
                var retVal = WlanNativeMethods.WlanCloseHandle(extensible.Handle, IntPtr.Zero);
                if (retVal != 0)
                {
                    throw new Win32Exception(retVal);
                }
            }
            catch (Exception ex)
            {
                VsLogger.Error("Close wlan connection failed: {0}", ex);
            }

            // The stored handle is cleared even when WlanCloseHandle failed.
            extensible.UpdateState(IntPtr.Zero);
        }
    }
}
