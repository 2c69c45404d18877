// Stand-in for the score contest's server: the contest's dates and winners' message, and the
// scores sent by the players, kept in score-contest.json in GAME_SERVER_STATE. The status comes
// from the dates (COMINGSOON before the start or with none set, CLOSED after the end); the lists
// rank each player's best score of today (UTC) or of all time; a score sent while it runs is kept.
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
        public class ScoreEntry
        {
            public string username { get; set; }
            public int score { get; set; }
            public DateTime time { get; set; }
        }

        public class ScoreContest
        {
            public DateTime? start { get; set; }
            public DateTime? end { get; set; }
            public string winnerMessage { get; set; } = "";
            public List<ScoreEntry> scores { get; set; } = new List<ScoreEntry>();
        }

        static string ScoreContestFile => Path.Combine(StateRoot, "score-contest.json");

        public ScoreContest ScoreContestState() =>
            File.Exists(ScoreContestFile) ? JsonSerializer.Deserialize<ScoreContest>(File.ReadAllText(ScoreContestFile)) : new ScoreContest();

        public void SaveScoreContest(ScoreContest state)
        {
            Directory.CreateDirectory(StateRoot);
            File.WriteAllText(ScoreContestFile, JsonSerializer.Serialize(state));
        }

        static object[] Ranked(IEnumerable<ScoreEntry> scores) =>
            scores.GroupBy(s => s.username).Select(g => (name: g.Key, best: g.Max(s => s.score))).OrderByDescending(u => u.best).ThenBy(u => u.name, StringComparer.Ordinal)
                .Select((u, i) => (object)new { username = u.name, score = u.best, rank = i + 1 }).ToArray();

        void AddScoreContestRoutes()
        {
            Route("/scores/info", req =>
            {
                ScoreContest state = ScoreContestState();
                DateTime now = DateTime.UtcNow;
                string status = state.start == null || now < state.start ? "COMINGSOON" : state.end != null && now >= state.end ? "CLOSED" : "AVAILABLE";
                return Response.Json(new { status, winnerMessage = state.winnerMessage });
            });
            Route("/scores/daily", req => Response.Json(Ranked(ScoreContestState().scores.Where(s => s.time.Date == DateTime.UtcNow.Date))));
            Route("/scores/alltime", req => Response.Json(Ranked(ScoreContestState().scores)));
            // A player's score, taken while the contest runs.
            Route("/scores/send", req =>
            {
                var form = HttpUtility.ParseQueryString(req.BodyText);
                ScoreContest state = ScoreContestState();
                DateTime now = DateTime.UtcNow;
                if (state.start == null || now < state.start || (state.end != null && now >= state.end) || !int.TryParse(form["score"], out int score) || string.IsNullOrEmpty(form["username"]))
                {
                    return Response.Json(new { accepted = false });
                }
                state.scores.Add(new ScoreEntry { username = form["username"], score = score, time = now });
                SaveScoreContest(state);
                return Response.Json(new { accepted = true });
            });
        }
    }
}
