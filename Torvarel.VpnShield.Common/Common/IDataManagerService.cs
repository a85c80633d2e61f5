/*
 * Contract for managing VPN entries: creating, connecting, disconnecting and deleting them. Events
 * bracket each piece of work, and RegisterService and UnregisterService surround the service's
 * lifetime.
 */
using System;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Tools;

namespace Torvarel.VpnShield.Common
{
    public interface IDataManagerService
    {
        void RegisterService();
        void UnregisterService();

        event EventHandler<WorkActionEventArgs> OnBeginWorkAction;
        event EventHandler<WorkActionEventArgs> OnEndWorkAction;

        ProcessingEntries ProcessingEntries { get; }

        void CreateDefaultEntryIfNeeded();
        void DeleteDefaultEntries();
        /// <summary>
        /// The Try methods report success as a bool. TryCreateEntry hands back the new entry
        /// through its out parameter.
        /// </summary>
        bool TryCreateEntry(VpnServer server, out VpnEntry entry);
        bool TryConnectEntry(Guid entryId, int delay, int timeout);
        bool TryDisconnectEntry(Guid entryId);
        void UpdateDefaultEntriesStrategy(VpnStrategy strategy);
    }
}
