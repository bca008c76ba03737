// Stand-in for the Guillotine backend (not served here): starts the in-memory API server and waits.
using System;
using System.Threading.Tasks;
namespace GuillotineApi
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            var server = await GuillotineApiServer.StartAsync();
            await Task.Delay(-1);
        }
    }
}
