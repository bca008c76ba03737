/*
 * Drives the app through AppHarness as the owner of team 3011 in league 301, then checks two
 * things: the screen text the harness returns and the server's stored state under
 * app.Server.State. The helpers log in and read a player's stored slot by id, so each assertion
 * can compare what the phone shows with what the server kept. Some tests change server state under
 * a lock before acting, to make the server refuse a request. The logo tests hand a temporary file
 * to the app through the GUILLOTINE_PHOTO environment variable and remove it in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using GuillotineApi;
using Xunit;

namespace Guillotine.Tests
{
    // The roster jobs: set lineup, drop a player, rosters, player card, team settings, info pages.
    // Alice's team in league 301 (draft complete): starters QB Irving, RB Tate, RB Gill, WR Rivers, WR Hardy, TE Reed,
    // FLEX York; bench Upton (QB), Marsh, Payne, Ford; IR Webb.
    public class RosterTests
    {
        // Logs alice in on the phone and closes the My Teams flyout that opens on launch: the Roster tab shows.
        static AppHarness Alice()
        {
            // The caller owns the returned harness and must dispose it; every test here wraps the
            // call in a using block.
            var app = new AppHarness();
            app.LogInAndCloseMyTeams("alice@example.com");
            return app;
        }

        /// <summary>
        /// Looks team 3011 up again on each call, so an assertion made after an action reads the
        /// server's state as it is at that moment.
        /// </summary>
        static Team AliceTeam(AppHarness app) => app.Server.State.TeamById(3011);

        /// <summary>
        /// Returns null when the player id is not on the roster at all, thanks to FirstOrDefault
        /// and ?.; that null is how the drop tests prove a player is gone. Stored slot codes seen
        /// here are "QB" and "BN".
        /// </summary>
        static string SlotOf(AppHarness app, string playerId) => AliceTeam(app).Roster.FirstOrDefault(r => r.PlayerId == playerId)?.Slot;

        [Fact]
        public void SetLineupShowsTheSlotsAndStartsABenchPlayer()
        {
            using (var app = Alice())
            {
                var screen = app.Screen;
                // These labels must all be on the first screen after login, which is the Roster
                // tab with its starters, bench and IR sections.
                foreach (var line in new[] { "Alice's Axes", "STARTERS", "QB", "[T. Irving]", "FLX", "BENCH", "[C. Upton]", "IR", "[E. Webb]" })
                    Assert.Contains(line, screen);

                // Swiping the bench quarterback left reveals his MOVE control; the move list then
                // names each target slot by the team and position of its current occupant.
                app.Do("swipe C. Upton left");
                app.Do("tap MOVE");
                // Choosing the slot held by starter P03 swaps the two players: P08 takes QB and
                // P03 goes to BN, as the next assertions check in stored state.
                var after = app.Do("tap LAC - QB");

                Assert.Contains("(Lineups updated)", after);
                Assert.Equal("QB", SlotOf(app, "P08"));
                Assert.Equal("BN", SlotOf(app, "P03"));
                // The new starter must be listed above the BENCH heading and the former starter
                // below it.
                Assert.True(after.IndexOf("[C. Upton]") < after.IndexOf("BENCH") && after.IndexOf("BENCH") < after.IndexOf("[T. Irving]"));
            }
        }

        // Moves go through ProcessMovePlayerRequest: a player's move shows only the slots he fits;
        // a starter sits (to the bench) and a bench player starts in the open slot.
        [Fact]
        public void MovesShowOnlyTheSlotsThatFitAndAreStored()
        {
            using (var app = Alice())
            {
                app.Do("swipe C. Upton left");
                // Opening the move list only shows choices and changes nothing, so P08 is still
                // stored on the bench; no RB slot is offered to a quarterback.
                Assert.DoesNotContain("BUF - RB", app.Do("tap MOVE"));
                Assert.Equal("BN", SlotOf(app, "P08"));

                app.Do("swipe T. Irving left");
                app.Do("tap MOVE");
                // Sitting the starting quarterback leaves his slot empty; \s+ allows any
                // whitespace between the slot label and "Empty".
                Assert.Matches(@"QB\s+Empty", app.Do("tap MOVE TO BENCH"));
                Assert.Equal("BN", SlotOf(app, "P03"));

                app.Do("swipe C. Upton left");
                app.Do("tap MOVE");
                // The bench quarterback can then be started in the now-empty QB slot.
                Assert.Contains("(Lineups updated)", app.Do("tap Empty"));
                Assert.Equal("QB", SlotOf(app, "P08"));
            }
        }

        [Fact]
        public void DropFromTheLineupAsksThenDrops()
        {
            using (var app = Alice())
            {
                // The first DROP control on the lineup belongs to the IR player P34, as the
                // confirmation text shows.
                Assert.Contains("Are you sure you want to drop Evan Webb (RB)?", app.Do("tap DROP"));
                app.Do("answer Cancel");
                // Cancel must leave P34 on the roster; only Yes removes him, after which SlotOf
                // returns null.
                Assert.NotNull(SlotOf(app, "P34"));

                app.Do("tap DROP");
                var screen = app.Do("answer Yes");

                Assert.Contains("(Evan Webb has been dropped.)", screen);
                Assert.DoesNotContain("E. Webb", screen);
                Assert.Null(SlotOf(app, "P34"));
            }
        }

        // The other screen of the job: MOVE, then HERE on a target; its player links open the PlayerCardPage route.
        [Fact]
        public void EditLineupMovesWithMoveAndHere()
        {
            using (var app = Alice())
            {
                app.Do("tap EDIT LINEUP");
                // "#8" picks the eighth MOVE control on the edit screen; the assertion that
                // follows shows it belongs to P08, and tapping HERE puts him in the QB slot.
                app.Do("tap MOVE #8");
                var screen = app.Do("tap HERE");

                Assert.Equal("QB", SlotOf(app, "P08"));
                Assert.True(screen.IndexOf("[Chris Upton]") < screen.IndexOf("BENCH"));
                var card = app.Do("tap Chris Upton");
                Assert.Contains("== PlayerCardPage ==", card);
                Assert.Contains("Rank QB", card);
            }
        }

        [Fact]
        public void CommissionerLinksShowOnlyInTheUsersPrivateLeague()
        {
            using (var app = new AppHarness())
            {
                // League 402's draft is marked complete before login, so the app treats that
                // league as in season when it loads it.
                lock (app.Server.State)
                    app.Server.State.LeagueById(402).Draft.State = DraftStateCode.Complete;
                app.LogIn("alice@example.com");
                // The first screen after closing the flyout is team 3011's league, where the
                // commissioner link must not appear.
                Assert.DoesNotContain("EDIT LEAGUE SETTINGS", app.Do("tap Close"));

                app.Do("tap fl_icon_Menu_Light");
                var club = app.Do("tap Commish Draft Club");

                Assert.Contains("Alice's Club", club);
                Assert.Contains("[PRIVATE LEAGUE SETTINGS]", club);
                var popup = app.Do("tap EDIT LEAGUE SETTINGS");
                Assert.Contains("Edit League Settings", popup);
                Assert.Contains("(web: https://website.example/EditSettings.aspx?ltuid=74021)", popup);
            }
        }

        [Fact]
        public void DropPlayerPageFromTheLeagueMenuMakesHimAFreeAgent()
        {
            using (var app = Alice())
            {
                // The Drop Player page opens from the league menu and lists the team's players;
                // the first minus icon belongs to P03.
                Assert.Contains("[T. Irving]", app.OpenLeagueData("Drop Player"));

                Assert.Contains("Are you sure you want to drop Tyler Irving (QB)?", app.Do("tap icon_minus #1"));
                var screen = app.Do("answer Yes");

                Assert.Contains("(Tyler Irving has been dropped.)", screen);
                Assert.DoesNotContain("T. Irving", screen);
                // After the drop, no team in league 301 owns P03, which means he is a free agent
                // again.
                Assert.Null(app.Server.State.OwnerOf(app.Server.State.LeagueById(301), "P03"));
            }
        }

        [Fact]
        public void DroppingAPlayerAlreadyGoneShowsTheServersRefusal()
        {
            using (var app = Alice())
            {
                app.OpenLeagueData("Drop Player");
                // The player is dropped on the server after the page has loaded, so the page still
                // lists him and the request fails on the server.
                lock (app.Server.State)
                    app.Server.State.DropPlayer(app.Server.State.LeagueById(301), AliceTeam(app), "P03");

                app.Do("tap icon_minus #1");
                var screen = app.Do("answer Yes");

                Assert.Contains("-- alert: Action Failed --", screen);
                // The app shows the server's own refusal text inside an "Action Failed" alert.
                Assert.Contains("Tyler Irving is not on your roster.", screen);
            }
        }

        [Fact]
        public void RostersShowAnotherTeamsPlayers()
        {
            using (var app = Alice())
            {
                // Another team's roster can be reached two ways: the LEAGUE ROSTERS popup, and the
                // league menu's Rosters page with its TeamPicker.
                Assert.Contains("[Bob's Blades]", app.Do("tap LEAGUE ROSTERS"));
                var lineup = app.Do("tap Bob's Blades");
                Assert.Contains("popup: TeamRosterPopupFL", lineup);
                Assert.Contains("[E. Brooks]", lineup);
                app.Do("tap Close");

                app.Do("tap LEAGUE MENU");
                app.Do("tap Rosters");
                var roster = app.Do("pick TeamPicker Carol's Cleavers");
                Assert.Contains("[J. Stone]", roster);
                Assert.Contains("Bench", roster);
            }
        }

        [Fact]
        public void PlayerCardShowsThePlayerHisNewsAndArticles()
        {
            using (var app = Alice())
            {
                var card = app.Do("tap H. Tate");

                Assert.Contains("popup: PlayerCardPopup", card);
                Assert.Contains("Hector", card);
                Assert.Contains("Alice's Axes", card);
                Assert.Contains("Hector Tate was a full participant in Wednesday's practice.", card);
                // GAME LOG and ARTICLES are tabs inside the same card popup; X closes the card and
                // returns to the lineup page.
                Assert.Contains("Week 2: 17.70 pts", app.Do("tap GAME LOG"));
                Assert.Contains("[Surviving the chop: lineup advice for week 5]", app.Do("tap ARTICLES"));
                Assert.Contains("== SetLineupPage ==", app.Do("tap X"));
            }
        }

        // Where the draft is on, the card offers DRAFT and QUEUE, and the draft room acts on the choice.
        [Fact]
        public void FromTheDraftRoomTheCardQueuesAndDraftsThePlayer()
        {
            using (var app = new AppHarness())
            {
                app.LogIn("alice@example.com");
                app.Do("tap Draft Night Live");
                app.Do("wait 2");
                // League 401's draft is live, so the card opened from the draft room offers
                // drafting and queueing.
                var draft = app.Server.State.LeagueById(401).Draft;

                var card = app.Do("tap Chris Upton");
                Assert.Contains("[Draft]", card);
                app.Do("tap QUEUE");
                // QUEUE stores P08 in team 4011's queue on the server; reopening the card then
                // offers to remove him from it.
                Assert.Contains("P08", draft.Queues[4011]);

                Assert.Contains("[REMOVE FROM QUEUE]", app.Do("tap Chris Upton"));
                Assert.Contains("Are you sure you want to draft Chris Upton (QB)?", app.Do("tap DRAFT"));
                app.Do("answer Yes");
                // Confirming DRAFT records a pick of P08 for team 4011.
                Assert.Contains(draft.Picks, p => p.PlayerId == "P08" && p.TeamId == 4011);
            }
        }

        [Fact]
        public void TeamSettingsRenameTheTeamSetASwitchAndUploadALogo()
        {
            var photo = Path.Combine(Path.GetTempPath(), "logo-" + Guid.NewGuid().ToString("N") + ".png");
            // Only the file's name and bytes matter here: the bytes are compared later with the
            // logo the server stores.
            File.WriteAllBytes(photo, new byte[] { 137, 80, 78, 71 });
            // The photo path reaches the app through this environment variable; the finally block
            // clears it and deletes the file even when an assertion fails.
            Environment.SetEnvironmentVariable("GUILLOTINE_PHOTO", photo);
            try
            {
                using (var app = Alice())
                {
                    var team = AliceTeam(app);
                    // The switch value is captured before the switch is tapped, so the later
                    // NotEqual proves that SUBMIT saved the toggled value.
                    var trade = team.TradeNotifications;
                    app.Do("tap TEAM SETTINGS");
                    app.Do("type Team Name Axes of Alice");
                    app.Do("tap ReceiveTradeNotifications");
                    Assert.Contains("(Team settings saved.)", app.Do("tap SUBMIT"));
                    Assert.Equal("Axes of Alice", team.Name);
                    Assert.NotEqual(trade, team.TradeNotifications);

                    var screen = app.Do("tap UPLOAD LOGO");
                    Assert.EndsWith(".png", team.Logo);
                    Assert.Contains(team.Logo, screen);
                    // The server keeps uploaded logos keyed by the team's logo name, holding
                    // exactly the picked file's bytes.
                    Assert.Equal(File.ReadAllBytes(photo), app.Server.State.Logos[team.Logo]);

                    // Leaving the Roster tab and coming back must show the new team name, not the
                    // one loaded at login.
                    app.Do("tab Live Scoring");
                    Assert.Contains("Axes of Alice", app.Do("tab Roster"));
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("GUILLOTINE_PHOTO", null);
                File.Delete(photo);
            }
        }

        [Fact]
        public void TeamSettingsRefuseATakenNameAndAFileThatIsNoImage()
        {
            var photo = Path.Combine(Path.GetTempPath(), "logo-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(photo, "not a picture");
            Environment.SetEnvironmentVariable("GUILLOTINE_PHOTO", photo);
            try
            {
                using (var app = Alice())
                {
                    app.Do("tap TEAM SETTINGS");
                    app.Do("type Team Name Bob's Blades");
                    // The name already belongs to another team in league 301, so the rename is
                    // refused and the stored name stays unchanged.
                    Assert.Contains("(Another team in this league already has that name.)", app.Do("tap SUBMIT"));
                    Assert.Equal("Alice's Axes", AliceTeam(app).Name);

                    var screen = app.Do("tap UPLOAD LOGO");
                    Assert.Contains("-- alert: Upload failed --", screen);
                    Assert.Contains("Only PNG, JPG or GIF images can be used as a logo.", screen);
                    // A refused upload leaves the team's logo as the empty string.
                    Assert.Equal("", AliceTeam(app).Logo);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("GUILLOTINE_PHOTO", null);
                File.Delete(photo);
            }
        }

        // League settings, the info pages and the in-app browser are web views: the phone shows their title and address.
        [Fact]
        public void WebPagesShowTheirTitleAndAddress()
        {
            using (var app = Alice())
            {
                var settings = app.Do("tap LEAGUE SETTINGS");
                Assert.Contains("LEAGUE SETTINGS", settings);
                Assert.Contains("(web: https://website.example/LeagueSummaryMobile.aspx?ltuid=73011)", settings);
                app.Do("back");

                app.Do("tap MY ACCOUNT");
                // Each pair is a link's text and the title its web page shows, which is not always
                // the same as the link text.
                foreach (var (link, title) in new[] { ("Terms and Conditions", "Terms"), ("Privacy Policy", "Privacy"), ("Responsible Gaming", "Responsible Play"), ("About", "About"), ("Support", "Support") })
                {
                    var page = app.Do("tap " + link);
                    Assert.Contains("== " + title + " ==", page);
                    Assert.Contains("(web: https://", page);
                    app.Do("back");
                }
                app.Do("back");

                var browser = app.Do("tap START/SIT TOOL");
                Assert.Contains("popup: BrowserWrapperPopup", browser);
                Assert.Contains("Start Sit Tool", browser);
                Assert.Contains("(web: https://www.tortafen.com/tools/start-sit?affiliate=guillotine)", browser);
            }
        }
    }
}
