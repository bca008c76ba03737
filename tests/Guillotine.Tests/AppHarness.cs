using System;
using System.IO;
using System.Runtime.CompilerServices;
using GuillotineApi;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Phone;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Guillotine.Tests
{
    // Starts the backend stand-in in-process on 127.0.0.1 and the app from its start on the phone,
    // as the example host does; each test gets a fresh server state.
    public sealed class AppHarness : IDisposable
    {
        public RunningServer Server { get; }
        public Phone Phone { get; private set; }

        /// <summary>
        /// Runs once per test process, before any test; the whole run shares one new folder under
        /// the temp path, so stored app data from an earlier run is never read.
        /// </summary>
        [ModuleInitializer]
        internal static void UseOwnDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "guillotine-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GUILLOTINE_DATA_DIR", folder);
        }

        // The app reads GUILLOTINE_API_URL once per process, so every test's fresh server takes the first one's port.
        static string serverUrl = "http://127.0.0.1:0";

        // online: false starts the phone with no network.
        public AppHarness(bool online = true)
        {
            // Port 0 lets the first server take any free port; later tests reuse that URL, so
            // their servers bind the same port.
            Server = GuillotineApiServer.StartAsync(serverUrl).GetAwaiter().GetResult();
            serverUrl = Server.RootUrl.TrimEnd('/');
            Environment.SetEnvironmentVariable("GUILLOTINE_API_URL", Server.BaseUrl);
            // Clears what an earlier test left in Connectivity before this test's network access
            // is set.
            Connectivity.Reset();
            Connectivity.SetNetworkAccess(online ? NetworkAccess.Internet : NetworkAccess.None);
            Guillotine.Example.Program.RegisterPlatformServices();
            // A new app process knows no viewed league type yet (only a team tapped on My Teams sets it).
            App.calmedorLeagueTypeID = 0;
            // These statics outlive a test in the shared process, so each harness resets them.
            App.viewingTeamIsZombie = false;
            // If the app fails to start, the constructor throws and Dispose never runs, so the
            // server is stopped here to free the port.
            try
            {
                Phone = Phone.Start(() => new App());
            }
            catch
            {
                Server.StopAsync().GetAwaiter().GetResult();
                throw;
            }
        }

        public string Do(string command) => Phone.Do(command);

        public string Screen => Phone.Screen();

        // From the LoginPage (where the app's start lands when not logged in): signs in with the seed password.
        public string LogIn(string email)
        {
            WaitFor("== LoginPage ==");
            Do("type Email " + email);
            Do("type Password guillotine1");
            return Do("tap SIGN IN");
        }

        // Signs in and closes the My Teams flyout the lineup opens with.
        public string LogInAndCloseMyTeams(string email = "alice@example.com")
        {
            LogIn(email);
            return Do("tap Close");
        }

        // LEAGUE MENU > League Data > the tile.
        public string OpenLeagueData(string tile)
        {
            Do("tap LEAGUE MENU");
            Do("tap League Data");
            return Do("tap " + tile);
        }

        // Lets the phone's time pass until the screen shows the text (the splash routes on after its first server call).
        public string WaitFor(string text, double seconds = 10)
        {
            // Polls in 0.2 s steps and gives up after about the given seconds; the screen is
            // returned either way, so callers must assert on it.
            for (var waited = 0.0; !Screen.Contains(text) && waited < seconds; waited += 0.2)
                Phone.Wait(0.2);
            return Screen;
        }

        // Closes the app and opens it again: its stored data and the server's state stay.
        public void Restart()
        {
            Phone.Stop();
            Phone = Phone.Start(() => new App());
        }

        public void Dispose()
        {
            try
            {
                Phone.Stop();
            }
            finally
            {
                Server.StopAsync().GetAwaiter().GetResult();
            }
        }
    }
}
