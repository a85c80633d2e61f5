/*
 * Converts raw WLAN notification data into an interface id, a readable description and a coarse
 * interface state, and bundles that with an interface for state-change events. Only ACM and MSM
 * sources are decoded. A notification from any other source keeps a null Description and the
 * Unclassified state.
 */
using System;
using Torvarel.VpnShield.Network.Api.Wlan;

namespace Torvarel.VpnShield.Common.Entries
{
    /// <summary>
    /// An ACM or MSM notification of the WLAN service and the interface state it tells of.
    /// </summary>
    public class WlanNotification
    {
        internal WlanNotification(WlanNotificationData data)
        {
            InterfaceId = data.InterfaceGuid;
            // The state stays Unclassified unless one of the codes below matches.
            InterfaceState = WlanState.Unclassified;

            if (data.NotificationSource == WlanNotificationSource.ACM)
            {
                // The raw code is read against the ACM code set. Only the completion,
                // disconnecting and disconnected codes change the state.
                var code = (WlanNotificationCodeAcm)data.NotificationCode;
                Description = VsFieldInfoAttribute.GetDescription(code);
                if (code == WlanNotificationCodeAcm.ConnectionComplete)
                    InterfaceState = WlanState.Connected;
                else if (code == WlanNotificationCodeAcm.Disconnecting)
                    InterfaceState = WlanState.Disconnecting;
                else if (code == WlanNotificationCodeAcm.Disconnected)
                    InterfaceState = WlanState.Disconnected;
            }
            else if (data.NotificationSource == WlanNotificationSource.MSM)
            {
                var code = (WlanNotificationCodeMsm)data.NotificationCode;
                Description = VsFieldInfoAttribute.GetDescription(code);
                // Disassociating maps to Disconnecting, so both sources report the same three
                // states.
                if (code == WlanNotificationCodeMsm.Connected)
                    InterfaceState = WlanState.Connected;
                else if (code == WlanNotificationCodeMsm.Disassociating)
                    InterfaceState = WlanState.Disconnecting;
                else if (code == WlanNotificationCodeMsm.Disconnected)
                    InterfaceState = WlanState.Disconnected;
            }
        }

        public Guid InterfaceId { get; private set; }
        public string Description { get; private set; }
        public WlanState InterfaceState { get; private set; }

        public override string ToString()
        {
            // Formats the description followed by the state in parentheses, using the invariant
            // culture.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} ({1})", Description, InterfaceState);
        }
    }

    /// <summary>
    /// Event data pairing an interface, which may be null, with the notification that triggered the
    /// event.
    /// </summary>
    public class WlanConnectionStateChangedArgs : EventArgs
    {
        public WlanConnectionStateChangedArgs(WlanInterface interfaceData, WlanNotification notificationData)
        {
            Interface = interfaceData;
            Notification = notificationData;
        }

        public WlanInterface Interface { get; private set; }
        public WlanNotification Notification { get; private set; }
    }
}
