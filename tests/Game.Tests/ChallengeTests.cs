/*
 * Tests the challenges screens and rules: the hub's series continue or new flow, the daily and IPL
 * challenge lists, the menu's IPL popup, a friend challenge sent between two Facebook users, and
 * the ConcedeScore decision. Prepare copies the shipped GameData to a temp folder and writes a
 * Challenges file with four IPL challenges at set hour offsets from now and a two-match IndVsAus
 * series, then hands the folder to the GameTest base. Screens are checked by walking the Canvas
 * hierarchy by object name, inactive objects included, while environment variables set internet
 * reachability and the signed-in Facebook user.
 */
using System;
using System.IO;
using System.Linq;
using MeldeLia;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ChallengeTests : GameTest
    {
        // The shipped game data, with IPL challenges that started at the given hours from now (India time).
        static readonly string dataRoot = Path.Combine(Path.GetTempPath(), "game-tests", "challenges-" + Guid.NewGuid().ToString("N"));

        public ChallengeTests() : base(Prepare()) { }

        static string Prepare()
        {
            Directory.CreateDirectory(dataRoot);
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "GameData")))
                File.Copy(file, Path.Combine(dataRoot, Path.GetFileName(file)), true);
            // Ids are positions 0 to 3: id 0 opened 1 hour ago, id 1 10 hours ago, id 2 opens in 5
            // hours, id 3 opened 50 hours ago.
            string ipl = string.Join(",", new[] { -1, -10, 5, -50 }.Select((h, i) => IPL(i, h)));
            // The second series match carries M_DATA "TS-120, PS-0, RS-0, W-4, O-15", which the
            // continue test expects as team score 120 and 15 overs bowled.
            File.WriteAllText(Path.Combine(dataRoot, "Challenges"), "{\"IPLChallenge\":[" + ipl + "],\"IndVsAus\":[{\"ID\":0,\"TS\":30,\"OL\":2,\"Team1\":\"India\",\"Team2\":\"Australia\"},{\"ID\":1,\"TS\":45,\"OL\":3,\"Team1\":\"India\",\"Team2\":\"Australia\",\"M_DATA\":\"TS-120, PS-0, RS-0, W-4, O-15\"}]}");
            return dataRoot;
        }

        // An IPL challenge that started the given hours from now (India time), asking 30 + its id.
        static string IPL(int id, int hours) =>
            "{\"ID\":" + id + ",\"Title\":\"IPL " + id + "\",\"Gameplay\":\"Score " + (30 + id) + "\",\"TS\":" + (30 + id) + ",\"OL\":2,\"Team1\":\"MumbaiBlasters\",\"Team2\":\"ChennaiKings\",\"Date\":\"" + DateTime.UtcNow.AddHours(5.5).AddHours(hours).ToString("yyyy/M/d/H/m/s") + "\"}";

        static void Click(string name) => Play.Program.Execute("click " + name);
        /// <summary>
        /// Returns the first UIScreen found, so it assumes one screen is active.
        /// </summary>
        static UIEnums.UIScreenID Open() => UnityEngine.Object.FindObjectOfType<UIScreen>().screenID;
        static GameObject Under(string root, string name) =>
            GameObject.Find("Canvas").GetComponentsInChildren<Transform>(true).First(t => t.name == root).GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

        // The challenges hub, from the menu's match modes.
        static void OpenHub()
        {
            Click("spBtnCricket");
            Click("spBtnChallenges");
        }

        [Fact]
        public void OfflineTheHubsSeriesDoesNotStart()
        {
            StartToMenu();
            OpenHub();
            // Set after the hub is open, so only the series start sees the network as down;
            // finally removes it.
            Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
            try
            {
                Click("seriesBtn");
                Assert.Null(ChallengeManager.Instance.currentChallenge);
                Assert.Contains("No internet connection", Play.Program.Show());
            }
            finally { Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", null); }
        }

        [Fact]
        public void TheHubContinuesASeriesInProgressAtItsSavedMatchWithItsMatchData()
        {
            // A saved index of 1 means the player is on the series' second match.
            PlayerPrefs.SetInt("SeriesModeIndex_IndVsAus", 1);
            StartToMenu();
            OpenHub();
            Click("seriesBtn");
            Assert.True(Under("LiveChallenges", "ContinueOrNew").activeSelf);
            Assert.Equal("Series", Under("ContinueOrNew", "Header").GetComponent<Text>().text);
            Click("ContinueGame");
            Challenge played = ChallengeManager.Instance.currentChallenge;
            // 165 = the match's TS 45 + the saved team score 120.
            Assert.Equal(165, played.primaryConditions.targetScore);
            Assert.Equal(120, played.matchData.teamScore);
            Assert.Equal(15, played.matchData.oversBowled);
            Assert.Equal(GameMode.Series, GameManager.Instance.GameMode);
            Assert.Equal(Nation.Australia, GameManager.Instance.TeamB);
            // 18 = the match's OL 3 + the 15 overs already bowled.
            Assert.Equal(18, GameManager.Instance.numberOfOvers);
            // One frame is enough for the match scene to load.
            Host.Step();
            Assert.StartsWith("Indoors", Host.ActiveScene);
        }

        [Fact]
        public void ANewSeriesIsAskedForThenStartsAtItsFirstMatch()
        {
            PlayerPrefs.SetInt("SeriesModeIndex_IndVsAus", 1);
            StartToMenu();
            OpenHub();
            Click("seriesBtn");
            Click("NewGame");
            // NewGame only asks; no challenge starts until Yes.
            Assert.Null(ChallengeManager.Instance.currentChallenge);
            Click("Yes");
            Assert.Equal(0, SeriesModeManager.Instance.SeriesModeCurrentIndex);
            // Index 0 and target 30 are the first match's values.
            Assert.Equal(30, ChallengeManager.Instance.currentChallenge.primaryConditions.targetScore);
        }

        [Fact]
        public void DailyChallengesListTheSeriesThenTheirTasksTickedOrLocked()
        {
            // Marks daily task 101 as done.
            PlayerPrefs.SetString("DailyChallengesDone", "101");
            StartToMenu();
            Click("spBtnCricket");
            Click("spBtnLiveEvents");
            Assert.Equal(UIEnums.UIScreenID.DailyChallengeScreen, Open());
            Host.Run(1f, 0.1f);
            Transform series = Under("DailyChallengeScreen", "SeriesHolder").transform;
            // The series and their texts come from the shipped LiveChallenges file, which Prepare
            // leaves unchanged.
            Assert.Equal(new[] { "Asia Cup", "Champions Week" }, series.Cast<Transform>().Select(t => t.name));
            Assert.Equal("Asia's best meet in the desert", Under("Asia Cup", "Desc").GetComponent<Text>().text);
            Assert.True(Under("Champions Week", "Notification").activeSelf);

            Click("Asia Cup");
            Host.Run(1f, 0.1f);
            // Task 101 is ticked; task 103 is neither ticked nor playable, shown with a lock and
            // its button disabled.
            Assert.True(Under("101", "Tick").activeSelf);
            Assert.Equal("Openers  -  Day 1", Under("101", "Caption").GetComponent<Text>().text);
            Assert.False(Under("103", "Tick").activeSelf);
            Assert.True(Under("103", "lock").activeSelf);
            Assert.False(Under("TasksHolder", "103").GetComponent<Button>().interactable);
        }

        [Fact]
        public void IPLChallengesShowDoneHoursLeftComingSoonOrExpired()
        {
            // IPL challenge 0 is marked done, so it shows a tick and cannot be played.
            PlayerPrefs.SetString("IPLChallengesDone", "0");
            StartToMenu();
            Click("IPLChallengeBtn");
            Assert.Equal(UIEnums.UIScreenID.IPLLiveChallenge, Open());
            Assert.True(Under("0", "Tick").activeSelf);
            Assert.False(Under("IPLLiveChallenge", "0").GetComponent<Button>().interactable);
            // Challenge 1, opened ten hours ago, shows 37 to 38 hours left with up to two
            // decimals.
            Assert.Matches(@"^END'S : 3[78](\.\d{1,2})? hours$", Under("1", "Time").GetComponent<Text>().text);
            // Challenge 2 opens in five hours, so it is shown as coming soon and cannot be
            // pressed.
            Assert.Equal("COMING SOON", Under("2", "Time").GetComponent<Text>().text);
            Assert.False(Under("IPLLiveChallenge", "2").GetComponent<Button>().interactable);
            // Challenge 3, opened fifty hours ago, is expired and shows a notification.
            Assert.Equal("CHALLENGE EXPIRED", Under("3", "Time").GetComponent<Text>().text);
            Assert.True(Under("3", "Notification").activeSelf);
        }

        [Fact]
        public void TheMenuOffersTheOpenIPLChallengeOnlyAtTheFirstStartAfterIt()
        {
            PlayerPrefs.SetString("IPLChallengesDone", "0");
            StartToMenu();
            // The popup appears after a delay; 3.5 seconds in tenth steps waits it out.
            Host.Run(3.5f, 0.1f);
            Assert.True(Under("IPLChallengePopUp", "IPLChallengePopup").activeSelf);
            // "Score 31" is id 1: id 0 is newer but done, so the next open one is offered.
            Assert.Equal("Score 31", Under("IPLChallengePopup", "gameplay").GetComponent<Text>().text);
            Click("noBtn");
            Assert.False(Under("IPLChallengePopUp", "IPLChallengePopup").activeSelf);

            // A second start with the same saved data must not offer the popup again.
            Host.Reset();
            ResetChecks();
            StartToMenu();
            Host.Run(3.5f, 0.1f);
            Assert.False(Under("IPLChallengePopUp", "IPLChallengePopup").activeSelf);
        }

        // Of two open challenges, ids not their places, and one coming soon, the newer open one is offered and Yes plays it.
        [Fact]
        public void TheMenuOffersTheNewestOpenIPLChallengeAndYesPlaysIt()
        {
            // Overwrites Challenges for this test only: ids 5, 7 and 9 sit at positions 0 to 2,
            // opened 30 hours ago, 2 hours ago and in 5 hours, so id 7 is the newest open one.
            File.WriteAllText(Path.Combine(dataRoot, "Challenges"), "{\"IPLChallenge\":[" + IPL(5, -30) + "," + IPL(7, -2) + "," + IPL(9, 5) + "]}");
            StartToMenu();
            Host.Run(3.5f, 0.1f);
            Assert.Equal("Score 37", Under("IPLChallengePopup", "gameplay").GetComponent<Text>().text);
            Click("yesBtn");
            Assert.Equal(37, ChallengeManager.Instance.currentChallenge.primaryConditions.targetScore);
        }

        [Fact]
        public void AChallengeSentAfterAnInningsIsListedForTheFriendAcceptedAndPlayedInTheDemoStadium()
        {
            Play.MatchScene.Register();
            // Sets the three lowest bits of the tutorial mask.
            PlayerPrefs.SetInt("TutorialStatus", 7);
            int score;
            try
            {
                // The friend has played the game with Facebook on another phone; the user signs in on this one.
                Environment.SetEnvironmentVariable("FB_USER", "200,Friend");
                PrivadorFb.GetInstance().CallFBLogin(null);
                PrivadorFb.GetInstance().LogOut();
                Environment.SetEnvironmentVariable("FB_USER", "100,Player");
                StartToMenu();
                Click("FriendsChallengeBtn");
                Click("ChallengeFriends");
                Click("Facebook");
                // Waits for the friends screen, whose Facebook list loads over time.
                Assert.True(Host.RunUntil(() => Play.Program.Show().Contains("screen ChallengeFriends"), 10f, 0.1f));
                Play.Program.Execute("key Escape");
                Click("spBtnCricket");
                Click("spBtnQuickPlay");
                Host.Run(0.5f);
                Click("Bowl");
                // Up to three tries until at least one ball is counted, so the innings has
                // something to challenge.
                for (int ball = 0; ball < 3 && SessionManager.Instance.GetNumberOfBallsBowled() == 0; ball++) Bowl(() => false);
                Click("SkipInnings");
                Assert.True(Host.RunUntil(() => Play.Program.Show().Contains("[CHALLENGE_FRND]"), 10f, 0.1f));
                score = SessionManager.Instance.GetCurrentBattingTeamScore();
                // Overs are whole balls divided by six: e.g. 9 runs after 6 balls gives "Player:
                // Give no more than 9 in 1 over(s)."; 5 balls would give 0.
                string sent = "Player: Give no more than " + score + " in " + SessionManager.Instance.GetNumberOfBallsBowled() / 6 + " over(s).";
                Click("CHALLENGE_FRND");

                // On the friend's phone the menu lists it.
                Environment.SetEnvironmentVariable("FB_USER", "200,Friend");
                PrivadorFb.GetInstance().CallFBLogin(null);
                Click("MAIN_MENU");
                Assert.True(Host.RunUntil(() => Host.ActiveScene == "Menu", 5f, 0.1f));
                // One more frame lets the menu list the incoming request.
                Host.Step();
                Assert.Equal(sent, Under("MPRequests", "Message").GetComponent<Text>().text);
            }
            finally { Environment.SetEnvironmentVariable("FB_USER", null); }

            // Accepted after FB_USER is cleared; acceptance works from the listed request alone.
            Click("Accept");
            Challenge challenge = ChallengeManager.Instance.currentChallenge;
            Assert.Equal(ChallengeType.ConcedeScore, challenge.challengeType);
            Assert.Equal(score, challenge.primaryConditions.targetScore);
            Assert.Equal(GameMode.MultiPlayerChallenge, GameManager.Instance.GameMode);
            Host.Run(0.2f);
            Assert.Equal("Demo", Host.ActiveScene);
            Assert.Equal(UIEnums.UIScreenID.HUD, Open());
            // The other team bats, so the user bowls, conceding runs against the limit.
            Assert.Equal(GameManager.Instance.TeamB, SessionManager.Instance.GetCurrentBattingTeam());
            // The user bowls as in a quick match until the challenge is decided; its match ends at the rewards.
            for (int ball = 0; ball < 6 && challenge.challengeStatus == ChallengeStatus.InProgress; ball++)
                Bowl(() => challenge.challengeStatus != ChallengeStatus.InProgress);
            // The expected status follows from the final score: over the limit fails, otherwise
            // completes.
            Assert.Equal(SessionManager.Instance.GetCurrentBattingTeamScore() > score ? ChallengeStatus.Failed : ChallengeStatus.Completed, challenge.challengeStatus);
            Host.Run(1f);
            Assert.Equal(UIEnums.UIScreenID.ClaimRewards, Open());
        }

        // "Give no more than X": a ball that takes the runs conceded past X fails it, X = 0 on the first run;
        // exactly X conceded plays on and is completed at the innings' end.
        [Fact]
        public void ABowlingChallengeFailsPastItsLimitAndIsCompletedAtIt()
        {
            StartToMenu();
            SessionManager session = SessionManager.Instance;
            foreach (int limit in new[] { 0, 4 })
            {
                // A fresh session for each limit, so the loops do not share totals.
                session.StartSession(Nation.India, Nation.Pakistan);
                Challenge atLimit = new Challenge { challengeType = ChallengeType.ConcedeScore }, past = new Challenge { challengeType = ChallengeType.ConcedeScore };
                atLimit.primaryConditions.targetScore = past.primaryConditions.targetScore = limit;
                session.StartFrom(limit, 0);
                // At exactly the limit a ball that does not end the innings leaves the challenge
                // undecided; one that ends it completes it.
                Assert.False(atLimit.Decide(new BallData(), false));
                Assert.True(atLimit.Decide(new BallData(), true));
                Assert.Equal(ChallengeStatus.Completed, atLimit.challengeStatus);
                session.StartFrom(limit + 1, 0);
                // From limit + 1 a one-run ball decides it as failed, e.g. limit 0: the first run
                // conceded fails it.
                Assert.True(past.Decide(new BallData { Runs = 1 }, false));
                Assert.Equal(ChallengeStatus.Failed, past.challengeStatus);
            }
        }

        // The user's taps for a ball: continue, swing, pitch, and the release the speed meter waits for.
        static void Bowl(Func<bool> decided)
        {
            Host.Run(0.5f);
            Play.Program.Execute("tap");
            Host.Run(0.3f);
            Play.Program.Execute("tap");
            Host.Run(0.4f);
            // The third tap's output holds the speed meter's prompt; the fourth, after 0.3
            // seconds, releases the ball.
            Assert.Contains("Release at the right moment", Play.Program.Execute("tap"));
            Host.Run(0.3f);
            Play.Program.Execute("tap");
            Assert.Equal(Player.PlayerAction.PA_Bowling, PlayerManagement.Instance.currentBowler.CurrentPlayerAction);
            // The ball is over when the bowler returns to idle, or earlier once the caller's
            // condition says the challenge is decided.
            Assert.True(Host.RunUntil(() => PlayerManagement.Instance.currentBowler.CurrentPlayerAction == Player.PlayerAction.PA_BowlingIdle || decided(), 30f));
        }
    }
}
