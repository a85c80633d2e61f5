/*
 * Creates, deletes, connects, disconnects and re-strategizes VPN entries by coordinating three
 * services: the data service (entry list and network state), the settings service (which entries
 * are defined and which is the default) and statistics. Data and settings are looked up once and
 * cached, while statistics and app state are looked up on every use. Each long operation marks its
 * entry in ProcessingEntries for its duration and unmarks it in a finally block. It also raises a
 * begin and an end work event on the thread pool. Data.ResetEntries is called after entries are
 * created or changed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Tools;

namespace Torvarel.VpnShield.Tools.Services
{
    [VsService(typeof(IDataManagerService), typeof(DataManagerService))]
    public partial class DataManagerService : IDataManagerService
    {
        /// <summary>
        /// Cached on first use by the Data property and null until then.
        /// </summary>
        private IDataService _svcData;
        private ISettingsService _svcSettings;


        /// <summary>
        /// Looks the data service up once and keeps it in _svcData; the lookup is repeated only
        /// while it still yields null.
        /// </summary>
        private IDataService Data
        {
            get
            {
                return this._svcData ?? (this._svcData = VsServicesLocator.GetService<IDataService>());
            }
        }

        private ISettingsService Settings
        {
            get
            {
                return this._svcSettings ?? (this._svcSettings = VsServicesLocator.GetService<ISettingsService>());
            }
        }

        /// <summary>
        /// Looked up anew on each access, unlike Data and Settings, so no reference is kept.
        /// </summary>
        private static IStatisticsService Statistics
        {
            get { return VsServicesLocator.GetService<IStatisticsService>(); }
        }

        private static IAppStateService State
        {
            get { return VsServicesLocator.GetService<IAppStateService>(); }
        }


        /// <summary>
        /// ProcessingEntries is created here so the methods below never see it null.
        /// </summary>
        private DataManagerService()
        {
            this.ProcessingEntries = new ProcessingEntries();
        }


        /// <summary>
        /// Registration finds or creates the entry for Data.OptimalServer. A null server makes this
        /// a no-op, and a VsException is reported through the app state instead of being thrown.
        /// </summary>
        void IDataManagerService.RegisterService()
        {
            this.CreateDefaultEntryIfNeeded();
        }

        void IDataManagerService.UnregisterService()
        {
        }


        public event EventHandler<WorkActionEventArgs> OnBeginWorkAction;

        private void FireBeginWorkAction(WorkActionType actionType, Guid entryId)
        {
            // The handler is copied to a local before the null check, so an unsubscribe between
            // the check and the queued call cannot leave it null.
            var beginWorkAction = OnBeginWorkAction;
            if (beginWorkAction == null)
            {
                return;
            }

            try
            {
                // Handlers run later on a pool thread, so the caller does not wait for them. Only
                // a failure to queue the work item is caught and logged here.
                ThreadPool.QueueUserWorkItem(state => beginWorkAction(this, new WorkActionEventArgs(actionType, entryId)));
            }
            catch (Exception e)
            {
                VsLogger.Warning("DataManagerService.FireBeginWorkAction: {0}", e);
            }
        }


        public event EventHandler<WorkActionEventArgs> OnEndWorkAction;

        /// <summary>
        /// Same copy-then-queue pattern as FireBeginWorkAction, for the end event.
        /// </summary>
        private void FireEndWorkAction(WorkActionType actionType, Guid entryId)
        {
            var endWorkAction = OnEndWorkAction;
            if (endWorkAction == null)
            {
                return;
            }

            try
            {
                ThreadPool.QueueUserWorkItem(state => endWorkAction(this, new WorkActionEventArgs(actionType, entryId)));
            }
            catch (Exception e)
            {
                VsLogger.Warning("DataManagerService.FireEndWorkAction: {0}", e);
            }
        }


        /// <summary>
        /// Tracks which entry ids are busy and with which kind of work; it is set once in the
        /// constructor.
        /// </summary>
        public ProcessingEntries ProcessingEntries
        {
            get;
            private set;
        }


        public void CreateDefaultEntryIfNeeded()
        {
            VpnEntry entry;
            // The out entry and the bool result are dropped, so success shows only through
            // settings and reported errors.
            this.TryCreateEntry(Data.OptimalServer, out entry);
        }

        public void DeleteDefaultEntries()
        {
            var ids = this.Settings.GetDefinedVpnIds();
            // Only ids recorded as defined are deleted; with none, nothing is touched, not even
            // the entry reset.
            if (ids.Length <= 0)
            {
                return;
            }

            foreach (var id in ids)
            {
                // A failed delete is reported inside TryDeleteEntry and the loop goes on with the
                // next id.
                this.TryDeleteEntry(id);
            }

            this.Data.ResetEntries();
        }

        /// <summary>
        /// Finds or creates the VPN Shield entry of the server and records it as defined; it becomes
        /// the selected VPN Shield entry when there is none. A failure is reported and gives false.
        /// </summary>
        public bool TryCreateEntry(VpnServer server, out VpnEntry entry)
        {
            entry = null;
            if (server == null)
            {
                return false;
            }

            // The entry name comes from the server's display region name through the template,
            // formatted with invariant culture.
            var name = string.Format(CultureInfo.InvariantCulture, Strings.DefinedVpnNameTpl, server.GetDisplayRegionName());
            try
            {
                // An existing entry with this name, ignoring case, is reused, so repeated calls
                // for one server create no duplicate.
                entry = Data.Entries.FirstOrDefault(item => string.Equals(item.Name, name, StringComparison.InvariantCultureIgnoreCase));
                if (entry == null)
                {
                    // New entries take the settings strategy, which is Ikev2 or Sstp, and a device
                    // name matching that strategy.
                    var strategy = Settings.DefaultVpnStrategyNative;
                    entry = new VpnEntry
                    {
                        Name = name,
                        Address = server.Address,
                        Strategy = strategy,
                        Device = new VpnDevice("vpn", GetDeviceName(strategy)),
                        Credential = new VpnCredential { UserName = server.UserName, Password = server.Password }
                    };
                    // Create is followed by Load before the entry's id is used below, then the
                    // data service's entries are reset.
                    entry.Create();
                    entry.Load();
                    this.Data.ResetEntries();
                }

                // New and reused entries alike are recorded as defined; AddDefinedVpn ignores an
                // id already present.
                this.Settings.AddDefinedVpn(entry.Id);
                // The entry becomes the default only when the data service reports no defined
                // entry yet.
                if (this.Data.DefinedEntry == null)
                {
                    this.Settings.DefineDefaultVpn(entry.Id);
                }

                // Save writes only when one of the calls above changed a setting.
                this.Settings.Save();
                return true;
            }
            catch (VsException ex)
            {
                // Only VsException is caught. It is rewrapped as CreateVpn with the inner entry id
                // and the built name, then handed to the app state.
                State.HandleException(new VsException(VsErrorType.CreateVpn, ex.EntryId, name, ex));
                return false;
            }
        }

        /// <summary>
        /// Hangs up and deletes the entry; a failure is reported and gives false.
        /// </summary>
        public bool TryDeleteEntry(Guid entryId)
        {
            var entry = this.Data.Entries.Get(entryId);
            if (entry == null)
            {
                // An unknown id gives false without locking or raising any event.
                return false;
            }

            // Lock and begin event come before the try, and the finally always unlocks and raises
            // the end event, so each begin is paired with one end.
            this.ProcessingEntries.Lock(entryId, ProcessingEntryType.Delete);
            this.FireBeginWorkAction(WorkActionType.BeginDelete, entryId);
            try
            {
                // Hung up first so a connected entry is not deleted while dialed.
                entry.Disconnect();
                entry.Delete();
                return true;
            }
            catch (VsException ex)
            {
                State.HandleException(new VsException(VsErrorType.DeleteVpn, entryId, entry.Name, ex));
                return false;
            }
            finally
            {
                this.ProcessingEntries.Unlock(entryId);
                this.FireEndWorkAction(WorkActionType.EndDelete, entryId);
            }
        }

        /// <summary>
        /// Waits up to waitTimeout milliseconds for the network, checking it every checkInterval
        /// milliseconds (zero: once, at the end), then dials the entry. Gives false when the entry
        /// is unknown or already at work; a failed dial is recorded and thrown as ConnectVpn.
        /// </summary>
        public bool TryConnectEntry(Guid entryId, int waitTimeout, int checkInterval)
        {
            // Example: waitTimeout 5000 and checkInterval 2000 with the network down sleeps 2000,
            // 2000, then 1000 (capped by the remainder) and stops at 5000. With checkInterval 0 it
            // sleeps 5000 once; with waitTimeout 0 it does not wait.
            var waited = 0;
            while (waited < waitTimeout && (checkInterval <= 0 || !this.Data.IsNetworkAvailable))
            {
                var pause = checkInterval > 0 ? Math.Min(checkInterval, waitTimeout - waited) : waitTimeout;
                Thread.Sleep(pause);
                waited += pause;
            }

            var entry = this.Data.Entries.Get(entryId);
            // The entry is looked up only after the wait. An entry already locked for any kind of
            // work gives false at once.
            if (entry == null || this.ProcessingEntries.Contains(entryId, ProcessingEntryType.All))
            {
                return false;
            }

            // A network still down after the wait throws before any lock or event, rather than
            // giving false.
            if (!this.Data.IsNetworkAvailable)
            {
                throw new VsException(VsErrorType.NetworkNotAvailable, entryId, entry.Name);
            }

            this.ProcessingEntries.Lock(entryId, ProcessingEntryType.Connect);
            this.FireBeginWorkAction(WorkActionType.BeginConnect, entryId);
            try
            {
                // Statistics are told of the attempt before dialing. On VsException the failure is
                // added and the same exception rethrown.
                Statistics.BeginConnect(entry);
                entry.Connect();
                // Set only after a successful connect; SettingsService keeps this value in memory
                // only.
                this.Settings.LastConnectedVpnProfileId = entryId;
                return true;
            }
            catch (VsException ex)
            {
                Statistics.AddFail(ex, entry);
                throw;
            }
            finally
            {
                // Runs whether or not the connect threw: reset entries, unlock, then raise the end
                // event.
                this.Data.ResetEntries();
                this.ProcessingEntries.Unlock(entryId);
                this.FireEndWorkAction(WorkActionType.EndConnect, entryId);
            }
        }

        /// <summary>
        /// Hangs up a connected entry; gives false when it is not connected, a failure is thrown as
        /// DisconnectVpn.
        /// </summary>
        public bool TryDisconnectEntry(Guid entryId)
        {
            var entry = this.Data.Entries.Get(entryId);
            // An entry without a connection handle counts as not connected, so nothing is locked
            // or raised.
            if (entry == null || entry.ConnectionHandle == null)
            {
                return false;
            }

            this.ProcessingEntries.Lock(entryId, ProcessingEntryType.Disconnect);
            this.FireBeginWorkAction(WorkActionType.BeginDisconnect, entryId);
            try
            {
                // There is no catch here. If Disconnect throws, EndConnect is skipped and the
                // exception reaches the caller after the finally runs.
                entry.Disconnect();
                Statistics.EndConnect(entry);
                return true;
            }
            finally
            {
                this.Data.ResetEntries();
                this.ProcessingEntries.Unlock(entryId);
                this.FireEndWorkAction(WorkActionType.EndDisconnect, entryId);
            }
        }

        public void UpdateDefaultEntriesStrategy(VpnStrategy strategy)
        {
            foreach (var entry in this.Data.DefinedEntries)
            {
                // Each defined entry is locked for Update only while its own strategy changes. An
                // exception from UpdateStrategy unlocks that entry and leaves the loop, skipping
                // the remaining entries and the final reset.
                this.ProcessingEntries.Lock(entry.Id, ProcessingEntryType.Update);
                try
                {
                    entry.UpdateStrategy(strategy);
                }
                finally
                {
                    this.ProcessingEntries.Unlock(entry.Id);
                }
            }

            this.Data.ResetEntries();
        }

        /// <summary>
        /// The RAS device of the strategy's protocol.
        /// </summary>
        private static string GetDeviceName(VpnStrategy strategy)
        {
            // Pptp, L2tp and Ikev2 each map to their own miniport; Sstp and any other value fall
            // to the SSTP one.
            switch (strategy)
            {
                case VpnStrategy.Pptp:
                    return "WAN Miniport (PPTP)";
                case VpnStrategy.L2tp:
                    return "WAN Miniport (L2TP)";
                case VpnStrategy.Ikev2:
                    return "WAN Miniport (IKEv2)";
                default:
                    return "WAN Miniport (SSTP)";
            }
        }
    }
}
