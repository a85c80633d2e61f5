using System.Collections.Concurrent;
using Torvarel.VpnShield.Common.Entries;
using Xunit;

namespace Torvarel.VpnShield.Tests
{
    [Collection("Storage")]
    public class WlanTests
    {
        private static WlanInterfaces Load()
        {
            var interfaces = new WlanInterfaces();
            interfaces.Load();
            return interfaces;
        }

        [Fact]
        public void InterfacesListTheFilesNetworksAndTheOptimalOnesSecurity()
        {
            TestStorage.Write("wlan.txt", "[Wi-Fi]\nHomeNet secured\nCafe open connected\n");

            var wifi = Assert.Single(Load());

            Assert.Equal(new[] { "HomeNet", "Cafe" }, System.Array.ConvertAll(wifi.Networks, item => item.Name));
            var network = Load().FindOptimalInterface().FindOptimalNetwork();
            Assert.Equal("Cafe", network.Name);
            Assert.False(network.Security);

            TestStorage.Write("wlan.txt", "[Wi-Fi]\nHomeNet secured\nCafe open\n");
            Assert.Null(Load().FindOptimalInterface());

            TestStorage.Write("wlan.txt", null);
            Assert.Empty(Load());
        }

        [Fact]
        public void AChangeOfTheWifiFileReachesTheWatcher()
        {
            TestStorage.Write("wlan.txt", "[Wi-Fi]\nHomeNet secured\nCafe open connected\n");
            var notifications = new BlockingCollection<WlanConnectionStateChangedArgs>();
            var watcher = new WlanWatcher((wifi, notification) => notifications.Add(new WlanConnectionStateChangedArgs(wifi, notification)));
            watcher.Register();
            try
            {
                System.Threading.Thread.Sleep(500);
                TestStorage.Write("wlan.txt", "[Wi-Fi]\nHomeNet secured connected\nCafe open\n");

                WlanConnectionStateChangedArgs args;
                Assert.True(notifications.TryTake(out args, 5000));
                Assert.Equal(WlanState.Disconnected, args.Notification.InterfaceState);
                Assert.True(notifications.TryTake(out args, 5000));
                Assert.Equal(WlanState.Connected, args.Notification.InterfaceState);
                Assert.Equal("HomeNet", args.Interface.FindOptimalNetwork().Name);
                Assert.True(args.Interface.FindOptimalNetwork().Security);
            }
            finally
            {
                watcher.Unregister();
            }
        }
    }
}
