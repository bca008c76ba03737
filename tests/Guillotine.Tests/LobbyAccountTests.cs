/*
 * Tests drive the app through AppHarness with text commands (tab, tap, type, pick, answer, swipe),
 * then check both the rendered screen text and the server's in-memory state. Changes to that state
 * made while the app is running are done inside a lock on app.Server.State. Two kinds of state
 * outlive a test unless restored: the Preferences store and process environment variables. The
 * demo-row test resets the Preferences flag in a finally block, and PhoneLocation sets and clears
 * the location variables around a using block.
 */
using System;
using Xamarin.Essentials;
using Xunit;

namespace Guillotine.Tests
{
    // The contest lobby, joining public leagues, verification, the account, funds and payment methods.
    public class LobbyAccountTests
    {
        // The Lobby tab lists the open public leagues under the banners; the views switch and the filters narrow the list.
        [Fact]
        public void LobbyListsOpenLeaguesWithBannersViewsAndFilters()
        {
            // Each test creates its own harness in a using block, so the app and the server state
            // it seeds are disposed at the end.
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("bob@example.com");
                var screen = app.Do("tab Lobby");
                Assert.Contains("Join the High Stakes Chop", screen);
                Assert.Contains("- CLASSIC", screen);
                Assert.Contains("250 Prize Pool", screen);

                screen = app.Do("tap COMPACT / EXPANDED");
                Assert.Contains("Chopping Block Free-For-All", screen);
                app.Do("tap FILTERS");
                screen = app.Do("type From #2 10");
                Assert.Contains("$25", screen);
                Assert.DoesNotContain("Chopping Block Free-For-All", screen);
                Assert.DoesNotContain("[ENTER]", app.Do("type To 100"));

                // Switching to PRIVATE replaces the public list, so the filter bar goes away and
                // the create button appears.
                screen = app.Do("tap PRIVATE");
                Assert.Contains("[CREATE PRIVATE LEAGUE]", screen);
                Assert.DoesNotContain("FILTERS", screen);
            }
        }

        // TOMORROW keeps exactly the leagues whose draft starts tomorrow.
        [Fact]
        public void TomorrowKeepsTheLeaguesThatDraftTomorrow()
        {
            using (var app = new AppHarness())
            {
                // Moving league 101's draft to tomorrow gives the TOMORROW filter exactly one
                // league to keep.
                lock (app.Server.State)
                    app.Server.State.LeagueById(101).Draft.StartDate = DateTime.Today.AddDays(1);
                app.LogInAndCloseMyTeams("bob@example.com");
                app.Do("tab Lobby");
                app.Do("tap COMPACT / EXPANDED");
                app.Do("tap FILTERS");
                var screen = app.Do("tap TOMORROW");
                Assert.Contains("Chopping Block Free-For-All", screen);
                // The two leading spaces make the check match the list row, not the banner, whose
                // "Join the High Stakes Chop" has "the " before the name.
                Assert.DoesNotContain("  High Stakes Chop", screen);
            }
        }

        // Refresh asks the server again; the swipe demo row, once swiped away, stays hidden through Preferences.
        [Fact]
        public void RefreshReloadsAndTheSwipeDemoIsRemembered()
        {
            using (var app = new AppHarness())
            {
                try
                {
                    app.LogInAndCloseMyTeams("bob@example.com");
                    app.Do("tab Lobby");
                    lock (app.Server.State)
                        app.Server.State.LeagueById(101).Locked = true;
                    Assert.Single(app.Do("tap REFRESH").Split('\n'), line => line.Contains("[ENTER]"));

                    Assert.DoesNotContain("Swipe me away", app.Do("swipe Swipe me away to try it out right"));
                    // The swipe writes this key into Preferences, which persists beyond the
                    // screen.
                    Assert.False(Preferences.Get("ShowContestLobbyDemoRow", true));
                }
                finally
                {
                    // Preferences is shared by every test in the run, so the flag is restored even
                    // when an assertion above fails.
                    Preferences.Set("ShowContestLobbyDemoRow", true);
                }
            }
        }

        // A free league joins outright and opens the new team's draft room, whose order holds every team.
        [Fact]
        public void JoinAFreePublicLeagueOpensItsDraftRoom()
        {
            using (var app = new AppHarness())
            {
                app.LogInAndCloseMyTeams("bob@example.com");
                app.Do("tab Lobby");
                Assert.Contains("[Join League]", app.Do("tap ENTER"));
                Assert.Contains("This league is free to enter.", app.Do("tap Join League"));
                // The first Confirm, with no team name, only shows the prompt; the name typed next
                // is used by the second Confirm.
                Assert.Contains("Please enter a Team Name.", app.Do("tap Confirm"));
                app.Do("type Team Name Bob Cats");
                var screen = app.Do("tap Confirm");
                Assert.Contains("== DraftRoomPage ==", screen);
                Assert.Contains("Dave's Free Agents", screen);
                // The join is checked on the server's league 101, by team name and owner id, and
                // not only on the screen.
                Assert.Contains(app.Server.State.LeagueById(101).Teams, t => t.Name == "Bob Cats" && t.OwnerId == 2);
            }
        }

        // A paid league needs the user verified and the fee in the balance; a bad promo code shows the server's message.
        [Fact]
        public void PaidLeagueNeedsVerificationBalanceAndAValidPromoCode()
        {
            // The paid path needs a phone location, which only exists while PhoneLocation is
            // alive.
            using (var app = new AppHarness())
            using (new PhoneLocation())
            {
                app.LogInAndCloseMyTeams("bob@example.com");
                app.Do("tab Lobby");
                // The second ENTER button is the paid league's.
                app.Do("tap ENTER #2");
                app.Do("tap Join League");
                app.Do("type Team Name Bob Cats");
                Assert.Contains("== UserIDVerificationPage ==", app.Do("tap Confirm"));

                // Going back keeps the join popup and its team name, so Confirm can be retried
                // once bob is verified on the server.
                app.Do("back");
                lock (app.Server.State)
                    app.Server.State.UserByEmail("bob@example.com").Verified = true;
                // Bob has no funds yet, so the $25.00 fee is refused.
                Assert.Contains("is not enough to pay $25.00", app.Do("tap Confirm"));

                app.Do("type Promo Code NOPE");
                Assert.Contains("That promo code is not valid.", app.Do("tap Apply"));
                app.Do("type Promo Code CHOP5");
                // CHOP5 lowers the total from $25.00 to $20.00.
                Assert.Contains("Total: $20.00", app.Do("tap Apply"));
                // A balance of 30, less the $20.00 total, leaves the 10 checked below.
                app.Server.State.SetBalance("bob@example.com", 30);
                Assert.Contains("== DraftRoomPage ==", app.Do("tap Confirm"));
                Assert.Equal(10, app.Server.State.Balance(app.Server.State.UserByEmail("bob@example.com")));
            }
        }

        // The verification form saves the details; the verifier confirms only a user whose stored details make it so.
        [Fact]
        public void VerificationSavesTheDetailsAndShowsTheVerifiersAnswer()
        {
            using (var app = new AppHarness())
            {
                app.LogIn("carol@example.com");
                app.Do("tap Account Settings");
                // No PhoneLocation is active here, so Add Funds reports no location, and answering
                // OK shows a second notice.
                Assert.Contains("Location not detected", app.Do("tap Add Funds"));
                Assert.Contains("Your location is not available.", app.Do("answer OK"));
                app.Do("tap X");

                using (new PhoneLocation())
                {
                    // With a location, the form opens prefilled from carol's stored details.
                    Assert.Contains("[entry City: Springfield]", app.Do("tap Add Funds"));
                    app.Do("type City Shelbyville");
                    // The verifier refuses while carol's Verified flag is false, yet the edited
                    // city is still saved, as the next line checks.
                    Assert.Contains("unable to verify your identity", app.Do("tap Submit"));
                    Assert.Equal("Shelbyville", app.Server.State.UserByEmail("carol@example.com").City);

                    // Turning Verified on in the server state makes the same Submit succeed.
                    lock (app.Server.State)
                        app.Server.State.UserByEmail("carol@example.com").Verified = true;
                    Assert.Contains("Congratulations. You have been verified.", app.Do("tap Submit"));
                }
            }
        }

        // The account view shows the user; Edit saves the profile (the server refuses a taken email) and
        // the confirmation popup asks the server to send the email-change link.
        [Fact]
        public void AccountEditSavesTheProfileAndRequestsAnEmailChange()
        {
            using (var app = new AppHarness())
            {
                app.LogIn("bob@example.com");
                var screen = app.Do("tap Account Settings");
                Assert.Contains("Bob", screen);
                Assert.Contains("0.00", screen);

                Assert.Contains("[picker State: New Jersey]", app.Do("tap Edit Profile"));
                // Here an entry is addressed by its current text: the email is first set to
                // alice's address, which is taken, and later set back before the first name
                // changes.
                app.Do("type bob@example.com alice@example.com");
                Assert.Contains("An account with this email address already exists.", app.Do("tap Save"));
                app.Do("type alice@example.com bob@example.com");
                app.Do("type Bob Robert");
                Assert.Contains("Your account has been updated.", app.Do("tap Save"));
                app.Do("answer OK");
                Assert.Equal("Robert", app.Server.State.UserByEmail("bob@example.com").FirstName);

                // The tap target is the notice's exact text, so it must match the screen character
                // for character.
                app.Do("tap Please confirm your changed password has been recieved in your email before saving.");
                Assert.Contains("We sent an email to bob@example.com", app.Do("tap Send Confirmation Email"));
                // The email is checked in the server's recorded Emails, not on the phone.
                Assert.Contains(app.Server.State.Emails, e => e.To == "bob@example.com" && e.Subject == "Change your email address");
            }
        }

        // Closing the account asks first, then the server closes it and the app logs out.
        [Fact]
        public void CloseYourAccountClosesItOnTheServer()
        {
            using (var app = new AppHarness())
            {
                app.LogIn("bob@example.com");
                app.Do("tap Account Settings");
                app.Do("tap Close Your Account");
                // The first OK confirms the closing; the second dismisses the notice and lands on
                // the login page.
                Assert.Contains("Your account has been closed.", app.Do("answer OK"));
                Assert.Contains("== LoginPage ==", app.Do("answer OK"));
                Assert.True(app.Server.State.UserByEmail("bob@example.com").Closed);
            }
        }

        // The card processor declines: the popup shows that the deposit failed and the balance stays.
        [Fact]
        public void AddFundsIsDeclinedAndTheBalanceStays()
        {
            using (var app = new AppHarness())
            using (new PhoneLocation())
            {
                // Carol is verified before logging in, so Add Funds opens the deposit form
                // directly.
                lock (app.Server.State)
                    app.Server.State.UserByEmail("carol@example.com").Verified = true;
                app.LogIn("carol@example.com");
                app.Do("tap Account Settings");
                Assert.Contains("$0.00", app.Do("tap Add Funds"));
                app.Do("type Deposit Amount 20");
                // An amount alone is refused because the card number is empty.
                Assert.Contains("Card number is required.", app.Do("tap Add Funds"));

                app.Do("pick Credit Card Visa");
                app.Do("type Card Number 4111111111111111");
                app.Do("type CVV 123");
                app.Do("pick Month 04");
                app.Do("pick Year 29");
                app.Do("toggle AgreeToTerms");
                // The processor declines even with every field filled, and the balance stays at 0.
                Assert.Contains("Your deposit of $20.00 failed: the card was declined", app.Do("tap Add Funds"));
                Assert.Equal(0, app.Server.State.Balance(app.Server.State.UserByEmail("carol@example.com")));
            }
        }

        // From a private league's renewal the saved card is added, listed and deleted in the server's state.
        [Fact]
        public void PaymentMethodsAreAddedListedAndDeleted()
        {
            using (var app = new AppHarness())
            {
                // OpenRenewals logs alice in and opens her renewals.
                PrivateLeagueTests.OpenRenewals(app, "alice@example.com");
                app.Do("tap Friends & Foes 2024");
                app.Do("tap Add Payment Method");
                // Every field but State is filled, so the save is refused with the State message.
                Assert.Contains("State is required.", Fill(app, "First Name Alice", "Last Name Archer", "Address 10 Main St", "City Springfield", "Zip 01100", "Card Number 4111111111111111"));
                app.Do("pick Credit Card Visa");
                app.Do("pick Month 04");
                app.Do("pick Year 29");
                app.Do("pick State New York");
                var screen = app.Do("tap Save Payment Method");
                Assert.Contains("XXXX-XXXX-XXXX-1111", screen);
                Assert.Contains("04/2029", screen);
                // The server keeps the full number, while the screen shows only the last four
                // digits.
                Assert.Equal("4111111111111111", app.Server.State.UserByEmail("alice@example.com").Card.Number);

                // Deleting brings back the empty form with its Save button, and the server drops
                // the card.
                Assert.Contains("[Save Payment Method]", app.Do("tap Delete Payment Method"));
                Assert.Null(app.Server.State.UserByEmail("alice@example.com").Card);
            }
        }

        /// <summary>
        /// Fill types each "label value" field in order, then taps Save Payment Method and returns
        /// the resulting screen.
        /// </summary>
        static string Fill(AppHarness app, params string[] fields)
        {
            foreach (var field in fields)
                app.Do("type " + field);
            return app.Do("tap Save Payment Method");
        }
    }

    // The phone's location (the stand-in reads it from the environment) while the test runs.
    sealed class PhoneLocation : IDisposable
    {
        /// <summary>
        /// Environment variables apply to the whole process, so every test running meanwhile sees
        /// this location.
        /// </summary>
        public PhoneLocation()
        {
            Environment.SetEnvironmentVariable("GUILLOTINE_LATITUDE", "40.7");
            Environment.SetEnvironmentVariable("GUILLOTINE_LONGITUDE", "-74.0");
        }

        /// <summary>
        /// Setting the variables to null removes them, so later tests start with no location, which
        /// the verification test's first half relies on.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("GUILLOTINE_LATITUDE", null);
            Environment.SetEnvironmentVariable("GUILLOTINE_LONGITUDE", null);
        }
    }
}
