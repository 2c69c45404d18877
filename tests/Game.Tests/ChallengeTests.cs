using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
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
            DateTime india = DateTime.UtcNow.AddHours(5.5);
            string ipl = string.Join(",", new[] { -1, -10, 5, -50 }.Select((h, i) =>
                "{\"ID\":" + i + ",\"Title\":\"IPL " + i + "\",\"Gameplay\":\"Score " + (30 + i) + "\",\"TS\":" + (30 + i) + ",\"OL\":2,\"Team1\":\"MumbaiBlasters\",\"Team2\":\"ChennaiKings\",\"Date\":\"" + india.AddHours(h).ToString("yyyy/M/d/H/m/s") + "\"}"));
            File.WriteAllText(Path.Combine(dataRoot, "Challenges"), "{\"IPLChallenge\":[" + ipl + "],\"IndVsAus\":[{\"ID\":0,\"TS\":30,\"OL\":2,\"Team1\":\"India\",\"Team2\":\"Australia\"},{\"ID\":1,\"TS\":45,\"OL\":3,\"Team1\":\"India\",\"Team2\":\"Australia\",\"M_DATA\":\"TS-120, PS-0, RS-0, W-4, O-15\"}]}");
            return dataRoot;
        }

        static void Click(string name) => Play.Program.Execute("click " + name);
        static UIEnums.UIScreenID Open() => UnityEngine.Object.FindObjectOfType<UIScreen>().screenID;
        static GameObject Under(string root, string name) =>
            GameObject.Find("Canvas").GetComponentsInChildren<Transform>(true).First(t => t.name == root).GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

        [Fact]
        public void TheHubStartsASeriesOnlyOnlineOrBoughtAndAsksBeforeRestartingIt()
        {
            StartToMenu();
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.LiveChallenges, true);
            Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
            try
            {
                Click("seriesBtn");
                Assert.Null(ChallengeManager.Instance.currentChallenge);
            }
            finally { Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", null); }
            Click("Ok");

            SeriesModeManager.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.IndVsAus);
            SeriesModeManager.Instance.SeriesModeCurrentIndex = 1;
            Click("seriesBtn");
            Assert.True(Under("LiveChallenges", "ContinueOrNew").activeSelf);
            Assert.Equal("Series", Under("ContinueOrNew", "Header").GetComponent<Text>().text);
            errors.Clear();
            Click("ContinueGame");
            Challenge played = ChallengeManager.Instance.currentChallenge;
            Assert.Equal(165, played.primaryConditions.targetScore);
            Assert.Equal(120, played.matchData.teamScore);
            Assert.Equal(15, played.matchData.oversBowled);
            Assert.Equal(ChallengeStatus.InProgress, played.challengeStatus);
            Assert.Equal(GameMode.Series, GameManager.Instance.GameMode);
            Assert.Equal(Nation.Australia, GameManager.Instance.TeamB);
            Assert.Equal(18, GameManager.Instance.numberOfOvers);
            Host.Step();
            Assert.StartsWith("Indoors", Host.ActiveScene);

            UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.LiveChallenges, true);
            Click("seriesBtn");
            Click("NewGame");
            Click("Yes");
            Assert.Equal(0, SeriesModeManager.Instance.SeriesModeCurrentIndex);
            Assert.Equal(30, ChallengeManager.Instance.currentChallenge.primaryConditions.targetScore);
        }

        [Fact]
        public void DailyChallengesListSeriesThenTasksLockedOrTickedAndStartOne()
        {
            StartToMenu();
            PlayerPrefs.SetString("DailyChallengesDone", "101");
            Click("spBtnCricket");
            Click("spBtnLiveEvents");
            Assert.Equal(UIEnums.UIScreenID.DailyChallengeScreen, Open());
            Host.Run(1f, 0.1f);
            Transform series = Under("DailyChallengeScreen", "SeriesHolder").transform;
            Assert.Equal(new[] { "Asia Cup", "Champions Week" }, series.Cast<Transform>().Select(t => t.name));
            Assert.Equal("Asia's best meet in the desert", Under("Asia Cup", "Desc").GetComponent<Text>().text);
            Assert.True(Under("Champions Week", "Notification").activeSelf);

            Click("Asia Cup");
            Host.Run(1f, 0.1f);
            Assert.True(Under("101", "Tick").activeSelf);
            Assert.Equal("Openers  -  Day 1", Under("101", "Caption").GetComponent<Text>().text);
            Assert.False(Under("103", "Tick").activeSelf);
            Assert.True(Under("103", "lock").activeSelf);
            Assert.False(Under("TasksHolder", "103").GetComponent<Button>().interactable);

            Click("102");
            Assert.Equal(102, ChallengeManager.Instance.currentChallenge.challengeID);
            Assert.Equal(GameMode.DailyChallenge, GameManager.Instance.GameMode);
            Assert.Equal(Nation.SriLanka, GameManager.Instance.TeamB);
        }

        [Fact]
        public void IPLChallengesShowDoneComingSoonHoursLeftOrExpiredAndThePopupOffersTheOpenOneOnce()
        {
            PlayerPrefs.SetString("IPLChallengesDone", "0");
            StartToMenu();
            GameObject popup = Under("IPLChallengePopUp", "IPLChallengePopup");
            Host.Run(3.5f, 0.1f);
            Assert.True(popup.activeSelf);
            Assert.Equal("Score 31", Under("IPLChallengePopup", "gameplay").GetComponent<Text>().text);
            Click("noBtn");
            Assert.False(popup.activeSelf);

            Click("IPLChallengeBtn");
            Assert.Equal(UIEnums.UIScreenID.IPLLiveChallenge, Open());
            Assert.True(Under("0", "Tick").activeSelf);
            Assert.False(Under("IPLLiveChallenge", "0").GetComponent<Button>().interactable);
            Assert.Matches(@"^END'S : 3[78](\.\d{1,2})? hours$", Under("1", "Time").GetComponent<Text>().text);
            Assert.Equal("COMING SOON", Under("2", "Time").GetComponent<Text>().text);
            Assert.False(Under("IPLLiveChallenge", "2").GetComponent<Button>().interactable);
            Assert.Equal("CHALLENGE EXPIRED", Under("3", "Time").GetComponent<Text>().text);
            Assert.True(Under("3", "Notification").activeSelf);
            Click("1");
            Assert.Equal(31, ChallengeManager.Instance.currentChallenge.primaryConditions.targetScore);
            Assert.Equal(Nation.MumbaiBlasters, GameManager.Instance.TeamA);

            UnityEngine.SceneManagement.SceneManager.LoadScene("Menu");
            Host.Run(3.5f, 0.1f);
            Assert.False(Under("IPLChallengePopUp", "IPLChallengePopup").activeSelf);
        }

        [Fact]
        public void AFacebookChallengeIsSentListedForTheFriendAcceptedAndPlayedAsAChallenge()
        {
            StartToMenu();
            Environment.SetEnvironmentVariable("FB_USER", "200,Friend");
            try
            {
                FB.Init();
                FB.LogInWithReadPermissions();
                Environment.SetEnvironmentVariable("FB_USER", "100,Player");
                FB.LogInWithReadPermissions();
                MultiplayerManager.Instance.ChallengeFriend(MultiplayerChallengeType.Batting, 50, 4);

                Environment.SetEnvironmentVariable("FB_USER", "200,Friend");
                FB.LogInWithReadPermissions();
            }
            finally { Environment.SetEnvironmentVariable("FB_USER", null); }
            MultiplayerManager.Instance.GetPendingRequests();
            Assert.Equal("Player: Score 50 in 4 over(s).", Under("MPRequests", "Message").GetComponent<Text>().text);
            Challenge challenge = MultiplayerManager.Instance.AvailableRequests.Single().challenge;
            Assert.Equal(ChallengeType.ScoreRuns, challenge.challengeType);
            Assert.Equal(4, challenge.primaryConditions.oversLimit);

            foreach (TutorialType t in Enum.GetValues(typeof(TutorialType)))
                PlayerPrefs.SetInt("TutorialStatus", PlayerPrefs.GetInt("TutorialStatus") | 1 << (int)t);
            Click("Accept");
            Assert.Same(challenge, ChallengeManager.Instance.currentChallenge);
            Assert.Equal(GameMode.MultiPlayerChallenge, GameManager.Instance.GameMode);
            MultiplayerManager.Instance.GetPendingRequests();
            Assert.Empty(MultiplayerManager.Instance.AvailableRequests);
            Host.Run(0.2f);
            Assert.Equal("Demo", Host.ActiveScene);
            Assert.Equal(UIEnums.UIScreenID.HUD, Open());
            Assert.Equal(GameManager.Instance.TeamA, SessionManager.Instance.GetCurrentBattingTeam());
            // A ball of it is a challenge's ball: the challenge decides the match.
            Assert.True(ChallengeManager.Instance.IsChallengeMatch());
            Play.Program.Execute("tap");
            Assert.True(Host.RunUntil(() => SessionManager.Instance.GetNumberOfBallsBowled() == 1 || HUD.Instance.IsReviveActive(), 15f));
            Assert.Equal(ChallengeStatus.InProgress, challenge.challengeStatus);
        }
    }
}
