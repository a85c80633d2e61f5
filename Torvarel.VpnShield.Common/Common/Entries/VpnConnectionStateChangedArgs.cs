/*
 * Event data pairing a VPN entry with the state it reached. Both values are set once in the
 * constructor and are read-only afterwards.
 */
using System;

namespace Torvarel.VpnShield.Common.Entries
{
    public class VpnConnectionStateChangedArgs : EventArgs
    {
        public VpnConnectionStateChangedArgs(VpnState state, VpnEntry entry)
        {
            State = state;
            Entry = entry;
        }

        public VpnState State { get; private set; }
        public VpnEntry Entry { get; private set; }
    }
}
