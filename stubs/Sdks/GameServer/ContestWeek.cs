// Stand-in for the contest backend's weekly contest: the contest's weeks and days from its start
// date, the points each player earns for the week's tasks, the players' e-mails, and the weekly
// boards ranked from those points with the prize of each winners' tier (ranks 1-3, 4-10, 11-20).
// All is kept in contest-weeks.json in GAME_SERVER_STATE; with no file the contest starts on the
// Monday of this week and runs on.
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
        public class ContestRecord
        {
            public int userId { get; set; }
            public int week { get; set; }
            public int taskId { get; set; }
            public int points { get; set; }
        }

        public class ContestWeeks
        {
            public DateTime start { get; set; } = DateTime.UtcNow.Date.AddDays(-(((int)DateTime.UtcNow.DayOfWeek + 6) % 7));
            // The number of weeks the contest runs; 0 runs on.
            public int weeks { get; set; }
            public int[] prizes { get; set; } = { 1000, 500, 100 };
            public List<ContestRecord> records { get; set; } = new List<ContestRecord>();
            public Dictionary<string, string> emails { get; set; } = new Dictionary<string, string>();
        }

        static readonly int[] TierEnds = { 3, 10, 20 };
        static string ContestWeeksFile => Path.Combine(StateRoot, "contest-weeks.json");

        public ContestWeeks ContestState()
        {
            lock (contestLock)
            {
                return File.Exists(ContestWeeksFile) ? JsonSerializer.Deserialize<ContestWeeks>(File.ReadAllText(ContestWeeksFile)) : new ContestWeeks();
            }
        }

        public void SaveContestState(ContestWeeks state)
        {
            lock (contestLock)
            {
                Directory.CreateDirectory(StateRoot);
                File.WriteAllText(ContestWeeksFile, JsonSerializer.Serialize(state));
            }
        }

        // The week running now (1 on), 0 before the start; past the last week, the last.
        static int CurrentWeek(ContestWeeks state, DateTime now)
        {
            if (now < state.start) return 0;
            int week = (int)((now - state.start).TotalDays / 7) + 1;
            return state.weeks > 0 ? Math.Min(week, state.weeks) : week;
        }

        // The players with points in a week, best first (ties by the earlier player).
        static List<(int userId, int points)> Ranking(ContestWeeks state, int week) =>
            state.records.Where(r => r.week == week).GroupBy(r => r.userId).Select(g => (g.Key, g.Sum(r => r.points)))
                .OrderByDescending(u => u.Item2).ThenBy(u => u.Item1).ToList();

        static int Prize(ContestWeeks state, int rank)
        {
            for (int tier = 0; tier < TierEnds.Length && tier < state.prizes.Length; tier++)
                if (rank <= TierEnds[tier]) return state.prizes[tier];
            return 0;
        }

        static int FormInt(System.Collections.Specialized.NameValueCollection form, string name) => int.TryParse(form[name], out int v) ? v : 0;

        void AddContestWeekRoutes()
        {
            Route("/contest/week", req =>
            {
                var form = HttpUtility.ParseQueryString(req.BodyText);
                ContestWeeks state = ContestState();
                DateTime now = DateTime.UtcNow;
                int week = CurrentWeek(state, now);
                bool running = week > 0 && now < state.start.AddDays(7 * week);
                long secondsLeft = running ? (long)(state.start.AddDays(7 * week) - now).TotalSeconds : week == 0 ? (long)(state.start - now).TotalSeconds : -1;
                return Response.Json(new
                {
                    hasEmail = state.emails.ContainsKey(form["userId"] ?? ""),
                    currentDay = running ? (int)((now - state.start).TotalDays % 7) + 1 : 0,
                    week,
                    prevWeek = Math.Max(0, running ? week - 1 : week),
                    isContestRunning = running,
                    secondsLeft,
                    daySecondsLeft = (int)(now.Date.AddDays(1) - now).TotalSeconds,
                    participantCount = Ranking(state, week).Count,
                    totalPrizeMoney = state.prizes.Select((p, i) => p * (TierEnds[i] - (i == 0 ? 0 : TierEnds[i - 1]))).Sum(),
                    prizeMoney = state.prizes
                });
            });
            Route("/contest/info", req =>
            {
                int user = FormInt(HttpUtility.ParseQueryString(req.BodyText), "userId");
                ContestWeeks state = ContestState();
                int week = CurrentWeek(state, DateTime.UtcNow);
                List<ContestRecord> mine = state.records.Where(r => r.week == week && r.userId == user).ToList();
                int rank = Ranking(state, week).FindIndex(u => u.userId == user);
                return Response.Json(new { tasksCompleted = mine.Where(r => r.taskId >= 0).Select(r => r.taskId).ToArray(), pointsEarned = mine.Select(r => r.points).ToArray(), rank = rank < 0 ? -1 : rank + 1 });
            });
            Route("/contest/complete", req =>
            {
                var form = HttpUtility.ParseQueryString(req.BodyText);
                int user = FormInt(form, "userId"), task = FormInt(form, "taskId");
                lock (contestLock)
                {
                    ContestWeeks state = ContestState();
                    int week = CurrentWeek(state, DateTime.UtcNow);
                    // A task earns its points once a week; -1 is a bonus, counted each time.
                    bool added = week > 0 && (task < 0 || !state.records.Any(r => r.week == week && r.userId == user && r.taskId == task));
                    if (added)
                    {
                        state.records.Add(new ContestRecord { userId = user, week = week, taskId = task, points = FormInt(form, "points") });
                        SaveContestState(state);
                    }
                    return Response.Json(new { success = added, total = state.records.Where(r => r.week == week && r.userId == user).Sum(r => r.points) });
                }
            });
            Route("/contest/email", req =>
            {
                var form = HttpUtility.ParseQueryString(req.BodyText);
                bool given = !string.IsNullOrEmpty(form["email"]) && form["email"].Contains("@");
                lock (contestLock)
                {
                    ContestWeeks state = ContestState();
                    if (given)
                    {
                        state.emails[form["userId"] ?? ""] = form["email"];
                        SaveContestState(state);
                    }
                }
                return Response.Json(new { success = given });
            });
            // The week's top 20 and the two rows either side of the player's.
            Route("/contest/leaderboard", req =>
            {
                var form = HttpUtility.ParseQueryString(req.BodyText);
                int user = FormInt(form, "userId");
                ContestWeeks state = ContestState();
                List<ContestUser> users = ContestUsers();
                var rows = Ranking(state, FormInt(form, "week")).Select((u, i) =>
                {
                    ContestUser who = users.FirstOrDefault(x => x.userId == u.userId);
                    return new { userId = u.userId, name = who?.name ?? "", imageUrl = who?.imageUrl ?? "", rank = i + 1, pointsEarned = u.points, rewardMoney = Prize(state, i + 1) };
                }).ToList();
                int mine = rows.FindIndex(r => r.userId == user);
                return Response.Json(new { top = rows.Take(20).ToArray(), nearby = mine < 0 ? rows.Take(0).ToArray() : rows.Skip(Math.Max(0, mine - 2)).Take(5).ToArray() });
            });
            // The players' Google pictures: art this stand-in has not got, so a blank image.
            Route("/avatars/", req => new Response { ContentType = "image/png", Body = new UnityEngine.Texture2D(50, 50).EncodeToPNG() });
        }
    }
}
