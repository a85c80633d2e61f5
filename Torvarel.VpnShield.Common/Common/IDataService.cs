/*
 * Read-only view of the program's current data: the Wi-Fi network and whether it is available and
 * securable, and all entries with their selected, defined and custom subsets. It also covers the
 * subscription with its servers, product and message, the optimal server, cached entry
 * information, and two reset methods.
 */
using System;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;

namespace Torvarel.VpnShield.Common
{
    public interface IDataService
    {
        WlanNetwork Network { get; }
        bool IsNetworkAvailable { get; }
        bool IsNetworkSecurable { get; }

        VpnEntries Entries { get; }
        VpnEntry SelectedEntry { get; }
        VpnEntries DefinedEntries { get; }
        VpnEntry DefinedEntry { get; }
        VpnEntries CustomEntries { get; }
        VpnEntry CustomEntry { get; }

        bool HasSubscribe { get; }
        Subscription GetSubscribe();
        VpnServer[] GetSubscribeServers();
        Product GetSubscribeProduct();
        MessageData GetSubscribeMessage();
        VpnServer OptimalServer { get; }

        VpnEntryInfo GetCachedEntry(Guid entryId);
        void ResetInterfaces();
        void ResetEntries();
    }
}
