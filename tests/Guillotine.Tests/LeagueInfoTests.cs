using System;
using System.Linq;
using Xunit;

namespace Guillotine.Tests
{
    // Live scoring, standings, graveyard, transactions, news and expert ranks of league 301 (alice's Alice's Axes).
    public class LeagueInfoTests
    {
        /// <summary>
        /// The caller owns the returned harness and disposes it.
        /// </summary>
        static AppHarness LoggedIn()
        {
            var app = new AppHarness();
            app.LogInAndCloseMyTeams("alice@example.com");
            return app;
        }

        // The league's teams and scores for a week; a team opens its scoreboard.
        [Fact]
        public void LiveScoringShowsTheTeamsScoresByWeek()
        {
            using (var app = LoggedIn())
            {
                var screen = app.Do("tap LIVE SCORING");
                Assert.Contains("Sunday Survivors", screen);
                Assert.Contains("Week 5", screen);
                // Week 5 has no points yet, so scores are 0.00 next to a projection.
                Assert.Contains("1st Carol's Cleavers 0.00 (proj 88.20", screen);

                screen = app.Do("tap < Week 4");
                Assert.Contains("1st Carol's Cleavers 99.40", screen);
                Assert.Contains("2nd Alice's Axes 94.30", screen);
                Assert.Contains("5th Erin's Edge 53.00", screen);

                screen = app.Do("tap Bob's Blades");
                Assert.Contains("popup: TeamScoreboardPopup", screen);
                Assert.Contains("Bob's Blades", screen);
                Assert.Contains("E. Brooks PHI", screen);
                Assert.Contains("- FLEX", screen);
            }
        }

        // The team scoreboard refreshes every 15 seconds: points scored meanwhile show without a tap.
        [Fact]
        public void TeamScoreboardRefreshesEveryFifteenSeconds()
        {
            using (var app = LoggedIn())
            {
                app.Do("tap LIVE SCORING");
                // The popup is open before the points are added, so only a refresh can show them.
                Assert.DoesNotContain("22.5", app.Do("tap Bob's Blades"));
                lock (app.Server.State)
                    app.Server.State.PlayerById("P10").Points.Add(22.5m);
                // At 5 s no refresh has run yet; 5 + 11 = 16 s passes the 15-second refresh.
                Assert.DoesNotContain("22.5", app.Do("wait 5"));
                Assert.Contains("22.5", app.Do("wait 11"));
            }
        }

        // Sorting: a second tap on a column turns its order; the standings sort by FAAB left.
        [Fact]
        public void ScoresAndStandingsSortByColumn()
        {
            using (var app = LoggedIn())
            {
                app.Do("tap LIVE SCORING");
                var screen = app.Do("tap SCORE");
                Assert.True(screen.IndexOf("Bob's Blades", StringComparison.Ordinal) < screen.IndexOf("Carol's Cleavers", StringComparison.Ordinal));

                app.Do("tap STANDINGS");
                screen = app.Do("tap FAAB").Replace("\r", "");
                // Bob's 89.95 lists before Alice's 96.6, so this FAAB sort runs low to high.
                Assert.True(screen.IndexOf("Bob's Blades\n  89.95", StringComparison.Ordinal) < screen.IndexOf("Alice's Axes\n  96.6", StringComparison.Ordinal));
                // A chopped team shows the week it was chopped.
                Assert.Contains("Lumberjacks\n  WEEK CHOPPED\n  1", screen);

                screen = app.Do("tap Carol's Cleavers");
                Assert.Contains("popup: TeamRosterPopupFL", screen);
                Assert.Contains("Carol's Cleavers", screen);
            }
        }

        // A swipe on the league header switches to the user's next league with a finished draft.
        [Fact]
        public void SwipeSwitchesLeagues()
        {
            using (var app = LoggedIn())
            {
                lock (app.Server.State)
                    app.Server.State.LeagueById(402).Draft.State = 3;
                Assert.Contains("Sunday Survivors", app.Do("tap LIVE SCORING"));
                var screen = app.Do("swipe LeagueHeader left");
                Assert.Contains("Commish Draft Club", screen);
                Assert.Contains("Alice's Club", screen);
                // The swipe also records the new league on the server as the user's last viewed
                // one.
                Assert.Equal(402, app.Server.State.Users.First(u => u.Email == "alice@example.com").LastViewedLeagueId);
                Assert.Contains("Sunday Survivors", app.Do("swipe LeagueHeader right"));
            }
        }

        // The league menu's standings: the remaining and the eliminated teams.
        [Fact]
        public void StandingsListRemainingAndEliminatedTeams()
        {
            using (var app = LoggedIn())
            {
                var screen = app.OpenLeagueData("Standings");
                Assert.Contains("popup: LeagueStandingsPopup", screen);
                Assert.Contains("Remaining Teams", screen);
                Assert.Contains("[Alice's Axes]\n96.60\n$640", screen.Replace("\r", ""));
                Assert.Contains("Eliminated Teams", screen);
                Assert.Contains("Erin's Edge\n80.85", screen.Replace("\r", ""));
            }
        }

        // A team tapped on My Teams makes its league the one viewed, with its league type.
        static void OpenFromMyTeams(AppHarness app, string team)
        {
            app.Do("tap LEAGUE MENU");
            app.Do("tap My Teams");
            // Dismisses the alert that opening My Teams shows.
            app.Do("answer OK");
            app.Do("tap " + team);
        }

        // Zombie leagues (type 204): the standings open the zombie page, humans by points, zombies by week infected
        // with the humans each infected.
        [Fact]
        public void ZombieLeagueStandingsListHumansAndZombies()
        {
            using (var app = LoggedIn())
            {
                OpenFromMyTeams(app, "Alice's Survivors");
                var screen = app.OpenLeagueData("Standings");
                Assert.Contains("== LeagueStandingsZombiePage ==", screen);
                Assert.Contains("Human Teams", screen);
                Assert.Contains("Bob's Bunker\n90.20", screen.Replace("\r", ""));
                Assert.Contains("Dave's Ghouls\n75.10", screen.Replace("\r", ""));
                // The view model is read directly to check list order and infection counts, which
                // the screen text alone does not show.
                var vm = (Guillotine.ViewModels.LeagueStandingsZombieViewModel)app.Phone.CurrentPage.BindingContext;
                Assert.Equal(new[] { "Bob's Bunker", "Alice's Survivors" }, vm.HumanTeams.Select(t => t.TeamName));
                Assert.Equal(new[] { "Dave's Ghouls", "Carol's Corpses" }, vm.ZombieTeams.Select(t => t.TeamName));
                // Counts line up with ZombieTeams: Dave's Ghouls 0, Carol's Corpses 1.
                Assert.Equal(new[] { 0, 1 }, vm.ZombieTeams.Select(t => t.HumansInfected));
            }
        }

        // Once a Last Man Standing league's season is over, its standings title the remaining team the champion.
        [Fact]
        public void EndedLastManStandingLeagueTitlesItsChampion()
        {
            using (var app = LoggedIn())
            {
                lock (app.Server.State)
                {
                    // EndWeek 4 lies before the current Week 5, so the season counts as over.
                    app.Server.State.LeagueById(301).LeagueTypeId = 201;
                    app.Server.State.LeagueById(301).EndWeek = 4;
                }
                // Opened from My Teams so the app picks up the league's new type; only that tap
                // sets it.
                OpenFromMyTeams(app, "Alice's Axes");
                var screen = app.OpenLeagueData("Standings");
                Assert.Contains("Guillotine Champion", screen);
                Assert.DoesNotContain("Remaining Teams", screen);
            }
        }

        // The graveyard: each week's chopped team, its score, and its roster with the chop week's points when opened.
        [Fact]
        public void GraveyardListsChoppedTeamsByWeek()
        {
            using (var app = LoggedIn())
            {
                var screen = app.OpenLeagueData("Graveyard");
                Assert.Contains("popup: GraveyardPopup", screen);
                // The newest chop is listed first: Week 2 above Week 1.
                Assert.Contains("Week 2\n  Erin's Edge\n  53.00 points", screen.Replace("\r", ""));
                Assert.Contains("Week 1\n  Lumberjacks\n  56.00 points", screen.Replace("\r", ""));
                // Expands the first entry's roster.
                screen = app.Do("tap arrow_down_green");
                Assert.Contains("Starters", screen);
                Assert.Contains("M. Dalton\n    LAR - QB\n    19.40 pts", screen.Replace("\r", ""));
            }
        }

        // On a fresh server the FAAB Report shows the latest FAAB run the seed records.
        [Fact]
        public void FaabReportShowsTheSeededLatestRun()
        {
            using (var app = LoggedIn())
            {
                var screen = app.OpenLeagueData("FAAB Report").Replace("\r", "");
                Assert.Contains("[E. Webb]", screen);
                // Alice's winning $360 bid is shown with the next-highest bid, $200.
                Assert.Contains("[Alice's Axes]\nNext highest:\n$\n360\n$200", screen);
            }
        }

        // A league without a FAAB run yet (Zombie Horde) opens an empty report.
        [Fact]
        public void FaabReportOfALeagueWithoutARunOpensEmpty()
        {
            using (var app = LoggedIn())
            {
                app.Do("tap MENU");
                // Switches the viewed league to Zombie Horde.
                app.Do("tap Zombie Horde");
                var screen = app.OpenLeagueData("FAAB Report");
                Assert.Contains("== popup: FAABResultsPopup ==", screen);
                // An empty result must open the popup without an error screen.
                Assert.DoesNotContain("app error", screen);
            }
        }

        // The transactions the other jobs made, filtered by team.
        [Fact]
        public void TransactionsListAddsDropsAndTradesByTeam()
        {
            using (var app = LoggedIn())
            {
                var s = app.Server.State;
                lock (s)
                {
                    var league = s.LeagueById(301);
                    // Adds three entries: a pickup for Bob's Blades (3012), a $40 FAAB pickup for
                    // 3013, and trade 6001 logged for 3012.
                    s.Log(league, GuillotineApi.TransactionType.FcfsPickup, s.TeamById(3012), "P09", "P57");
                    s.Log(league, GuillotineApi.TransactionType.FaabPickup, s.TeamById(3013), "P12", null, 40);
                    s.Log(league, GuillotineApi.TransactionType.Trade, s.TeamById(3012), trade: s.Trades.First(t => t.Id == 6001));
                }
                var screen = app.OpenLeagueData("Transactions");
                Assert.Contains("Darius Dunn", screen);
                Assert.Contains("Via FCFS", screen);
                Assert.Contains("FAAB $40", screen);
                Assert.Contains("Lumberjacks", screen);

                // Filtering by Bob's Blades keeps his pickup and the trade, and drops the other
                // team's FAAB entry.
                screen = app.Do("pick Bob's Blades");
                Assert.Contains("[picker : Bob's Blades]", screen);
                Assert.Contains("Darius Dunn", screen);
                Assert.Contains("Alice's Axes", screen);
                Assert.DoesNotContain("FAAB $40", screen);
                Assert.DoesNotContain("Lumberjacks", screen);
            }
        }

        // The News+ tab: player news, articles, videos and rankings.
        [Fact]
        public void NewsTabShowsNewsArticlesAndRankings()
        {
            using (var app = LoggedIn())
            {
                app.Do("tap LIVE SCORING");
                var screen = app.Do("tab News+");
                Assert.Contains("News Update: Hector Tate was a full participant", screen);
                Assert.Contains("Week 5 waiver wire: who to bid on", screen);
                Assert.Contains("Draft strategy for guillotine leagues", screen);
                Assert.Contains("- Jalen Stone", screen);

                screen = app.Do("tap ARTICLES");
                Assert.DoesNotContain("Week 5 waiver wire", screen);
                // "#2" picks the second element named Jalen Stone on the screen.
                Assert.Contains("popup: PlayerCardPopup", app.Do("tap Jalen Stone #2"));
            }
        }

        // The expert ranks by position; a position not yet published says so.
        [Fact]
        public void ExpertRanksShowEachPositionOnceItIsPublished()
        {
            using (var app = LoggedIn())
            {
                lock (app.Server.State)
                    app.Server.State.UnpublishedRankPositions.Add("TE");
                app.Do("tap LEAGUE MENU");
                var screen = app.Do("tap Valmetec Ranks");
                // The opening position shows Stone but not Tate; RB shows the reverse.
                Assert.Contains("[J. Stone]", screen);
                Assert.DoesNotContain("[H. Tate]", screen);

                screen = app.Do("tap RB");
                Assert.Contains("[H. Tate]", screen);
                Assert.DoesNotContain("[J. Stone]", screen);

                Assert.Contains("This week's rankings are not yet published", app.Do("tap TE"));
            }
        }
    }
}
