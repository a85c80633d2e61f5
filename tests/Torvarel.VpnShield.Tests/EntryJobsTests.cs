/*
 * Exercises the settings tabs of the main form, the data manager's connect and disconnect jobs,
 * the tray menu's dial path, and the automatic reconnect and Wi-Fi triggers, all against files in
 * the test storage folder. Each test seeds the phonebook or Wi-Fi state through TestProgram and
 * then acts through the services or form controls. It checks the outcome by reloading the settings
 * or by reading the phonebook, statistics or connections files. Tests that change a setting on a
 * service put it back at the end, because the other tests resolve their services the same way and
 * share the storage folder.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Controls;
using Xunit;

namespace Torvarel.VpnShield.Tests
{
    /// <summary>
    /// xUnit runs the tests of all classes in the same named collection one after another, so these
    /// tests never touch the storage files at the same time as another Storage class.
    /// </summary>
    [Collection("Storage")]
    public class EntryJobsTests
    {
        /// <summary>
        /// Loads a fresh settings object from storage, so the assertions see only what has been
        /// saved.
        /// </summary>
        private static VsApplicationSettings SavedSettings()
        {
            var saved = new VsApplicationSettings();
            saved.Load();
            return saved;
        }

        /// <summary>
        /// Callers test the file only for an event substring, so the check passes whatever else the
        /// file already holds.
        /// </summary>
        private static string StatisticsFile()
        {
            return File.ReadAllText(Path.Combine(TestStorage.Use(), "VPN Shield.statistics"));
        }

        [Fact]
        public void GeneralTabSavesItsCheckBoxes()
        {
            // Called only for its effect before the form is built; the returned service is not
            // used here.
            TestProgram.Service<ISettingsService>();
            using (var form = new MainForm())
            {
                var general = TestProgram.Field<GeneralSettings>(form, "_ctrGeneral");
                var reconnect = TestProgram.Field<CheckBox>(general, "_ctrCheckBoxReconnectAuto");
                // The new value is the opposite of the current one, so the setting changes
                // whatever state an earlier test left, and the second toggle below puts it back.
                var expected = !reconnect.Checked;

                reconnect.Checked = expected;
                // No save is called, so this passes only if checking the box saves the setting at
                // once.
                Assert.Equal(expected, SavedSettings().ReconnectAutomatically);

                reconnect.Checked = !expected;
                Assert.Equal(!expected, SavedSettings().ReconnectAutomatically);
            }
        }

        [Fact]
        public void AdvancedTabListsCustomEntriesAndSavesTheChoices()
        {
            var settings = TestProgram.Service<ISettingsService>();
            // Three entries are seeded, and the third is then registered as a defined entry, which
            // keeps it out of the custom list below.
            TestProgram.Phonebook("[Office]\nPhoneNumber=o.example\n[Home]\nPhoneNumber=h.example\n[VPN Shield (de)]\nPhoneNumber=de.example\n");
            settings.AddDefinedVpn(TestProgram.Service<IDataService>().Entries.Single(item => item.Name == "VPN Shield (de)").Id);
            settings.UseCustomVpn = false;
            using (var form = new MainForm())
            {
                // Index 2 opens the Advanced tab, whose controls are set up when it is first
                // shown.
                form.Show(2);
                var advanced = TestProgram.Field<AdvancedSettings>(form, "_ctrAdvanced");
                var entries = TestProgram.Field<ComboBox>(advanced, "_ctrComboBoxCustomVpns");
                var types = TestProgram.Field<ComboBox>(advanced, "_ctrComboBoxVpnTypes");

                // Only the two undefined entries appear, and they are in name order: Home then
                // Office, although the phonebook lists Office first.
                Assert.Equal(new[] { "Home", "Office" }, entries.Items.Cast<VpnEntry>().Select(item => item.Name));
                // The list stays disabled while UseCustomVpn is false, and ticking the check box
                // enables it.
                Assert.False(entries.Enabled);

                TestProgram.Field<CheckBox>(advanced, "_ctrCheckBoxUseCustomVpn").Checked = true;
                Assert.True(entries.Enabled);
                // Index 1 is Office, given the order checked above.
                entries.SelectedIndex = 1;
                // Choosing a type saves it as the default strategy and also writes a Strategy line
                // into the phonebook file, as the next assertions check.
                types.SelectedIndex = types.FindStringExact("Ikev2");

                var saved = SavedSettings();
                Assert.True(saved.UseCustomVpnProfile);
                Assert.Equal(((VpnEntry)entries.Items[1]).Id, saved.CustomVpnProfileId);
                Assert.Equal(VpnStrategyUi.Ikev2, saved.DefaultVpnStrategy);
                Assert.Contains("Strategy=7", File.ReadAllText(Path.Combine(TestStorage.Use(), "phonebook.txt")));

                Assert.Single(TestProgram.Service<IDataService>().DefinedEntries);
                // The phonebook is rewritten without the defined entry, so the next type change
                // fails with Entry_LoadPropertyFailed, which is caught here as a critical issue.
                TestStorage.Write("phonebook.txt", "[Office]\nPhoneNumber=o.example\n[Home]\nPhoneNumber=h.example\n");
                var issue = TestProgram.CriticalIssue(() => types.SelectedIndex = types.FindStringExact("PPTP"));
                Assert.Equal(VsErrorType.Entry_LoadPropertyFailed, issue.ErrorType);
            }

            // Restores and saves the state this test changed, so the settings file no longer holds
            // the custom VPN choice or the Ikev2 strategy.
            settings.UseCustomVpn = false;
            settings.DefaultVpnStrategy = VpnStrategyUi.L2TP;
            settings.Save();
        }

        [Fact]
        public void ConnectAndDisconnectAreReportedAndRecorded()
        {
            // A single entry with credentials, so Single below finds its id.
            TestProgram.Phonebook("[Office]\nPhoneNumber=o.example\nUserName=alice\nPassword=secret\n");
            var data = TestProgram.Service<IDataService>();
            var manager = TestProgram.Service<IDataManagerService>();
            var watcher = TestProgram.Service<IVpnWatcherService>();
            var id = data.Entries.Single().Id;
            // RegisterService runs on a thread-pool thread and is waited for, so the watcher is
            // registered from a thread other than the test's before any connect.
            var otherThread = System.Threading.Tasks.Task.Run(() => watcher.RegisterService());
            otherThread.Wait();

            // Events may be raised on other threads; blocking collections keep them in order and
            // let the test wait for each one with a five-second timeout.
            var actions = new BlockingCollection<Tuple<WorkActionType, bool>>();
            var states = new BlockingCollection<VpnState>();
            // HasConnecting is read inside the handler, so each record shows whether the entry was
            // marked as connecting at the moment the event fired.
            EventHandler<WorkActionEventArgs> onAction = (sender, args) => actions.Add(Tuple.Create(args.Type, manager.ProcessingEntries.HasConnecting));
            EventHandler<VpnConnectionStateChangedArgs> onState = (sender, args) =>
            {
                // State changes of other entries are ignored; when Entry is null, nothing is
                // added.
                if (args.Entry?.Id == id)
                    states.Add(args.State);
            };
            manager.OnBeginWorkAction += onAction;
            manager.OnEndWorkAction += onAction;
            watcher.OnStateChanged += onState;
            try
            {
                Assert.True(manager.TryConnectEntry(id, 0, 0));

                Tuple<WorkActionType, bool> action;
                // Begin must arrive first, with the entry marked as connecting, and End must
                // follow; the flag at End is not checked.
                Assert.True(actions.TryTake(out action, 5000));
                Assert.Equal(Tuple.Create(WorkActionType.BeginConnect, true), action);
                Assert.True(actions.TryTake(out action, 5000));
                Assert.Equal(WorkActionType.EndConnect, action.Item1);
                VpnState state;
                Assert.True(states.TryTake(out state, 5000));
                Assert.Equal(VpnState.Connected, state);
                // A successful connect leaves a connection handle on the entry and logs a
                // VPN_CONNECTION event.
                Assert.NotNull(data.Entries.Get(id).ConnectionHandle);
                Assert.Contains("\"Event\":\"VPN_CONNECTION\"", StatisticsFile());

                Assert.True(manager.TryDisconnectEntry(id));
                Assert.True(states.TryTake(out state, 5000));
                Assert.Equal(VpnState.Disconnected, state);
                Assert.Null(data.Entries.Get(id).ConnectionHandle);
                // Disconnecting clears the handle and logs the combined connected and disconnected
                // event; a second disconnect of the same entry then returns false.
                Assert.Contains("\"Event\":\"VPN_CONNECTED/VPN_DISCONNECTED\"", StatisticsFile());
                Assert.False(manager.TryDisconnectEntry(id));
            }
            finally
            {
                // The handlers are removed even when an assertion fails, so events raised in later
                // tests do not reach these collections.
                manager.OnBeginWorkAction -= onAction;
                manager.OnEndWorkAction -= onAction;
                watcher.OnStateChanged -= onState;
            }
        }

        [Fact]
        public void AFailedDialFromTheMenuRaisesTheCriticalIssue()
        {
            // ServerPassword differs from Password, the same setup with which RasEntriesTests
            // expects dialling to throw ConnectVpn.
            TestProgram.Phonebook("[Refused]\nPhoneNumber=r.example\nUserName=alice\nPassword=secret\nServerPassword=other\n");
            var state = TestProgram.Service<IAppStateService>();
            var issues = new BlockingCollection<VsException>();
            EventHandler<GenericEventArgs<VsException>> onIssue = (sender, args) => issues.Add(args.Value);
            state.OnAppCriticalIssue += onIssue;
            try
            {
                using (var form = new MainForm())
                using (var menu = new NotificationIconContextMenu(form))
                {
                    // The menu is built explicitly; item 31 under More VPNs is the first custom
                    // entry, here the only one.
                    menu.UpdateMenu();
                    var more = (ToolStripMenuItem)menu.Items.Cast<ToolStripItem>().Single(item => item.Text == "More VPNs");
                    more.DropDownItems["31"].PerformClick();
                }

                // The failure reaches the test through OnAppCriticalIssue and is waited for after
                // the form and menu are disposed; it is also logged as VPN_CONNECT_FAILED.
                VsException issue;
                Assert.True(issues.TryTake(out issue, 5000));
                Assert.Equal(VsErrorType.ConnectVpn, issue.ErrorType);
                Assert.Equal("Cannot connect the VPN connection \"Refused\".", issue.GetFormatedMessage());
                Assert.Contains("\"Event\":\"VPN_CONNECT_FAILED\"", StatisticsFile());
            }
            finally
            {
                state.OnAppCriticalIssue -= onIssue;
            }
        }

        [Fact]
        public void ADroppedConnectionIsDialledAgain()
        {
            TestProgram.Phonebook("[Dropped]\nPhoneNumber=d.example\n");
            var settings = TestProgram.Service<ISettingsService>();
            var manager = TestProgram.Service<IDataManagerService>();
            settings.ReconnectAutomatically = true;
            // Automatic reconnect is on before the entry is dialled.
            Assert.True(manager.TryConnectEntry(TestProgram.Service<IDataService>().Entries.Single().Id, 0, 0));
            var connections = Path.Combine(TestStorage.Use(), "connections.txt");
            System.Threading.Thread.Sleep(500);
            try
            {
                // Emptying connections.txt takes the entry out of the connection list; the test
                // passes once the name is written back within 15 seconds, showing that the entry
                // was dialled again.
                File.WriteAllText(connections, string.Empty);

                Assert.True(TestProgram.WaitFor(() => File.ReadAllText(connections).Contains("Dropped"), 15000));
            }
            finally
            {
                // Turned off even when the wait fails.
                settings.ReconnectAutomatically = false;
            }
        }

        [Fact]
        public void AnInsecureWifiConnectsTheSelectedEntry()
        {
            TestProgram.Phonebook("[Travel]\nPhoneNumber=t.example\n");
            // Starts connected to a secured network; the switch to an open network below is the
            // trigger.
            TestProgram.Wifi("[Wi-Fi]\nHomeNet secured connected\n");
            var settings = TestProgram.Service<ISettingsService>();
            settings.ConnectAutomatically = true;
            settings.UseCustomVpn = true;
            // Travel, the only custom entry, becomes the chosen one, and no last connected profile
            // is on record, so the test expects the open network to connect this entry.
            settings.DefineCustomVpn(TestProgram.Service<IDataService>().CustomEntries.Single().Id);
            settings.LastConnectedVpnProfileId = Guid.Empty;
            try
            {
                TestStorage.Write("wlan.txt", "[Wi-Fi]\nHomeNet secured\nCafe open connected\n");

                var connections = Path.Combine(TestStorage.Use(), "connections.txt");
                // The file may not exist until something connects, hence the File.Exists check
                // before it is read.
                Assert.True(TestProgram.WaitFor(() => File.Exists(connections) && File.ReadAllText(connections).Contains("Travel"), 20000));
            }
            finally
            {
                settings.ConnectAutomatically = false;
                settings.UseCustomVpn = false;
                // Puts the Wi-Fi state back to the secured network for later tests.
                TestProgram.Wifi("[Wi-Fi]\nHomeNet secured connected\n");
            }
        }
    }
}
