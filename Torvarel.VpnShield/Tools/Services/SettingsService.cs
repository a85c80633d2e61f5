/*
 * Holds the application settings in a static VsApplicationSettings that is loaded when the service
 * is constructed. Its properties mark the settings dirty only when a value actually changes. Save
 * writes only when dirty, so callers can change several values and save once. Registration first
 * syncs the logon task with StartAutomatically, then reconciles the recorded VPN ids with the data
 * service's entries: stale ids are dropped, entries named after subscribed servers are added, and
 * custom or default ids that no longer match are cleared. Changes to the custom profile flag and
 * id are announced through OnPropertyChanged on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.TaskScheduler;

namespace Torvarel.VpnShield.Tools.Services
{
    [VsService(typeof(ISettingsService), typeof(SettingsService))]
    public class SettingsService : ISettingsService
    {
        /// <summary>
        /// Set by any setter or define method that changes Raw, and cleared only by Save after
        /// writing.
        /// </summary>
        private bool IsDirty
        {
            get;
            set;
        }

        /// <summary>
        /// Static, so every instance shares one settings object; each construction replaces it with
        /// a freshly loaded one.
        /// </summary>
        private static VsApplicationSettings Raw
        {
            get;
            set;
        }

        /// <summary>
        /// Looked up on each access; nothing is cached.
        /// </summary>
        private static IDataService Data
        {
            get
            {
                return VsServicesLocator.GetService<IDataService>();
            }
        }


        private SettingsService()
        {
            // Loaded here, before RegisterService, so getters have values as soon as the service
            // exists.
            Raw = new VsApplicationSettings();
            Raw.Load();
        }


        void ISettingsService.RegisterService()
        {
            try
            {
                // The logon task is added or removed to match StartAutomatically and disposed
                // afterwards. Any failure is logged and registration goes on with the VPN checks.
                using (var task = new ApplicationLogOnTask())
                {
                    if (Raw.StartAutomatically)
                    {
                        task.Add();
                    }
                    else
                    {
                        task.Remove();
                    }
                }
            }
            catch (Exception ex)
            {
                VsLogger.Warning("SettingsService.RegisterService: {0}", ex);
            }

            var entries = Data.Entries;
            // Stale ids are removed only when some entries exist; with an empty entry list the
            // recorded ids stay as they are.
            if (entries.Count > 0)
            {
                var ids = GetDefinedVpnIds();
                foreach (var id in ids)
                {
                    if (!entries.Contains(item => item.Id == id))
                    {
                        // An id counts as stale when no entry has it. IsDirty is set only when
                        // Remove actually found the id.
                        if (Raw.CreatedVpnProfileIds.Remove(id))
                        {
                            IsDirty = true;
                        }
                    }
                }
            }

            // Runs after the stale ids are dropped, so entries matching subscribed servers are
            // recorded again.
            this.AddDefinedOrphanedVpns();

            // A custom id without a matching entry is cleared; this check also runs when the entry
            // list is empty.
            if (Raw.CustomVpnProfileId != Guid.Empty)
            {
                if (!entries.Contains(item => item.Id == Raw.CustomVpnProfileId))
                {
                    this.IsDirty = true;
                    Raw.CustomVpnProfileId = Guid.Empty;
                }
            }

            if (Raw.DefaultVpnProfileId != Guid.Empty)
            {
                // The default id must be one of the defined ids, so a default whose id was just
                // removed is cleared here.
                if (!Raw.CreatedVpnProfileIds.Contains(Raw.DefaultVpnProfileId))
                {
                    this.IsDirty = true;
                    Raw.DefaultVpnProfileId = Guid.Empty;
                }
            }

            // A single save for every change made during registration; nothing is written if none
            // occurred.
            Save();
        }

        void ISettingsService.UnregisterService()
        {
        }


        public event EventHandler<System.ComponentModel.PropertyChangedEventArgs> OnPropertyChanged;

        private void FirePropertyChanged(string property)
        {
            // Same copy-then-queue pattern as the work events: handlers run on a pool thread and
            // only queueing failures are logged.
            var propertyChanged = OnPropertyChanged;
            if (propertyChanged == null)
            {
                return;
            }

            try
            {
                ThreadPool.QueueUserWorkItem(state => propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(property)));
            }
            catch (Exception e)
            {
                VsLogger.Warning("SettingsService.FirePropertyChanged: {0}", e);
            }
        }


        public VsLoggerLevel LoggerLevel
        {
            get
            {
                return Raw.LoggerLevel;
            }
        }

        public bool StartAutomatically
        {
            get
            {
                return Raw.StartAutomatically;
            }

            set
            {
                // Equal values leave the dirty flag untouched, so Save can skip the write.
                if (Raw.StartAutomatically != value)
                {
                    IsDirty = true;
                    Raw.StartAutomatically = value;
                }
            }
        }

        public bool ConnectAutomatically
        {
            get
            {
                return Raw.ConnectAutomatically;
            }

            set
            {
                if (Raw.ConnectAutomatically != value)
                {
                    IsDirty = true;
                    Raw.ConnectAutomatically = value;
                }
            }
        }

        public bool ReconnectAutomatically
        {
            get
            {
                return Raw.ReconnectAutomatically;
            }

            set
            {
                if (Raw.ReconnectAutomatically != value)
                {
                    IsDirty = true;
                    Raw.ReconnectAutomatically = value;
                }
            }
        }

        public bool UseCustomVpn
        {
            get
            {
                return Raw.UseCustomVpnProfile;
            }

            set
            {
                if (Raw.UseCustomVpnProfile != value)
                {
                    IsDirty = true;
                    Raw.UseCustomVpnProfile = value;
                    // The event carries the name UseCustomVpnProfile, the Raw field name, rather
                    // than this property's name.
                    FirePropertyChanged("UseCustomVpnProfile");
                }
            }
        }

        public bool HasSession
        {
            get
            {
                // True when the stored session id passes IsValid.
                return Raw.AccountSessionId.IsValid();
            }
        }

        public string AccLogin
        {
            get
            {
                return Raw.AccountLogin;
            }

            set
            {
                // The != test on strings is ordinal, and null and empty count as different values.
                if (Raw.AccountLogin != value)
                {
                    IsDirty = true;
                    Raw.AccountLogin = value;
                }
            }
        }

        public string AccEmail
        {
            get
            {
                return Raw.AccountEmail;
            }

            set
            {
                if (Raw.AccountEmail != value)
                {
                    IsDirty = true;
                    Raw.AccountEmail = value;
                }
            }
        }

        public string AccSessionId
        {
            get
            {
                return Raw.AccountSessionId;
            }

            set
            {
                if (Raw.AccountSessionId != value)
                {
                    IsDirty = true;
                    Raw.AccountSessionId = value;
                }
            }
        }

        public string DefaultProfile
        {
            get
            {
                return Raw.DefaultVpnProfiles;
            }

            set
            {
                if (Raw.DefaultVpnProfiles != value)
                {
                    IsDirty = true;
                    Raw.DefaultVpnProfiles = value;
                }
            }
        }

        public string DefaultProfileHash
        {
            get
            {
                return Raw.DefaultVpnProfilesHash;
            }

            set
            {
                if (Raw.DefaultVpnProfilesHash != value)
                {
                    IsDirty = true;
                    Raw.DefaultVpnProfilesHash = value;
                }
            }
        }

        /// <summary>
        /// Read-only here; changed through DefineCustomVpn.
        /// </summary>
        public Guid CustomVpnId
        {
            get
            {
                return Raw.CustomVpnProfileId;
            }
        }

        /// <summary>
        /// Read-only here; changed through DefineDefaultVpn.
        /// </summary>
        public Guid DefaultVpnId
        {
            get
            {
                return Raw.DefaultVpnProfileId;
            }
        }

        public VpnStrategyUi DefaultVpnStrategy
        {
            get
            {
                return Raw.DefaultVpnStrategy;
            }

            set
            {
                if (Raw.DefaultVpnStrategy != value)
                {
                    IsDirty = true;
                    Raw.DefaultVpnStrategy = value;
                }
            }
        }

        public VpnStrategy DefaultVpnStrategyNative
        {
            get
            {
                // Ikev2 maps to Ikev2 and every other choice becomes Sstp, so entries created by
                // DataManagerService get either the IKEv2 or the SSTP device.
                switch (Raw.DefaultVpnStrategy)
                {
                    case VpnStrategyUi.Ikev2:
                        return VpnStrategy.Ikev2;

                    default:
                        return VpnStrategy.Sstp;
                }
            }
        }

        /// <summary>
        /// Kept only in memory: it is not part of Raw, so Save does not write it, and it starts as
        /// Guid.Empty on each run.
        /// </summary>
        private Guid _lastConnectedVpnId;
        public Guid LastConnectedVpnProfileId
        {
            get => this._lastConnectedVpnId;
            set => this._lastConnectedVpnId = value;
        }


        public void DefineDefaultVpn(Guid entryId)
        {
            VsLogger.Debug("SettingsService.DefineDefaultVpn: Default VPN profile will be changed from \"{0}\" to \"{1}\".", Raw.DefaultVpnProfileId, entryId);

            // A non-empty id is also recorded as defined, which keeps the default among the
            // defined ids; Guid.Empty clears the default without touching the defined list.
            if (entryId != Guid.Empty)
            {
                if (!Raw.CreatedVpnProfileIds.Contains(entryId))
                {
                    this.IsDirty = true;
                    Raw.CreatedVpnProfileIds.Add(entryId);
                }
            }

            if (Raw.DefaultVpnProfileId != entryId)
            {
                this.IsDirty = true;
                Raw.DefaultVpnProfileId = entryId;
            }
        }

        public void DefineCustomVpn(Guid entryId)
        {
            VsLogger.Debug("SettingsService.DefineCustomVpn: Custom VPN profile will be changed from \"{0}\" to \"{1}\".", Raw.CustomVpnProfileId, entryId);

            // The event fires only on an actual change. The id is not checked against the entries
            // here, only at the next registration.
            if (Raw.CustomVpnProfileId != entryId)
            {
                this.IsDirty = true;
                Raw.CustomVpnProfileId = entryId;
                FirePropertyChanged("CustomVpnProfileId");
            }
        }

        public Guid[] GetDefinedVpnIds()
        {
            // Returns a new array, not the live list, so callers can loop over it while the list
            // changes.
            return
                Raw.CreatedVpnProfileIds.Count == 0 ?
                new Guid[0] :
                Raw.CreatedVpnProfileIds.ToArray();
        }

        public bool IsDefinedVpn(Guid entryId)
        {
            return
                Raw.CreatedVpnProfileIds.Contains(entryId);
        }

        public void AddDefinedVpn(Guid entryId)
        {
            if (!Raw.CreatedVpnProfileIds.Contains(entryId))
            {
                IsDirty = true;
                Raw.CreatedVpnProfileIds.Add(entryId);
            }
        }

        public void AddDefinedOrphanedVpns()
        {
            // Runs only with a subscription and at least one entry.
            if (Data.HasSubscribe && Data.Entries.Count > 0)
            {
                var names = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);
                foreach (var server in Data.GetSubscribeServers())
                {
                    // Both the raw and display region names go through the template, since
                    // TryCreateEntry names entries by the display name. Matching is
                    // case-insensitive.
                    names.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.DefinedVpnNameTpl, server.RegionName));
                    names.Add(string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.DefinedVpnNameTpl, server.GetDisplayRegionName()));
                }

                foreach (var vpn in Data.Entries.Where(c => names.Contains(c.Name, StringComparer.InvariantCultureIgnoreCase)))
                {
                    // Only ids not yet recorded are added and mark the settings dirty.
                    if (!Raw.CreatedVpnProfileIds.Contains(vpn.Id))
                    {
                        this.IsDirty = true;
                        Raw.CreatedVpnProfileIds.Add(vpn.Id);
                    }
                }
            }
        }

        public TimeSpan WaitToServerResponseTimeout
        {
            get
            {
                // The raw timeout values are stored in seconds.
                return TimeSpan.FromSeconds(Raw.WaitServerTaskTimeout);
            }
        }

        public TimeSpan WaitToTaskTimeout
        {
            get
            {
                return TimeSpan.FromSeconds(Raw.WaitToTaskTimeout);
            }
        }


        public void Save()
        {
            // If Raw.Save throws, IsDirty stays set, so a later Save tries again.
            if (IsDirty)
            {
                Raw.Save();
                IsDirty = false;
            }
        }
    }
}
