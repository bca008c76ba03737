// Stand-in for the Guillotine backend (not served here): the HTTP host on 127.0.0.1, routing and the JSON answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Guillotine.Shared.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GuillotineApi
{
    // The server the tests start in-process and Program starts from the command line.
    public static class GuillotineApiServer
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public static async Task<RunningServer> StartAsync(string url = "http://127.0.0.1:0")
        {
            var state = State.Load();
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            var api = new Api(state);

            app.MapPost("/api/{area}/{method}", async context =>
            {
                var area = (string)context.Request.RouteValues["area"];
                var method = (string)context.Request.RouteValues["method"];
                var req = await Req.ReadAsync(context.Request);
                var reply = api.Handle(area + "/" + method, req, out bool found);
                context.Response.StatusCode = found ? 200 : 404;
                await WriteJson(context, reply);
            });
            app.MapPost("/admin/faab-round", async context =>
            {
                if (!IPAddress.IsLoopback(context.Connection.RemoteIpAddress ?? IPAddress.None))
                {
                    context.Response.StatusCode = 403;
                    return;
                }
                int.TryParse(context.Request.Query["leagueId"], out int leagueId);
                ResponseModel reply;
                lock (state)
                {
                    var result = state.RunFaabRound(leagueId);
                    reply = new ResponseModel(result.Message, result.Ok, result.Awarded, result.Ok ? 1 : 0);
                }
                await WriteJson(context, reply);
            });
            // Sets the NFL week (e.g. 1, the pre-season week when last season's private leagues are renewed).
            app.MapPost("/admin/nfl-week", async context =>
            {
                if (!IPAddress.IsLoopback(context.Connection.RemoteIpAddress ?? IPAddress.None) || !int.TryParse(context.Request.Query["week"], out int week) || week < 0 || week > 18)
                {
                    context.Response.StatusCode = 400;
                    return;
                }
                lock (state)
                    state.NflWeek = week;
                await WriteJson(context, new ResponseModel("NFL week " + week, true, week, 1));
            });
            app.MapFallback(async context =>
            {
                context.Response.StatusCode = 404;
                await WriteJson(context, new ResponseModel("Unknown endpoint: " + context.Request.Method + " " + context.Request.Path, false, null, 0));
            });

            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new RunningServer(app, state, address.TrimEnd('/'));
        }

        static Task WriteJson(HttpContext context, object value)
        {
            context.Response.ContentType = "application/json; charset=utf-8";
            return context.Response.WriteAsync(Json.Serialize(value));
        }
    }

    public sealed class RunningServer : IDisposable, IAsyncDisposable
    {
        readonly WebApplication app;
        readonly Timer clock;
        bool stopped;

        // e.g. "http://127.0.0.1:5080/api/", the value for GUILLOTINE_API_URL.
        public string BaseUrl { get; }
        public string RootUrl { get; }
        public State State { get; }

        internal RunningServer(WebApplication app, State state, string rootUrl)
        {
            this.app = app;
            State = state;
            RootUrl = rootUrl;
            BaseUrl = rootUrl + "/api/";
            // Draft clocks run out on their own: check them a few times a second.
            clock = new Timer(_ => { lock (state) { state.Tick(DateTime.Now); } }, null, 250, 250);
        }

        // Completes when the host is asked to stop (Ctrl+C, SIGTERM) or StopAsync is called.
        public Task WaitForShutdownAsync()
        {
            return app.WaitForShutdownAsync();
        }

        public async Task StopAsync()
        {
            if (stopped)
                return;
            stopped = true;
            clock.Dispose();
            await app.StopAsync();
            await app.DisposeAsync();
        }

        public void Dispose()
        {
            StopAsync().GetAwaiter().GetResult();
        }

        public async ValueTask DisposeAsync()
        {
            await StopAsync();
        }
    }

    // Marks a handler of Api with the "Area/Method" it answers and the JSON kind its Data must have.
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class EndpointAttribute : Attribute
    {
        public string Path { get; }
        public DataKind Kind { get; }

        public EndpointAttribute(string path, DataKind kind = DataKind.None)
        {
            Path = path;
            Kind = kind;
        }
    }

    public enum DataKind
    {
        None,
        Object,
        Array,
        Number,
        Text,
        Bool
    }

    // The app's endpoints: one method per "Area/Method", spread over the Api*.cs files.
    public sealed partial class Api
    {
        readonly State S;
        readonly Dictionary<string, (MethodInfo Method, DataKind Kind)> routes = new Dictionary<string, (MethodInfo, DataKind)>(StringComparer.OrdinalIgnoreCase);

        public Api(State state)
        {
            S = state;
            foreach (var m in typeof(Api).GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var a = m.GetCustomAttribute<EndpointAttribute>();
                if (a != null)
                    routes.Add(a.Path, (m, a.Kind));
            }
        }

        public IEnumerable<string> Paths => routes.Keys;

        public ResponseModel Handle(string path, Req req, out bool found)
        {
            found = routes.TryGetValue(path, out var route);
            if (!found)
                return new ResponseModel("Unknown endpoint: " + path, false, null, 0);
            lock (S)
            {
                S.Tick(DateTime.Now);
                try
                {
                    return (ResponseModel)route.Method.Invoke(this, new object[] { req });
                }
                catch (TargetInvocationException ex)
                {
                    S.ErrorLog.Add(new ErrorLogEntry { Date = DateTime.Now, ApiCall = path, Payload = req.Raw, ExceptionMessage = ex.InnerException?.ToString() });
                    return new ResponseModel("Server error: " + ex.InnerException?.Message, false, Empty(route.Kind), 0);
                }
            }
        }

        static object Empty(DataKind kind)
        {
            switch (kind)
            {
                case DataKind.Object: return new JObject();
                case DataKind.Array: return new JArray();
                case DataKind.Number: return 0;
                case DataKind.Text: return "";
                case DataKind.Bool: return false;
                default: return null;
            }
        }

        static ResponseModel Ok(object data, string message = "", int resultCode = 1)
        {
            return new ResponseModel(message, true, data, resultCode);
        }

        static ResponseModel Fail(string message, object data = null, int resultCode = 0)
        {
            return new ResponseModel(message, false, data, resultCode);
        }
    }

    // JSON as the client reads it: no Xamarin styles, colours or commands, no computed read-only properties.
    public static class Json
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new WireContractResolver(),
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
        };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }

        sealed class WireContractResolver : Newtonsoft.Json.Serialization.DefaultContractResolver
        {
            static readonly Assembly Forms = typeof(Xamarin.Forms.Color).Assembly;

            protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                var type = property.PropertyType;
                var pi = member as PropertyInfo;
                bool collection = type != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(type);
                if (type.Assembly == Forms || typeof(System.Windows.Input.ICommand).IsAssignableFrom(type) || (pi != null && !pi.CanWrite && !collection))
                {
                    property.Ignored = true;
                    return property;
                }
                // A getter that needs the app's resources (no app runs here) leaves the property out.
                var provider = property.ValueProvider;
                property.ShouldSerialize = o =>
                {
                    try
                    {
                        provider.GetValue(o);
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                };
                return property;
            }
        }
    }
}
