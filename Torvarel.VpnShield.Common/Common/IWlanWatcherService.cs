/*
 * Contract with register and unregister calls and two events. One reports LAN availability through
 * NetworkAvailabilityEventArgs; the other reports Wi-Fi state changes with the interface and the
 * notification.
 */
using System;
using System.Net.NetworkInformation;
using Torvarel.VpnShield.Common.Entries;

namespace Torvarel.VpnShield.Common
{
    public interface IWlanWatcherService
    {
        void RegisterService();
        void UnregisterService();

        event EventHandler<NetworkAvailabilityEventArgs> OnLanStateChanged;
        event EventHandler<WlanConnectionStateChangedArgs> OnWlanStateChanged;
    }
}
