/*
 * Tracks which VPN profile ids are being connected or disconnected and serializes work on each id.
 * Lock finds or adds the entry for an id under the list lock, then waits on that entry's own
 * monitor outside the list lock, so queries and other ids are not held up while a caller waits.
 * Unlock marks the entry inactive and releases its monitor, so Lock and Unlock for one id must be
 * paired on the same thread. The query members count only entries marked active.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torvarel.VpnShield.Common.Tools
{
    /// <summary>
    /// Vpn profile processing entries
    /// </summary>
    public class ProcessingEntries
    {
        /// <summary>
        /// Guarded by locking on the list itself; Lock adds entries and nothing removes them.
        /// </summary>
        private readonly List<ProcessingEntry> _entries;

        public ProcessingEntries()
        {
            _entries = new List<ProcessingEntry>();
        }

        public bool HasConnecting
        {
            get
            {
                lock (_entries)
                {
                    return _entries.Contains(item => item.Active == true && item.Type == ProcessingEntryType.Connect);
                }
            }
        }

        public bool HasDisconnecting
        {
            get
            {
                lock (_entries)
                {
                    return _entries.Contains(item => item.Active == true && item.Type == ProcessingEntryType.Disconnect);
                }
            }
        }

        public bool HasProcessing
        {
            get
            {
                lock (_entries)
                {
                    return _entries.Contains(item => item.Active == true);
                }
            }
        }

        public bool Contains(Guid id, ProcessingEntryType type)
        {
            lock (_entries)
            {
                // Type is tested bitwise, so a value combining several flags matches an entry
                // having any of them.
                return _entries.Contains(item => item.Active == true && item.Id == id && (item.Type & type) > 0);
            }
        }

        public ProcessingEntry GetFirstEntry(ProcessingEntryType type)
        {
            lock (_entries)
            {
                return _entries.Where(item => item.Active == true && (item.Type & type) > 0).FirstOrDefault();
            }
        }

        public ProcessingEntry[] GetEntries(ProcessingEntryType type)
        {
            lock (_entries)
            {
                return _entries
                    .Where(item => item.Active == true && (item.Type & type) > 0)
                    .ToArray();
            }
        }

        public void Lock(Guid id, ProcessingEntryType type)
        {
            ProcessingEntry entry;
            lock (_entries)
            {
                // The first Lock for an id creates its entry and later calls reuse it, so all
                // callers for one id share one monitor.
                if (_entries.Contains(item => item.Id == id) == false)
                {
                    _entries.Add(new ProcessingEntry(id));
                }

                entry = _entries.Where(item => item.Id == id).First();
                // Marked active before waiting, so queries already report the pending operation
                // while this caller blocks.
                entry.UpdateState(true, type);
            }

            // Try block this entry if not already blocked
            System.Threading.Monitor.Enter(entry.SyncRootObject);

            // An Unlock by the caller this one waited for has marked the entry inactive.
            lock (_entries)
            {
                entry.UpdateState(true, type);
            }
        }

        public void Unlock(Guid id)
        {
            lock (_entries)
            {
                // First throws InvalidOperationException for an id that never went through Lock.
                ProcessingEntry entry = _entries.Where(item => item.Id == id).First();
                entry.UpdateState(false, ProcessingEntryType.Unknown);

                // Unlock entry
                System.Threading.Monitor.Exit(entry.SyncRootObject);
            }
        }
    }
}
