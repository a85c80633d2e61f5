using System;
using System.Collections.Generic;
using System.Linq;

namespace Torvarel.VpnShield.Common.Entries
{
    /// <summary>
    /// A list of entries. Cached entry information outlives the lists, so the name of an entry
    /// that is gone can still be shown.
    /// </summary>
    public class VpnEntries : List<VpnEntry>
    {
        private static readonly Dictionary<Guid, VpnEntryInfo> Cache = new Dictionary<Guid, VpnEntryInfo>();

        public VpnEntries()
        {
        }

        public VpnEntries(IEnumerable<VpnEntry> entries)
            : base(entries)
        {
        }

        /// <summary>
        /// Returns the entry with the id, or null.
        /// </summary>
        public VpnEntry Get(Guid id)
        {
            return this.FirstOrDefault(item => item.Id == id);
        }

        /// <summary>
        /// Returns the cached information of the entry, or the empty information.
        /// </summary>
        public VpnEntryInfo GetCachedEntry(Guid id)
        {
            lock (Cache)
            {
                VpnEntryInfo info;
                return Cache.TryGetValue(id, out info) ? info : VpnEntryInfo.Create();
            }
        }

        public void CacheEntries()
        {
            lock (Cache)
            {
                foreach (var entry in this.Where(item => !VpnEntryExt.IsNotValid(item)))
                {
                    Cache[entry.Id] = VpnEntryInfo.Create(entry);
                }
            }
        }
    }
}
