/*
 * Checks how the main form and its tray icon present themselves: the start state and tabs, opening
 * preferences on a chosen tab, keeping one tray icon that the form disposes, the tray menu's
 * contents, and the icon alias each application state picks. Phonebook and Wi-Fi state are seeded
 * through TestProgram. Private controls are reached with TestProgram.Field, and private methods
 * with TestProgram.Call.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Controls;
using Xunit;

namespace Torvarel.VpnShield.Tests
{
    [Collection("Storage")]
    public class ProgramTests
    {
        /// <summary>
        /// Six entries in unsorted order, one more than the tray menu lists.
        /// </summary>
        private const string SixEntries =
            "[Zeta]\nPhoneNumber=z.example\n[Alpha]\nPhoneNumber=a.example\n[Beta]\nPhoneNumber=b.example\n" +
            "[Gamma]\nPhoneNumber=g.example\n[Delta]\nPhoneNumber=d.example\n[Epsilon]\nPhoneNumber=e.example\n";

        [Fact]
        public void TheFormStartsMinimisedOffTheTaskBarWithItsFirstTabActive()
        {
            TestProgram.Service<ISettingsService>();
            using (var form = new MainForm())
            {
                Assert.Equal(FormWindowState.Minimized, form.WindowState);
                Assert.False(form.ShowInTaskbar);
                Assert.Equal("VPN Shield", form.Text);
                var tabs = TestProgram.Field<TabControl>(form, "_ctrTabs");
                Assert.Equal(new[] { "General", "Subscription", "Advanced" }, tabs.TabPages.Cast<TabPage>().Select(item => item.Text));
                // Only the General tab is set up when the form is built; the Advanced tab waits
                // until it is shown.
                Assert.True(TestProgram.Field<GeneralSettings>(form, "_ctrGeneral").IsInitialize);
                Assert.False(TestProgram.Field<AdvancedSettings>(form, "_ctrAdvanced").IsInitialize);
            }
        }

        [Fact]
        public void PreferencesOpenOnTheAskedTab()
        {
            using (var form = new MainForm())
            {
                TestProgram.Service<ISettingsService>();
                form.Show(2);

                // Show undoes the minimised, off-task-bar start state checked in the previous
                // test.
                Assert.Equal(FormWindowState.Normal, form.WindowState);
                Assert.True(form.ShowInTaskbar);
                Assert.Equal(2, TestProgram.Field<TabControl>(form, "_ctrTabs").SelectedIndex);
                Assert.True(TestProgram.Field<AdvancedSettings>(form, "_ctrAdvanced").IsInitialize);
            }
        }

        [Fact]
        public void TheFormKeepsOneTrayIconAndDisposesItWithItself()
        {
            TestProgram.Service<ISettingsService>();
            var disposed = false;
            using (var form = new MainForm())
            {
                form.Visible = true;
                var icon = TestProgram.Field<NotificationIcon>(form, "_ctrNotifyIcon");
                // Mono raises Load again when the preferences first put the form in the task bar.
                form.Show(-1);

                // Load running again must not create a second tray icon.
                Assert.Same(icon, TestProgram.Field<NotificationIcon>(form, "_ctrNotifyIcon"));
                // The handler is hooked on the inner NotifyIcon before disposal, so the flag shows
                // that disposing the form disposes it.
                TestProgram.Field<NotifyIcon>(icon, "_ctrNotifyIcon").Disposed += (sender, args) => disposed = true;
            }

            Assert.True(disposed);
        }

        [Fact]
        public void TrayMenuShowsTheStateAndAtMostFiveCustomEntries()
        {
            TestProgram.Phonebook(SixEntries);
            TestProgram.Wifi("[Wi-Fi]\nHomeNet secured connected\n");
            using (var form = new MainForm())
            using (var menu = new NotificationIconContextMenu(form))
            {
                // The items are looked up by their names after the menu is rebuilt.
                menu.UpdateMenu();

                Assert.Equal("WiFi: HomeNet (Secure)", menu.Items["11"].Text);
                Assert.Equal("Please sign in", menu.Items["12"].Text);
                var more = (ToolStripMenuItem)menu.Items.Cast<ToolStripItem>().Single(item => item.Text == "More VPNs");
                // Of six entries only five items are listed, 31 to 35, and Alpha comes first
                // although Zeta is first in the phonebook.
                Assert.Equal(new[] { "31", "32", "33", "34", "35" }, more.DropDownItems.Cast<ToolStripItem>().Select(item => item.Name));
                Assert.Equal("Connect Alpha", more.DropDownItems["31"].Text);
                Assert.Equal("Quit VPN Shield", menu.Items["100"].Text);
                Assert.NotNull(menu.Items["50"]);
            }
        }

        [Fact]
        public void TrayIconFollowsTheState()
        {
            var settings = TestProgram.Service<ISettingsService>();
            TestProgram.Phonebook("[Office]\nPhoneNumber=o.example\n");
            TestProgram.Wifi("[Wi-Fi]\nHomeNet secured connected\n");
            var data = TestProgram.Service<IDataService>();
            // Made without its constructor, so no service event reaches it while the test thread
            // runs no message loop.
            var icon = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(NotificationIcon));
            // The state enum is private and nested, so its values are parsed by name and passed to
            // the private method through reflection.
            var type = typeof(NotificationIcon).GetNestedType("NotificationType", System.Reflection.BindingFlags.NonPublic);
            Func<string, string> alias = name => (string)TestProgram.Call(icon, "GetNotifyIconAlias", Enum.Parse(type, name));

            settings.UseCustomVpn = false;
            // With no custom VPN in use, the critical issue and subscribe states each map to their
            // own icon.
            Assert.Equal("IcoAppIssue", alias("CriticalIssue"));
            Assert.Equal("IcoAppNoSubscription", alias("Subscribe"));

            settings.UseCustomVpn = true;
            settings.DefineCustomVpn(data.CustomEntries.Single().Id);
            // Once a custom entry is defined, the network icon follows the connected Wi-Fi: secure
            // here, and unsecure after the switch to the open network.
            Assert.Equal("IcoAppReadySecure", alias("NetworkState"));
            Assert.Equal("IcoAppConnected", alias("VpnStateConnected"));

            TestProgram.Wifi("[Wi-Fi]\nCafe open connected\n");
            Assert.Equal("IcoAppReadyUnsecure", alias("NetworkState"));

            var resources = new System.Resources.ResourceManager("Torvarel.VpnShield.Properties.Resources", typeof(MainForm).Assembly);
            // Each alias must have an icon resource named as the alias plus 16.
            foreach (var name in new[] { "IcoAppIssue", "IcoAppNoSubscription", "IcoAppReadySecure", "IcoAppReadyUnsecure", "IcoAppConnected" })
            {
                Assert.IsType<Icon>(resources.GetObject(name + "16"));
            }

            // Restores the settings so later tests start without a custom VPN and on the secured
            // network.
            settings.UseCustomVpn = false;
            TestProgram.Wifi("[Wi-Fi]\nHomeNet secured connected\n");
        }
    }
}
