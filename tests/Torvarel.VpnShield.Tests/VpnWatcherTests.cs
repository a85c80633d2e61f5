using System;
using System.Collections.Concurrent;
using System.Linq;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Entries;
using Xunit;

namespace Torvarel.VpnShield.Tests
{
    [Collection("Storage")]
    public class VpnWatcherTests
    {
        public VpnWatcherTests()
        {
            TestStorage.Write("connections.txt", null);
            TestStorage.Write("phonebook.txt",
                "[Office]\nPhoneNumber=vpn.office.example\nStrategy=3\nDeviceType=vpn\nDeviceName=WAN Miniport (L2TP)\n" +
                "UserName=alice\nPassword=secret\nServerPassword=secret\n");
        }

        private static VpnEntry LoadOffice()
        {
            var entries = new VpnEntries();
            entries.Load();
            return entries.Single();
        }

        [Fact]
        public void DiallingAndHangingUpAreReportedToTheWatcher()
        {
            var events = new BlockingCollection<Tuple<VpnState, string>>();
            var watcher = new VpnWatcher((state, entry) => events.Add(Tuple.Create(state, entry.Name)));
            watcher.Register();
            try
            {
                var office = LoadOffice();
                office.Connect();
                Assert.NotNull(LoadOffice().ConnectionHandle);

                Tuple<VpnState, string> reported;
                Assert.True(events.TryTake(out reported, 5000));
                Assert.Equal(Tuple.Create(VpnState.Connected, "Office"), reported);

                office.Disconnect();
                Assert.Null(LoadOffice().ConnectionHandle);
                Assert.True(events.TryTake(out reported, 5000));
                Assert.Equal(Tuple.Create(VpnState.Disconnected, "Office"), reported);
            }
            finally
            {
                watcher.Unregister();
            }
        }

        [Fact]
        public void RefusedDialFailsWithConnectVpn()
        {
            var office = LoadOffice();
            office.Credential.Password = "wrong";

            var error = Assert.Throws<VsException>(() => office.Connect());

            Assert.Equal(VsErrorType.ConnectVpn, error.ErrorType);
            Assert.Equal(office.Id, error.EntryId);
            Assert.Null(LoadOffice().ConnectionHandle);
        }
    }
}
