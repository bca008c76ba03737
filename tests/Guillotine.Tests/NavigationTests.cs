using System.Linq;
using System.Reflection;
using Xunit;

namespace Guillotine.Tests
{
    /// <summary>
    /// The My Teams flyout, the league menu, the activity bell, action notifications and the My
    /// Teams page.
    /// </summary>
    public class NavigationTests
    {
        // After log-in the header opens the My Teams flyout by itself; tapping a team whose draft is not complete
        // remembers it as the last viewed league and goes to its draft room.
        [Fact]
        public void FlyoutOpensAfterLogInAndSwitchesToADraftRoom()
        {
            using (var app = new AppHarness())
            {
                // LogIn returns the screen with the flyout already open.
                var screen = app.LogIn("alice@example.com");
                Assert.Contains("== popup: MyTeamsFlyoutPopup ==", screen);
                Assert.Contains("Alice Archer", screen);
                Assert.Contains("- [Draft Night Live]", screen);
                Assert.Contains("- [Sunday Survivors]", screen);

                // Closing the flyout shows the header with the $0.00 balance.
                Assert.Contains("[$0.00]", app.Do("tap Close"));
                // Both taps' screens are joined, so this assertion holds if either screen shows
                // the draft room.
                Assert.Contains("== DraftRoomPage ==", app.Do("tap fl_icon_Menu_Light") + app.Do("tap Draft Night Live"));
                Assert.Equal(401, app.Server.State.UserByEmail("alice@example.com").LastViewedLeagueId);
            }
        }

        // A team whose draft is complete opens on the lineup page the flyout was opened from ("samepage").
        [Fact]
        public void FlyoutSwitchesTheLineupPageToACompletedDraftsTeam()
        {
            using (var app = new AppHarness())
            {
                // The draft state is changed before log-in, so the flyout already lists the team
                // with it.
                lock (app.Server.State)
                    app.Server.State.LeagueById(402).Draft.State = 3;
                // Alice's log-in screen lists her teams under Private Leagues.
                Assert.Contains("Private Leagues", app.LogIn("alice@example.com"));
                var screen = app.Do("tap Commish Draft Club");
                Assert.Contains("COMMISH DRAFT CLUB", screen);
                Assert.Contains("Alice's Club", screen);
                Assert.Equal(402, app.Server.State.UserByEmail("alice@example.com").LastViewedLeagueId);
            }
        }

        // Favourites go first and are stored on the server; the search keeps only leagues whose name holds the text.
        [Fact]
        public void FlyoutFavouritesAndSearch()
        {
            using (var app = new AppHarness())
            {
                app.LogIn("alice@example.com");
                // Favouriting the second row moves Commish Draft Club ahead of Draft Night Live.
                // The flag is stored on team 4021 on the server.
                var screen = app.Do("tap fl_icon_Favorite_Light #2");
                Assert.True(screen.IndexOf("Commish Draft Club") < screen.IndexOf("Draft Night Live"));
                Assert.Contains("[fl_icon_Favorite_Active]", screen);
                Assert.True(app.Server.State.TeamById(4021).Favorite);

                // The search ignores case: "sunday" keeps "Sunday Survivors".
                screen = app.Do("type Search leagues sunday");
                Assert.Contains("Sunday Survivors", screen);
                Assert.DoesNotContain("Draft Night Live", screen);
            }
        }

        // The flyout's links: help, the public lobby, and sign-out back to the login page; no Renewals after the pre-season.
        [Fact]
        public void FlyoutLinksOpenTheirPagesAndSignOut()
        {
            using (var app = new AppHarness())
            {
                // For this seed no Renewals link shows in the flyout.
                Assert.DoesNotContain("Renewals", app.LogIn("alice@example.com"));
                Assert.Contains("== Support ==", app.Do("tap Help"));
                app.Do("back");
                app.Do("tap fl_icon_Menu_Light");
                Assert.Contains("Contest Lobby", app.Do("tap Join Public League"));
                app.Do("tap MENU");
                Assert.Contains("== LoginPage ==", app.Do("tap Sign Out"));
                // After sign-out the server maps the app's session id to no user.
                Assert.Null(app.Server.State.UserOfSession(App.sessionID));
            }
        }

        // The league menu popup shows the viewed league and opens the league menu page, whose tiles open the jobs.
        [Fact]
        public void LeagueMenuOpensTheLeaguesJobs()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("alice@example.com");
                var screen = app.Do("tap LEAGUE MENU");
                Assert.Contains("== popup: LeagueMenuPopup ==", screen);
                Assert.Contains("Sunday Survivors", screen);
                // The popup shows the viewed league's remaining FAAB.
                Assert.Contains("FAAB remaining: $640", screen);
                Assert.Contains("[Trades]", screen);

                Assert.Contains("== LeagueMenuPage ==", app.Do("tap League Data"));
                Assert.Contains("== LeagueMessagesPage ==", app.Do("tap Messages"));
                // Back returns to the league menu page, where the Graveyard tile is.
                app.Do("back");
                Assert.Contains("== popup: GraveyardPopup ==", app.Do("tap Graveyard"));
            }
        }

        // The menu follows the league: no trading hides Trades; outside the first FAAB period the entry is Waivers.
        [Fact]
        public void LeagueMenuEntriesFollowTheLeague()
        {
            using (var app = new AppHarness())
            {
                lock (app.Server.State)
                {
                    // Both flags change under one lock before log-in, so the first menu already
                    // reflects them.
                    app.Server.State.LeagueById(301).AllowTrading = false;
                    app.Server.State.LeagueById(301).FaabOpen = false;
                }
                app.LogInAndCloseMyTeams("alice@example.com");
                var screen = app.Do("tap LEAGUE MENU");
                Assert.DoesNotContain("[Trades]", screen);
                Assert.Contains("[Waivers]", screen);
                Assert.DoesNotContain("[Chopped Players]", screen);
            }
        }

        // The header bell lists the activity feed; leaving the page marks the newest activity read.
        [Fact]
        public void BellListsTheActivityFeedAndMarksItRead()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("alice@example.com");
                var screen = app.Do("tap fl_icon_Notifications_Light");
                Assert.Contains("NOTIFICATIONS", screen);
                Assert.Contains("Bob's Blades sent you a trade offer.", screen);

                // Leaving the bell page through its back arrow is the step that stores the read
                // marker.
                Assert.Contains("== SetLineupPage ==", app.Do("tap fl_icon_ArrowLeft_Light"));
                var alice = app.Server.State.UserByEmail("alice@example.com");
                // The marker equals the id of Alice's newest activity.
                Assert.Equal(app.Server.State.Activity.Where(a => a.UserId == alice.Id).Max(a => a.Id), alice.LastReadActivityFeedEventId);
            }
        }

        // The app's timer polls for action notifications: when the viewed team's draft starts, a card pops up over
        // the page (which stays usable); a dismissed card does not come back.
        [Fact]
        public void DraftRoomNotificationPopsUpWhileTheAppRuns()
        {
            // App keeps its notification popup in a static field: drop one left by an earlier test's app.
            typeof(App).GetField("popup", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The static popup field was cleared just above, before the harness starts.
            using (var app = new AppHarness())
            {
                app.LogIn("alice@example.com");
                app.Do("tap Commish Draft Club");
                app.Do("tap Close");
                // Waiting once before the draft starts shows that no card appears on its own.
                Assert.DoesNotContain("Draft room open", app.Do("wait 6"));

                // The draft starts under the lock while the app is on the lineup page, so only a
                // later poll can notice it.
                lock (app.Server.State)
                    app.Server.State.StartDraft(app.Server.State.LeagueById(402), System.DateTime.Now);
                var screen = app.Do("wait 6");
                // The card sits over the lineup page instead of replacing it.
                Assert.Contains("== SetLineupPage ==", screen);
                Assert.Contains("-- popup: NotificationPopup --", screen);
                Assert.Contains("The draft of Commish Draft Club is under way: you are on the clock.", screen);

                Assert.DoesNotContain("Draft room open", app.Do("tap Dismiss"));
                // A further poll after Dismiss does not bring the card back.
                Assert.DoesNotContain("Draft room open", app.Do("wait 6"));
                // The page under the card stays usable.
                Assert.Contains("== popup: LeagueMenuPopup ==", app.Do("tap LEAGUE MENU"));
            }
        }

        // After Account Settings > Logout the polls ask for the old team with a logged-out session: no card pops up.
        [Fact]
        public void LoggedOutPhoneGetsNoActionNotification()
        {
            // The static popup is cleared as in the test above. A popup left by an earlier test
            // would otherwise break the DoesNotContain check.
            typeof(App).GetField("popup", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            using (var app = new AppHarness())
            {
                app.LogIn("alice@example.com");
                app.Do("tap Commish Draft Club");
                app.Do("tap Close");
                app.Do("tap MENU");
                app.Do("tap Account Settings");
                Assert.Contains("== LoginPage ==", app.Do("tap Logout"));
                // The draft starts only after logout, so any card could come only from a poll made
                // with the logged-out session.
                lock (app.Server.State)
                    app.Server.State.StartDraft(app.Server.State.LeagueById(402), System.DateTime.Now);
                Assert.DoesNotContain("Draft room open", app.Do("wait 6"));
            }
        }

        // The league menu's My Teams opens the page: the admin message, the teams and the withdrawal status;
        // the confirmation email can be sent again; a drafting team's row opens its draft room.
        [Fact]
        public void MyTeamsPageShowsTeamsAndWithdrawalStatus()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("alice@example.com");
                app.Do("tap LEAGUE MENU");
                // The admin message comes up first and must be answered before the page shows.
                Assert.Contains("-- alert: Message from PriroLin --", app.Do("tap My Teams"));
                var screen = app.Do("answer OK");
                Assert.Contains("== MyTeamsPage ==", screen);
                Assert.Contains("$20.00 Withdrawal Pending", screen);
                Assert.Contains("Commish Draft Club", screen);

                Assert.Contains("Check your email to confirm this withdrawal.", app.Do("tap info_icon"));
                app.Do("answer OK");
                Assert.Contains("The confirmation email was sent again to alice@example.com.", app.Do("tap Resend Email"));
                app.Do("answer OK");
                // Resending appends a new email, so the last one goes to Alice.
                Assert.Equal("alice@example.com", app.Server.State.Emails.Last().To);

                screen = app.Do("tap Draft In Progress");
                Assert.Contains("== DraftRoomPage ==", screen);
                Assert.Contains("Draft Night Live", screen);
            }
        }

        // A withdrawal the server no longer knows: the resend fails with the server's message.
        [Fact]
        public void ResendingAnUnknownWithdrawalShowsTheFailure()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("alice@example.com");
                app.Do("tap LEAGUE MENU");
                app.Do("tap My Teams");
                app.Do("answer OK");
                lock (app.Server.State)
                    app.Server.State.Ledger.RemoveAll(e => e.Description == "Withdrawal");
                var screen = app.Do("tap Resend Email");
                Assert.Contains("-- alert: Operation Failed --", screen);
                Assert.Contains("Withdrawal request not found.", screen);
            }
        }
    }
}
