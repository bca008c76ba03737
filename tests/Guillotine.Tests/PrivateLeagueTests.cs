using System.Linq;
using Xunit;

namespace Guillotine.Tests
{
    // Private leagues: create and pay, join by invitation, renew.
    public class PrivateLeagueTests
    {
        // The lobby's private view opens the league setup; the payment step charges the fee from the balance
        // and the created popup shows the invitation link.
        [Fact]
        public void CreateAPrivateLeagueAndPayFromTheBalance()
        {
            using (var app = new AppHarness())
            {
                app.Server.State.SetBalance("carol@example.com", 30);
                OpenLeagueSetup(app, "carol@example.com");
                app.Do("type League Name Carols Crew");
                app.Do("type Team Name Carolers");
                app.Do("tap Final Four");
                app.Do("pick Expected Teams 10 (Finishes After Week 14)");
                var screen = app.Do("tap Proceed to Payment");
                Assert.Contains("== popup: PrivateLeaguePaymentPopup ==", screen);
                Assert.Contains("$30.00", screen);
                Assert.DoesNotContain("Not enough funds", screen);

                screen = app.Do("tap CONFIRM PAYMENT");
                var league = app.Server.State.Leagues.Single(l => l.Name == "Carols Crew");
                Assert.Contains("JoinGuillotinePrivateLeague.aspx?refid=" + league.JoinRef, screen);
                Assert.Equal(200, league.LeagueTypeId);
                Assert.Equal(10, league.MaxTeams);
                Assert.Contains(league.Teams, t => t.Name == "Carolers" && t.OwnerId == 3);
                Assert.Equal(10, app.Server.State.Balance(app.Server.State.UserByEmail("carol@example.com")));
                Assert.Contains("Contest Lobby", app.Do("tap CLOSE"));
            }
        }

        // Too small a balance: the payment step says so and cannot confirm; nothing is charged or created.
        [Fact]
        public void TooSmallABalanceIsRefused()
        {
            using (var app = new AppHarness())
            {
                OpenLeagueSetup(app, "bob@example.com");
                app.Do("type Team Name Bobcats");
                Assert.Contains("League Name is required.", app.Do("tap Proceed to Payment"));
                app.Do("type League Name Bobs League");
                var screen = app.Do("tap Proceed to Payment");
                Assert.Contains("Not enough funds", screen);
                Assert.Contains("[CONFIRM PAYMENT] (disabled)", screen);
                Assert.Contains("CONFIRM PAYMENT is disabled", app.Do("tap CONFIRM PAYMENT"));
                Assert.DoesNotContain(app.Server.State.Leagues, l => l.Name == "Bobs League");
                Assert.Equal(0, app.Server.State.Balance(app.Server.State.UserByEmail("bob@example.com")));
            }
        }

        // The Zombie format is the league type that the settings are saved with.
        [Fact]
        public void ZombieFormatIsSavedWithTheSettings()
        {
            using (var app = new AppHarness())
            {
                OpenLeagueSetup(app, "bob@example.com");
                app.Do("type League Name Bobs Horde");
                app.Do("type Team Name Bobcats");
                app.Do("tap Zombie");
                Assert.Contains("Not enough funds", app.Do("tap Proceed to Payment"));
                Assert.Equal(204, app.Server.State.PrivateLeagueRequests.Single(p => p.LeagueName == "Bobs Horde").LeagueTypeId);
            }
        }

        // After NFL week 9 the lobby no longer opens the league setup.
        [Fact]
        public void LeagueCreationClosesAfterWeekNine()
        {
            using (var app = new AppHarness())
            {
                lock (app.Server.State)
                    app.Server.State.NflWeek = 10;
                app.Restart();
                app.LogInAndCloseMyTeams("carol@example.com");
                app.Do("tab Lobby");
                app.Do("tap PRIVATE");
                Assert.Contains("New leagues will be available to be created next year.", app.Do("tap CREATE PRIVATE LEAGUE"));
            }
        }

        // The invitation link opens the league's join page; joining goes to the new team's draft room.
        [Fact]
        public void JoinAPrivateLeagueByItsInvitationLink()
        {
            using (var app = new AppHarness())
            using (new PendingLink())
            {
                app.LogInAndCloseMyTeams("bob@example.com");
                var screen = app.Do("open https://fantasyhub.example/joinprivateleague?refid=FRIENDS1");
                Assert.Contains("Friends & Foes", screen);
                Assert.Contains("Carol Chen (carol@example.com)", screen);
                app.Do("type Add Your Team Name Bob Squad");
                Assert.Contains("== DraftRoomPage ==", app.Do("tap JOIN LEAGUE #2"));
                Assert.Contains(app.Server.State.LeagueById(201).Teams, t => t.Name == "Bob Squad" && t.OwnerId == 2);
                Assert.Equal(201, app.Server.State.UserByEmail("bob@example.com").LastViewedLeagueId);
            }
        }

        // A link opened before logging in is refused by the server until the user logs in, which leads back to it.
        [Fact]
        public void APendingLinkLeadsThroughLogIn()
        {
            using (var app = new AppHarness())
            using (new PendingLink())
            {
                Assert.Contains("Please log in or register to join this league.", app.Do("open https://fantasyhub.example/joinprivateleague?refid=FRIENDS1"));
                app.Do("back");
                Assert.Contains("Carol Chen (carol@example.com)", app.LogIn("bob@example.com"));
            }
        }

        // The flyout's join link hands its reference over with ?RefID=; an unknown one shows the server's refusal.
        [Fact]
        public void FlyoutJoinLinkShowsTheServersRefusalForAnUnknownReference()
        {
            using (var app = new AppHarness())
            {
                app.LogIn("bob@example.com");
                Assert.Contains("No league matches that invitation.", app.Do("tap Join Private League"));
            }
        }

        // In the pre-season the flyout's Renewals lists last season's leagues; the commissioner renews one
        // (the fee comes from the balance) and invites its owners.
        [Fact]
        public void RenewAPrivateLeagueAndInviteItsOwners()
        {
            using (var app = new AppHarness())
            {
                app.Server.State.SetBalance("alice@example.com", 80);
                Assert.Contains("Friends & Foes 2024", OpenRenewals(app, "alice@example.com"));
                Assert.Contains("Renewal price: $20.00", app.Do("tap Friends & Foes 2024"));
                Assert.Contains("Your league has been renewed.", app.Do("tap Renew"));
                Assert.Contains("Invitations were sent to 1 owner(s).", app.Do("tap Email League Owners"));
                Assert.Contains(app.Server.State.Leagues, l => l.PreviousLeagueId == 200 && l.CommishId == 1);
                Assert.Equal(60, app.Server.State.Balance(app.Server.State.UserByEmail("alice@example.com")));
                Assert.Contains(app.Server.State.Emails, e => e.To == "bob@example.com");
            }
        }

        // Only last season's commissioner may renew; with no balance the server refuses and charges nothing.
        [Fact]
        public void RenewalNeedsTheCommissionerAndTheFee()
        {
            using (var app = new AppHarness())
            {
                OpenRenewals(app, "bob@example.com");
                Assert.Contains("Only the league commissioner can renew", app.Do("tap Friends & Foes 2024"));
            }
            using (var app = new AppHarness())
            {
                OpenRenewals(app, "alice@example.com");
                app.Do("tap Friends & Foes 2024");
                Assert.Contains("Your account needs additional funds to renew your league", app.Do("tap Renew"));
                Assert.Contains("[Add Funds]", app.Do("answer OK"));
                Assert.False(app.Server.State.LeagueById(200).Renewed);
                Assert.Equal(0, app.Server.State.Balance(app.Server.State.UserByEmail("alice@example.com")));
            }
        }

        // The app keeps a received link in App's static state for the rest of its process: each test forgets it.
        sealed class PendingLink : System.IDisposable
        {
            public void Dispose()
            {
                App.appLinkRequestReceived = false;
                App.appLinkRequestRefID = string.Empty;
            }
        }

        static void OpenLeagueSetup(AppHarness app, string email)
        {
            app.LogInAndCloseMyTeams(email);
            app.Do("tab Lobby");
            app.Do("tap PRIVATE");
            app.Do("tap CREATE PRIVATE LEAGUE");
        }

        // Renewals are listed in the pre-season (NFL week 0 or 1), which the app learns when it starts.
        internal static string OpenRenewals(AppHarness app, string email)
        {
            lock (app.Server.State)
            {
                app.Server.State.NflWeek = 1;
                app.Server.State.Trades.Clear();
            }
            app.Restart();
            app.LogIn(email);
            return app.Do("tap Renewals");
        }
    }
}
