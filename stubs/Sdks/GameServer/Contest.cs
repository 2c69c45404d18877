// Stand-in for the contest backend's login: players are found by their Google or Facebook id, or
// made, and kept in a file (contest-users.json in GAME_SERVER_STATE, default <temp>/cricket-game/server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Web;

namespace Sdks.GameServer
{
    public partial class GameServer
    {
        public class ContestUser
        {
            public int userId { get; set; }
            public string googleId { get; set; }
            public string facebookId { get; set; }
            public string name { get; set; }
            public string imageUrl { get; set; }
            public int coinsEarned { get; set; }
            public int challengesWon { get; set; }
        }

        readonly object contestLock = new object();
        static string StateRoot => Environment.GetEnvironmentVariable("GAME_SERVER_STATE") ?? Path.Combine(Path.GetTempPath(), "cricket-game", "server");
        static string ContestUsersFile => Path.Combine(StateRoot, "contest-users.json");

        public List<ContestUser> ContestUsers()
        {
            lock (contestLock)
            {
                return File.Exists(ContestUsersFile) ? JsonSerializer.Deserialize<List<ContestUser>>(File.ReadAllText(ContestUsersFile)) : new List<ContestUser>();
            }
        }

        void AddContestRoutes()
        {
            Route("/contest/login", req =>
            {
                var form = HttpUtility.ParseQueryString(req.BodyText);
                string google = form["googleId"] ?? "", facebook = form["facebookId"] ?? "";
                if (google.Length == 0 && facebook.Length == 0) return new Response { Status = 400, Body = System.Text.Encoding.UTF8.GetBytes("no account id") };
                lock (contestLock)
                {
                    List<ContestUser> users = ContestUsers();
                    ContestUser user = users.FirstOrDefault(u => (google.Length > 0 && u.googleId == google) || (facebook.Length > 0 && u.facebookId == facebook));
                    if (user == null)
                    {
                        user = new ContestUser { userId = users.Count == 0 ? 1 : users.Max(u => u.userId) + 1, name = "Player" };
                        users.Add(user);
                    }
                    if (google.Length > 0) user.googleId = google;
                    if (facebook.Length > 0) user.facebookId = facebook;
                    if (!string.IsNullOrEmpty(form["name"])) user.name = form["name"];
                    if (form["imageUrl"] != null) user.imageUrl = form["imageUrl"];
                    Directory.CreateDirectory(StateRoot);
                    File.WriteAllText(ContestUsersFile, JsonSerializer.Serialize(users));
                    return Response.Json(user);
                }
            });
        }
    }
}
