/*
 * Turns a RAS notification into Connected and Disconnected callbacks for each entry, matching
 * entries by Id between the current connected entries and the snapshot taken at the previous
 * notification. The snapshot fields and the lock belong to the whole partial class, so
 * notifications are handled one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torvarel.VpnShield.Common.Entries
{
    public static partial class VpnWatcherExt
    {
        /// <summary>
        /// Compares the connected entries with the last snapshot and reports each entry that came
        /// up as Connected and each that went away as Disconnected.
        /// </summary>
        private static void OnRasNotification(object state, bool timedOut)
        {
            var stateObject = state as VpnWatcher.StateObject;
            // A timed-out wait carries no notification, so nothing is reloaded.
            if (stateObject == null || timedOut)
            {
                return;
            }

            lock (_locker)
            {
                try
                {
                    _currState = new VpnEntries();
                    _currState.LoadState();

                    // With no earlier snapshot, every connected entry is reported as Connected.
                    // For example, last {A,B} and now {B,C} gives C Connected and A Disconnected.
                    var lastState = _lastState ?? new VpnEntries();
                    var connected = _currState.Where(item => !lastState.Contains(last => last.Id == item.Id)).ToArray();
                    var disconnected = lastState.Where(item => !_currState.Contains(curr => curr.Id == item.Id)).ToArray();
                    // The snapshot advances before any callback runs. A throwing callback
                    // therefore skips the remaining callbacks, but the next comparison still
                    // starts from this state.
                    _lastState = _currState;

                    foreach (var entry in connected)
                    {
                        stateObject.Watcher.Callback(VpnState.Connected, entry);
                    }

                    foreach (var entry in disconnected)
                    {
                        stateObject.Watcher.Callback(VpnState.Disconnected, entry);
                    }
                }
                catch (Exception ex)
                {
                    VsLogger.Error("VpnWatcherExt.OnRasNotification: {0}", ex);
                }
            }
        }
    }
}
