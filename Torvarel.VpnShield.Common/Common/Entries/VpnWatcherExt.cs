/*
 * Subscribes a VpnWatcher to RAS connection and disconnection notifications. Register first
 * snapshots the current connections into the static _lastState. Then, for each notification type,
 * it ties an AutoResetEvent to RAS and to a thread-pool wait that calls OnRasNotification whenever
 * the event is signaled. Unregister removes these waits and drops the snapshots. The snapshot
 * fields are static, so every watcher shares them.
 */
using System;
using System.Threading;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Utility;
using Torvarel.VpnShield.Network.Api.Ras;

namespace Torvarel.VpnShield.Common.Entries
{
    public static partial class VpnWatcherExt
    {
        private static volatile object _locker = new object();

        private static volatile VpnEntries _lastState;
        private static volatile VpnEntries _currState;

        public static void Register(this VpnWatcher extensible)
        {
            if (extensible.IsRegistered)
            {
                return;
            }

            _lastState = new VpnEntries();
            _lastState.LoadState();

            var retVal = 0;
            foreach (var connectionType in new[]
            {
                ConnectionNotificationType.Connection,
                ConnectionNotificationType.Disconnection
            })
            {
                // A handle of -1 asks RAS to signal for every connection rather than for one.
                var safeHandle = new VsSafeHandle(new IntPtr(-1));
                var autoEvent = new AutoResetEvent(false);

                retVal = RasNativeMethods.RasConnectionNotification(safeHandle, autoEvent.SafeWaitHandle, connectionType);
                if (retVal != 0)
                {
                    // A notification type that fails to register is skipped silently, with its
                    // event closed, and the watcher still ends up marked as registered.
                    autoEvent.Close();
                    continue;
                }

                var state = new VpnWatcher.StateObject(extensible, (int)connectionType)
                {
                    WaitObject = autoEvent
                };

                // A timeout of -1 waits indefinitely, and false keeps the wait registered after
                // each signal, so the callback runs on every notification.
                state.WaitHandle = ThreadPool.RegisterWaitForSingleObject(autoEvent, OnRasNotification, state, -1, false);

                extensible.StateObjects.Add(state);
            }

            extensible.IsRegistered = true;
        }

        public static void Unregister(this VpnWatcher extensible)
        {
            foreach (var state in extensible.StateObjects)
            {
                state.WaitHandle.Unregister(state.WaitObject);
                state.WaitObject.Close();
            }

            extensible.StateObjects.Clear();

            // Because the snapshots are static, unregistering any watcher clears them for all
            // watchers.
            _currState = null;
            _lastState = null;
        }
    }
}
