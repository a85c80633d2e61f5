using System;
using Torvarel.VpnShield.Common.Utility;

namespace Torvarel.VpnShield.Common.Entries
{
    /// <summary>
    /// One VPN entry of the RAS phonebook; ConnectionHandle is set while it is connected.
    /// </summary>
    public class VpnEntry
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string PhoneBook { get; set; }
        public string Address { get; set; }
        public VpnStrategy Strategy { get; set; }
        public VpnDevice Device { get; set; }
        public bool ReconnectIfDropped { get; set; }
        public VpnCredential Credential { get; set; }
        public VsSafeHandle ConnectionHandle { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
