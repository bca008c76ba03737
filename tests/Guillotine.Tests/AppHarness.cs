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
        public Phone Phone { get; }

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
            Server = GuillotineApiServer.StartAsync(serverUrl).GetAwaiter().GetResult();
            serverUrl = Server.RootUrl.TrimEnd('/');
            Environment.SetEnvironmentVariable("GUILLOTINE_API_URL", Server.BaseUrl);
            Connectivity.SetNetworkAccess(online ? NetworkAccess.Internet : NetworkAccess.None);
            Guillotine.Example.Program.RegisterPlatformServices();
            Phone = Phone.Start(() => new App());
        }

        public string Do(string command) => Phone.Do(command);

        public string Screen => Phone.Screen();

        public void Dispose()
        {
            Phone.Stop();
            Server.StopAsync().GetAwaiter().GetResult();
        }
    }
}
