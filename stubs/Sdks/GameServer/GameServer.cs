// Stand-in for the game's own servers: one small HTTP server on 127.0.0.1. Each route answers
// from what was sent and from the data it keeps; the game-data files are the ones kept in the
// repository with the game code (002_PluginManager/GameData, copied beside the program).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Sdks.GameServer
{
    public class Request
    {
        public string Method;
        public string Path;
        public string RemoteAddress;
        public Dictionary<string, string> Query = new Dictionary<string, string>();
        public byte[] Body = new byte[0];
        public string BodyText => Encoding.UTF8.GetString(Body);
    }

    public class Response
    {
        public int Status = 200;
        public string ContentType = "application/json";
        public byte[] Body = new byte[0];
        public static Response Json(object value) => new Response { Body = JsonSerializer.SerializeToUtf8Bytes(value) };
        public static Response File(string path) => System.IO.File.Exists(path) ? new Response { ContentType = "application/octet-stream", Body = System.IO.File.ReadAllBytes(path) } : NotFound();
        public static Response NotFound() => new Response { Status = 404, Body = Encoding.UTF8.GetBytes("not found") };
    }

    public partial class GameServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Func<Request, Response>> routes = new Dictionary<string, Func<Request, Response>>();
        readonly CancellationTokenSource stop = new CancellationTokenSource();

        public string Url { get; }
        public string DataRoot { get; }
        /// <summary>Set false to take the game-data routes down, as an unreachable server.</summary>
        public bool GameDataOnline { get; set; } = true;

        public GameServer(string dataRoot = null)
        {
            DataRoot = dataRoot ?? Path.Combine(AppContext.BaseDirectory, "GameData");
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Url + "/");
            AddGameDataRoutes();
            AddContestRoutes();
            AddContestWeekRoutes();
            AddScoreContestRoutes();
            AddMatchmakingRoutes();
            AddSocialRoutes();
            listener.Start();
            Task.Run(Serve);
        }

        public void Route(string path, Func<Request, Response> handler) => routes[path] = handler;

        async Task Serve()
        {
            while (!stop.IsCancellationRequested)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            Response res;
            try
            {
                var req = new Request { Method = ctx.Request.HttpMethod, Path = ctx.Request.Url.AbsolutePath, RemoteAddress = ctx.Request.RemoteEndPoint.Address.ToString() };
                foreach (string key in ctx.Request.QueryString.AllKeys.Where(k => k != null)) req.Query[key] = ctx.Request.QueryString[key];
                using (var ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); req.Body = ms.ToArray(); }
                string route = routes.Keys.Where(r => req.Path == r || (r.EndsWith("/") && req.Path.StartsWith(r))).OrderByDescending(r => r.Length).FirstOrDefault();
                res = route == null ? Response.NotFound() : routes[route](req);
            }
            catch (Exception e) { res = new Response { Status = 500, Body = Encoding.UTF8.GetBytes(e.Message) }; }
            ctx.Response.StatusCode = res.Status;
            ctx.Response.ContentType = res.ContentType;
            ctx.Response.ContentLength64 = res.Body.Length;
            ctx.Response.OutputStream.Write(res.Body, 0, res.Body.Length);
            ctx.Response.Close();
        }

        // ---- game data, branding and the server's clock ----
        void AddGameDataRoutes()
        {
            Route("/gamedata/version", req =>
            {
                if (!GameDataOnline) return new Response { Status = 503 };
                string[] files = GameDataFiles();
                return Response.Json(new { version = Version(files), files = files.Select(f => Path.GetFileName(f)).ToArray() });
            });
            Route("/gamedata/files/", req => GameDataOnline ? Response.File(Inside(DataRoot, req.Path.Substring("/gamedata/files/".Length))) : new Response { Status = 503 });
            // The game's static files host: the bike-mode bundle's links and the bundle.
            Route("/game/", req => Response.File(Inside(Path.Combine(DataRoot, "static"), req.Path.Substring("/game/".Length))));
            Route("/branding/", req => Response.File(Inside(Path.Combine(DataRoot, "branding"), req.Path.Substring("/branding/".Length).TrimStart('/'))));
            // The server keeps UTC-5, as the callers' +10.5 h to India time show.
            Route("/time", req => Response.Json(new { time = DateTime.UtcNow.AddHours(-5).ToString("yyyy-MM-ddTHH:mm:ss") }));
        }

        string[] GameDataFiles() => Directory.Exists(DataRoot) ? Directory.GetFiles(DataRoot).OrderBy(f => f, StringComparer.Ordinal).ToArray() : new string[0];

        // The version is a digest of the files' names and contents: it changes whenever they do.
        static string Version(string[] files)
        {
            using (var sha = SHA256.Create())
            {
                foreach (string f in files)
                {
                    byte[] name = Encoding.UTF8.GetBytes(Path.GetFileName(f));
                    sha.TransformBlock(name, 0, name.Length, null, 0);
                    byte[] data = File.ReadAllBytes(f);
                    sha.TransformBlock(data, 0, data.Length, null, 0);
                }
                sha.TransformFinalBlock(new byte[0], 0, 0);
                return Convert.ToHexString(sha.Hash).Substring(0, 16);
            }
        }

        static string Inside(string root, string name)
        {
            string full = Path.GetFullPath(Path.Combine(root, name));
            return full.StartsWith(Path.GetFullPath(root) + Path.DirectorySeparatorChar) ? full : Path.Combine(root, "\0");
        }

        public void Dispose()
        {
            stop.Cancel();
            listener.Close();
        }
    }
}
