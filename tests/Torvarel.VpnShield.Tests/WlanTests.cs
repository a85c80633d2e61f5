/*
 * Tests how WlanInterfaces reads "wlan.txt": a bracketed interface header, then one network per
 * line marked secured or open and optionally connected. It also tests that a change to that file
 * reaches the watcher service's listeners. Both tests end by writing the starting content back
 * through TestProgram.Wifi. That call waits until the watcher has settled, so later tests see
 * HomeNet connected.
 */
using System;
using System.Collections.Concurrent;
using Torvarel.VpnShield.Common;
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
            // Cafe is the network marked connected, so it is the optimal one even though it is
            // open.
            TestStorage.Write("wlan.txt", "[Wi-Fi]\nHomeNet secured\nCafe open connected\n");

            var wifi = Assert.Single(Load());

            Assert.Equal(new[] { "HomeNet", "Cafe" }, System.Array.ConvertAll(wifi.Networks, item => item.Name));
            var network = Load().FindOptimalInterface().FindOptimalNetwork();
            Assert.Equal("Cafe", network.Name);
            Assert.False(network.Security);

            // With no network marked connected, no interface is optimal and the result is null.
            TestStorage.Write("wlan.txt", "[Wi-Fi]\nHomeNet secured\nCafe open\n");
            Assert.Null(Load().FindOptimalInterface());

            // A missing file gives an empty list, not an error.
            TestStorage.Write("wlan.txt", null);
            Assert.Empty(Load());
            TestProgram.Wifi("[Wi-Fi]\nHomeNet secured connected\n");
        }

        [Fact]
        public void AChangeOfTheWifiFileReachesTheWatcher()
        {
            var service = TestProgram.Service<IWlanWatcherService>();
            // Unregisters and registers the service again on a task thread and waits for that to
            // finish before listening.
            System.Threading.Tasks.Task.Run(() =>
            {
                service.UnregisterService();
                service.RegisterService();
            }).Wait();
            var notifications = new BlockingCollection<WlanConnectionStateChangedArgs>();
            EventHandler<WlanConnectionStateChangedArgs> handler = (sender, args) => notifications.Add(args);
            service.OnWlanStateChanged += handler;
            try
            {
                TestStorage.Write("wlan.txt", "[Wi-Fi]\nHomeNet secured\nCafe open connected\n");

                WlanConnectionStateChangedArgs args;
                // Earlier notifications may report other states, so the loop skips them until a
                // Connected one arrives. Each wait lasts at most eight seconds and fails the test
                // if nothing comes.
                do
                {
                    Assert.True(notifications.TryTake(out args, 8000));
                }
                while (args.Notification.InterfaceState != WlanState.Connected);
                Assert.Equal("Cafe", args.Interface.FindOptimalNetwork().Name);
                Assert.False(args.Interface.FindOptimalNetwork().Security);
            }
            finally
            {
                service.OnWlanStateChanged -= handler;
                TestProgram.Wifi("[Wi-Fi]\nHomeNet secured connected\n");
            }
        }
    }
}
