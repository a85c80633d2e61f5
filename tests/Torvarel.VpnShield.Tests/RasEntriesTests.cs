/*
 * Checks the phonebook-backed VPN entries: loading an entry's fields, creating, updating and
 * deleting entries, and the errors raised by a refused dial and by a duplicate name. Results are
 * read back by loading a new VpnEntries collection or by matching the phonebook text directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Xunit;

namespace Torvarel.VpnShield.Tests
{
    [Collection("Storage")]
    public class RasEntriesTests
    {
        private const uint UsePreSharedKey = 0x10;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from this single Office
        /// entry and from connections.txt rewritten with null content.
        /// </summary>
        public RasEntriesTests()
        {
            TestStorage.Write("connections.txt", null);
            TestStorage.Write("phonebook.txt",
                "[Office]\nPhoneNumber=vpn.office.example\nStrategy=3\nDeviceType=vpn\nDeviceName=WAN Miniport (L2TP)\n" +
                "UserName=alice\nPassword=secret\n");
        }

        /// <summary>
        /// Each call loads a new collection, so the assertions see the phonebook as stored rather
        /// than entries held in memory.
        /// </summary>
        private static VpnEntries Load()
        {
            var entries = new VpnEntries();
            entries.Load();
            return entries;
        }

        /// <summary>
        /// Finds the named section and the first Options2 hex value before the next '[', so a value
        /// from another section is never taken; for Options2=0x10 it returns 16.
        /// </summary>
        private static uint Options2(string name)
        {
            var text = File.ReadAllText(Path.Combine(TestStorage.Use(), "phonebook.txt"));
            var match = Regex.Match(text, @"\[" + Regex.Escape(name) + @"\][^\[]*Options2=0x([0-9a-f]+)");
            return Convert.ToUInt32(match.Groups[1].Value, 16);
        }

        [Fact]
        public void PhonebookEntriesLoadWithStrategyAndCredential()
        {
            var entry = Load().Single();

            Assert.Equal("Office", entry.Name);
            Assert.NotEqual(Guid.Empty, entry.Id);
            Assert.Equal("vpn.office.example", entry.Address);
            Assert.Equal(VpnStrategy.L2tp, entry.Strategy);
            Assert.Equal("vpn", entry.Device.Type);
            Assert.Equal("alice", entry.Credential.UserName);
            Assert.Null(entry.ConnectionHandle);
            // A separately loaded collection returns the entry by the same id, so ids stay stable
            // across loads.
            Assert.Equal("Office", Load().GetCachedEntry(entry.Id).Name);
        }

        [Fact]
        public void CreateUpdateAndDeleteChangeThePhonebook()
        {
            new VpnEntry
            {
                Name = "VPN Shield (de)",
                Address = "de.vpn.example",
                Strategy = VpnStrategy.Ikev2,
                Device = new VpnDevice("vpn", "WAN Miniport (IKEv2)"),
                Credential = new VpnCredential { UserName = "shield", Password = "pw" }
            }.Create();

            var entry = Load().Single(item => item.Name == "VPN Shield (de)");
            Assert.Equal(VpnStrategy.Ikev2, entry.Strategy);
            Assert.Equal("shield", entry.Credential.UserName);
            // The pre-shared-key bit is clear for IKEv2, set after switching to L2TP, and cleared
            // again for SSTP.
            Assert.Equal(0u, Options2(entry.Name) & UsePreSharedKey);
            Assert.False(entry.ReconnectIfDropped);

            entry.UpdateStrategy(VpnStrategy.L2tp);
            Assert.Equal(VpnStrategy.L2tp, Load().Get(entry.Id).Strategy);
            Assert.Equal(UsePreSharedKey, Options2(entry.Name) & UsePreSharedKey);

            entry.UpdateStrategy(VpnStrategy.Sstp);
            Assert.Equal(0u, Options2(entry.Name) & UsePreSharedKey);

            // Each update is checked on a fresh load, so it must be written to the phonebook.
            entry.UpdateReconnectIfDropped(true);
            Assert.True(Load().Get(entry.Id).ReconnectIfDropped);
            entry.UpdateReconnectIfDropped(false);
            Assert.False(Load().Get(entry.Id).ReconnectIfDropped);

            entry.Delete();
            // Deleting removes only the created entry, and Office remains.
            Assert.Null(Load().Get(entry.Id));
            Assert.Single(Load());
        }

        [Fact]
        public void ARefusedDialFailsWithConnectVpn()
        {
            TestStorage.Write("phonebook.txt", "[Office]\nPhoneNumber=vpn.office.example\nUserName=alice\nPassword=secret\nServerPassword=other\n");
            var office = Load().Single();

            // The refused dial throws ConnectVpn carrying the entry id and leaves no handle on the
            // entry or in a fresh load.
            var error = Assert.Throws<VsException>(() => office.Connect());

            Assert.Equal(VsErrorType.ConnectVpn, error.ErrorType);
            Assert.Equal(office.Id, error.EntryId);
            Assert.Null(office.ConnectionHandle);
            Assert.Null(Load().Single().ConnectionHandle);
        }

        [Fact]
        public void CreatingATakenNameFailsWithEntryCreateFailed()
        {
            // Creating an entry under an existing name throws Entry_CreateFailed and leaves the
            // existing Office entry unchanged.
            var error = Assert.Throws<VsException>(() => new VpnEntry
            {
                Name = "Office",
                Address = "other.example",
                Device = new VpnDevice("vpn", "WAN Miniport (SSTP)")
            }.Create());

            Assert.Equal(VsErrorType.Entry_CreateFailed, error.ErrorType);
            Assert.Equal("vpn.office.example", Load().Single().Address);
        }
    }
}
