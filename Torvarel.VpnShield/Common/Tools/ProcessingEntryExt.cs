using System;

using Torvarel.VpnShield.Common.Entries;

namespace Torvarel.VpnShield.Common.Tools
{
    /// <summary>
    /// Provides extension methods for ProcessingEntry
    /// </summary>
    public static class ProcessingEntryExt
    {
        /// <summary>
        /// Gets the name
        /// </summary>
        /// <param name="extensible">object that is implicitly passed into this method</param>
        /// <returns>The name</returns>
        public static string GetName(this ProcessingEntry extensible)
        {
            // A null entry is looked up with Guid.Empty instead of failing.
            Guid entryId = Guid.Empty;

            if (extensible != null)
            {
                entryId = extensible.Id;
            }

            // Reads the name from the cached entry only, and uses nothing else from the processing
            // entry.
            return VsServicesLocator.GetService<IDataService>().GetCachedEntry(entryId).Name;
        }
    }
}
