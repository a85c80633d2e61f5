/*
 * Keeps the VPN client's background state in step with the system. After RegisterService it
 * listens for power-mode, subscription-command, VPN and wireless events and runs a one-minute
 * timer; UnregisterService undoes each of these. The timer and the command event check the stored
 * subscription. When it has expired or is lost, the check deletes the defined entries, clears the
 * default VPN settings, saves them and raises OnSubscribeExpired. Network and VPN events start
 * automatic connects or reconnects on thread-pool threads, and their failures go through
 * HandleException, which raises OnAppCriticalIssue on a pool thread.
 */
using System;
using System.Threading;
using Microsoft.Win32;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Utility;

namespace Torvarel.VpnShield.Tools.Services
{
    [VsService(typeof(IAppStateService), typeof(AppStateService))]
    public partial class AppStateService : IAppStateService
    {
        /// <summary>
        /// Base step for the second argument of TryConnectEntry during reconnects: attempt n passes
        /// 10000·n, so 10000, 20000 and 30000 over three attempts.
        /// </summary>
        private const int DelayReconnect = 10000;
        /// <summary>
        /// Passed in the same argument position for the single connect started from an entry ID.
        /// </summary>
        private const int ValidationTimeout = 10000;

        /// <summary>
        /// Created in RegisterService, then disposed and cleared in UnregisterService or the
        /// finalizer; null before registration and after teardown.
        /// </summary>
        private Timer _subscribeChecker;

        private AppStateService()
        {
        }

        /// <summary>
        /// Disposes the timer if UnregisterService never ran; the empty using block only serves to
        /// call Dispose on leaving it.
        /// </summary>
        ~AppStateService()
        {
            if (_subscribeChecker != null)
            {
                using (_subscribeChecker)
                {
                }
                _subscribeChecker = null;
            }
        }

        #region IoC

        /// <summary>
        /// Each service property resolves through the locator on every access instead of holding a
        /// reference.
        /// </summary>
        private static ISettingsService Settings
        {
            get { return VsServicesLocator.GetService<ISettingsService>(); }
        }

        private static IDataService Data
        {
            get { return VsServicesLocator.GetService<IDataService>(); }
        }

        private static IDataManagerService DataManager
        {
            get { return VsServicesLocator.GetService<IDataManagerService>(); }
        }

        private static ITorvarelApiService TorvarelApi
        {
            get { return VsServicesLocator.GetService<ITorvarelApiService>(); }
        }

        #endregion

        #region IAppStateService Members

        void IAppStateService.RegisterService()
        {
            SystemEvents.PowerModeChanged += OnSystem_PowerModeChanged;

            var timePeriod = TimeSpan.FromMinutes(1);
            // The first callback comes after one minute and then one comes every minute, each on a
            // thread-pool thread.
            _subscribeChecker = new Timer(OnPerformSubscribe_Check, null, timePeriod, timePeriod);

            VsServicesLocator.GetService<ICommandService>().OnSubscriptionChanged += OnSubscription_Changed;
            VsServicesLocator.GetService<IVpnWatcherService>().OnStateChanged += OnVpnState_Changed;
            VsServicesLocator.GetService<IWlanWatcherService>().OnWlanStateChanged += OnWlanState_Changed;

            // At startup it connects only when a network is up and IsNetworkSecurable reports
            // false; ConnectAutomatically then skips an entry that is already connected.
            if (Settings.ConnectAutomatically && Data.IsNetworkAvailable && !Data.IsNetworkSecurable)
            {
                ConnectAutomatically();
            }
        }

        void IAppStateService.UnregisterService()
        {
            // Detaches every handler attached in RegisterService, so the static SystemEvents and
            // the watcher services stop calling into this instance.
            SystemEvents.PowerModeChanged -= OnSystem_PowerModeChanged;

            if (_subscribeChecker != null)
            {
                using (_subscribeChecker)
                {
                }
                _subscribeChecker = null;
            }

            VsServicesLocator.GetService<ICommandService>().OnSubscriptionChanged -= OnSubscription_Changed;
            VsServicesLocator.GetService<IVpnWatcherService>().OnStateChanged -= OnVpnState_Changed;
            VsServicesLocator.GetService<IWlanWatcherService>().OnWlanStateChanged -= OnWlanState_Changed;
        }

        #endregion

        #region AppCriticalIssue Event

        public event EventHandler<GenericEventArgs<VsException>> OnAppCriticalIssue;

        private void FireAppCriticalIssue(VsException data)
        {
            // The event is copied first, so a handler removed after the null test cannot leave a
            // null delegate to invoke.
            var appCriticalIssue = OnAppCriticalIssue;
            if (appCriticalIssue != null)
            {
                try
                {
                    //! IMPORTANT: Try to dispatch event from the separate thread. Otherwise application
                    //! may freeze when communication channel is closing.
                    ThreadPool.QueueUserWorkItem(state => appCriticalIssue.DynamicInvoke(this, new GenericEventArgs<VsException>(data)));
                }
                catch (Exception exc)
                {
                    // Only a failure to queue the work reaches this catch; an exception from a
                    // handler is thrown later on the pool thread.
                    VsLogger.Warning("AppStateService.FireAppCriticalIssue: {0}", exc);
                }
            }
        }

        #endregion

        #region SubscribeExpired Event

        public event EventHandler<GenericEventArgs<Subscription>> OnSubscribeExpired;

        private void FireSubscribeExpired()
        {
            // Handlers receive empty arguments that carry no subscription.
            var subscribeExpired = OnSubscribeExpired;
            if (subscribeExpired != null)
            {
                try
                {
                    //! IMPORTANT: Try to dispatch event from the separate thread. Otherwise application
                    //! may freeze when communication channel is closing.
                    ThreadPool.QueueUserWorkItem(state => subscribeExpired.DynamicInvoke(this, new GenericEventArgs<Subscription>()));
                }
                catch (Exception exc)
                {
                    VsLogger.Warning("AppStateService.FireSubscribeExpired {0}", exc);
                }
            }
        }

        #endregion

        #region Front-End Methods

        /// <summary>
        /// Set to true by a Suspend power event and back to false by the next power-mode change of
        /// any other kind; both subscription checks return early while it is true.
        /// </summary>
        public bool IsMachineSuspend { get; private set; }

        /// <summary>
        /// Logs the failure and raises it as a critical issue; an exception that is no VsException
        /// and holds none is raised as an unknown error with its innermost cause.
        /// </summary>
        public void HandleException(Exception exception)
        {
            VsLogger.Error("AppStateService.HandleException: {0}", exception);
            // A null exception is still logged above, but it raises nothing.
            if (exception == null)
            {
                return;
            }

            // A VsException found by TryGetInner is raised as it is; otherwise the innermost
            // exception is wrapped with an empty Guid.
            FireAppCriticalIssue(exception.TryGetInner<VsException>() ?? new VsException(VsErrorType.Unknown, Guid.Empty, null, exception.GetBaseException()));
        }

        #endregion

        #region Event Handlers

        private void OnSystem_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            IsMachineSuspend = e.Mode == PowerModes.Suspend;
        }

        private void OnSubscription_Changed(object sender, GenericEventArgs<VsCommand> e)
        {
            CheckSubscriptionChanges();
        }

        private void OnPerformSubscribe_Check(object state)
        {
            CheckSubscriptionExpiration();
            // Expiry is checked on every tick, but the server is asked only when a tick falls in
            // minute 0 or 30 of the UTC hour, for example ticks at 10:30 and 11:00, so about twice
            // an hour.
            if (DateTime.UtcNow.Minute % 30 == 0)
            {
                CheckSubscriptionChanges();
            }
        }

        private void OnWlanState_Changed(object sender, WlanConnectionStateChangedArgs args)
        {
            // A change that leaves no usable network does nothing; when there is one, both
            // branches below may run for the same event.
            if (Data.IsNetworkAvailable)
            {
                if (Settings.ReconnectAutomatically)
                {
                    ReconnectAutomatically(Settings.LastConnectedVpnProfileId);
                }

                if (Settings.ConnectAutomatically && !Data.IsNetworkSecurable)
                {
                    ConnectAutomatically();
                }
            }
        }

        private void OnVpnState_Changed(object sender, VpnConnectionStateChangedArgs args)
        {
            // Drops the cached entries first, so any later read of Entries loads fresh connection
            // state.
            Data.ResetEntries();

            if (Data.IsNetworkAvailable)
            {
                // Reconnects only after a drop to Disconnected; any other state just refreshes the
                // cache.
                if (Settings.ReconnectAutomatically && args.State == VpnState.Disconnected)
                {
                    ReconnectAutomatically(args.Entry);
                }
            }
        }

        #endregion

        #region Helper Methods

        private void CheckSubscriptionExpiration()
        {
            // Skipped while the machine is suspending or when no valid stored profile is present.
            if (IsMachineSuspend || !Data.HasSubscribe)
                return;

            var data = Data.GetSubscribe();
            if (data.IsExpired())
            {
                VsLogger.Information("Subscription expired. All defined entries will be removed.");
                // Clears the default VPN, the stored profile and its hash, and saves all of them
                // before the handlers are told.
                DataManager.DeleteDefaultEntries();
                Settings.DefineDefaultVpn(Guid.Empty);
                Settings.DefaultProfile = null;
                Settings.DefaultProfileHash = null;
                Settings.Save();
                FireSubscribeExpired();
            }
        }

        /// <summary>
        /// Reloads the subscription from the server; whenever the reload leaves no subscription,
        /// for an unpaid one or an error of the server, the defined entries are removed as for an
        /// expired one.
        /// </summary>
        private void CheckSubscriptionChanges()
        {
            if (IsMachineSuspend || !Settings.HasSession)
                return;

            try
            {
                Error error = null;
                // Cleanup runs only when the server reload fails and defined VPN IDs remain;
                // unlike expiry, it keeps the stored profile and its hash.
                if (!TorvarelApi.Subscribe(ref error) && Settings.GetDefinedVpnIds().Length > 0)
                {
                    VsLogger.Information("No subscription. All defined entries will be removed.");
                    DataManager.DeleteDefaultEntries();
                    Settings.DefineDefaultVpn(Guid.Empty);
                    Settings.Save();
                    FireSubscribeExpired();
                }
            }
            catch (VsException exc)
            {
                // Only a VsException is caught and turned into a critical issue; any other
                // exception leaves the method.
                HandleException(exc);
            }
        }

        /// <summary>
        /// Dials the selected entry unless it is connected already.
        /// </summary>
        private void ConnectAutomatically()
        {
            var entry = Data.SelectedEntry;
            // A null ConnectionHandle counts as not connected; a missing selected entry is
            // ignored.
            if (entry != null && entry.ConnectionHandle == null)
            {
                ReconnectAutomatically(entry);
            }
        }

        private void ValidateNetworkAvailability()
        {
            if (!Data.IsNetworkAvailable)
                throw new VsException(VsErrorType.NetworkNotFound);
        }

        private void ReconnectAutomatically(Guid entryId)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    // Runs on a pool thread so the caller returns at once; it makes one connect,
                    // and a failure is reported as a critical issue.
                    DataManager.TryConnectEntry((Guid)state, ValidationTimeout, 1000);
                }
                catch (VsException exc)
                {
                    HandleException(exc);
                }
            }, entryId);
        }

        private void ReconnectAutomatically(VpnEntry entry)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                // The entry arrives as the work-item state; the as cast yields null for anything
                // that is not a VpnEntry.
                var activeEntry = state as VpnEntry;
                // RetryHelper gets 3 and -1 as they stand; the lambda below returns false after a
                // successful connect and true after a failed one.
                var helper = new RetryHelper(3, -1);
                helper.TryDoIt(attempt =>
                {
                    if (VsLogger.IsDebugEnabled)
                        VsLogger.Debug("AppStateService.ReconnectAutomatically: Begin reconnect dropped VPN profile. \r\n\tEntry: {0} \r\n\tAttempt: {1}", activeEntry, attempt);

                    try
                    {
                        // For attempt n the second argument is 10000·n, for example 20000 on
                        // attempt 2.
                        DataManager.TryConnectEntry(activeEntry.Id, DelayReconnect * attempt, 0);
                        return false;
                    }
                    catch (VsException exc)
                    {
                        // Only the failure on the last attempt is raised as a critical issue;
                        // earlier failures are only logged as warnings.
                        if (attempt == helper.NumberOfAttempts)
                        {
                            HandleException(exc);
                        }
                        else
                        {
                            VsLogger.Warning("ReconnectAutomatically: Reconnect dropped VPN profile failed.\r\n\tEntry: {0} \r\n\tAttempt: {1}\r\n{2}", activeEntry, attempt, exc);
                        }

                        return true;
                    }
                });
            }, entry);
        }

        #endregion
    }
}
