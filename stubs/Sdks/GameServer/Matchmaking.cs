// Stand-in for the matchmaking server (under /matchmaking): players register, list who is online,
// ask to join a host, and the host accepts or rejects; kept in memory. Queries join their
// parameters with "&&", as the game sends them.
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Sdks.GameServer
{
    public partial class GameServer
    {
        class MMUser { public int id; public string uniqueId, name, privateIp, publicIp, facebookId, port, image; public bool online, playing; }
        class MMJoin { public int from, to, status; }

        readonly List<MMUser> mmUsers = new List<MMUser>();
        readonly List<MMJoin> mmJoins = new List<MMJoin>();

        void AddMatchmakingRoutes()
        {
            AddPictureRoute();
            MMRoute("/RegisterUser", req =>
            {
                var form = HttpUtility.ParseQueryString(req.BodyText);
                MMUser user = mmUsers.FirstOrDefault(u => u.uniqueId == form["uniqueId"] && u.facebookId == form["facebookId"]);
                if (user == null) mmUsers.Add(user = new MMUser { id = mmUsers.Count + 1, uniqueId = form["uniqueId"], facebookId = form["facebookId"] });
                user.name = form["displayName"]; user.privateIp = form["privateIp"]; user.port = form["portNum"];
                user.image = form["imageString"] ?? ""; user.publicIp = req.RemoteAddress; user.online = true; user.playing = false;
                return new { userId = user.id.ToString(), publicIp = user.publicIp };
            });
            MMRoute("/GetJoinRequests", req =>
            {
                int me = Id(req, "userId");
                object Entry(MMJoin j, int other)
                {
                    MMUser u = mmUsers.First(x => x.id == other);
                    return new { userId = u.id.ToString(), displayName = u.name, publicIp = u.publicIp, privateIp = u.privateIp, portNum = u.port, acceptStatus = j.status.ToString() };
                }
                return new { received = mmJoins.Where(j => j.to == me).Select(j => Entry(j, j.from)).ToArray(), sent = mmJoins.Where(j => j.from == me).Select(j => Entry(j, j.to)).ToArray() };
            });
            MMRoute("/GetServers", req =>
            {
                int me = Id(req, "userId");
                string friends = req.Query.TryGetValue("friendIds", out string f) ? f ?? "" : "";
                return mmUsers.Where(u => u.online && u.id != me && (friends.Length == 0 || friends.Split(',').Contains(u.facebookId)))
                    .Select(u => new { userId = u.id.ToString(), displayName = u.name, imageString = u.image, facebookId = u.facebookId }).ToArray();
            });
            MMRoute("/JoinGame", req =>
            {
                int me = Id(req, "userId"), host = Id(req, "hostUserId");
                if (host == me || !mmUsers.Any(u => u.id == host && u.online && !u.playing)) return new { success = false };
                mmJoins.RemoveAll(j => j.from == me && j.to == host);
                mmJoins.Add(new MMJoin { from = me, to = host });
                return new { success = true };
            });
            MMRoute("/RespondToJoinRequest", req =>
            {
                int me = Id(req, "userId"), client = Id(req, "clientUserId"), status = Id(req, "acceptStatus");
                MMJoin join = mmJoins.FirstOrDefault(j => j.from == client && j.to == me && j.status == 0);
                if (join == null) return new { success = false, failCode = 2 };
                MMUser host = mmUsers.First(u => u.id == me), guest = mmUsers.First(u => u.id == client);
                if (status == 1 && (host.playing || guest.playing || !guest.online)) return new { success = false, failCode = 1 };
                join.status = status == 1 ? 1 : 2;
                if (status == 1) host.playing = guest.playing = true;
                return new { success = true, failCode = 0 };
            });
            MMRoute("/ClearSentRequests", req =>
            {
                int me = Id(req, "userId");
                return new { success = mmJoins.RemoveAll(j => j.from == me) >= 0 };
            });
            MMRoute("/Logout", req =>
            {
                int me = Id(req, "userId");
                foreach (MMUser u in mmUsers.Where(u => u.id == me)) u.online = u.playing = false;
                mmJoins.RemoveAll(j => j.from == me || j.to == me);
                return new { success = true };
            });
        }

        // The players' pictures (the Facebook picture URLs, whose host a setting maps here): art
        // this stand-in has not got, so a blank placeholder image.
        void AddPictureRoute() => Route("/", req => req.Path.EndsWith("/picture")
            ? new Response { ContentType = "image/png", Body = new UnityEngine.Texture2D(50, 50).EncodeToPNG() } : Response.NotFound());

        void MMRoute(string path, System.Func<Request, object> answer) =>
            Route("/matchmaking" + path, req => { lock (mmUsers) return Response.Json(answer(req)); });

        static int Id(Request req, string name) => req.Query.TryGetValue(name, out string v) && int.TryParse(v, out int id) ? id : -1;
    }
}
