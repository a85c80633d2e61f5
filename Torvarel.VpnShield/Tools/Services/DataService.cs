/*
 * Caches and derives the connection data that the services read: the VPN entry list, the wireless
 * interfaces, whether the machine has a usable network, and the decrypted subscription kept in
 * settings. Entries and interfaces load lazily on first read and stay cached until ResetEntries or
 * ResetInterfaces clears them, so the next read reloads. The entry filters, the selected entry and
 * the subscription getters are worked out again on every call from the cache and the settings.
 * OptimalServer picks a subscription server by the machine's current region.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Utility;

namespace Torvarel.VpnShield.Tools.Services
{
    [VsService(typeof(IDataService), typeof(DataService))]
    public class DataService : IDataService
    {
        private readonly object _lockerEntries;
        private readonly object _lockerInterfaces;
        private readonly object _lockerNetworkAvailable;
        /// <summary>
        /// Null until the first read of Entries, and null again after ResetEntries.
        /// </summary>
        private VpnEntries _entries;
        /// <summary>
        /// Null until the first read of Network, and null again after ResetInterfaces.
        /// </summary>
        private WlanInterfaces _interfaces;

        private DataService()
        {
            // All three lock fields refer to one object, so entry loading, interface loading and
            // the network check all wait on each other.
            _lockerNetworkAvailable = _lockerEntries = _lockerInterfaces = new object();
        }

        #region Properties

        private static ISettingsService Settings
        {
            get { return VsServicesLocator.GetService<ISettingsService>(); }
        }

        public WlanNetwork Network
        {
            get
            {
                // Double-checked lazy load: the outer test skips the lock once loaded, the inner
                // test stops two threads that both saw null from loading twice. The field is read
                // once and set only after the load, so a reset meanwhile or a load in progress is
                // never seen here.
                var interfaces = _interfaces;
                if (interfaces == null)
                {
                    lock (_lockerInterfaces)
                    {
                        if (_interfaces == null)
                        {
                            interfaces = new WlanInterfaces();
                            interfaces.Load();
                            _interfaces = interfaces;
                        }

                        interfaces = _interfaces;
                    }
                }

                // The chosen interface must pass IsValid, or the property returns null;
                // FindOptimalNetwork then picks among its networks.
                var optimalInterface = interfaces.FindOptimalInterface();

                return optimalInterface.IsValid() ? optimalInterface.FindOptimalNetwork() : null;
            }
        }

        public bool IsNetworkAvailable
        {
            get
            {
                // Only one thread at a time runs the native query and the interface scan.
                lock (_lockerNetworkAvailable)
                {
                    int dwFlags;
                    // The native call must succeed and report at least one of the flag bits 2, 1
                    // or 0x40.
                    var isNetworkConnected =
                        NativeMethods.InternetGetConnectedState(out dwFlags, 0) &&
                        ((dwFlags & 2) == 2 || (dwFlags & 1) == 1 || (dwFlags & 0x40) == 0x40);
                    // It also needs an adapter that is up, is of Wi-Fi or Ethernet type, and has
                    // none of the three excluded fragments in its name, compared ignoring case; an
                    // adapter named Virtual LAN fails the last test.
                    return isNetworkConnected &&
                           NetworkInterface.GetAllNetworkInterfaces()
                               .Where(item => item.OperationalStatus == OperationalStatus.Up)
                               .Where(
                                   item =>
                                       item.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ||
                                       item.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                               .Where(
                                   item => item.Name.IndexOf("VMware Network Adapter", StringComparison.InvariantCultureIgnoreCase) == -1)
                               .Where(
                                   item => item.Name.IndexOf("Microsoft Loopback Adapter", StringComparison.InvariantCultureIgnoreCase) == -1)
                               .Where(
                                   item => item.Name.IndexOf("Virtual", StringComparison.InvariantCultureIgnoreCase) == -1)
                               .Count() > 0;
                }
            }
        }

        public bool IsNetworkSecurable
        {
            get
            {
                var network = Network;
                // With no valid wireless network, for example on a wired link, the result falls
                // back to IsNetworkAvailable.
                return network.IsValid() ? network.Security : IsNetworkAvailable;
            }
        }

        public VpnEntries Entries
        {
            get
            {
                // Uses the same double-checked lazy load as Network: it reads the field once,
                // locks only while the field is null, and publishes the list after Load finishes.
                var entries = _entries;
                if (entries == null)
                {
                    lock (_lockerEntries)
                    {
                        if (_entries == null)
                        {
                            entries = new VpnEntries();
                            entries.Load();
                            _entries = entries;
                        }

                        entries = _entries;
                    }
                }

                return entries;
            }
        }

        public VpnEntry SelectedEntry
        {
            // Chooses by the UseCustomVpn setting, not by which entry exists; the result is
            // whatever Get returns for the stored ID.
            get { return Settings.UseCustomVpn ? CustomEntry : DefinedEntry; }
        }

        public VpnEntries DefinedEntries
        {
            get
            {
                // Builds a new filtered array on each read, so repeated reads do not share one
                // collection.
                var result = Entries.Where(item => item.IsDefinedVpn()).ToArray();
                return new VpnEntries(result);
            }
        }

        public VpnEntry DefinedEntry
        {
            get { return Entries.Get(Settings.DefaultVpnId); }
        }

        public VpnEntries CustomEntries
        {
            get
            {
                var result = Entries.Where(item => item.IsCustomVpn()).ToArray();
                return new VpnEntries(result);
            }
        }

        public VpnEntry CustomEntry
        {
            get { return Entries.Get(Settings.CustomVpnId); }
        }

        public bool HasSubscribe
        {
            // Depends only on the stored encrypted profile being valid, not on whether it has
            // expired.
            get { return Settings.DefaultProfile.IsValid(); }
        }

        public Subscription GetSubscribe()
        {
            // Decrypts and deserializes the stored profile on every call; each getter below
            // repeats this work.
            return VsSerializer.FromJsonDecrypt<Subscription>(Settings.DefaultProfile);
        }

        public Profile GetSubscribeProfile()
        {
            return GetSubscribe().GetProfile();
        }

        public VpnServer[] GetSubscribeServers()
        {
            return GetSubscribe().GetProfile().Servers;
        }

        public Product GetSubscribeProduct()
        {
            return GetSubscribe().GetProduct();
        }

        public MessageData GetSubscribeMessage()
        {
            return GetSubscribe().Message;
        }

        public VpnServer OptimalServer
        {
            get
            {
                if (!HasSubscribe)
                    return null;

                var profile = GetSubscribeProfile();
                if (profile == null)
                    return null;

                // First choice is a server whose region matches the machine's two-letter region,
                // ignoring case.
                var result = profile.Servers
                    .FirstOrDefault(item => string.Equals(item.RegionName,
                        System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName, StringComparison.InvariantCultureIgnoreCase));

                if (result != null)
                    return result;

                // A region in this list falls back to the us server; if there is none, the result
                // is null and de is not tried. A region in both lists, such as nz, stops here.
                var regions = new[] { "us", "ca", "mx", "ve", "nz", "au", "ar", "cl", "bo", "pe", "br", "co" };
                if (regions.Contains(System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName,
                    StringComparer.InvariantCultureIgnoreCase))
                {
                    return profile.Servers
                        .FirstOrDefault(item => string.Equals(item.RegionName, "us", StringComparison.InvariantCultureIgnoreCase));
                }

                // A region in this list falls back to the hk server, again null when that server
                // is absent.
                regions = new[] { "hk", "nz", "pg", "id", "my", "ph", "vn", "th", "mm", "in", "kp", "kr", "jp", "cn", "tw", "mn", "pk", "tj", "kg" };
                if (regions.Contains(System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName,
                    StringComparer.InvariantCultureIgnoreCase))
                {
                    return profile.Servers
                        .FirstOrDefault(item => string.Equals(item.RegionName, "hk", StringComparison.InvariantCultureIgnoreCase));
                }

                // Any other region, for example fr with no fr server, gets the de server, or null.
                return profile.Servers.FirstOrDefault(item => string.Equals(item.RegionName, "de", StringComparison.InvariantCultureIgnoreCase));
            }
        }

        #endregion

        #region Methods

        public VpnEntryInfo GetCachedEntry(Guid entryId)
        {
            return Entries.GetCachedEntry(entryId);
        }

        public void ResetInterfaces()
        {
            // The next Network read reloads the interfaces; the lock keeps this reset in order
            // with a load in progress.
            lock (_lockerInterfaces)
            {
                _interfaces = null;
            }
        }

        public void ResetEntries()
        {
            // The next Entries read reloads the list; the lock keeps this reset in order with a
            // load in progress.
            lock (_lockerEntries)
            {
                _entries = null;
            }
        }

        #endregion
    }
}
