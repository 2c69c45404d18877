/*
 * Exercises matchmaking, the lobby, bot matches, the peer link, live-score parsing, the bot
 * leaderboard and the UID registry against local test servers. Several players share one process.
 * Player switches the Facebook user through FB_USER, logs in, clears MatchMaker's private static
 * _instance and creates a fresh client, so each MatchMaker speaks to the server as a different
 * user. Await polls Host.RunUntil in 0.1 s steps for up to 30 s and names what it waited for on
 * failure. Dispose clears FB_USER before the base cleanup, and tests that set other variables
 * clear them in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using MeldeLia;
using Privador;
using Sdks.CricApi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MultiplayerTests : GameTest
    {
        static void Setting(string name, string value) => Environment.SetEnvironmentVariable(name, value);

        /// <summary>
        /// FB_USER is set by most tests here, so it is cleared before the base cleanup.
        /// </summary>
        public override void Dispose()
        {
            Setting("FB_USER", null);
            base.Dispose();
        }

        // A player on another device: logged in to Facebook, with their own matchmaking client.
        MatchMaker Player(string facebookUser)
        {
            Setting("FB_USER", facebookUser);
            PrivadorFb.GetInstance().CallFBLogin(null);
            // Clearing the private static field through reflection leaves no earlier client
            // registered when the next one is added.
            typeof(MatchMaker).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The GameObject is created with an HttpWebHelper and then given the MatchMaker.
            MatchMaker player = new GameObject("MatchMaker " + facebookUser, typeof(HttpWebHelper)).AddComponent<MatchMaker>();
            player.rootUrl = server.Url + "/matchmaking";
            // The client is ready once it reaches the pinging state; the failure message shows the
            // state it stopped in.
            Assert.True(Host.RunUntil(() => player.currentState == MatchMaker.MMState.MMPING, 10f, 0.1f), player.currentState.ToString());
            return player;
        }

        static void Await(Func<bool> condition, string what) => Assert.True(Host.RunUntil(condition, 30f, 0.1f), what);

        [Fact]
        public void TwoPlayersFindEachOtherAndStartAGameAndALonePlayerGetsTheBot()
        {
            GameManager.Instance.GameMode = Privador.GameConsts.Enums.GameMode.MultiPlayer;
            // The FB_USER value is a number, a comma and a name; the name is the displayName the
            // other players see.
            MatchMaker ann = Player("11,Ann"), ben = Player("12,Ben"), cat = Player("13,Cat");
            bool listed = false;
            // The callback reports whether the list arrived; listed stays false until it does.
            ben.GetGlobalList(ok => listed = ok);
            Await(() => listed, "Ben's list");
            Assert.Contains(ben.UsersList, u => u.displayName == "Ann" && u.userState == MatchMaker.UserState.ONLINE);
            cat.GetGlobalList(ok => { });

            // serverId is a string, and requests and answers take it as an int.
            int annId = int.Parse(ann.MyDetails.serverId);
            cat.JoinRequest(annId);
            Await(() => cat.currentState == MatchMaker.MMState.MMPING, "Cat's request");
            ben.JoinRequest(annId);
            Await(() => ben.currentState == MatchMaker.MMState.MMPING, "Ben's request");
            // Ann learns of the requests only when she pings, after which both requests are
            // waiting.
            ann.PingServer();
            Await(() => ann.ReceivedDetails.Count == 2, "Ann's requests");

            // Accepting Ben moves both clients to STARTGAME and gives each one the other's
            // details, including Ben's own port as Ann's opponent port.
            ann.RespondToRequest(int.Parse(ben.MyDetails.serverId), true);
            Await(() => ann.currentState == MatchMaker.MMState.STARTGAME && ben.currentState == MatchMaker.MMState.STARTGAME, "the start");
            Assert.Equal("Ben", ann.Opponentdetails.displayName);
            Assert.Equal("Ann", ben.Opponentdetails.displayName);
            Assert.Equal(ben.MyDetails.portNumber, ann.Opponentdetails.portNumber);

            // A second accept while already matched leaves Ann USEROCCUPIED, so she then rejects
            // Cat.
            ann.RespondToRequest(int.Parse(cat.MyDetails.serverId), true);
            Await(() => ann.currentState == MatchMaker.MMState.USEROCCUPIED, "occupied");
            ann.RespondToRequest(int.Parse(cat.MyDetails.serverId), false);
            // With random users allowed, Cat falls back to the bot after the reject.
            cat.AllowRandowUser = true;
            Await(() => cat.SentDetails.Count == 1 && cat.SentDetails[0].userState == MatchMaker.UserState.REJECT, "the reject");
            // Just after the reject Cat is not yet a bot; that changes only when it reaches
            // STARTGAME.
            Assert.False(cat.IsBot());
            Await(() => cat.currentState == MatchMaker.MMState.STARTGAME, "the bot");
            Assert.True(cat.IsBot());
        }

        // Ann, with no Facebook friends yet, looks for an opponent and asks Ben, who has asked her:
        // the next online player, Cat, gets one request from her too; she takes Ben's request, and
        // her next poll keeps him as her opponent.
        [Fact]
        public void LookingForAnOpponentAsksTheNextOnlinePlayerToo()
        {
            MatchMaker ann = Player("11,Ann"), ben = Player("12,Ben"), cat = Player("13,Cat");
            ann.GetGlobalList(ok => { });
            // Two entries: everyone but Ann herself.
            Await(() => ann.UsersList.Count == 2, "Ann's list");
            ben.JoinRequest(int.Parse(ann.MyDetails.serverId));
            ann.AllowRandowUser = true;
            ann.JoinRequest(int.Parse(ben.MyDetails.serverId));
            Await(() => ann.currentState == MatchMaker.MMState.MMPING, "Ann's requests");
            cat.PingServer();
            Await(() => cat.ReceivedDetails.Count == 1, "Cat's request");
            Assert.Equal("Ann", cat.ReceivedDetails[0].displayName);
            Await(() => ann.currentState == MatchMaker.MMState.STARTGAME, "Ben's request taken");
            ann.AllowRandowUser = false;
            ann.PingServer();
            Host.Run(0.5f);
            Assert.Equal("Ben", ann.Opponentdetails.displayName);
        }

        // The lobby, opened from the menu by a new player who signs in with Facebook there.
        static void OpenLobby(string facebookUser)
        {
            Setting("FB_USER", facebookUser);
            Play.Program.Execute("click spBtnCricket");
            Play.Program.Execute("click spBtnMultiplayer");
            Play.Program.Execute("click Facebook");
            Await(() => Play.Program.Show().Contains("Online as"), "the lobby's login");
        }

        [Fact]
        public void TwoPlayersMeetInTheLobbyAndTheMatchLoadsWithTheAcceptedPlayerBatting()
        {
            StartToMenu();
            // Keeps the menu's own MatchMaker and restores it after Ben's client is made, so the
            // lobby uses that instance as Ann's client.
            MatchMaker mine = MatchMaker.Instance;
            MatchMaker ben = Player("12,Ben");
            typeof(MatchMaker).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, mine);
            // Logs out the Facebook session left by Ben's login, so the lobby signs in afresh as
            // Ann.
            PrivadorFb.GetInstance().LogOut();
            OpenLobby("11,Ann");
            // The lobby lists Ben as a bracketed entry in the show listing once he is in its list.
            Await(() => Play.Program.Show().Contains("[Ben "), "Ben in the list");
            Play.Program.Execute("click Ben");
            Await(() => Play.Program.Show().Contains("Waiting for an answer"), "the request");
            ben.PingServer();
            Await(() => ben.ReceivedDetails.Count == 1, "Ben's request");
            ben.RespondToRequest(int.Parse(mine.MyDetails.serverId), true);
            // The match is ready when the Indoors scene is loaded and gameplay has begun.
            Await(() => Host.ActiveScene.StartsWith("Indoors") && InGameManager.Instance != null && InGameManager.Instance.CurrentState == InGameManager.InGameStateType.IGS_GamePlay, "the match");
            Assert.Equal(GameManager.Instance.TeamA, SingleTon<SessionManager>.Instance.GetCurrentBattingTeam());
        }

        [Fact]
        public void WithNobodyAnsweringRandomPlaysTheBot()
        {
            StartToMenu();
            OpenLobby("11,Ann");
            // No player answers, so Random starts a match against the bot.
            Play.Program.Execute("click Random");
            Await(() => Host.ActiveScene.StartsWith("Indoors"), "the match");
            Assert.True(MatchMaker.Instance.IsBot());
        }

        // A match against the bot from the lobby, tutorials done: the bot bowls an over at the user,
        // who swipes and runs; then the bot bats and the user bowls (swing, marker, speed); the match
        // ends on the GameOver screen.
        [Fact]
        public void AgainstTheBotTheUserBatsAnOverThenBowlsOne()
        {
            StartToMenu();
            // Marks every tutorial done with the same bit per tutorial type as the timer-mode
            // test.
            foreach (Privador.GameConsts.Enums.TutorialType t in Enum.GetValues(typeof(Privador.GameConsts.Enums.TutorialType)))
                PlayerPrefs.SetInt("TutorialStatus", PlayerPrefs.GetInt("TutorialStatus") | 1 << (int)t);
            // One over per innings keeps the match short.
            GameManager.Instance.numberOfOvers = 1;
            OpenLobby("11,Ann");
            Play.Program.Execute("click Random");
            Await(() => InGameManager.Instance != null && InGameManager.Instance.CurrentState == InGameManager.InGameStateType.IGS_GamePlay, "the match");
            SessionManager session = SingleTon<SessionManager>.Instance;
            BallMovement ball = GameMechanics.Instance._ballMovementScriptObj;
            // A set, so repeated speeds count once; more than one entry shows the releases differ.
            HashSet<float> speeds = new HashSet<float>();
            for (int n = 1; !session.IsSessionComplete(); n++)
            {
                Assert.True(Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BOWLING, 30f, 1f / 60f), "the bot's ball " + n);
                // The ball comes at the speed the bot released at (its BOWLING message), nearly straight down the pitch.
                float sent = Mathf.Lerp(GameMechanics.Instance.minBowlingSpeed, GameMechanics.Instance.maxBowlingSpeed, NetworkEventManager.Instance.BowlingAtrribs.speed);
                // The x component lies between 1% below and 0.01% above the sent speed, so nearly
                // all of the velocity runs along the pitch.
                Assert.InRange(Math.Abs(ball.velocityVector.x), sent * 0.99f, sent * 1.0001f);
                speeds.Add(sent);
                // Steps frame by frame until the ball is a step short of the bat, then swipes.
                Assert.True(Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BOWLING && ball.transform.position.x < -1.5f, 30f, 1f / 60f), "the bot's ball " + n);
                Play.Program.Execute("swipe right");
                Host.Run(0.5f);
                Play.Program.Execute("click Run");
                // When the revive window is up this clause clicks cancel as a side effect; it ends
                // the wait only if that click returns null.
                Await(() => session.GetNumberOfBallsBowled() == n || session.IsSessionComplete() || (HUD.Instance.IsReviveActive() && Play.Program.Execute("click cancelRevive") == null), "ball " + n);
            }
            int runs = session.GetCurrentBattingTeamScore();
            Assert.True(runs > 0, "the user's runs");
            Assert.True(speeds.Count > 1, "the bot's releases give the balls different speeds");

            Await(() => session.GetCurrentBattingTeam() == GameManager.Instance.TeamB && Play.Program.Show().Contains("Choose the swing"), "the bot's innings");
            // The bot's target is one more than the user's runs.
            Assert.Equal(runs + 1, session.GetTargetScore());
            for (int n = 1; !session.IsSessionComplete(); n++)
            {
                Play.Program.Execute("tap");
                Host.Run(0.3f);
                Play.Program.Execute("tap");
                Host.Run(0.4f);
                Play.Program.Execute("tap");
                Assert.True(Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BOWLING, 10f), "the user's ball " + n);
                Await(() => session.GetNumberOfBallsBowled() == n || session.IsSessionComplete(), "ball " + n);
                // The next tap waits until the swing prompt returns, or until the innings is over.
                Await(() => Play.Program.Show().Contains("Choose the swing") || session.IsSessionComplete(), "the bot continues after ball " + n);
            }
            Assert.True(session.GetNumberOfBallsBowled() == 6 || session.GetCurrentBattingTeamScore() >= session.GetTargetScore(), "the over is bowled or the chase passed");
            // The bot's side must report its innings over before continuing to the GameOver
            // screen.
            Await(() => NetworkEventManager.Instance.IsOtherSessionOver, "the bot's innings ends");
            Play.Program.Execute("click GO_Continue");
            Await(() => Play.Program.Show().Contains("screen GameOver"), "the match's end");
        }

        [Fact]
        public void TwoPeerLinksExchangeAMessageOverUdp()
        {
            NetworkEventManager events = NetworkEventManager.Instance;
            NClient a = Make<NClient>("PeerA"), b = Make<NClient>("PeerB");
            // B's CreateClient result is passed as A's target on loopback; StartClient returns
            // whether the link started.
            Assert.True(a.StartClient("127.0.0.1", b.CreateClient()));
            // The text before # arrives as the key and the rest as the value.
            a.Send("HELLO#from a");
            // Up to 200 waits of 10 ms, about two seconds, stepping the host after each so the
            // received message is handled; it stops as soon as one arrives.
            for (int i = 0; i < 200 && events.received.Count == 0; i++)
            {
                Thread.Sleep(10);
                Host.Step();
            }
            Assert.Equal("HELLO", Assert.Single(events.received).Key);
            Assert.Equal("from a", events.received[0].Value);
        }

        [Fact]
        public void LiveScoresFillTheMatchDetails()
        {
            string data = Path.Combine(Application.persistentDataPath, "cricapi");
            Directory.CreateDirectory(data);
            // Two fixtures, one Twenty20 and one Test; only the Twenty20 match is kept.
            File.WriteAllText(Path.Combine(data, "matches.json"), "{\"matches\":[{\"unique_id\":1136575,\"date\":\"2018-04-07\",\"team-1\":\"Mumbai\",\"team-2\":\"Chennai\",\"type\":\"Twenty20\",\"matchStarted\":true},{\"unique_id\":7,\"team-1\":\"X\",\"team-2\":\"Y\",\"type\":\"Test\"}]}");
            File.WriteAllText(Path.Combine(data, "fantasySummary-1136575.json"), "{\"data\":{\"bowling\":[{\"title\":\"Bowling To Mumbai\",\"scores\":[{\"bowler\":\"Deepak\",\"pid\":5,\"O\":\"4\",\"R\":\"30\",\"W\":\"2\",\"M\":\"0\",\"Econ\":\"7.5\"}]}],\"batting\":[{\"title\":\"Mumbai Innings\",\"scores\":[{\"batsman\":\"Rohit\",\"pid\":9,\"dismissal-info\":\"c Dhoni\",\"R\":\"45\",\"B\":\"30\",\"4s\":\"5\",\"6s\":\"1\",\"SR\":\"150\"}]}]}}");
            File.WriteAllText(Path.Combine(data, "cricketScore-1136575.json"), "{\"score\":\"Mumbai 165/4 v Chennai 98/5\",\"description\":\"Chennai need 68 runs\"}");
            // The local server serves the files in this folder; the using block stops it at the
            // end.
            using (CricApiServer api = new CricApiServer(data))
            {
                // Requests for the cricapi.com host go to the local server's authority instead.
                Setting("UNITY_HOST_MAP", "cricapi.com=" + api.Authority);
                CricAPIManager cric = CricAPIManager.Instance;
                // Waits first for the fixture list and then for the fantasy summary fetched for
                // the kept match.
                Await(() => cric.twenty20Matches != null && cric.twenty20Matches.ContainsKey(1136575) && cric.twenty20Matches[1136575].teamABattingCard != null, "the summary");
                MatchDetails match = cric.twenty20Matches[1136575];
                Assert.Single(cric.twenty20Matches);
                // The string fields parse as numbers: "45" becomes 45 runs and "2" becomes 2
                // wickets.
                Assert.Equal(45, match.teamABattingCard[0].runs);
                Assert.Equal(2, match.teamBBowlingCard[0].wickets);

                cric.RequestCricketScore("1136575");
                Await(() => match.teamBScore != null, "the score");
                // From the score line, the figures before " v " go to team A and those after it go
                // to team B.
                Assert.Equal("165/4", match.teamAScore);
                Assert.Equal("98/5", match.teamBScore);
                Assert.Equal("Chennai need 68 runs", match.description);
            }
        }

        [Fact]
        public void ASummaryOfAMatchNotAmongTheTwenty20FixturesIsDropped()
        {
            string data = Path.Combine(Application.persistentDataPath, "cricapi");
            Directory.CreateDirectory(data);
            File.WriteAllText(Path.Combine(data, "matches.json"), "{\"matches\":[{\"unique_id\":7,\"team-1\":\"X\",\"team-2\":\"Y\",\"type\":\"Twenty20\"}]}");
            // The only summary belongs to a match id that is missing from the fixture list.
            File.WriteAllText(Path.Combine(data, "fantasySummary-1136575.json"), "{\"data\":{\"bowling\":[{\"title\":\"Bowling To X\",\"scores\":[]}],\"batting\":[]}}");
            using (CricApiServer api = new CricApiServer(data))
            {
                Setting("UNITY_HOST_MAP", "cricapi.com=" + api.Authority);
                CricAPIManager cric = CricAPIManager.Instance;
                Await(() => cric.twenty20Matches != null && cric.twenty20Matches.Count == 1, "the list");
                // A second of frames lets any summary request complete; the errors collected by
                // the test base must stay empty, so the unmatched summary is dropped without an
                // error.
                Host.Run(1f);
                Assert.Empty(errors);
            }
        }

        [Fact]
        public void BotLeaderboardRanksThePlayerAmongTheBots()
        {
            // Created first, so the card has a game manager on which to set isTopInLeaderboards.
            InGameManager game = Make<InGameManager>();
            // Builds one row per required record, each with Name and Score texts and an item
            // component, before the card starts.
            BotScoreCard card = Make<BotScoreCard>("BotScoreCard", c =>
            {
                for (int i = 0; i < c.recsRequired; i++)
                {
                    GameObject row = Play.SceneBuilders.Child("Row" + i, c.transform, typeof(Image));
                    Play.SceneBuilders.Child("Name", row.transform, typeof(Text));
                    Play.SceneBuilders.Child("Score", row.transform, typeof(Text));
                    row.AddComponent<BotScoreCardItem>();
                }
            });
            Text firstName = card.transform.GetChild(0).Find("Name").GetComponent<Text>();
            // One frame lets the card start before data is generated.
            Host.Step();
            // A score of 1000 puts the player, shown as YOU, on the first row.
            card.GenerateRandomData(1000);
            Host.Run(1f, 0.05f);
            Assert.Equal("YOU", firstName.text);
            Assert.True(game.isTopInLeaderboards);

            for (int i = 0; i < 3; i++)
            {
                // Three calls with -1 push the player down to the fifth row, index 4.
                card.GenerateRandomData(-1);
            }
            Host.Run(1f, 0.05f);
            Assert.NotEqual("YOU", firstName.text);
            Assert.Equal("YOU", card.transform.GetChild(4).Find("Name").GetComponent<Text>().text);
            Assert.False(game.isTopInLeaderboards);
        }

        [Fact]
        public void UidRegistryAddsAndFindsAnEmail()
        {
            string assets = Path.Combine(Application.persistentDataPath, "StreamingAssets");
            Directory.CreateDirectory(assets);
            // A one-entry registry file, with the path variable making the game read streaming
            // assets from this folder.
            File.WriteAllText(Path.Combine(assets, "UIDs.json"), "[\n\t{ \"Email\" : \"ann@example.com\", \"UID\" : \"U1\" }\n]");
            Setting("UNITY_STREAMING_ASSETS_PATH", assets);
            try
            {
                MultiplayerUIDManager registry = Make<MultiplayerUIDManager>();
                string answer = null;
                registry.CreateNewUID("ben@example.com", "U2", (ok, message) => answer = message);
                // The callback message and the entry count both change, so the wait holds only
                // once both are set.
                Await(() => answer != null && registry.names.Count == 2, "the new entry");
                Assert.Equal("Success", answer);
                Assert.Contains("U2", registry.uIDs);
                answer = null;
                // The same address in another letter case is refused, so the email match ignores
                // case.
                registry.CreateNewUID("BEN@example.com", "U3", (ok, message) => answer = message);
                Await(() => answer != null, "the second answer");
                Assert.Equal("E-Mail is alreay exisists", answer);
                // An empty registry on one line takes its first entry.
                File.WriteAllText(Path.Combine(assets, "UIDs.json"), "[]");
                answer = null;
                registry.CreateNewUID("cat@example.com", "U4", (ok, message) => answer = message);
                Await(() => answer != null && registry.names.Count == 1, "the first entry");
                // The empty file's first and only entry is the new UID.
                Assert.Equal("U4", registry.uIDs[0]);
            }
            finally { Setting("UNITY_STREAMING_ASSETS_PATH", null); }
        }
    }
}
