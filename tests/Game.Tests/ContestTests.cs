/*
 * Drives the game through text commands to check the weekly contest hub and the score contest from
 * end to end. Each test first writes the server's earlier state, either contest users and records
 * through Earlier or a score contest through ScoreContest, then starts to the menu, opens a screen
 * by clicks, and asserts on the shown text and on live Unity objects. The constructor's
 * GPGS_PLAYER makes Asha the Play Games player, and Dispose clears it before the base cleanup.
 * Match tests play ball by ball with BowlBall and BatBall, which both end in BallDone, so each
 * next command starts from a settled ball.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Privador;
using Privador.UI;
using Sdks.GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The weekly contest's hub and the score contest, from the menu's buttons; Asha is this device's Play Games player.</summary>
    public class ContestTests : GameTest
    {
        /// <summary>
        /// Returns the text the command leaves on screen, which the asserts search the same way as
        /// Show's output.
        /// </summary>
        static string Do(string command) => Play.Program.Execute(command);
        /// <summary>
        /// First throws when no Text of that name exists, so a missing label fails the test at this
        /// call.
        /// </summary>
        static Text Label(string name) => UnityEngine.Object.FindObjectsOfType<Text>().First(t => t.name == name);

        public ContestTests()
        {
            // The id g7 is the googleId that Earlier gives user 1, so the signed-in Asha is player
            // 1 in the server's records.
            Environment.SetEnvironmentVariable("GPGS_PLAYER", "g7,Asha");
        }

        public override void Dispose()
        {
            // Cleared before the base cleanup so the next test, which runs after this one and
            // never beside it, does not start signed in.
            Environment.SetEnvironmentVariable("GPGS_PLAYER", null);
            base.Dispose();
        }

        // Earlier play: Asha (player 1) and the others on the contest, begun some weeks ago, with the points of their tasks.
        void Earlier(int weeksAgo, int others, params GameServer.ContestRecord[] records)
        {
            // Ids run from 1 to others + 1: id 1 is Asha with googleId g7, and every other id is
            // named "P" plus its id with no Google id, so others = 1 gives Asha and P2.
            var users = Enumerable.Range(1, others + 1).Select(i => new GameServer.ContestUser { userId = i, name = i == 1 ? "Asha" : "P" + i, googleId = i == 1 ? "g7" : null });
            Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_SERVER_STATE"));
            File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("GAME_SERVER_STATE"), "contest-users.json"), JsonSerializer.Serialize(users));
            // The saved state is edited rather than replaced, so its other fields keep what the
            // server already holds.
            GameServer.ContestWeeks state = server.ContestState();
            // Moving the start back 7 × weeksAgo days sets which week is current: with weeksAgo =
            // 1, records of week 1 are last week's and week 2 is this week, while with weeksAgo =
            // 0 week 1 is this week.
            state.start = state.start.AddDays(-7 * weeksAgo);
            state.records.AddRange(records);
            server.SaveContestState(state);
        }

        /// <summary>
        /// Week 1 is the week the contest starts, so a record counts as this week's or an earlier
        /// week's according to how far Earlier moved the start.
        /// </summary>
        static GameServer.ContestRecord Done(int user, int week, int task, int points) => new GameServer.ContestRecord { userId = user, week = week, taskId = task, points = points };

        // Signed in with Play Games in Options, the hub opened from the menu once its tasks are listed.
        static string OpenHub()
        {
            // Signs in through Options, then Escape returns to the menu before the contest is
            // joined.
            Do("click Options");
            Do("click G_SignIn");
            Do("key Escape");
            Do("click IPLContestJoin");
            // The task rows appear some time after the click, so this polls every 0.1 s for up to
            // 10 s before the snapshot below is returned.
            Assert.True(Host.RunUntil(() => Play.Program.Show().Contains("[ContestTask(Clone)"), 10f, 0.1f));
            return Play.Program.Show();
        }

        static SessionManager Session => SingleTon<SessionManager>.Instance;

        static void BallDone()
        {
            Player bowler = PlayerManagement.Instance.currentBowler;
            // Either the bowler is back to idle with the session still going, or the session is
            // over; the second branch covers the last ball, after which the bowler need not return
            // to idle.
            Assert.True(Host.RunUntil(() => bowler.CurrentPlayerAction == Player.PlayerAction.PA_BowlingIdle && !Session.IsSessionComplete(), 30f)
                || Session.IsSessionComplete(), "the ball ends");
            Host.Run(0.5f);
        }

        // The user bowls: taps for the swing, the marker and the meter.
        static void BowlBall()
        {
            // The pauses of 0.3 s and 0.4 s between the three taps let each stage of the delivery
            // take its tap in turn.
            Do("tap");
            Host.Run(0.3f);
            Do("tap");
            Host.Run(0.4f);
            Do("tap");
            BallDone();
        }

        // The user bats: a tap bowls, a swipe as the ball nears the bat, a run while the Run button shows.
        static void BatBall()
        {
            BallMovement ball = GameMechanics.Instance._ballMovementScriptObj;
            Do("tap");
            // Polls every frame (1/60 s) until the ball is in flight and past x = -1.5, so the
            // swipe below lands as the ball nears the bat; a coarser step could pass that moment.
            Assert.True(Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BOWLING && ball.transform.position.x < -1.5f, 10f, 1f / 60f));
            Do("swipe right");
            // Run is clicked only when the ball was hit within 2 s and the Run button shows;
            // otherwise the ball simply plays out.
            if (Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BAT_HIT, 2f) && Play.Program.Show().Contains("[Run]")) Do("click Run");
            BallDone();
        }

        static string SkipInnings()
        {
            Do("click SkipInnings");
            Assert.True(Host.RunUntil(() => Play.Program.Show().Contains("[GO_Continue]"), 10f, 0.1f));
            // Returns the text left by GO_Continue, which is what follows the skipped innings.
            return Do("click GO_Continue");
        }

        [Fact]
        public void TheHubShowsTheScoreRankDayAndTheDaysTasksWithTheDoneOnesLocked()
        {
            // Asha alone, with 10 points for task 1 in this week, so she has score 10 and rank 1,
            // task 1 shows completed and switched off, and 10 is what reaches the Play Games
            // leaderboard.
            Earlier(0, 0, Done(1, 1, 1, 10));
            StartToMenu();
            string hub = OpenHub();
            Assert.Contains("Score: 10", hub);
            Assert.Contains("Rank:  1", hub);
            Assert.Contains("Contest ends in:", hub);
            Assert.Contains("[ContestTask(Clone) \"Chase 40 / Points: 10 / Completed\" (off)] [ContestTask(Clone) \"Champion / Points: 20\"]", hub);
            // Exactly one Day toggle is on, and it is the one named after the manager's current
            // day.
            Assert.Equal(new[] { "Day" + IPLContestManager.Instance.currentDay }, UnityEngine.Object.FindObjectsOfType<Toggle>().Where(t => t.name.StartsWith("Day") && t.isOn).Select(t => t.name));
            Assert.Equal(10, GooglePlayGames.PlayGamesPlatform.Instance.scores["leaderboard_contest_points"]);
        }

        [Fact]
        public void TheHubsFacebookTaskRowsHaveTheFacebookBackground()
        {
            StartToMenu();
            OpenHub();
            // Picks the single task row whose description matches the title; Single fails on a
            // missing or repeated title, and ?. yields null for a row with no sprite.
            string Background(string title) => UnityEngine.Object.FindObjectsOfType<ContestTaskItem>().Single(i => i.descText.text == title).GetComponent<Image>().sprite?.name;
            Assert.Equal(new[] { "FBBackground", "FBBackground", "OtherBackground" }, new[] { Background("Share a win"), Background("Invite friends"), Background("Chase 40") });
        }

        [Fact]
        public void TheLeaderboardTabListsThisWeeksPlayersWithTheOwnRowMarkedAndThePrizes()
        {
            // Asha and P2, with the contest begun a week ago: last week P2 made 50, and this week
            // Asha has 10 and P2 has 80, so this week's board holds two rows and last week's
            // winners name P2.
            Earlier(1, 1, Done(2, 1, 1, 50), Done(1, 2, 1, 10), Done(2, 2, 1, 80));
            StartToMenu();
            OpenHub();
            // The email popup opens with the hub and would otherwise cover the tab buttons.
            Do("click EmailClose");
            Do("click LeaderBoardsORREwards");
            GameObject rows = GameObject.Find("TopRanks");
            Assert.True(Host.RunUntil(() => rows.transform.childCount == 2, 5f, 0.1f));
            string board = Play.Program.Show();
            Assert.Contains("P2", board);
            // Carriage returns are removed so the prize amounts match in order on either newline
            // style.
            Assert.Contains("1000\n    500\n    100", board.Replace("\r", ""));
            Assert.Contains("[LastWeeksWinners]", board);
            LeaderboardPlayerItem[] items = rows.GetComponentsInChildren<LeaderboardPlayerItem>();
            Assert.Equal(2, items.Length);
            // The own row is told apart only by its Image colour being the item's highlight
            // colour.
            Assert.Equal("Asha", items.Single(i => i.GetComponent<Image>().color == i.highlightColor).Name.text);
            Assert.Contains("P2", Do("click LastWeeksWinners"));
        }

        // The hub opened again makes the leaderboard's rows anew: the pictures of the rows it replaced are freed.
        [Fact]
        public void TheHubOpenedAgainFreesTheLeaderboardPicturesOfTheRowsItReplaced()
        {
            Earlier(0, 0, Done(1, 1, 1, 10));
            StartToMenu();
            Do("click IPLContestJoin");
            // Here the sign-in comes from the Google button in the join flow instead of Options.
            Do("click Google");
            Assert.True(Host.RunUntil(() => Play.Program.Show().Contains("[ContestTask(Clone)"), 10f, 0.1f));
            Do("click EmailClose");
            Do("click LeaderBoardsORREwards");
            Image avatar = null;
            // Keeps the first row's profile Image once its sprite has loaded, so its fate can be
            // checked after the rows are rebuilt.
            Assert.True(Host.RunUntil(() => (avatar = GameObject.Find("TopRanks").GetComponentInChildren<LeaderboardPlayerItem>()?.profileImage)?.sprite != null, 5f, 0.1f));
            Sprite picture = avatar.sprite;
            Do("click Close");
            Do("click IPLContestJoin");
            Do("click EmailClose");
            Do("click LeaderBoardsORREwards");
            // Unity's bool test is false for a destroyed object, so this waits until the old row's
            // Image is gone.
            Assert.True(Host.RunUntil(() => !avatar, 5f, 0.1f));
            // The sprite and its texture must be destroyed too, not only the row holding them.
            Assert.False(picture);
            Assert.False(picture.texture);
        }

        [Fact]
        public void TheWeekEndPopupNamesLastWeeksWinnersByTierOnce()
        {
            // 21 players where user u scores 100 − u: Asha 99 down to P21 at 79. The tiers then
            // take the top 3, the next 7 and the next 10, and P21 falls in none.
            Earlier(1, 20, Enumerable.Range(1, 21).Select(u => Done(u, 1, 1, 100 - u)).ToArray());
            StartToMenu();
            OpenHub();
            Text tierThree = Label("TierThree");
            // The tier texts fill some time after the hub opens, so this waits for the last one.
            Assert.True(Host.RunUntil(() => tierThree.text.Length > 0, 5f, 0.1f));
            Assert.Equal("Asha, P2, P3", Label("TierOne").text);
            Assert.Equal("P4, P5, P6, P7, P8, P9, P10", Label("TierTwo").text);
            Assert.Equal("P11, P12, P13, P14, P15, P16, P17, P18, P19, P20", tierThree.text);

            // Closed, it stays closed when the game starts again this week.
            Do("click EmailClose");
            Do("click Close");
            // A new start in the same week must not bring the popup back once it has been closed.
            StartToMenu();
            OpenHub();
            Assert.False(tierThree.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TheEmailPopupAsksUntilAValidAddressIsGiven()
        {
            StartToMenu();
            // The first opening of the hub asks for an email.
            Assert.Contains("popup AskEmailPopup", OpenHub());
            // An address like "nobody" keeps the popup open and shows its ErrorNoEmail child.
            Do("type EmailInput nobody");
            Do("click EmailSubmit");
            Assert.True(GlobalHelper.FindChildGameObject(GameObject.Find("AskEmailPopup").transform, "ErrorNoEmail", true).activeSelf);
            Do("type EmailInput asha@example.com");
            Assert.DoesNotContain("AskEmailPopup", Do("click EmailSubmit"));
            Do("click Close");
            // Half a second for the close to finish before the hub is opened again, where the
            // popup must no longer be asked.
            Host.Run(0.5f, 0.1f);
            Assert.DoesNotContain("AskEmailPopup", Do("click IPLContestJoin"));
        }

        [Fact]
        public void TheDailyRewardIsClaimedOnce()
        {
            StartToMenu();
            OpenHub();
            Do("click EmailClose");
            int coins = StoreManager.Instance.GetCoins();
            // Claiming removes the Claim button and adds 100 coins, so a second claim is not
            // offered.
            Assert.DoesNotContain("[Claim]", Do("click Claim"));
            Assert.Equal(coins + 100, StoreManager.Instance.GetCoins());
        }

        [Fact]
        public void AWonContestMatchShowsTheTaskCompletedAndItsPointsInTheHub()
        {
            // Tasks 1 and 2 already done for 10 + 20 points, so winning the 20-point match brings
            // the score to 50.
            Earlier(0, 0, Done(1, 1, 1, 10), Done(1, 1, 2, 20));
            PlayerPrefs.SetInt("TutorialStatus", 7);
            // A fixed seed makes the match's random play repeat on every run.
            UnityEngine.Random.InitState(3);
            StartToMenu();
            OpenHub();
            Do("click EmailClose");
            Do("click ContestTask(Clone)");
            Host.Run(0.5f);
            Assert.Contains("Australia", Do("click Bowl"));
            Assert.Equal(10, GameManager.Instance.numberOfOvers);
            // One ball bowled and the rest of Australia's innings skipped; then the chase, batted until the task ends.
            while (Session.GetNumberOfBallsBowled() == 0)
                BowlBall();
            SkipInnings();
            Do("click Bat");
            // Batting stops at the task's end screen or after 12 balls, whichever comes first.
            for (int ball = 0; ball < 12 && !Play.Program.Show().Contains("screen TaskEndScreen"); ball++)
                BatBall();
            string end = Play.Program.Show();
            Assert.Contains("Task completed", end);
            Assert.Contains("Points Earned : 20", end);
            Do("click Menu");
            // Back in the menu, the hub's score must reach 50 within 10 s.
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Menu" && Play.Program.Show().Contains("Score: 50"), 10f, 0.1f));
            Assert.Contains("[ContestTask(Clone) \"One day match / Points: 20 / Completed\" (off)]", Play.Program.Show());
        }

        [Fact]
        public void AVideoTaskAskedForTwiceStartsOnceAndItsLostMatchEarnsNothing()
        {
            PlayerPrefs.SetInt("TutorialStatus", 7);
            StartToMenu();
            // This week's contest holds one task: record a chase of 100 in an over.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "GameData", "Contest"), "[{\"ID\":1,\"ChallengeType\":\"ScoreRuns\",\"TaskType\":\"VideoShare\",\"Reward\":10,"
                + "\"Title\":\"Record a chase\",\"Gameplay\":\"Score 100\",\"M_DATA\":\"null\",\"TS\":100,\"OL\":1,\"Team1\":\"India\",\"Team2\":\"Australia\",\"BattingOrder\":\"null\"}]");
            OpenHub();
            Do("click EmailClose");
            Do("click ContestTask(Clone)");
            // The first request is left with Escape and the task is asked for again, which must
            // not queue it twice.
            Do("key Escape");
            OpenHub();
            Do("click ContestTask(Clone)");
            Do("click CloseVideo");
            // Only one contest-task challenge is queued after the two requests.
            Assert.Single(SeriesModeManager.Instance.GetSeriesChallengeList(SeriesModeConfig.SeriesName.ContestTask));
            Assert.True(Host.RunUntil(() => Host.ActiveScene != "Menu", 5f, 0.1f));
            Host.Run(0.5f);
            // At most 12 balls, far too few to score 100 in one over, so the task fails and earns
            // 0 points.
            for (int ball = 0; ball < 12 && !Play.Program.Show().Contains("screen TaskEndScreen"); ball++)
                BatBall();
            Assert.Contains("Task failed", Play.Program.Show());
            Do("click Menu");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Menu" && Play.Program.Show().Contains("[ContestTask(Clone)"), 10f, 0.1f));
            Assert.Contains("Score: 0", Play.Program.Show());
        }
        // The score contest began yesterday: Ravi's best was yesterday's, Asha's and Ben's today's.
        GameServer.ScoreContest ScoreContest(DateTime? end = null)
        {
            // A null end leaves the contest open; AClosedScoreContestShowsItsEndMessage passes an
            // end an hour ago.
            var contest = new GameServer.ScoreContest { start = DateTime.UtcNow.AddDays(-1), end = end };
            // Ravi's 90 is yesterday's, so today's list is Asha then Ben, while the all-time list
            // starts with Ravi.
            contest.scores.Add(new GameServer.ScoreEntry { username = "Ravi", score = 90, time = DateTime.UtcNow.AddDays(-1) });
            contest.scores.Add(new GameServer.ScoreEntry { username = "Asha", score = 70, time = DateTime.UtcNow });
            contest.scores.Add(new GameServer.ScoreEntry { username = "Ben", score = 50, time = DateTime.UtcNow });
            server.SaveScoreContest(contest);
            return contest;
        }

        // The score contest's screen from the menu, its prize message tapped away.
        static string OpenScoreContest()
        {
            Do("click ContestMenuBtn");
            // Waits for the prize message; the tap then dismisses it, and the text left after that
            // is returned.
            Assert.True(Host.RunUntil(() => Play.Program.Show().Contains("Win prizes"), 5f, 0.1f));
            return Do("tap");
        }

        [Fact]
        public void AnOpenScoreContestShowsItsPrizeThenAsksASignInBeforeTheParticipation()
        {
            ScoreContest();
            StartToMenu();
            // Without a sign-in the screen offers BtnSignIn, whose click returns to the main menu
            // signed in, so the next opening offers participation.
            Assert.Contains("[BtnSignIn]", OpenScoreContest());
            Assert.Contains("screen MainMenu", Do("click BtnSignIn"));
            Assert.Contains("[BtnParticipate]", OpenScoreContest());
            Assert.Contains("[Btn_Confirm]", Do("click BtnParticipate"));
        }

        [Fact]
        public void TheRegistrationTakesTheEmailOnlyWhenBothFieldsMatch()
        {
            ScoreContest();
            StartToMenu();
            Do("click Options");
            Do("click G_SignIn");
            Do("key Escape");
            OpenScoreContest();
            Do("click BtnParticipate");
            Do("type emailField asha@example.com");
            Do("type confirmEmailField asha@example.org");
            // The two fields differ, so the localized mismatch message shows and the registration
            // is not taken.
            Assert.Contains(TextUtils.Get(Locale.CONFIRM_EMAIL_INCORRECT), Do("click Btn_Confirm"));
            Do("type confirmEmailField asha@example.com");
            Do("click Btn_Confirm");
            // Only the matching pair sets IsInContest to 1.
            Assert.Equal(1, PlayerPrefs.GetInt("IsInContest"));
        }

        [Fact]
        public void TheScoreListsShowTodaysOrAllTimesBestScoresWithTheOwnRowInRed()
        {
            ScoreContest();
            StartToMenu();
            Do("click Options");
            Do("click G_SignIn");
            Do("click ContestHighScores");
            // The Text of one cell: row "user" + row, column item.
            Text Cell(int row, string item) => GameObject.Find("user" + row).transform.Find(item).GetComponent<Text>();
            // Today's list: Asha first in red and Ben second in white; the third row is empty
            // because Ravi scored nothing today.
            Assert.True(Host.RunUntil(() => Cell(0, "Item0").text == "Asha", 5f, 0.1f));
            Assert.Equal(new[] { "Ben", "" }, new[] { Cell(1, "Item0").text, Cell(2, "Item0").text });
            Assert.True(Cell(0, "Item0").color == Color.red && Cell(1, "Item0").color == Color.white);
            Do("click AllTime");
            // All time: Ravi's 90 leads, and Asha's own row, now second, is the red one.
            Assert.True(Host.RunUntil(() => Cell(0, "Item0").text == "Ravi", 5f, 0.1f));
            Assert.True(Cell(1, "Item0").color == Color.red && Cell(0, "Item0").color == Color.white);
        }

        [Fact]
        public void AClosedScoreContestShowsItsEndMessage()
        {
            // The end an hour ago closes the contest before the menu is reached.
            ScoreContest(DateTime.UtcNow.AddHours(-1));
            StartToMenu();
            Do("click ContestMenuBtn");
            // Show prints the popup's text on the line after its name, indented four spaces.
            Assert.True(Host.RunUntil(() => Play.Program.Show().Contains("popup WinnerPopup:" + Environment.NewLine + "    " + TextUtils.Get(Locale.HGC_COMPLETED)), 5f, 0.1f));
        }
    }
}
