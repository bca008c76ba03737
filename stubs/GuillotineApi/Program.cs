// Stand-in for the Guillotine backend (not served here): starts the in-memory API server and waits.
using System;
using System.Threading.Tasks;

namespace GuillotineApi
{
    public static class Program
    {
        // dotnet run --project stubs/GuillotineApi [-- --urls http://127.0.0.1:5080]
        public static async Task Main(string[] args)
        {
            string url = Environment.GetEnvironmentVariable("GUILLOTINE_API_URLS");
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--urls")
                    url = args[i + 1];
            }
            var server = await GuillotineApiServer.StartAsync(string.IsNullOrEmpty(url) ? GuillotineApiServer.DefaultUrl : url.Split(';')[0]);
            Console.WriteLine("Guillotine API stand-in listening: GUILLOTINE_API_URL=" + server.BaseUrl);
            Console.WriteLine("Run a league's FAAB bids: curl -X POST '" + server.RootUrl + "/admin/faab-round?leagueId=301'");
            Console.WriteLine("Set the NFL week (1 = pre-season renewals): curl -X POST '" + server.RootUrl + "/admin/nfl-week?week=1'");
            await server.WaitForShutdownAsync();
            await server.StopAsync();
        }
    }
}
