using System.Collections.Generic;
using System.Linq;

namespace Torvarel.VpnShield.Common.Entries
{
    public class WlanInterfaces : List<WlanInterface>
    {
        /// <summary>
        /// The first connected interface, or null when none is connected.
        /// </summary>
        public WlanInterface FindOptimalInterface()
        {
            return this.FirstOrDefault(item => item.State == WlanState.Connected);
        }
    }
}
