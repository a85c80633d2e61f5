using System;
using System.Collections.Generic;
using System.Threading;

namespace Torvarel.VpnShield.Common.Entries
{
    /// <summary>
    /// Reports connected and disconnected entries to its callback once registered (VpnWatcherExt).
    /// </summary>
    public class VpnWatcher
    {
        public VpnWatcher(Action<VpnState, VpnEntry> callback)
        {
            Callback = callback;
            StateObjects = new List<StateObject>();
        }

        public Action<VpnState, VpnEntry> Callback { get; private set; }
        public bool IsRegistered { get; set; }
        public List<StateObject> StateObjects { get; private set; }

        /// <summary>
        /// One RAS notification registration: its event and the thread-pool wait on it.
        /// </summary>
        public class StateObject
        {
            public StateObject(VpnWatcher watcher, int type)
            {
                Watcher = watcher;
                Type = type;
            }

            public VpnWatcher Watcher { get; private set; }
            public int Type { get; private set; }
            public AutoResetEvent WaitObject { get; set; }
            public RegisteredWaitHandle WaitHandle { get; set; }
        }
    }
}
