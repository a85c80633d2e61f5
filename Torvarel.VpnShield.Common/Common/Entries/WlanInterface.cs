using System;
using System.Linq;

namespace Torvarel.VpnShield.Common.Entries
{
    /// <summary>
    /// A Wi-Fi interface and the networks it sees.
    /// </summary>
    public class WlanInterface
    {
        public Guid Id { get; set; }
        public string Description { get; set; }
        public WlanState State { get; set; }
        public WlanNetwork[] Networks { get; set; }

        /// <summary>
        /// The network the interface is connected to, or null.
        /// </summary>
        public WlanNetwork FindOptimalNetwork()
        {
            return Networks == null ? null : Networks.Where(item => item.IsConnected).OrderByDescending(item => item.SignalQuality).FirstOrDefault();
        }

        public override string ToString()
        {
            return Description;
        }
    }

    public class WlanNetwork
    {
        public string Name { get; set; }

        /// <summary>
        /// True for a network that encrypts its traffic.
        /// </summary>
        public bool Security { get; set; }
        public bool IsConnected { get; set; }
        public int SignalQuality { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// WLAN_INTERFACE_STATE values, and Unclassified for a notification that names no state.
    /// </summary>
    public enum WlanState
    {
        NotReady = 0,
        Connected = 1,
        AdHocNetworkFormed = 2,
        Disconnecting = 3,
        Disconnected = 4,
        Associating = 5,
        Discovering = 6,
        Authenticating = 7,
        Unclassified = 100
    }
}
