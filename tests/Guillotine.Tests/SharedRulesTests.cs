/*
 * Reads a serialized bid group back with the BidGroup constructor and checks that it returns the
 * same string and both save formats.
 */
using Guillotine.Shared.Models;
using Xunit;

namespace Guillotine.Tests
{
    public class SharedRulesTests
    {
        // A bid group travels between pages as BidGroupSerialized ("id:primary|contingencies:drops")
        // and is read back by the BidGroup(string) constructor.
        [Fact]
        public void BidGroupSerializedRoundTripsAndSplitsPrimaryFromContingencies()
        {
            // The id 12 comes before the first colon, and the drops come after the last one. The
            // middle holds two entries split by |, with the first (P100) expected as the primary
            // bid.
            var serialized = "12:1_1_P100_25|0_2_P200_10:1_P300|2_P400";

            var group = new BidGroup(serialized);

            Assert.Equal(12, group.BidGroupID);
            Assert.Equal("P100", group.PrimaryPlayer.PlayerID);
            Assert.Equal(25, group.PrimaryPlayer.BidAmount);
            Assert.Single(group.ContingencyPlayers);
            Assert.Equal("P200", group.ContingencyPlayers[0].PlayerID);
            Assert.Equal(serialized, group.BidGroupSerialized);
            // Each saved entry keeps an entry's second and fourth fields and then its player, so
            // "1_1_P100_25" becomes "1_25_P100".
            Assert.Equal("1_25_P100;2_10_P200", group.RequestedPlayersSerializedForSaving);
            Assert.Equal("1_P300;2_P400", group.DropPlayersSerializedForSaving);
        }
    }
}
