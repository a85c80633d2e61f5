/*
 * Fills a VpnEntries collection from the Windows RAS phonebook. Load takes each entry
 * RasEnumEntries returns, builds a VpnEntry for it and lets VpnEntry.Load read its properties and
 * credential. It then enumerates active connections and attaches each connection handle to the
 * entry whose Id matches. LoadState instead builds entries only for the connections that are
 * active. Both private enumerators follow one pattern: allocate a buffer, call the RAS enumerate
 * function, and on error 603 retry with the size RAS wrote back.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Utility;
using Torvarel.VpnShield.Network.Api.Ras;

namespace Torvarel.VpnShield.Common.Entries
{
    public static class VpnEntriesExt
    {
        /// <summary>
        /// Entries must be added and cached before connections are matched, because Phase 2
        /// searches the collection itself. An empty entry list returns before Phase 2, so in that
        /// case no connection handles are loaded.
        /// </summary>
        public static void Load(this VpnEntries extensible)
        {
            #region Phase 1: load entries

            var rasEntries = LoadRawEntries();
            if (rasEntries.IsEmpty())
            {
                return;
            }

            foreach (var rasEntry in rasEntries)
            {
                var entry = new VpnEntry
                {
                    Name = rasEntry.szEntryName,
                    PhoneBook = rasEntry.szPhonebook
                };

                // Load looks up the RAS properties by Name and fills Id from them, and Phase 2
                // depends on that Id.
                entry.Load();
                extensible.Add(entry);
            }

            extensible.CacheEntries();

            #endregion

            #region Phase 2: load connections

            var rasConnections = LoadRawConnections();
            if (rasConnections.IsEmpty())
            {
                return;
            }

            foreach (var rawConnection in rasConnections)
            {
                // Connections are matched on the RAS entry guid. A connection whose entry is not
                // in the collection is ignored, and an entry without a connection keeps whatever
                // ConnectionHandle it had.
                var entry = extensible.FirstOrDefault(item => item.Id == rawConnection.guidEntry);
                if (entry == null) continue;

                entry.ConnectionHandle = new VsSafeHandle(rawConnection.hRasConn);
            }

            #endregion
        }

        /// <summary>
        /// Unlike Load, only entries with an active connection end up in the collection, each
        /// already carrying its handle. RAS entries that are not connected are left out.
        /// </summary>
        public static void LoadState(this VpnEntries extensible)
        {
            var rasConnections = LoadRawConnections();
            if (rasConnections.IsEmpty())
            {
                return;
            }

            foreach (var rawConnection in rasConnections)
            {
                var entry = new VpnEntry
                {
                    Id = rawConnection.guidEntry,
                    Name = rawConnection.szEntryName,
                    PhoneBook = rawConnection.szPhonebook,
                    ConnectionHandle = new VsSafeHandle(rawConnection.hRasConn)
                };

                // Load rereads the entry by Name and overwrites the Id set above with the guid
                // from the entry properties.
                entry.Load();
                extensible.Add(entry);
            }

            extensible.CacheEntries();
        }

        #region Raw Entry Objects

        /// <summary>
        /// Returns null when RAS succeeds with zero entries, and throws on any error other than
        /// 603.
        /// </summary>
        private static RasEntryName[] LoadRawEntries()
        {
            //Collect from the tool provided by the OS 
            var bufferSize = new IntPtr(RasEntryName.GetSize());

            var retryRas = true;

            while (retryRas)
            {
                retryRas = false;

                var rasEntry = default(RasEntryName);
                rasEntry.Init();

                var count = IntPtr.Zero;
                var entries = IntPtr.Zero;
                try
                {
                    entries = Marshal.AllocHGlobal(bufferSize);
                    Marshal.StructureToPtr(rasEntry, entries, true);

                    // A null phonebook asks for entries from all phonebooks. On 603,
                    // RasEnumEntries stores the needed byte count in bufferSize, so the next pass
                    // allocates that size after the finally block has freed the buffer that was
                    // too small.
                    var ret = RasNativeMethods.RasEnumEntries(IntPtr.Zero, null, entries, ref bufferSize, ref count);
                    if (ret == 0)
                    {
                        var numberOfEntries = count.ToInt32();
                        if (numberOfEntries > 0)
                        {
                            return entries.ToStructure<RasEntryName>(numberOfEntries);
                        }
                    }
                    else if (ret == 603)
                    {
                        retryRas = true;
                    }
                    else
                    {
                        throw RasHelper.TryCreateException(ret);
                    }
                }
                finally
                {
                    // Runs on every pass, both before a retry and after the return, so each
                    // allocation is released.
                    entries.Free();
                }
            }

            return null;
        }

        private static RasConnection[] LoadRawConnections()
        {
            //Collect from the tool provided by the OS
            var bufferSize = new IntPtr(RasConnection.GetSize());

            var retryRas = true;

            while (retryRas)
            {
                retryRas = false;

                var rasConnection = default(RasConnection);
                rasConnection.Init();

                var count = IntPtr.Zero;
                var connections = IntPtr.Zero;
                try
                {
                    connections = Marshal.AllocHGlobal(bufferSize);
                    Marshal.StructureToPtr(rasConnection, connections, true);

                    // Follows the same retry contract as RasEnumEntries: 603 means bufferSize now
                    // holds the needed size.
                    var ret = RasNativeMethods.RasEnumConnections(connections, ref bufferSize, out count);
                    if (ret == 0)
                    {
                        var numberOfConnections = count.ToInt32();
                        if (numberOfConnections > 0)
                        {
                            return connections.ToStructure<RasConnection>(numberOfConnections);
                        }
                    }
                    else if (ret == 603)
                    {
                        retryRas = true;
                    }
                    else
                    {
                        throw RasHelper.TryCreateException(ret);
                    }
                }
                finally
                {
                    connections.Free();
                }
            }

            return null;
        }

        #endregion
    }
}
