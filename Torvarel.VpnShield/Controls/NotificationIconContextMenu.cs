/*
 * Rebuilds the tray menu from scratch on each UpdateMenu call, reading the network, the
 * subscription and the VPN entries through services looked up at the time of use. Actions that
 * talk to a VPN connection are queued on the thread pool so the menu returns at once; only
 * VsException is caught there and passed to the app state service. The next rebuild shows the
 * resulting state, such as "connecting" or "disconnect".
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Tools;
using Torvarel.VpnShield.Tools.Ui;

namespace Torvarel.VpnShield.Controls
{
    /// <summary>
    /// The tray menu, built anew from the current state; each item's Name is its MenuKeys value.
    /// </summary>
    public class NotificationIconContextMenu : ContextMenuStrip
    {
        /// <summary>
        /// At most this many custom entries are offered.
        /// </summary>
        private const int MaxCustomEntries = MenuKeys.CustomEntriesItemsEnd - MenuKeys.CustomEntriesItemsBegin + 1;

        private readonly MainForm _parentForm;

        public NotificationIconContextMenu(MainForm form)
        {
            _parentForm = form;
        }

        /// <summary>
        /// These static properties look the service up again on every access instead of caching it.
        /// </summary>
        private static IDataService Data { get { return VsServicesLocator.GetService<IDataService>(); } }

        private static ISettingsService Settings { get { return VsServicesLocator.GetService<ISettingsService>(); } }

        private static IDataManagerService DataManager { get { return VsServicesLocator.GetService<IDataManagerService>(); } }

        private static IAppStateService State { get { return VsServicesLocator.GetService<IAppStateService>(); } }

        /// <summary>
        /// The sections are built in a fixed order: a disabled network line, the account line, then
        /// the selected entry and countries, then other VPNs, then preferences and quit, with
        /// separators between them.
        /// </summary>
        public void UpdateMenu()
        {
            Items.Clear();

            AddItem(Items, MenuKeys.Wlan, GetWlanText(), null).Enabled = false;
            AddItem(Items, MenuKeys.Subscribe, GetSubscribeText(), OnSubscribe_Click);
            // The subscription message is asked for only while there is a subscription, and it
            // appears only when its text holds more than white space.
            var message = Data.HasSubscribe ? Data.GetSubscribeMessage() : null;
            if (message != null && message.Text.IsValid())
            {
                AddItem(Items, MenuKeys.SubscribeMessage, message.Text, null).Enabled = false;
            }
            Items.Add(new ToolStripSeparator());

            // Only one of the two selected-entry kinds is shown, and the country list belongs only
            // to the defined entry, and only while subscribed.
            if (Settings.UseCustomVpn)
            {
                AddEntryItem(Items, MenuKeys.CustomSelectedEntry, Data.CustomEntry);
            }
            else
            {
                AddEntryItem(Items, MenuKeys.DefinedSelectedEntry, Data.DefinedEntry);
                if (Data.HasSubscribe)
                {
                    AddCountries();
                }
            }

            // The entries are sorted by name, ignoring case, before being cut to MaxCustomEntries,
            // so the ones dropped are those last in alphabetical order, not the newest.
            var customEntries = Data.CustomEntries
                .OrderBy(item => item.Name, StringComparer.InvariantCultureIgnoreCase)
                .Take(MaxCustomEntries)
                .ToArray();
            if (customEntries.Length > 0)
            {
                var moreVpns = new ToolStripMenuItem(Strings.MoreVpns);
                Items.Add(moreVpns);
                for (var i = 0; i < customEntries.Length; i++)
                {
                    // Each custom entry gets the key CustomEntriesItemsBegin plus its position, so
                    // the third one listed gets Begin + 2. MaxCustomEntries keeps the keys within
                    // the reserved range.
                    AddEntryItem(moreVpns.DropDownItems, MenuKeys.CustomEntriesItemsBegin + i, customEntries[i]);
                }
            }
            Items.Add(new ToolStripSeparator());

            // The numbers passed to Show select a page of the main form; the subscribe item opens
            // page 1 instead.
            AddItem(Items, MenuKeys.AppPreferences, Strings.VpnShieldPreferences, (sender, args) => _parentForm.Show(0));
            AddItem(Items, MenuKeys.SystemNetworkPreferences, Strings.NetworkPreferences, (sender, args) => OpenShell("ms-settings:network"));
            AddItem(Items, MenuKeys.SystemNetworkConnectionsPreferences, Strings.NetworkConnectionsPreferences, (sender, args) => OpenShell("ncpa.cpl"));
            Items.Add(new ToolStripSeparator());
            AddItem(Items, MenuKeys.AppExit, Strings.QuitVpnShield, (sender, args) => Application.Exit());
        }

        public void ShowMenu()
        {
            Show(Cursor.Position);
        }

        /// <summary>
        /// Name is the key written in invariant digits, which is what lets a caller find an item
        /// with Items["key"].
        /// </summary>
        private static ToolStripMenuItem AddItem(ToolStripItemCollection items, int key, string text, EventHandler onClick)
        {
            var item = new ToolStripMenuItem(text) { Name = key.ToString(CultureInfo.InvariantCulture) };
            if (onClick != null)
            {
                item.Click += onClick;
            }
            items.Add(item);
            return item;
        }

        /// <summary>
        /// Connect or disconnect for the entry; an entry at work shows what it does and is disabled.
        /// </summary>
        private static void AddEntryItem(ToolStripItemCollection items, int key, VpnEntry entry)
        {
            if (entry == null)
            {
                AddItem(items, key, Strings.NoVpnConfigured, null).Enabled = false;
                return;
            }

            // Connect is checked before the other operations, so an entry listed for both connect
            // and disconnect shows "connecting".
            var processing = DataManager.ProcessingEntries;
            if (processing.Contains(entry.Id, ProcessingEntryType.Connect))
            {
                AddItem(items, key, string.Format(CultureInfo.InvariantCulture, Strings.ConnectingToTpl, entry.Name), null).Enabled = false;
            }
            else if (processing.Contains(entry.Id, ProcessingEntryType.Disconnect | ProcessingEntryType.Delete | ProcessingEntryType.Update))
            {
                AddItem(items, key, string.Format(CultureInfo.InvariantCulture, Strings.DisconnectingFromTpl, entry.Name), null).Enabled = false;
            }
            else if (entry.ConnectionHandle != null)
            {
                AddItem(items, key, string.Format(CultureInfo.InvariantCulture, Strings.DisconnectTpl, entry.Name),
                    (sender, args) => RunEntryAction(() => DataManager.TryDisconnectEntry(entry.Id)));
            }
            else
            {
                AddItem(items, key, string.Format(CultureInfo.InvariantCulture, Strings.ConnectTpl, entry.Name),
                    (sender, args) => RunEntryAction(() => DataManager.TryConnectEntry(entry.Id, 0, 0)));
            }
        }

        /// <summary>
        /// The subscription's servers by country; choosing one makes its entry the VPN Shield entry.
        /// </summary>
        private void AddCountries()
        {
            var countries = AddItem(Items, MenuKeys.DefinedEntriesItems, Strings.SelectCountry, null);
            var selected = Data.DefinedEntry;
            foreach (var server in Data.GetSubscribeServers().OrderBy(item => item.GetDisplayRegionName(), StringComparer.InvariantCultureIgnoreCase))
            {
                var country = new ToolStripMenuItem(server.GetDisplayRegionName())
                {
                    Checked = selected != null && string.Equals(selected.Name,
                        string.Format(CultureInfo.InvariantCulture, Strings.DefinedVpnNameTpl, server.GetDisplayRegionName()),
                        StringComparison.InvariantCultureIgnoreCase)
                };
                // Each click handler captures its own server through this local.
                var chosen = server;
                country.Click += (sender, args) => RunEntryAction(() =>
                {
                    VpnEntry entry;
                    // When TryCreateEntry fails, nothing is changed or saved, and the action still
                    // reports true.
                    if (DataManager.TryCreateEntry(chosen, out entry))
                    {
                        Settings.DefineDefaultVpn(entry.Id);
                        Settings.Save();
                    }
                    return true;
                });
                countries.DropDownItems.Add(country);
            }
        }

        /// <summary>
        /// The action runs off the UI thread and its return value is ignored; the menu learns the
        /// outcome only through a later UpdateMenu.
        /// </summary>
        private static void RunEntryAction(Func<bool> action)
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    action();
                }
                catch (VsException ex)
                {
                    State.HandleException(ex);
                }
            });
        }

        private void OnSubscribe_Click(object sender, EventArgs e)
        {
            // Without a session, the extra argument asks the main form to open the sign-in dialog
            // on that page as well.
            _parentForm.Show(1, Settings.HasSession ? null : "show-sig-in-dialog");
        }

        private static void OpenShell(string target)
        {
            try
            {
                // The target is started through the shell, and the Process it returns is disposed
                // at once; using accepts a null result. A target that cannot be opened is only
                // logged.
                using (Process.Start(target)) { }
            }
            catch (Win32Exception ex)
            {
                VsLogger.Error("NotificationIconContextMenu.OpenShell \"{0}\": {1}", target, ex);
            }
        }

        /// <summary>
        /// Three cases apply: with no network it shows the "not available" text; with a network but
        /// no wireless details it shows the LAN text; otherwise it shows the wireless name with its
        /// security in brackets.
        /// </summary>
        private static string GetWlanText()
        {
            if (!Data.IsNetworkAvailable)
            {
                return Strings.NetworkNa;
            }

            var network = Data.Network;
            if (network == null)
            {
                return Strings.LanNetwork;
            }

            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})",
                string.Format(CultureInfo.InvariantCulture, Strings.WlanLabelTpl, network.Name),
                network.Security ? Strings.Secure : Strings.Insecure);
        }

        private static string GetSubscribeText()
        {
            if (!Settings.HasSession)
            {
                return Strings.PleaseSignIn;
            }

            // Without a subscription it shows "no subscription"; with one it shows the product's
            // end date label.
            return Data.HasSubscribe ? Data.GetSubscribeProduct().GetSubscribedUntilMenuLabel() : Strings.NoSubscription;
        }
    }
}
