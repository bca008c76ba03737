/*
 * Exercises trade offers in league 301 through the app, checking the screen text along with the
 * server's Trades list, rosters and FAAB. AddOffer writes extra offers straight into server state
 * before login, so the app loads them like any other offer. ProposeJensenAndFaabForRivers walks
 * the create-offer screens end to end. Several tests cover the case where the trade would push a
 * roster over its size: the app asks for drops first, and the action goes through only once the
 * drops are set.
 */
using System.Linq;
using GuillotineApi;
using Xunit;

namespace Guillotine.Tests
{
    // Proposing trades and answering offers in league 301 (alice 3011, bob 3012; seed offer 6001: bob's
    // Ray Jensen (P46) and $50 for alice's Van Hardy (P49)).
    public class TradeTests
    {
        static void AddOffer(AppHarness app, int id, int from, int to, string[] offered, string[] requested)
        {
            // The lock matches how the other tests write server state; the offer has no FAAB and
            // no drops.
            lock (app.Server.State)
                app.Server.State.Trades.Add(new Trade { Id = id, LeagueId = 301, OfferingTeamId = from, OtherTeamId = to, Offered = offered.ToList(), Requested = requested.ToList() });
        }

        /// <summary>
        /// True when the team's stored roster holds the player id, whatever his slot.
        /// </summary>
        static bool OnRoster(AppHarness app, int teamId, string playerId) => app.Server.State.TeamById(teamId).Roster.Any(r => r.PlayerId == playerId);

        // Launch > Create (their player, their FAAB, my player) > Submit: the offer shows for both teams.
        static string ProposeJensenAndFaabForRivers(AppHarness app)
        {
            // With no email given, the default user is the owner of team 3011, as the proposing
            // team's id in later assertions shows.
            app.LogInAndCloseMyTeams();
            app.Do("tab Players");
            app.Do("tap TRADES");
            app.Do("tap CREATE TRADE OFFER");
            // "tap #12" is the twelfth "tap" control on the other team's player list, and it picks
            // the player who is then stored as requested (P46).
            Assert.Contains("IN TRADE", app.Do("tap tap #12"));
            // The + opens the FAAB entry; the 20 typed here is stored as FaabRequested.
            app.Do("tap +");
            app.Do("type TextBox 20");
            app.Do("tap Next");
            // On the user's own player list, the fifth TRADE control picks the offered player,
            // P44.
            app.Do("tap TRADE #5");
            var review = app.Do("tap Next");
            Assert.Contains("Trading With: Bob's Blades", review);
            return app.Do("tap Submit Offer");
        }

        // Back from the review, the offer keeps what was added to it.
        [Fact]
        public void BackFromTheReviewKeepsTheOffer()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams();
                app.Do("tab Players");
                app.Do("tap TRADES");
                app.Do("tap CREATE TRADE OFFER");
                app.Do("tap tap #12");
                app.Do("tap +");
                app.Do("type TextBox 20");
                app.Do("tap Next");
                app.Do("tap TRADE #5");
                app.Do("tap Next");
                // Going back to the offer and forward again must rebuild the review from the same
                // choices rather than an empty offer.
                app.Do("back");
                var review = app.Do("tap Next");
                Assert.Contains("[Owen Rivers]", review);
                Assert.Contains("FAAB Dollars Received: $20", review);
            }
        }

        // The offer goes to bob and shows on both teams' trade pages.
        [Fact]
        public void ProposedTradeShowsForBothTeams()
        {
            using (var app = new AppHarness())
            {
                Assert.Contains("Your trade offer was sent to Bob's Blades.", ProposeJensenAndFaabForRivers(app));
                app.Do("answer OK");
                var sent = app.Server.State.Trades.Single(t => t.OfferingTeamId == 3011);
                // Exactly one offer from 3011 exists, with one player each way and a FAAB amount
                // of 20.
                Assert.Equal(("P44", "P46", 20), (sent.Offered.Single(), sent.Requested.Single(), sent.FaabRequested));

                app.Do("tap LEAGUE MENU");
                // Removing \r makes the expected text match whatever line endings the page uses.
                Assert.Contains("Trade Offered To:\nBob's Blades", app.Do("tap Trades").Replace("\r", ""));
                app.Do("back");
                app.Do("tab Roster");
                app.Do("tap fl_icon_Menu_Light");
                app.Do("tap Sign Out");
                // The other team's owner, after signing in, sees the same offer labelled from the
                // proposing team's side.
                app.LogInAndCloseMyTeams("bob@example.com");
                app.Do("tap LEAGUE MENU");
                Assert.Contains("Trade Offered By:\nAlice's Axes", app.Do("tap Trades").Replace("\r", ""));
            }
        }

        // A trade that leaves the proposing team over the roster size asks for its drops, then goes out with them.
        [Fact]
        public void ProposalOverTheRosterSizeAsksForDrops()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams();
                app.Do("tab Players");
                app.Do("tap TRADES");
                app.Do("tap CREATE TRADE OFFER");
                app.Do("tap tap #12");
                // A second requested player on the same list, with only one offered back, leaves
                // 3011 one player over the roster size.
                app.Do("tap TRADE #1");
                app.Do("tap Next");
                app.Do("tap TRADE #5");
                app.Do("tap Next");
                var drops = app.Do("tap Submit Offer");
                Assert.Contains("you must select 1 player(s) to drop", drops);

                // Choosing P08 and setting him as the drop satisfies the one required drop, and
                // the same offer is then submitted again.
                app.Do("tap Chris Upton");
                app.Do("tap SET DROP PLAYERS");
                Assert.Contains("Your trade offer was sent to Bob's Blades.", app.Do("tap Submit Offer"));
                var sent = app.Server.State.Trades.Single(t => t.OfferingTeamId == 3011);
                // The stored offer keeps both requested players and lists P08 as the offering
                // team's drop.
                Assert.Equal((2, "P08"), (sent.Requested.Count, sent.OfferingDrops.Single()));
            }
        }

        // Accepting on the league menu's trade page swaps players and FAAB; both rosters show it.
        [Fact]
        public void AcceptedTradeSwapsBothRosters()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams();
                app.Do("tap LEAGUE MENU");
                var offer = app.Do("tap Trades").Replace("\r", "");
                // Lists the seed offer 6001 as "You Get" and "You Give" columns, each followed by
                // its player and its FAAB amount.
                Assert.Contains("You Get\nYou Give\nJensen\nHardy\nFAAB: $50\nFAAB: $0", offer);

                Assert.Contains("(The trade offer has been accepted.)", app.Do("tap Accept"));
                Assert.True(OnRoster(app, 3011, "P46") && OnRoster(app, 3012, "P49"));
                Assert.False(OnRoster(app, 3011, "P49") || OnRoster(app, 3012, "P46"));
                // The expected pair is each team's FAAB after the seed offer's $50 has moved from
                // 3012 to 3011.
                Assert.Equal((690, 770), (app.Server.State.TeamById(3011).Faab, app.Server.State.TeamById(3012).Faab));

                // Going back to the lineup must already show the traded players swapped.
                var lineup = app.Do("back");
                Assert.Contains("R. Jensen", lineup);
                Assert.DoesNotContain("V. Hardy", lineup);
            }
        }

        // Reject (received) and withdraw (sent) on the Players hub: each asks first and is confirmed by a toast.
        [Fact]
        public void RejectAndWithdrawAreConfirmedByToasts()
        {
            using (var app = new AppHarness())
            {
                // Adds a sent offer from 3011, so the hub holds one received offer (the seed 6001)
                // and one sent offer; REJECT acts on the first and WITHDRAW on the second.
                AddOffer(app, 6002, 3011, 3012, new[] { "P08" }, new[] { "P10" });
                app.LogInAndCloseMyTeams();
                app.Do("tab Players");
                app.Do("tap TRADES");
                Assert.Contains("Are you sure you want to reject this trade?", app.Do("tap REJECT"));
                Assert.Contains("(The trade offer has been rejected.)", app.Do("answer Yes"));
                Assert.Contains("Are you sure you want to withdraw this trade?", app.Do("tap WITHDRAW"));
                Assert.Contains("(The trade offer has been withdrawn.)", app.Do("answer Yes"));

                var hub = app.Do("screen");
                Assert.Contains("Offers received: 0", hub);
                Assert.Contains("Offers sent: 0", hub);
                // Statuses are compared in list order, seed first, so the received offer must end
                // up Rejected and the sent one Withdrawn.
                Assert.Equal(new[] { TradeStatus.Rejected, TradeStatus.Withdrawn }, app.Server.State.Trades.Select(t => t.Status));
            }
        }

        // An accept that would put the team over the roster size asks for drops; the accept then goes through with them.
        [Fact]
        public void AcceptOverTheRosterSizeAsksForDrops()
        {
            using (var app = new AppHarness())
            {
                // Two players offered for one would put 3011 one player over the roster size on
                // accepting.
                AddOffer(app, 6002, 3012, 3011, new[] { "P46", "P50" }, new[] { "P49" });
                app.LogInAndCloseMyTeams();
                app.Do("tab Players");
                app.Do("tap TRADES");
                app.Do("tap ACCEPT");
                // The confirmed accept stops at the drop requirement instead of completing the
                // trade.
                Assert.Contains("you must select 1 player(s) to drop", app.Do("answer Yes"));

                app.Do("tap Chris Upton");
                Assert.Contains("Your player(s) to drop have been set.", app.Do("tap SET DROP PLAYERS"));
                app.Do("answer OK");
                // After the drop is set, the same accept is repeated, and this time the trade
                // swaps players and removes P08.
                app.Do("tap ACCEPT");
                Assert.Contains("(The trade offer has been accepted.)", app.Do("answer Yes"));
                Assert.True(OnRoster(app, 3011, "P50") && !OnRoster(app, 3011, "P08"));
            }
        }

        // An offer whose player has left the offering team fails with the server's message.
        [Fact]
        public void AcceptOfAStaleOfferShowsTheServersMessage()
        {
            using (var app = new AppHarness())
            {
                // Removing P46 from 3012's roster on the server makes seed offer 6001 stale before
                // the app ever loads it.
                lock (app.Server.State)
                    app.Server.State.TeamById(3012).Roster.RemoveAll(r => r.PlayerId == "P46");
                app.LogInAndCloseMyTeams();
                app.Do("tab Players");
                app.Do("tap TRADES");
                app.Do("tap ACCEPT");
                // The server refuses the accept, and the app shows its message in an "Action
                // Failed" alert.
                var failed = app.Do("answer Yes");
                Assert.Contains("-- alert: Action Failed --", failed);
                Assert.Contains("A player offered is no longer on Bob's Blades.", failed);
            }
        }
    }
}
