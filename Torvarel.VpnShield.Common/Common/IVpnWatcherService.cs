/*
 * Contract with register and unregister calls and an event for VPN entries that connect or
 * disconnect.
 */
using System;
using Torvarel.VpnShield.Common.Entries;

namespace Torvarel.VpnShield.Common
{
    public interface IVpnWatcherService
    {
        void RegisterService();
        void UnregisterService();

        event EventHandler<VpnConnectionStateChangedArgs> OnStateChanged;
    }
}
