/*
 * Checks VpnEntryInfo.Create. A valid entry gives a new info each call, keeping its id, name and
 * strategy. An entry with an empty id or a blank name gives the one shared empty info.
 */
using System;
using Torvarel.VpnShield.Common.Entries;
using Xunit;

namespace Torvarel.VpnShield.Tests
{
    public class VpnEntryInfoTests
    {
        [Fact]
        public void ValidEntryKeepsItsIdNameAndStrategy()
        {
            var entry = new VpnEntry { Id = Guid.NewGuid(), Name = "Office", Strategy = VpnStrategy.L2tp };

            var info = VpnEntryInfo.Create(entry);

            Assert.False(info.IsEmpty());
            Assert.Equal(entry.Id, info.Id);
            // The text form is "id - Name [Strategy]".
            Assert.Equal(string.Format("{0} - Office [L2tp]", entry.Id), info.ToString());
            Assert.NotSame(info, VpnEntryInfo.Create(entry));
        }

        [Fact]
        public void InvalidEntryGivesTheSharedEmptyInfo()
        {
            var empty = VpnEntryInfo.Create();

            Assert.True(empty.IsEmpty());
            // An empty id alone is enough to get the shared empty instance.
            Assert.Same(empty, VpnEntryInfo.Create(new VpnEntry { Id = Guid.Empty, Name = "Office" }));
            // A name of only whitespace counts as missing, even with a real id.
            Assert.Same(empty, VpnEntryInfo.Create(new VpnEntry { Id = Guid.NewGuid(), Name = " " }));
            Assert.Equal(Guid.Empty + " - Unknown [Unknown]", empty.ToString());
        }
    }
}
