// Stand-in for the contest backend's social part: friend requests and friends, match challenges
// between players with their results, and gifts of coins, all computed from what each player sent
// and kept in social.json in GAME_SERVER_STATE (the players are the contest's, contest-users.json).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Web;

namespace Sdks.GameServer
{
    public partial class GameServer
    {
        public class FriendLink
        {
            public int from { get; set; }
            public int to { get; set; }
            public bool accepted { get; set; }
        }

        public class FriendChallenge
        {
            public int id { get; set; }
            public int senderId { get; set; }
            public int receiverId { get; set; }
            public int betValue { get; set; }
            public int targetScore { get; set; }
            public int targetOvers { get; set; }
            public string teamA { get; set; }
            public string teamB { get; set; }
            public bool rejected { get; set; }
            public bool played { get; set; }
            public bool receiverWon { get; set; }
            public bool claimed { get; set; }
        }

        public class Gift
        {
            public int senderId { get; set; }
            public int receiverId { get; set; }
            public int itemId { get; set; }
            public int itemQuantity { get; set; }
            public bool accepted { get; set; }
        }

        public class Social
        {
            public List<FriendLink> links { get; set; } = new List<FriendLink>();
            public List<FriendChallenge> challenges { get; set; } = new List<FriendChallenge>();
            public List<Gift> gifts { get; set; } = new List<Gift>();
        }

        static string SocialFile => Path.Combine(StateRoot, "social.json");

        public Social SocialState()
        {
            lock (contestLock)
            {
                return File.Exists(SocialFile) ? JsonSerializer.Deserialize<Social>(File.ReadAllText(SocialFile)) : new Social();
            }
        }

        static object Row(ContestUser u) => new { u.userId, u.name, u.imageUrl, u.coinsEarned, u.challengesWon };

        static IEnumerable<int> Friends(Social s, int user) =>
            s.links.Where(l => l.accepted && (l.from == user || l.to == user)).Select(l => l.from == user ? l.to : l.from);

        // A challenge as one side sees it: the other player, and how it stands for this one.
        static object ChallengeRow(FriendChallenge c, int user, Dictionary<int, ContestUser> users)
        {
            bool sent = c.senderId == user;
            int other = sent ? c.receiverId : c.senderId;
            string status = c.rejected ? "Rejected" : !c.played ? "Pending" : c.receiverWon != sent ? "Won" : "Lost";
            return new { challengeId = c.id, opponentId = other, opponentName = users.TryGetValue(other, out ContestUser u) ? u.name : "", c.betValue, c.targetScore, c.targetOvers, status, c.teamA, c.teamB };
        }

        static object GiftRow(Gift g, ContestUser other) => new { g.senderId, g.receiverId, g.itemId, g.itemQuantity, friendName = other?.name ?? "", imageUrl = other?.imageUrl ?? "" };

        // Answers a player's request from the state and the players, under the lock; what it changes is kept.
        void SocialRoute(string path, Func<NameValueCollection, int, Social, Dictionary<int, ContestUser>, object> answer)
        {
            Route("/contest/" + path, req =>
            {
                var form = HttpUtility.ParseQueryString(req.BodyText);
                lock (contestLock)
                {
                    Social state = SocialState();
                    List<ContestUser> list = ContestUsers();
                    object result = answer(form, FormInt(form, "userId"), state, list.ToDictionary(u => u.userId));
                    Directory.CreateDirectory(StateRoot);
                    File.WriteAllText(SocialFile, JsonSerializer.Serialize(state));
                    File.WriteAllText(ContestUsersFile, JsonSerializer.Serialize(list));
                    return Response.Json(result);
                }
            });
        }

        void AddSocialRoutes()
        {
            SocialRoute("friends", (form, user, s, users) => new { friends = Friends(s, user).Where(users.ContainsKey).Select(f => Row(users[f])) });
            SocialRoute("players", (form, user, s, users) =>
            {
                HashSet<int> known = new HashSet<int>(Friends(s, user)) { user };
                return new { players = users.Values.Where(u => !known.Contains(u.userId)).OrderBy(u => Guid.NewGuid()).Take(20).Select(Row) };
            });
            SocialRoute("friendrequests", (form, user, s, users) => new
            {
                sent = s.links.Where(l => !l.accepted && l.from == user && users.ContainsKey(l.to)).Select(l => Row(users[l.to])),
                received = s.links.Where(l => !l.accepted && l.to == user && users.ContainsKey(l.from)).Select(l => Row(users[l.from]))
            });
            SocialRoute("friendrequest", (form, user, s, users) =>
            {
                string email = form["email"] ?? "";
                int to = email.Length > 0 ? ContestState().emails.Where(e => string.Equals(e.Value, email, StringComparison.OrdinalIgnoreCase)).Select(e => int.Parse(e.Key)).FirstOrDefault() : FormInt(form, "friendId");
                bool ok = to != user && users.ContainsKey(user) && users.ContainsKey(to) && !s.links.Any(l => (l.from == user && l.to == to) || (l.from == to && l.to == user));
                if (ok) s.links.Add(new FriendLink { from = user, to = to });
                return new { success = ok };
            });
            SocialRoute("friendrespond", (form, user, s, users) =>
            {
                FriendLink link = s.links.FirstOrDefault(l => !l.accepted && l.from == FormInt(form, "friendId") && l.to == user);
                if (link != null && FormInt(form, "accept") == 1) link.accepted = true;
                else if (link != null) s.links.Remove(link);
                return new { success = link != null };
            });

            // A claimed challenge leaves its sender's list.
            SocialRoute("challenges", (form, user, s, users) => new
            {
                sent = s.challenges.Where(c => c.senderId == user && !c.claimed).Select(c => ChallengeRow(c, user, users)),
                received = s.challenges.Where(c => c.receiverId == user).Select(c => ChallengeRow(c, user, users))
            });
            SocialRoute("challenge/send", (form, user, s, users) =>
            {
                int to = FormInt(form, "opponentId");
                if (to == user || !users.ContainsKey(user) || !users.ContainsKey(to)) return new { success = false, challengeId = 0 };
                FriendChallenge c = new FriendChallenge
                {
                    id = s.challenges.Count + 1, senderId = user, receiverId = to, betValue = FormInt(form, "betValue"), targetScore = FormInt(form, "targetScore"),
                    targetOvers = FormInt(form, "targetOvers"), teamA = form["teamA"], teamB = form["teamB"]
                };
                s.challenges.Add(c);
                return new { success = true, challengeId = c.id };
            });
            SocialRoute("challenge/reject", (form, user, s, users) =>
            {
                FriendChallenge c = s.challenges.FirstOrDefault(x => x.id == FormInt(form, "challengeId") && x.receiverId == user && !x.played && !x.rejected);
                if (c != null) c.rejected = true;
                return new { success = c != null };
            });
            // The sender takes back a rejected challenge's bet, or the bet of one the other player lost.
            SocialRoute("challenge/claim", (form, user, s, users) =>
            {
                FriendChallenge c = s.challenges.FirstOrDefault(x => x.id == FormInt(form, "challengeId") && x.senderId == user && !x.claimed && (x.rejected || (x.played && !x.receiverWon)));
                if (c != null) c.claimed = true;
                return new { success = c != null };
            });
            // The challenged player's result; the winner counts a challenge won and the bet earned.
            SocialRoute("challenge/winner", (form, user, s, users) =>
            {
                FriendChallenge c = s.challenges.FirstOrDefault(x => x.id == FormInt(form, "challengeId") && x.receiverId == user && !x.played && !x.rejected);
                if (c != null)
                {
                    c.played = true;
                    c.receiverWon = FormInt(form, "won") == 1;
                    if (users.TryGetValue(c.receiverWon ? c.receiverId : c.senderId, out ContestUser winner))
                    {
                        winner.challengesWon++;
                        winner.coinsEarned += c.betValue;
                    }
                }
                return new { success = c != null };
            });

            SocialRoute("gifts", (form, user, s, users) => new
            {
                sent = s.gifts.Where(g => !g.accepted && g.senderId == user).Select(g => GiftRow(g, users.GetValueOrDefault(g.receiverId))),
                received = s.gifts.Where(g => !g.accepted && g.receiverId == user).Select(g => GiftRow(g, users.GetValueOrDefault(g.senderId)))
            });
            SocialRoute("giftable", (form, user, s, users) => new
            {
                friends = Friends(s, user).Where(f => users.ContainsKey(f) && !s.gifts.Any(g => !g.accepted && g.senderId == user && g.receiverId == f)).Select(f => Row(users[f]))
            });
            // A gift goes to a friend who holds none of the sender's yet.
            SocialRoute("gift/send", (form, user, s, users) =>
            {
                int to = FormInt(form, "receiverId");
                bool ok = Friends(s, user).Contains(to) && !s.gifts.Any(g => !g.accepted && g.senderId == user && g.receiverId == to);
                if (ok) s.gifts.Add(new Gift { senderId = user, receiverId = to, itemId = FormInt(form, "itemId"), itemQuantity = FormInt(form, "itemQuantity") });
                return new { success = ok };
            });
            SocialRoute("gift/accept", (form, user, s, users) =>
            {
                List<Gift> mine = s.gifts.Where(g => !g.accepted && g.senderId == FormInt(form, "senderId") && g.receiverId == user).ToList();
                mine.ForEach(g => g.accepted = true);
                return new { success = mine.Count > 0 };
            });
        }
    }
}
