/*
 * Checks the friends panel through text commands: signing in, friend requests, challenges with
 * their bets, gifts, and the contest's gift task. The constructor writes the two contest users
 * into the server state folder. A test may then write earlier social state (links, challenges,
 * gifts) with Earlier before SignIn sets FB_USER, starts to the menu and signs in with Facebook at
 * a panel screen. FB_USER gives the device's Facebook user as "id,name", and Dispose clears it so
 * no later test starts signed in.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Privador;
using Sdks.GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Ann (player 1) and Ben (player 2) have played the contest with their Facebook accounts; the
    // user is one of them on this device, the other's earlier play is kept by the game server.
    public class FriendsTests : GameTest
    {
        static string Do(string command) => Play.Program.Execute(command);
        /// <summary>
        /// Polls Show every 0.1 s for up to 5 s, so text that appears late is still found.
        /// </summary>
        static bool Shows(string text) => Host.RunUntil(() => Play.Program.Show().Contains(text), 5f, 0.1f);

        public FriendsTests()
        {
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_SERVER_STATE"));
            // Facebook id 11 is Ann and 12 is Ben, matching the "11,Ann" and "12,Ben" that SignIn
            // receives.
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("GAME_SERVER_STATE"), "contest-users.json"), JsonSerializer.Serialize(new[] {
                new GameServer.ContestUser { userId = 1, facebookId = "11", name = "Ann" }, new GameServer.ContestUser { userId = 2, facebookId = "12", name = "Ben" } }));
        }

        public override void Dispose()
        {
            Environment.SetEnvironmentVariable("FB_USER", null);
            base.Dispose();
        }

        /// <summary>
        /// Replaces social.json as a whole, so each test's social state holds only what it passes
        /// here.
        /// </summary>
        static void Earlier(GameServer.Social social) =>
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("GAME_SERVER_STATE"), "social.json"), JsonSerializer.Serialize(social));

        /// <summary>
        /// Every challenge bets 300 over 3 overs, India against Australia; only the id, sender,
        /// receiver and target differ.
        /// </summary>
        static GameServer.FriendChallenge Challenge(int id, int from, int to, int target) =>
            new GameServer.FriendChallenge { id = id, senderId = from, receiverId = to, betValue = 300, targetScore = target, targetOvers = 3, teamA = "India", teamB = "Australia" };

        // The user signs in with Facebook at the friends panel's screen.
        void SignIn(string facebookUser, string screen = "ChallengeFriends")
        {
            // Set before StartToMenu so that the sign-in below uses this account.
            Environment.SetEnvironmentVariable("FB_USER", facebookUser);
            StartToMenu();
            Do("click FriendsChallengeBtn");
            Do("click " + screen);
            Do("click Facebook");
            Assert.True(Shows("screen " + screen));
        }

        [Fact]
        public void TheFriendsPanelAsksASignInThenOpensTheChallengeScreen()
        {
            StartToMenu();
            Do("click FriendsChallengeBtn");
            // Opening the challenge screen while signed out shows the sign-in popup; the first
            // Escape closes it and the second returns to the main menu.
            Assert.Contains("popup SignInPopup", Do("click ChallengeFriends"));
            Assert.DoesNotContain("popup SignInPopup", Do("key Escape"));
            Assert.Contains("screen MainMenu", Do("key Escape"));
            Do("click FriendsChallengeBtn");
            Do("click ChallengeFriends");
            Do("click Facebook");
            Assert.True(Shows("screen ChallengeFriends"));
            // After the Facebook sign-in the network manager reports a logged-in user.
            Assert.True(Privador.Network.NetworkManager.Instance.IsLoggedIn);
        }

        [Fact]
        public void APlayerPickedFromTheGlobalListIsSentAFriendRequest()
        {
            SignIn("11,Ann");
            Do("click CreateChallenge");
            Assert.True(Shows("Ben"));
            // Ann picks Ben from the global list and sends him a request, which the Friend tab
            // then lists as sent.
            Do("click sendChallenge");
            Do("click SendFriendRequest");
            Do("key Escape");
            Do("click Friend");
            Assert.True(Shows("You have sent friend request to Ben"));
        }

        [Fact]
        public void AReceivedFriendRequestIsAcceptedAndTheFriendIsListed()
        {
            // A link from Ann to Ben that is not accepted is a request waiting for Ben.
            Earlier(new GameServer.Social { links = { new GameServer.FriendLink { from = 1, to = 2 } } });
            SignIn("12,Ben");
            Do("click Friend");
            Assert.True(Shows("Ann has sent you friend request"));
            Do("click Accept");
            Do("click CreateChallenge");
            Do("click Friends");
            Assert.True(Shows("[sendChallenge]"));
            Assert.Contains("Ann", Play.Program.Show());
        }

        [Fact]
        public void AReceivedChallengeIsRejectedOrAcceptedWithItsBet()
        {
            // Two pending challenges from Ann to Ben, with targets 120 and 80. Reject acts on the
            // first, so accepting plays the other, and the match's description reads a target of
            // 80.
            Earlier(new GameServer.Social { challenges = { Challenge(1, 1, 2, 120), Challenge(2, 1, 2, 80) } });
            SignIn("12,Ben");
            Assert.True(Shows("Pending"));
            Assert.Contains("Rejected", Do("click Reject"));
            int coins = StoreManager.Instance.GetCoins();
            Do("click Accept");
            // Accepting takes the 300 bet from Ben's coins before the match starts.
            Assert.Equal(coins - 300, StoreManager.Instance.GetCoins());
            Assert.True(Host.RunUntil(() => Host.ActiveScene != "Menu", 5f, 0.1f));
            Host.Run(0.5f);
            // The accepted match opens with India batting at 0/0 over 3.0 overs.
            Assert.Contains("India 0/0" + Environment.NewLine + "    Overs: 0.0 / 3.0", Play.Program.Show());
            Assert.Equal("Score 80 in 3 Overs", SeriesModeManager.Instance.currentSeriesChallenges.description);
        }

        [Fact]
        public void TheSenderOfARejectedChallengeClaimsTheBetBack()
        {
            GameServer.FriendChallenge rejected = Challenge(1, 1, 2, 120);
            // Ben has already rejected it, so Ann's Sent list shows it as rejected with its bet to
            // claim back.
            rejected.rejected = true;
            Earlier(new GameServer.Social { challenges = { rejected } });
            SignIn("11,Ann");
            Do("click Sent");
            Assert.True(Shows("Rejected"));
            int coins = StoreManager.Instance.GetCoins();
            // The claim removes the ClaimReward button and returns the 300 bet.
            Assert.DoesNotContain("[ClaimReward]", Do("click ClaimReward"));
            Assert.Equal(coins + 300, StoreManager.Instance.GetCoins());
        }

        [Fact]
        public void AReceivedGiftIsClaimed()
        {
            // Ann and Ben are already friends, and Ann's gift of 500 coins waits for Ben.
            Earlier(new GameServer.Social { links = { new GameServer.FriendLink { from = 1, to = 2, accepted = true } },
                gifts = { new GameServer.Gift { senderId = 1, receiverId = 2, itemQuantity = 500 } } });
            SignIn("12,Ben", "GiftScreen");
            Assert.True(Shows("Ann has sent you 500 Coins"));
            int coins = StoreManager.Instance.GetCoins();
            Do("click Claim");
            // The coins are polled rather than read at once after the claim.
            Assert.True(Host.RunUntil(() => StoreManager.Instance.GetCoins() == coins + 500, 5f, 0.1f));
        }
        [Fact]
        public void AChallengeIsSentWithItsBetAfterItsOversArePlayedAndListedWithTheScore()
        {
            PlayerPrefs.SetInt("TutorialStatus", 7);
            UnityEngine.Random.InitState(3);
            SignIn("11,Ann");
            Do("click CreateChallenge");
            Assert.True(Shows("Ben"));
            Do("click sendChallenge");
            Do("click SendChallenge");
            Do("click Overs3");
            int coins = StoreManager.Instance.GetCoins();
            // A bet of 200 leaves the Play button on screen and the coins as they were; the bet of
            // 300 is taken when play starts.
            Do("type Bet 200");
            Assert.Contains("[Play]", Do("click Play"));
            Assert.Equal(coins, StoreManager.Instance.GetCoins());
            Do("type Bet 300");
            Do("click Play");
            Assert.Equal(coins - 300, StoreManager.Instance.GetCoins());
            Assert.True(Host.RunUntil(() => Host.ActiveScene != "Menu", 5f, 0.1f));

            // The three overs are batted out; the result screen sends the challenge with the score.
            SessionManager session = SingleTon<SessionManager>.Instance;
            BallMovement ball = GameMechanics.Instance._ballMovementScriptObj;
            // Each pass bats one ball as BatBall does, but waits for the ball to settle or for a
            // game-over, clicks Skip when offered, and stops at the challenge's game-over screen.
            while (!Play.Program.Show().Contains("screen ChallengeFriendGameOver"))
            {
                Host.Run(0.5f);
                Do("tap");
                Assert.True(Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BOWLING && ball.transform.position.x < -1.5f, 10f, 1f / 60f));
                Do("swipe right");
                if (Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BAT_HIT, 2f) && Play.Program.Show().Contains("[Run]")) Do("click Run");
                Assert.True(Host.RunUntil(() => ball.curBallState == BallMovement.BallState.NONE || Play.Program.Show().Contains("GameOver"), 20f));
                if (Play.Program.Show().Contains("[Skip]")) Do("click Skip");
            }
            // The final score is kept to match it against the Sent list's row.
            int score = session.GetCurrentBattingTeamScore();
            Assert.Contains("Challenge Successfully sent", Play.Program.Show());
            Do("click Menu");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Menu", 5f, 0.1f));
            Host.Step();
            Do("click FriendsChallengeBtn");
            Do("click ChallengeFriends");
            Do("click Sent");
            Assert.True(Shows("Ben"));
            string n = Environment.NewLine + "    ";
            // The Sent row's cells in order, each on its own line indented four spaces: bet,
            // score, overs, status and the receiver's name.
            Assert.Contains("300" + n + score + n + "3" + n + "Pending" + n + "Ben", Play.Program.Show());
        }
        [Fact]
        public void TheContestsGiftTaskCompletesOnlyWhenAFriendIsSentCoins()
        {
            // Earlier this week Ann did the hub's first eight tasks; the ninth sends a gift.
            GameServer.ContestWeeks week = server.ContestState();
            // Eight records of 5 points each for Ann in week 1, so the hub's next task, the ninth,
            // is the gift task.
            week.records.AddRange(Enumerable.Range(1, 8).Select(task => new GameServer.ContestRecord { userId = 1, week = 1, taskId = task, points = 5 }));
            server.SaveContestState(week);
            // Ann and Ben are friends, so the gift task has someone to send coins to.
            Earlier(new GameServer.Social { links = { new GameServer.FriendLink { from = 1, to = 2, accepted = true } } });
            SignIn("11,Ann");
            Do("key Escape");
            Do("click IPLContestJoin");
            Assert.True(Shows("[ContestTask(Clone) \"Send a gift"));
            Do("click EmailClose");
            Do("click ContestTask(Clone)");
            Assert.True(Shows("[Send]"));
            // Leaving the send screen with Escape fails the task.
            Assert.Contains("Task failed", Do("key Escape"));
            Do("click Menu");
            Do("click IPLContestJoin");
            Assert.True(Shows("[ContestTask(Clone) \"Send a gift"));
            Do("click ContestTask(Clone)");
            Assert.True(Shows("[Send]"));
            // Sending the coins is what completes the task, and the gift screen's sent list then
            // shows the 500 coins sent to Ben.
            Do("click Send");
            Assert.True(Shows("Task completed"));
            Do("click Menu");
            Do("click FriendsChallengeBtn");
            Do("click GiftScreen");
            Do("click SentToggle");
            Assert.True(Shows("You have sent 500 Coins to Ben"));
        }
    }
}
