using System.Linq;
using GuillotineApi;
using Xunit;

namespace Guillotine.Tests
{
    // The Players tab (FAAB bid groups, results, chop data) and first come, first served pickups, in league 301.
    public class PlayersTests
    {
        static void AddBidGroup(AppHarness app, int teamId, string playerId, int amount, params string[] drops)
        {
            lock (app.Server.State)
                app.Server.State.BidGroups.Add(new BidGroup { Id = app.Server.State.NewId(), LeagueId = 301, TeamId = teamId, Requested = { new Bid { Priority = 1, Amount = amount, PlayerId = playerId } }, Drops = drops.ToList() });
        }

        static string OpenNewBid(AppHarness app)
        {
            app.LogInAndCloseMyTeams();
            app.Do("tab Players");
            app.Do("tap CREATE WAIVER BID");
            app.Do("tap ADD PRIMARY PLAYER");
            return app.Do("tap Add #2");
        }

        // The hub shows the week's top chops and lists the team's bid groups with their links; its free agents
        // filter by position and show all players; it turns on the FAAB run notices.
        [Fact]
        public void PlayersHubListsBidGroupsAndTurnsOnFaabRunNotices()
        {
            using (var app = new AppHarness())
            {
                AddBidGroup(app, 3011, "P02", 45, "P13");
                app.LogInAndCloseMyTeams();
                var hub = app.Do("tab Players").Replace("\r", "");
                Assert.Contains("WEEK 3\n  - Marcus Dalton\n  QB", hub);
                Assert.Contains("[Marcus Dalton]\nQB\nHector Tate\nQ\nRB\n[45]\n[COPY]\n[DELETE]", hub);
                Assert.Contains("[FAAB RESULTS]", hub);

                var freeAgents = app.Do("tap FREE AGENTS");
                Assert.Contains("(o) Free agents only\n( ) All players", freeAgents.Replace("\r", ""));
                Assert.DoesNotContain("Hector Tate", app.Do("tap FLEX"));
                var allPlayers = app.Do("tap All players").Replace("\r", "");
                Assert.Contains("- Hector Tate\n  Q\n  RB", allPlayers);
                Assert.Contains("- Troy Archer\n  D\n  WR", allPlayers);
                app.Do("tap WAIVERS");

                var after = app.Do("tap NOTIFY ME OF FAAB RUNS");
                Assert.Contains("(Congratulations, you will now receive notifications of upcoming FAAB runs.)", after);
                Assert.DoesNotContain("NOTIFY ME", after);
                Assert.True(app.Server.State.UserByEmail("alice@example.com").NotifyUpcomingFaabRuns);
                Assert.Contains("Bob's Blades", app.Do("tap FAAB BALANCES"));
            }
        }

        // Copy makes a second group and opens it; delete asks first, then removes it.
        [Fact]
        public void CopyAndDeleteBidGroupFromTheHub()
        {
            using (var app = new AppHarness())
            {
                AddBidGroup(app, 3011, "P02", 45, "P13");
                app.LogInAndCloseMyTeams();
                app.Do("tab Players");
                app.Do("tap COPY");
                Assert.Contains("[entry Bid: 45]", app.Do("answer Yes"));
                Assert.Equal(2, app.Server.State.BidGroups.Count);

                app.Do("tap Back");
                Assert.Contains("Are you sure you want to delete this bid group?", app.Do("tap DELETE"));
                Assert.Contains("(Bid group deleted.)", app.Do("answer Yes"));
                Assert.Single(app.Server.State.BidGroups);
            }
        }

        // With free agency closed the hub says so, and bid groups cannot be changed.
        [Fact]
        public void ClosedFreeAgencyRefusesBidGroupChanges()
        {
            using (var app = new AppHarness())
            {
                AddBidGroup(app, 3011, "P02", 45, "P13");
                var league = app.Server.State.LeagueById(301);
                league.FaabOpen = league.FcfsOpen = false;
                app.LogInAndCloseMyTeams();
                var hub = app.Do("tab Players");
                Assert.Contains("Free agency is closed", hub);
                Assert.DoesNotContain("CREATE WAIVER BID", hub);
                Assert.Contains("(Bidding is currently closed for site maintenance.)", app.Do("tap DELETE"));
                Assert.Single(app.Server.State.BidGroups);
            }
        }

        // On the hub's free agent list a right swipe bids on the player while FAAB is open, else picks him up (FCFS).
        [Fact]
        public void SwipingAFreeAgentStartsABidOrAPickup()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams();
                app.Do("tab Players");
                app.Do("tap FREE AGENTS");
                Assert.Contains("PRIMARY PLAYER\n  [?]\n  - Ivan Nash", app.Do("swipe Ivan Nash right").Replace("\r", ""));

                app.Server.State.LeagueById(301).FaabOpen = false;
                app.Do("tap Back");
                app.Do("tap FREE AGENTS");
                var drop = app.Do("swipe Ivan Nash right");
                Assert.Contains("== FCFSDropPlayerPage ==", drop);
                Assert.Contains("Ivan Nash", drop);
            }
        }

        // Pick the player, bid, pick a drop, save: the group shows on the hub and the server keeps it.
        [Fact]
        public void PlaceFaabBidGroup()
        {
            using (var app = new AppHarness())
            {
                Assert.Contains("Marcus Dalton", OpenNewBid(app));
                app.Do("type Bid 50");
                app.Do("tap ADD DROP PLAYER");
                app.Do("tap Drop #2");
                app.Do("tap SUBMIT DROP PLAYER(S)");
                var hub = app.Do("tap Create Bid Group");

                Assert.Contains("[Marcus Dalton]\nQB\nHector Tate\nQ\nRB\n[50]", hub.Replace("\r", ""));
                var group = app.Server.State.BidGroups.Single();
                Assert.Equal(("P02", 50), (group.Requested.Single().PlayerId, group.Requested.Single().Amount));
                Assert.Equal(new[] { "P13" }, group.Drops);
            }
        }

        // A full roster needs a drop before the group can be saved; a bid over the budget is refused by the app,
        // and one over the balance the server holds by the server.
        [Fact]
        public void BidNeedsADropAndMustFitTheBudget()
        {
            using (var app = new AppHarness())
            {
                var page = OpenNewBid(app);
                Assert.Contains("Must drop a player to save waiver bid.", page);
                Assert.Contains("[Create Bid Group] (disabled)", page);

                app.Do("tap ADD DROP PLAYER");
                app.Do("tap Drop #2");
                app.Do("tap SUBMIT DROP PLAYER(S)");
                app.Do("type Bid 700");
                Assert.Contains("(Bid amount must be between 0 and your FAAB balance.)", app.Do("tap Create Bid Group"));

                app.Do("type Bid 50");
                lock (app.Server.State)
                    app.Server.State.TeamById(3011).Faab = 30;
                Assert.Contains("(Your bid of $50 for Marcus Dalton is more than your FAAB balance of $30.)", app.Do("tap Create Bid Group"));
                Assert.Empty(app.Server.State.BidGroups);
            }
        }

        // After a FAAB round the results list who won whom for how much, and the chop data the winning bids.
        [Fact]
        public void FaabRoundResultsAndChopData()
        {
            using (var app = new AppHarness())
            {
                AddBidGroup(app, 3011, "P02", 45, "P13");
                AddBidGroup(app, 3012, "P02", 70, "P26");
                Assert.Equal("2 bid group(s) processed, 1 player(s) awarded.", app.Server.State.RunFaabRound(301).Message);
                app.LogInAndCloseMyTeams();
                app.Do("tab Players");

                var results = app.Do("tap FAAB RESULTS").Replace("\r", "");
                Assert.Contains("[M. Dalton]", results);
                Assert.Contains("[Bob's Blades]\nNext highest:\n$\n70\n$45", results);
                app.Do("tap Close");

                var chopData = app.Do("tap CHOP DATA");
                Assert.Contains("[M. Dalton]", chopData);
                Assert.Contains("$70", chopData);
                // The season view also lists the seed's week-3 winners, who won nothing last week.
                Assert.Contains("[J. Ames]", app.Do("tap SEASON"));
            }
        }

        // League menu > Players > the player > DROP > Submit: the player joins the roster and the dropped one leaves.
        // Among all players a rostered player's row takes no tap.
        [Fact]
        public void FcfsPickupJoinsTheRosterAndDropsThePlayer()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams();
                app.Do("tap LEAGUE MENU");
                app.Do("tap Players");
                app.Do("tap All players");
                Assert.Contains("! Hector Tate is disabled\n== FCFSAddPlayerPage ==", app.Do("tap Hector Tate").Replace("\r", ""));
                Assert.Contains("Marcus Dalton", app.Do("tap Marcus Dalton"));
                Assert.Contains("Hector Tate", app.Do("tap DROP #2"));
                Assert.Contains("Marcus Dalton was added to your team and Hector Tate was dropped.", app.Do("tap Submit"));

                var lineup = app.Do("answer OK");
                Assert.Contains("[M. Dalton]", lineup);
                Assert.DoesNotContain("H. Tate", lineup);
            }
        }

        // In the FCFS period the lineup opens the free agents by position (FCFSAddPlayerTopThreePage); a player taken
        // meanwhile is refused with the server's message.
        [Fact]
        public void LineupFcfsPickupOfATakenPlayerShowsTheServersMessage()
        {
            using (var app = new AppHarness())
            {
                app.Server.State.LeagueById(301).FaabOpen = false;
                app.LogInAndCloseMyTeams();
                Assert.Contains("QUARTERBACKS", app.Do("tap FCFS Free Agents"));
                app.Do("tap ADD #1");
                app.Do("tap DROP #2");
                lock (app.Server.State)
                    app.Server.State.TeamById(3012).Roster.Add(new RosterSpot { PlayerId = "P02" });
                Assert.Contains("Marcus Dalton is already on Bob's Blades.", app.Do("tap Submit"));
                Assert.Contains(app.Server.State.TeamById(3011).Roster, r => r.PlayerId == "P13");
            }
        }
    }
}
