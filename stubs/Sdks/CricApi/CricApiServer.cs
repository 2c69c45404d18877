// Stand-in for the live cricket scores web API (cricapi.com): a small HTTP server on 127.0.0.1 that
// answers /api/<endpoint> with the data file <endpoint>.json, or <endpoint>-<unique_id>.json for a
// match, from a folder that the test writes. Map the API's host to it with UNITY_HOST_MAP.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Sdks.CricApi
{
    public class CricApiServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public string DataRoot { get; }
        public string Authority { get; }

        public CricApiServer(string dataRoot)
        {
            DataRoot = dataRoot;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Authority = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://" + Authority + "/");
            listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                string endpoint = Path.GetFileName(ctx.Request.Url.AbsolutePath);
                string id = ctx.Request.QueryString["unique_id"] ?? ctx.Request.QueryString["pid"];
                string file = Path.Combine(DataRoot, endpoint + (id == null ? "" : "-" + Path.GetFileName(id)) + ".json");
                if (!File.Exists(file)) file = Path.Combine(DataRoot, endpoint + ".json");
                byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : System.Text.Encoding.UTF8.GetBytes("{\"error\":\"no data\"}");
                ctx.Response.StatusCode = File.Exists(file) ? 200 : 404;
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
