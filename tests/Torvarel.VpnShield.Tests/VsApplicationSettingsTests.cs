/*
 * Tests loading, upgrading and saving of the "VPN Shield.settings" file in the test storage
 * folder. xUnit creates a new instance for each test, and the constructor deletes the file each
 * time. So every test starts with no file and writes only what it needs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Xunit;

namespace Torvarel.VpnShield.Tests
{
    [Collection("Storage")]
    public class VsApplicationSettingsTests
    {
        private readonly string _file;

        /// <summary>
        /// Deleting the file here keeps one test's saved settings out of the next test's Load.
        /// </summary>
        public VsApplicationSettingsTests()
        {
            _file = Path.Combine(TestStorage.Use(), "VPN Shield.settings");
            File.Delete(_file);
        }

        private static VsApplicationSettings Load()
        {
            var settings = new VsApplicationSettings();
            settings.Load();
            return settings;
        }

        /// <summary>
        /// These are the values a fresh or unreadable file must give: settings version 2, automatic
        /// start, connect and reconnect on, no custom profile, L2TP, and waits of 120 and 60.
        /// </summary>
        private static void AssertDefaults(VsApplicationSettings settings)
        {
            Assert.Equal(2, settings.SettingsVersion);
            Assert.True(settings.StartAutomatically);
            Assert.True(settings.ConnectAutomatically);
            Assert.True(settings.ReconnectAutomatically);
            Assert.False(settings.UseCustomVpnProfile);
            Assert.Empty(settings.CreatedVpnProfileIds);
            Assert.Equal(VpnStrategyUi.L2TP, settings.DefaultVpnStrategy);
            Assert.Equal(120, settings.WaitServerTaskTimeout);
            Assert.Equal(60, settings.WaitToTaskTimeout);
        }

        [Fact]
        public void MissingFileGivesUpgradedDefaults()
        {
            AssertDefaults(Load());
        }

        [Fact]
        public void CorruptFileGivesUpgradedDefaults()
        {
            // The XML is cut off mid-element, so Load must fall back to the defaults instead of
            // throwing.
            File.WriteAllText(_file, "<VsApplicationSettings><SettingsVersion>oops");
            AssertDefaults(Load());
        }

        [Fact]
        public void VersionZeroFileIsUpgradedToVersionTwo()
        {
            // In this version 0 file, StartAutomatically false must survive the upgrade. The PPTP
            // strategy becomes L2TP, and both timeouts of 5 become 120 and 60.
            File.WriteAllText(_file,
                "<?xml version=\"1.0\"?><VsApplicationSettings><SettingsVersion>0</SettingsVersion>" +
                "<StartAutomatically>false</StartAutomatically><DefaultVpnStrategy>PPTP</DefaultVpnStrategy>" +
                "<CreatedVpnProfileIds /><WaitServerTaskTimeout>5</WaitServerTaskTimeout>" +
                "<WaitToTaskTimeout>5</WaitToTaskTimeout></VsApplicationSettings>");

            var settings = Load();

            Assert.Equal(2, settings.SettingsVersion);
            Assert.False(settings.StartAutomatically);
            Assert.Equal(VpnStrategyUi.L2TP, settings.DefaultVpnStrategy);
            Assert.Equal(120, settings.WaitServerTaskTimeout);
            Assert.Equal(60, settings.WaitToTaskTimeout);
        }

        /// <summary>
        /// Round trip through Save and Load, including a list of ids and a combined flags value for
        /// LoggerLevel.
        /// </summary>
        [Fact]
        public void SavedSettingsLoadBack()
        {
            var id = Guid.NewGuid();
            var settings = Load();
            settings.ConnectAutomatically = false;
            settings.UseCustomVpnProfile = true;
            settings.CustomVpnProfileId = id;
            settings.CreatedVpnProfileIds = new List<Guid> { id };
            settings.DefaultVpnStrategy = VpnStrategyUi.Ikev2;
            settings.AccountLogin = "user-1";
            settings.LoggerLevel = VsLoggerLevel.Warning | VsLoggerLevel.Error;
            settings.Save();

            var loaded = Load();

            Assert.False(loaded.ConnectAutomatically);
            Assert.True(loaded.UseCustomVpnProfile);
            Assert.Equal(id, loaded.CustomVpnProfileId);
            Assert.Equal(new[] { id }, loaded.CreatedVpnProfileIds);
            Assert.Equal(VpnStrategyUi.Ikev2, loaded.DefaultVpnStrategy);
            Assert.Equal("user-1", loaded.AccountLogin);
            Assert.Equal(VsLoggerLevel.Warning | VsLoggerLevel.Error, loaded.LoggerLevel);
        }
    }
}
