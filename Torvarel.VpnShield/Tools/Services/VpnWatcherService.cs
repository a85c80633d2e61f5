/*
 * Wraps one process-wide VpnWatcher that reports connection state changes. Registration starts it
 * and unregistration stops it, and each change is passed on synchronously to OnStateChanged
 * subscribers.
 */
using System;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;

namespace Torvarel.VpnShield.Tools.Services
{
    [VsService(typeof(IVpnWatcherService), typeof(VpnWatcherService))]
    public class VpnWatcherService : IVpnWatcherService
    {
        /// <summary>
        /// Static and created only by the first instance, so its callback is that instance's
        /// FireStateChanged.
        /// </summary>
        private static VpnWatcher _watcher;


        private VpnWatcherService()
        {
            if (_watcher == null)
            {
                _watcher = new VpnWatcher(FireStateChanged);
            }
        }


        void IVpnWatcherService.RegisterService()
        {
            _watcher.Register();
        }

        void IVpnWatcherService.UnregisterService()
        {
            _watcher.Unregister();
        }


        public event EventHandler<VpnConnectionStateChangedArgs> OnStateChanged;

        private void FireStateChanged(VpnState state, VpnEntry entry)
        {
            // Handlers run on the thread that calls the callback, not on the thread pool.
            if (OnStateChanged != null)
            {
                OnStateChanged(this, new VpnConnectionStateChangedArgs(state, entry));
            }
        }
    }
}
