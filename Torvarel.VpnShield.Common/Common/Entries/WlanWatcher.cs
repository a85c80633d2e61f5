/*
 * Subscribes to WLAN service notifications through the shared WlanConnection handle. Each
 * notification is forwarded to the caller's callback together with a freshly loaded interface.
 * Register must succeed before any notifications arrive, and Unregister undoes it on the same
 * handle. Both return at once when the watcher is already in the target state.
 */
using System;
using System.Linq;
using Torvarel.VpnShield.Network.Api.Wlan;

namespace Torvarel.VpnShield.Common.Entries
{
    /// <summary>
    /// Hands each ACM and MSM notification of the WLAN service to its callback with the interface
    /// it is about.
    /// </summary>
    public class WlanWatcher
    {
        private readonly Action<WlanInterface, WlanNotification> _callback;

        /// <summary>
        /// Kept referenced while registered, since the native side calls it.
        /// </summary>
        private WlanNativeMethods.WlanNotificationCallbackDelegate _nativeCallback;

        public WlanWatcher(Action<WlanInterface, WlanNotification> callback)
        {
            _callback = callback;
        }

        public bool IsRegistered { get; private set; }

        public void Register()
        {
            if (IsRegistered)
            {
                return;
            }

            var connection = WlanConnection.Instance;
            connection.Open();
            // Open may leave the handle at zero. Registration then does nothing and IsRegistered
            // stays false.
            if (connection.IsClosed)
            {
                return;
            }

            _nativeCallback = OnNotification;
            WlanNotificationSource previous;
            // ACM and MSM together cover the codes that WlanNotification decodes. The true
            // argument asks the service to drop duplicate notifications.
            var retVal = WlanNativeMethods.WlanRegisterNotification(connection.Handle, WlanNotificationSource.ACM | WlanNotificationSource.MSM, true, _nativeCallback, IntPtr.Zero, IntPtr.Zero, out previous);
            if (retVal != 0)
            {
                VsLogger.Error("WlanWatcher.Register: {0}", new System.ComponentModel.Win32Exception(retVal));
                return;
            }

            IsRegistered = true;
        }

        public void Unregister()
        {
            if (!IsRegistered)
            {
                return;
            }

            WlanNotificationSource previous;
            // Registering for no source with a null callback stops delivery. The result is not
            // checked, so the watcher is marked unregistered regardless.
            WlanNativeMethods.WlanRegisterNotification(WlanConnection.Instance.Handle, WlanNotificationSource.None, true, null, IntPtr.Zero, IntPtr.Zero, out previous);
            _nativeCallback = null;
            IsRegistered = false;
        }

        private void OnNotification(ref WlanNotificationData notificationData, IntPtr context)
        {
            try
            {
                var notification = new WlanNotification(notificationData);
                var interfaces = new WlanInterfaces();
                // All interfaces are reloaded on each notification. If the id is not among them,
                // the callback receives null for the interface.
                interfaces.Load();

                _callback(interfaces.FirstOrDefault(item => item.Id == notification.InterfaceId), notification);
            }
            catch (Exception ex)
            {
                VsLogger.Error("WlanWatcher.OnNotification: {0}", ex);
            }
        }
    }
}
