using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using MeldeLia;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using Sdks.GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ContestTests : GameTest
    {
        static void Click(string name) => Play.Program.Execute("click " + name);
        static GameObject Under(string screen, string name) =>
            GameObject.Find("Canvas").GetComponentsInChildren<Transform>(true).First(t => t.name == screen).GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;

        IPLContestManager LogIn()
        {
            StartToMenu();
            PrivadorGPGS.GetInstance().Activate(ok => { });
            bool? logged = null;
            IPLContestManager.Instance.Login((ok, data) => logged = ok);
            Assert.True(Host.RunUntil(() => logged != null, 10f, 0.1f));
            Assert.True(logged);
            return IPLContestManager.Instance;
        }

        // The contest began some weeks ago on a Monday: this week is week + 1.
        GameServer.ContestWeeks Weeks(int weeksAgo)
        {
            GameServer.ContestWeeks state = server.ContestState();
            state.start = state.start.AddDays(-7 * weeksAgo);
            return state;
        }

        [Fact]
        public void TheHubShowsScoreRankAndTheDaysTasksStartsATaskPaysTheDailyRewardOnceAndAsksTheEmail()
        {
            IPLContestManager contest = LogIn();
            Assert.Equal(12, contest.totalTasks.Count);
            contest.AddCompletedTask(1, 10);
            Assert.True(Host.RunUntil(() => contest.totalContestPointsEarned == 10, 5f, 0.1f));

            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.IPLContest, true);
            GameObject loading = Under("IPLContest", "Loading");
            Assert.True(Host.RunUntil(() => !loading.activeSelf, 5f, 0.1f));
            Assert.Equal("Score: 10", Under("IPLContest", "Score").GetComponent<Text>().text);
            Assert.Equal("Rank:  1", Under("IPLContest", "Rank").GetComponent<Text>().text);
            Assert.True(Under("IPLContest", "Day" + contest.currentDay).GetComponent<Toggle>().isOn);
            Button[] rows = Under("IPLContest", "Tasks").GetComponentsInChildren<Button>();
            Assert.Equal(10, rows.Length);
            Assert.Equal("Chase 40", rows[0].GetComponent<ContestTaskItem>().descText.text);
            Assert.False(rows[0].interactable);
            Assert.True(rows[1].interactable);

            // The e-mail popup shows until an address is given.
            Assert.True(Under("IPLContest", "AskEmailPopup").activeSelf);
            Play.Program.Execute("type EmailInput nobody");
            Click("EmailSubmit");
            Assert.True(Under("IPLContest", "ErrorNoEmail").activeSelf);
            Play.Program.Execute("type EmailInput asha@example.com");
            Click("EmailSubmit");
            Assert.False(Under("IPLContest", "AskEmailPopup").activeSelf);
            Assert.True(Host.RunUntil(() => contest.hasEmail, 5f, 0.1f));

            int coins = StoreManager.Instance.GetCoins();
            Click("Claim");
            Assert.Equal(coins + 100, StoreManager.Instance.GetCoins());
            Assert.False(Under("IPLContest", "Claim").activeSelf);

            // The third task is a 10-over match against Australia; the match scene comes later.
            rows[2].onClick.Invoke();
            Assert.Equal(GameMode.Exibition, GameManager.Instance.GameMode);
            Assert.Equal(Nation.Australia, GameManager.Instance.TeamB);
            Assert.Equal(10, GameManager.Instance.numberOfOvers);
            Assert.True(contest.isPlayingContestTask);
            Host.Step();
            Assert.StartsWith("Indoors", Host.ActiveScene);
        }

        [Fact]
        public void AContestMatchThatEndsIsReportedWonOnTheTaskEndScreenPaysOnceAndReturnsToTheHub()
        {
            IPLContestManager contest = LogIn();
            foreach (TutorialType t in Enum.GetValues(typeof(TutorialType)))
                PlayerPrefs.SetInt("TutorialStatus", PlayerPrefs.GetInt("TutorialStatus") | 1 << (int)t);
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.IPLContest, true);
            GameObject loading = Under("IPLContest", "Loading");
            Assert.True(Host.RunUntil(() => !loading.activeSelf, 5f, 0.1f));
            Under("IPLContest", "Tasks").GetComponentsInChildren<Button>()[2].onClick.Invoke();
            Host.Run(0.1f);
            UnityEngine.Random.InitState(3);
            Click("Bat");

            // One run off the first ball, the rest of the innings skipped; the side that chases is skipped too.
            BallMovement ball = GameMechanics.Instance._ballMovementScriptObj;
            Play.Program.Execute("tap");
            Assert.True(Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BOWLING && ball.transform.position.x < -1.5f, 10f, 1f / 60f));
            Play.Program.Execute("swipe right");
            Assert.True(Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BAT_HIT, 2f));
            Click("Run");
            SessionManager session = SingleTon<SessionManager>.Instance;
            Assert.True(Host.RunUntil(() => session.GetNumberOfBallsBowled() == 1, 15f));
            Assert.Equal(1, session.GetCurrentBattingTeamScore());
            session.CompleteCurrentSession();
            Host.Run(0.5f);
            InGameManager.Instance.OnTossSelected(false, true);
            session.CompleteCurrentSession();
            Host.Run(0.5f);

            TaskEndScreen end = UnityEngine.Object.FindObjectOfType<TaskEndScreen>();
            Assert.True(end.Completed.activeSelf && !end.Failed.activeSelf);
            Assert.Equal("Points Earned : 20", end.pointsEarned.text);
            Assert.True(Host.RunUntil(() => contest.totalContestPointsEarned == 20, 5f, 0.1f));
            Click("Menu");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Menu", 5f, 0.1f));
            Host.Run(0.5f, 0.1f);
            Assert.True(Under("Canvas", "IPLContest").activeSelf);
            Assert.Equal(new[] { 3 }, server.ContestState().records.Select(r => r.taskId));
        }

        [Fact]
        public void AWonTaskEarnsItsPointsOnceAWeekAndABonusEachTime()
        {
            IPLContestManager contest = LogIn();
            contest.currentTask = contest.totalTasks[1];
            // One report at a time, each answered before the next, as the game sends them.
            foreach (System.Action report in new System.Action[] { () => contest.OnTaskComplete(false), () => contest.OnTaskComplete(true),
                () => contest.OnTaskComplete(true), () => contest.AddCompletedTask(-1, 20), () => contest.AddCompletedTask(-1, 20) })
            {
                report();
                Host.RunUntil(() => false, 0.1f, 0.1f);
            }
            Assert.Equal(60, contest.totalContestPointsEarned);
            Assert.DoesNotContain(2, contest.pendingTasksList);
            Assert.Equal(new[] { 2 }, server.ContestState().records.Where(r => r.taskId >= 0).Select(r => r.taskId));
        }

        [Fact]
        public void BoardsRankThePlayersWithTheirPrizesAndTheWeekEndPopupNamesLastWeeksWinners()
        {
            GameServer.ContestWeeks state = Weeks(1);
            var users = Enumerable.Range(1, 21).Select(i => new GameServer.ContestUser { userId = i, name = "P" + i }).ToList();
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_SERVER_STATE"));
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("GAME_SERVER_STATE"), "contest-users.json"), JsonSerializer.Serialize(users));
            state.records.AddRange(users.Select(u => new GameServer.ContestRecord { userId = u.userId, week = 1, taskId = 1, points = 100 - u.userId }));
            state.records.Add(new GameServer.ContestRecord { userId = 5, week = 2, taskId = 1, points = 80 });
            server.SaveContestState(state);

            IPLContestManager contest = LogIn();
            Assert.Equal(2, contest.currentContestWeek);
            Assert.Equal(1, contest.prevContestWeek);
            Assert.Equal(1 * 3000 + 500 * 7 + 100 * 10, contest.totalPrizeMoney);
            contest.AddCompletedTask(1, 50);
            Host.RunUntil(() => false, 0.1f, 0.1f);
            IPLContestManager.UserContestLeaderboardData[] top = null, near = null, last = null;
            contest.GetCurrentContestLeaderboard((t, n) => { top = t; near = n; });
            contest.GetPreviousContestLeaderboard((t, n) => last = t);
            Assert.True(Host.RunUntil(() => top != null && last != null, 5f, 0.1f));
            Assert.Equal(new[] { "P5", "Player" }, top.Select(r => r.name));
            Assert.Equal(new[] { 1000, 1000 }, top.Select(r => r.rewardMoney));
            Assert.Contains(near, r => r.userId == contest.userData.userId && r.rank == 2);
            Assert.Equal(20, last.Length);
            Assert.Equal(100, last[19].rewardMoney);

            GameObject popup = Under("Canvas", "IPLContestWeekEndPopUp");
            popup.SetActive(true);
            Text tierThree = popup.GetComponent<IPLContestWeekEndScreen>().tierThreeWinners;
            Assert.True(Host.RunUntil(() => tierThree.text.Length > 0, 5f, 0.1f));
            Assert.Equal("P1, P2, P3", popup.GetComponent<IPLContestWeekEndScreen>().tierOneWinners.text);
            Assert.StartsWith("P11, ", tierThree.text);
            Assert.EndsWith("P20", tierThree.text);

            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.IPLContest, true);
            Host.Step();
            Assert.StartsWith("Contest ends in: \n", Under("IPLContest", "WeekTimer").GetComponent<Text>().text);
            Assert.EndsWith("M", Under("IPLContest", "DayTimer").GetComponent<Text>().text);

            // The hub's leaderboard tab: this week's rows with the own row marked, the prizes, last week's button.
            Click("LeaderBoardsORREwards");
            GameObject rows = Under("LeaderBoardBody", "TopRanks");
            Assert.True(Host.RunUntil(() => rows.transform.childCount == 2, 5f, 0.1f));
            LeaderboardPlayerItem[] items = rows.GetComponentsInChildren<LeaderboardPlayerItem>();
            Assert.Equal(new[] { "P5", "Player" }, items.Select(i => i.Name.text));
            Assert.True(items[1].GetComponent<Image>().color == items[1].highlightColor && items[0].GetComponent<Image>().color == items[0].defaultColor);
            Assert.Equal("Rs 1000", items[1].reward.text);
            Assert.Equal(new[] { "1000", "500", "100" }, new[] { 1, 2, 3 }.Select(i => Under("LeaderBoardBody", "Prize" + i).GetComponent<Text>().text));
            Assert.True(Under("LeaderBoardBody", "LastWeeksWinners").activeSelf);
        }

        [Fact]
        public void APlayerSignedInOnThisDeviceBeforeKeepsThePointsAndSeesLastWeeksPopupOnce()
        {
            // Earlier play on this device left a contest player with this week's points.
            Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", "contest-device");
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_SERVER_STATE"));
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("GAME_SERVER_STATE"), "contest-users.json"),
                JsonSerializer.Serialize(new[] { new GameServer.ContestUser { userId = 1, googleId = "g561246681", name = "Player" } }));
            GameServer.ContestWeeks state = Weeks(1);
            state.records.Add(new GameServer.ContestRecord { userId = 1, week = 2, taskId = 1, points = 40 });
            server.SaveContestState(state);
            try
            {
                StartToMenu();
                Click("Options");
                Click("G_SignIn");
                Play.Program.Execute("key Escape");
                Click("IPLContestJoin");
                GameObject loading = Under("IPLContest", "Loading");
                Assert.True(Host.RunUntil(() => UIScreenManager.Instance.GetComponentsInChildren<ContestUIScreen>().Any() && !loading.activeSelf, 10f, 0.1f));
                Assert.Equal("Score: 40", Under("IPLContest", "Score").GetComponent<Text>().text);
                Assert.Single(server.ContestUsers());
                Assert.Equal(40, GooglePlayGames.PlayGamesPlatform.Instance.scores["leaderboard_contest_points"]);
                Assert.True(Under("Canvas", "IPLContestWeekEndPopUp").activeSelf);
                Assert.Empty(errors);

                Under("IPLContestWeekEndPopUp", "Close").GetComponent<Button>().onClick.Invoke();
                Play.Program.Execute("scene Menu");
                Host.Step();
                Assert.False(Under("Canvas", "IPLContestWeekEndPopUp").activeSelf);
            }
            finally { Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", null); }
        }

        [Fact]
        public void TheScoreContestsStatusDecidesItsScreenAndItsListsRankTheBestScores()
        {
            GameServer.ScoreContest scores = new GameServer.ScoreContest { start = DateTime.UtcNow.AddDays(-1) };
            scores.scores.Add(new GameServer.ScoreEntry { username = "Asha", score = 90, time = DateTime.UtcNow.AddDays(-1) });
            scores.scores.Add(new GameServer.ScoreEntry { username = "Player", score = 40, time = DateTime.UtcNow });
            scores.scores.Add(new GameServer.ScoreEntry { username = "Player", score = 70, time = DateTime.UtcNow });
            scores.scores.Add(new GameServer.ScoreEntry { username = "Ravi", score = 50, time = DateTime.UtcNow });
            server.SaveScoreContest(scores);
            StartToMenu();

            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ContestMenu, true);
            GameObject prize = Under("ContestMenu", "PrizePopP");
            Assert.True(Host.RunUntil(() => prize.activeSelf, 5f, 0.1f));
            Input.PressMouse(0, Vector3.zero);
            Host.Step();
            Assert.True(Under("ContestMenu", "MessagePopUp").activeSelf);
            PrivadorGPGS.GetInstance().Activate(ok => { });
            Host.Step();
            Assert.True(Under("ContestMenu", "ParticipateForm").activeSelf);
            Click("BtnParticipate");
            Assert.True(Under("ContestMenu", "RegistrationForm").activeSelf);
            Play.Program.Execute("type emailField asha@example.com");
            Play.Program.Execute("type confirmEmailField asha@example.org");
            Click("Btn_Confirm");
            Assert.Equal(TextUtils.Get(Locale.CONFIRM_EMAIL_INCORRECT), Under("ContestMenu", "ErrorMsg").GetComponent<Text>().text);
            Play.Program.Execute("type confirmEmailField asha@example.com");
            Click("Btn_Confirm");
            Assert.True(GameManager.Instance.isInContest);

            // The lists from the settings: today's best scores, then all time's, the own row in red.
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Options, true);
            Click("ContestHighScores");
            Text Cell(int row, string item) => Under("user" + row, item).GetComponent<Text>();
            Assert.True(Host.RunUntil(() => Cell(0, "Item0").text == "Player", 5f, 0.1f));
            Assert.Equal(new[] { "70", "Ravi", "50", "" }, new[] { Cell(0, "Item1").text, Cell(1, "Item0").text, Cell(1, "Item1").text, Cell(2, "Item0").text });
            Assert.True(Cell(0, "Item0").color == Color.red && Cell(1, "Item0").color == Color.white);
            Click("AllTime");
            Assert.True(Host.RunUntil(() => Cell(0, "Item0").text == "Asha", 5f, 0.1f));
            Assert.Equal(new[] { "Player", "Ravi", "2" }, new[] { Cell(1, "Item0").text, Cell(2, "Item0").text, Cell(1, "RANK").text });
            Assert.True(Cell(1, "Item1").color == Color.red && Cell(0, "Item1").color == Color.white);
            CustomScores contestScores = UIScreenManager.Instance.GetComponentInChildren<CustomScores>();

            // A closed contest shows its message instead.
            scores.end = DateTime.UtcNow.AddHours(-1);
            server.SaveScoreContest(scores);
            contestScores.GetContestInfo();
            Assert.True(Host.RunUntil(() => contestScores.CurrentStatus == CustomScores.ContestStatus.CLOSED, 5f, 0.1f));
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ContestMenu, true);
            Assert.True(Under("ContestMenu", "WinnerPopup").activeSelf);
            Assert.Equal(TextUtils.Get(Locale.HGC_COMPLETED), Under("ContestMenu", "ServerMsg").GetComponent<Text>().text);
        }
    }
}
