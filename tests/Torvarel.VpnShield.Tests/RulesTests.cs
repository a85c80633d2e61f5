/*
 * Tests three rules of the program's services on the shared test storage. The first is which
 * server is picked for the current region. The second is how the periodic check clears a
 * subscription once it has expired. The third is how many connection records the statistics file
 * keeps. The services are started once through TestProgram and shared by every test. Each test
 * undoes the process-wide state it changes (region, default profile, event handlers) in a finally
 * block, so later tests start from the same point.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Torvarel.VpnShield.Common;
using Torvarel.VpnShield.Common.Models;
using Torvarel.VpnShield.Common.Utility;
using Xunit;

namespace Torvarel.VpnShield.Tests
{
    /// <summary>
    /// xUnit runs classes of one collection one after another; these classes share one storage
    /// folder and one set of services, so they must not run in parallel.
    /// </summary>
    [Collection("Storage")]
    public class RulesTests
    {
        /// <summary>
        /// Builds a subscription with one product that expires at the given time and one server per
        /// region. For example, "de" gives the address "de.vpn.example" with fixed credentials.
        /// </summary>
        private static Subscription Subscription(DateTime expiration, params string[] regions)
        {
            return new Subscription
            {
                Products = new[] { new Product { ExpirationDate = expiration } },
                Profile = new Profile
                {
                    Servers = regions.Select(region => new VpnServer { RegionName = region, Address = region + ".vpn.example", UserName = "shield", Password = "pw" }).ToArray()
                }
            };
        }

        /// <summary>
        /// Sets the region the framework reports as the current one.
        /// </summary>
        private static void Region(object region)
        {
            // Single throws unless exactly one non-public static field has type RegionInfo; the
            // test below depends on RegionInfo.CurrentRegion returning whatever is stored there.
            var field = typeof(RegionInfo).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Single(item => item.FieldType == typeof(RegionInfo));
            // Accepts either a saved RegionInfo, which is how the finally block restores it, or a
            // two-letter region name such as "FR".
            field.SetValue(null, region as RegionInfo ?? new RegionInfo((string)region));
        }

        [Fact]
        public void OptimalServerIsTheRegionsOrItsContinentsFallback()
        {
            var settings = TestProgram.Service<ISettingsService>();
            var data = TestProgram.Service<IDataService>();
            // The field is process-wide, so the original value is kept here and put back in the
            // finally block.
            var current = RegionInfo.CurrentRegion;
            try
            {
                // With servers us, hk, de and fr, FR has its own server. CA, JP and BE have none,
                // and the expected picks are us, hk and de.
                settings.DefaultProfile = Subscription(DateTime.UtcNow.AddDays(30), "us", "hk", "de", "fr").ToJsonEncrypt();
                Region("FR");
                Assert.Equal("fr", data.OptimalServer.RegionName);
                Region("CA");
                Assert.Equal("us", data.OptimalServer.RegionName);
                Region("JP");
                Assert.Equal("hk", data.OptimalServer.RegionName);
                Region("BE");
                Assert.Equal("de", data.OptimalServer.RegionName);

                // Without a us server, CA gets no server at all, so the result is null rather than
                // some other region.
                settings.DefaultProfile = Subscription(DateTime.UtcNow.AddDays(30), "hk", "de").ToJsonEncrypt();
                Region("CA");
                Assert.Null(data.OptimalServer);

                // With no default profile there are no servers, so the result is again null.
                settings.DefaultProfile = null;
                Assert.Null(data.OptimalServer);
            }
            finally
            {
                Region(current);
                settings.DefaultProfile = null;
            }
        }

        [Fact]
        public void AnExpiredSubscriptionIsCleanedUpByTheMinuteCheck()
        {
            // Clears the phonebook, so the later Assert.Empty sees only the removal of the entry
            // created here.
            TestProgram.Phonebook(null);
            var settings = TestProgram.Service<ISettingsService>();
            var data = TestProgram.Service<IDataService>();
            var state = TestProgram.Service<IAppStateService>();
            // The subscription expires two seconds from now. The first check runs before that and
            // must keep the entry. The 2500 ms sleep then passes the expiry with half a second to
            // spare.
            var subscription = Subscription(DateTime.UtcNow.AddSeconds(2), "de");
            settings.DefaultProfile = subscription.ToJsonEncrypt();
            Common.Entries.VpnEntry entry;
            Assert.True(TestProgram.Service<IDataManagerService>().TryCreateEntry(subscription.GetProfile().Servers[0], out entry));
            Assert.Equal(entry.Id, data.DefinedEntry.Id);
            var expired = false;
            EventHandler<GenericEventArgs<Subscription>> onExpired = (sender, args) => expired = true;
            state.OnSubscribeExpired += onExpired;
            try
            {
                // Invokes the private check handler through reflection; its single argument is
                // passed as null.
                TestProgram.Call(state, "OnPerformSubscribe_Check", new object[] { null });
                Assert.NotNull(data.DefinedEntry);

                System.Threading.Thread.Sleep(2500);
                TestProgram.Call(state, "OnPerformSubscribe_Check", new object[] { null });

                // After expiry the check is expected to clear the subscription, the default VPN id
                // and every entry.
                Assert.False(data.HasSubscribe);
                Assert.Equal(Guid.Empty, settings.DefaultVpnId);
                Assert.Empty(data.Entries);
                // The expiry event may arrive later than the check returns, so the flag is polled
                // for up to five seconds.
                Assert.True(TestProgram.WaitFor(() => expired));
            }
            finally
            {
                state.OnSubscribeExpired -= onExpired;
            }
        }

        [Fact]
        public void StatisticsKeepTheLastHundredRecordsInTheirFile()
        {
            var statistics = TestProgram.Service<IStatisticsService>();
            // The loop runs 101 times, S0 to S100, which is one record more than the file keeps.
            for (var i = 0; i <= 100; i++)
            {
                statistics.BeginConnect(new Common.Entries.VpnEntry { Name = "S" + i, Address = "s.example" });
            }

            var saved = JArray.Parse(File.ReadAllText(Path.Combine(TestStorage.Use(), "VPN Shield.statistics")));
            Assert.Equal(100, saved.Count);
            // The oldest record, S0, was dropped, so the file starts at S1 and ends at S100.
            Assert.Equal("S1", (string)saved[0]["Info"]["VpnName"]);
            Assert.Equal("S100", (string)saved[99]["Info"]["VpnName"]);
            Assert.Equal(100, statistics.GetStatistics().Length);
        }
    }
}
