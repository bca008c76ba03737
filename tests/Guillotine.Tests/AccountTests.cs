using Guillotine.Services;
using Xamarin.Forms;
using Xunit;

namespace Guillotine.Tests
{
    public class AccountTests
    {
        // A wrong password or an unknown email shows the server's message; the right one routes on to the lineup.
        [Fact]
        public void LogInShowsTheServersRefusalThenRoutesOn()
        {
            using (var app = new AppHarness())
            {
                app.Do("type Email alice@example.com");
                app.Do("type Password wrong-password");
                // The wrong-password and unknown-email cases expect the same text, so neither
                // screen tells them apart.
                Assert.Contains("The email address or password is incorrect.", app.Do("tap SIGN IN"));
                // Only the email is retyped, so the wrong password from the first attempt is still
                // in its field.
                app.Do("type Email nobody@example.com");
                Assert.Contains("The email address or password is incorrect.", app.Do("tap SIGN IN"));

                app.LogIn("alice@example.com");
                // ShellPage reads the Shell's page, so the My Teams flyout opened on top does not
                // hide the lineup.
                Assert.Equal("SetLineupPage", ShellPage(app));
                // The session the app holds must now belong to the user this test takes to be
                // alice, id 1.
                Assert.Equal(1, app.Server.State.UserOfSession(App.sessionID).Id);
            }
        }

        // States and countries come from the server; with the five acknowledgements the account is created,
        // the app goes to the lobby, and the new user can sign in again after logging out.
        [Fact]
        public void RegisterCreatesAnAccountThatCanLogIn()
        {
            using (var app = new AppHarness())
            {
                FillRegistration(app);
                foreach (var line in Acknowledgements)
                    app.Do("tap " + line);
                Assert.Contains("Contest Lobby", app.Do("tap CREATE ACCOUNT"));
                // This checks that the server stored the account, not only that the screen moved
                // to the lobby.
                Assert.Equal("Zed", app.Server.State.UserByEmail("zed@example.com").FirstName);

                app.Do("tap MENU");
                app.Do("tap Account Settings");
                Assert.Contains("== LoginPage ==", app.Do("tap Logout"));
                // This signs in with the email the account was registered with.
                Assert.Contains("Contest Lobby", app.LogIn("zed@example.com"));
            }
        }

        // The app checks the acknowledgements before it asks the server: one left unset shows its message.
        [Fact]
        public void RegisterWithoutEveryAcknowledgementShowsWhatIsMissing()
        {
            using (var app = new AppHarness())
            {
                FillRegistration(app);
                // Only the first line is tapped. The expected message belongs to the second line,
                // the first one left unset.
                app.Do("tap " + Acknowledgements[0]);
                var screen = app.Do("tap CREATE ACCOUNT");
                Assert.Contains("You must acknowledge that you are not an employee.", screen);
                // No account was stored, so the refusal came before anything reached the server's
                // users.
                Assert.Null(app.Server.State.UserByEmail("zed@example.com"));
            }
        }

        // A known email gets the reset link, an unknown one the server's refusal.
        [Fact]
        public void ForgotPasswordAcceptsAKnownEmailOnly()
        {
            using (var app = new AppHarness())
            {
                app.Do("tap Forgot Password");
                app.Do("type Email nobody@example.com");
                Assert.Contains("We could not find an account with that email address.", app.Do("tap Send Me Reset Instructions"));
                app.Do("type Email alice@example.com");
                Assert.Contains("A link to reset your password has been sent to alice@example.com.", app.Do("tap Send Me Reset Instructions"));
                // The reset mail is checked in the server's sent emails as well as on screen.
                Assert.Contains(app.Server.State.Emails, e => e.To == "alice@example.com");
            }
        }

        // Logging out from the account view ends the session and shows the LoginPage.
        [Fact]
        public void LogOutFromTheAccountViewEndsTheSession()
        {
            using (var app = new AppHarness())
            {
                app.LogIn("alice@example.com");
                app.Do("tap Account Settings");
                Assert.Contains("== LoginPage ==", app.Do("tap Logout"));
                // The session id is kept by the app but no longer maps to a user.
                Assert.Null(app.Server.State.UserOfSession(App.sessionID));
            }
        }

        // Splash: the app keeps the session id the server gives it; a logged-in session opens at its launch league,
        // the lineup when its draft is done, else the draft room.
        [Fact]
        public void StartResumesTheStoredSessionAtItsLaunchLeague()
        {
            using (var app = new AppHarness())
            {
                // The id the app holds is the one the session service reports, and the server has
                // a record of it.
                Assert.Equal(App.sessionID, SessionService.GetSessionInfo().GetAwaiter().GetResult().SessionID);
                Assert.NotNull(app.Server.State.SessionById(App.sessionID));

                app.LogIn("alice@example.com");
                // The restart resumes the stored session without signing in again.
                app.Restart();
                Assert.Equal("SetLineupPage", ShellPage(app));

                lock (app.Server.State)
                    app.Server.State.UserByEmail("alice@example.com").LastViewedLeagueId = 401;
                app.Restart();
                Assert.Equal("DraftRoomPage", ShellPage(app));
                Assert.Equal("74011", App.ltuid);
            }
        }

        /// <summary>
        /// The order matters: the missing-acknowledgement test taps only index 0 and expects the
        /// message for index 1.
        /// </summary>
        static readonly string[] Acknowledgements =
        {
            "I am over 18 and accept the terms and conditions.",
            "I am not an employee of Guillotine.",
            "I am not an operator of a fantasy sports website offering paid contests.",
            "I am not an athlete or associated with the NFL.",
            "All of my information is correct and accurate."
        };

        /// <summary>
        /// This fills every field but the acknowledgements; the state and country are picked from
        /// the lists the server supplies.
        /// </summary>
        static void FillRegistration(AppHarness app)
        {
            app.Do("tap REGISTER");
            app.Do("type FirstNameEntry Zed");
            app.Do("type LastNameEntry Zulu");
            app.Do("type EmailAddressEntry zed@example.com");
            app.Do("type UsernameEntry zedz");
            app.Do("type PasswordEntry guillotine1");
            app.Do("type AddressEntry 1 Main St");
            app.Do("type CityEntry Austin");
            app.Do("pick Texas");
            app.Do("pick United States");
            app.Do("type ZipEntry 78701");
            app.Do("type PhoneEntry 5125550100");
        }

        // The Shell's page, under any popup (after launch the My Teams flyout opens on top of the lineup).
        static string ShellPage(AppHarness app) => app.Phone.Run(() => Shell.Current.CurrentPage.GetType().Name);
    }
}
