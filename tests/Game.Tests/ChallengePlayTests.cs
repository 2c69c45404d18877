/*
 * Plays challenges end to end from the menu by issuing Play.Program commands and stepping the host
 * clock, then checks challenge status, reward text and coins. Prepare copies the shipped GameData
 * into a temp folder and rewrites the challenge files there before the GameTest base receives the
 * folder, so every test sees the same small set of challenges. PlayBall, SkipReplay and
 * RunOrDeclineRevive together play one ball: a tap bowls, the host runs until the ball passes a
 * point, an optional swipe plays it, then Run is pressed or a revive declined until the ball is
 * dead or the challenge is decided. Random.InitState seeds fix each test's outcomes.
 */
using System;
using System.IO;
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Challenges played from the menu as a new player, tutorials done: balls tapped and swiped.</summary>
    public class ChallengePlayTests : GameTest
    {
        /// <summary>
        /// Static, so the Guid is made once per class load; all tests of the class share the
        /// folder, and each construction runs Prepare again to rewrite it.
        /// </summary>
        static readonly string dataRoot = Path.Combine(Path.GetTempPath(), "game-tests", "challenge-play-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Prepare runs as the base constructor's argument, so the files exist before the base uses
        /// the folder.
        /// </summary>
        public ChallengePlayTests() : base(Prepare()) { }

        // A series, an open IPL challenge and a daily challenge asking one run in an over, each with a reward; two super sixes levels.
        static string Prepare()
        {
            Directory.CreateDirectory(dataRoot);
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "GameData")))
                File.Copy(file, Path.Combine(dataRoot, Path.GetFileName(file)), true);
            // Shared fields of the three match challenges; "200 Coins" is the reward the first
            // theory expects to be paid.
            string one = "\"ChallengeType\":\"ScoreRuns\",\"TS\":1,\"OL\":1,\"Team1\":\"India\",\"Team2\":\"Pakistan\",\"Reward\":\"200 Coins\"";
            // India time is UTC plus 5.5 hours; minus one hour makes the challenge open for an
            // hour, e.g. 12:00 UTC gives 16:30, written as H/m/s "16/30/0".
            string date = DateTime.UtcNow.AddHours(5.5).AddHours(-1).ToString("yyyy/M/d/H/m/s");
            File.WriteAllText(Path.Combine(dataRoot, "Challenges"), "{\"IndVsNZ\":[{\"ID\":0," + one + "}],\"IPLChallenge\":[{\"ID\":0,\"Date\":\"" + date + "\"," + one + "}],"
                + "\"SuperSixes\":[{\"ID\":1,\"ChallengeType\":\"ScoreFoursAndSixes\",\"Title\":\"Level one\",\"SX\":3,\"Team1\":\"India\",\"Team2\":\"Bangladesh\"},{\"ID\":2,\"Title\":\"Level two\",\"SX\":5}]}");
            // A series "Cup" holding challenge 201, reached by clicking "Cup" then "201" on the
            // live events screen.
            File.WriteAllText(Path.Combine(dataRoot, "LiveChallenges"), "[{\"Series\":\"Cup\",\"Challenges\":[{\"ID\":201," + one + "}]}]");
            return dataRoot;
        }

        static string Do(string command) => Play.Program.Execute(command);
        static BallMovement Ball => GameMechanics.Instance._ballMovementScriptObj;
        static SessionManager Session => SingleTon<SessionManager>.Instance;

        void StartToMenuTutorialsDone()
        {
            StartToMenu();
            // TutorialStatus is a bit mask with bit (int)t per tutorial; OR-ing every value marks
            // all done so no tutorial interrupts play, e.g. values 0, 1 and 2 give 1 | 2 | 4 = 7.
            foreach (TutorialType t in Enum.GetValues(typeof(TutorialType)))
                PlayerPrefs.SetInt("TutorialStatus", PlayerPrefs.GetInt("TutorialStatus") | 1 << (int)t);
        }

        // A tap bowls; the swipe comes as the ball nears the bat, then a run is taken if the shot allows, until the ball is dead.
        void PlayBall(string swipe, float at = -1.5f)
        {
            Host.Run(0.5f);
            SkipReplay();
            RunOrDeclineRevive();
            Do("tap");
            // Sixty steps a second so the swipe lands just after the ball passes x = at while
            // bowling; the assertion fails if that takes over 10 seconds.
            Assert.True(Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.BOWLING && Ball.transform.position.x < at, 10f, 1f / 60f));
            // A null swipe leaves the ball unplayed.
            if (swipe != null) Do("swipe " + swipe);
            // RunOrDeclineRevive always returns false; it runs at every step for its clicks, and
            // the wait ends on a dead ball or a decided challenge.
            Assert.True(Host.RunUntil(() => RunOrDeclineRevive() || Ball.curBallState == BallMovement.BallState.NONE || Decided, 20f));
            Host.Run(0.2f);
            SkipReplay();
        }

        // A wicket or boundary's action replay is skipped; in the super sixes its camera follows the ball.
        static void SkipReplay()
        {
            // "show" returns the screen's text with buttons in brackets, so "[Skip]" means a
            // replay is playing.
            if (!Do("show").Contains("[Skip]")) return;
            // In HitSixer mode, the super sixes, the replay camera must follow the ball before it
            // is skipped.
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.HitSixer)
                Assert.Same(Ball.transform, CameraManager.Instance.currentCamera.FollowObject);
            Do("click Skip");
        }

        static bool Decided => SingleTon<ChallengeManager>.Instance.currentChallenge.challengeStatus != ChallengeStatus.InProgress;

        // The run button is pressed while it shows; the revive after a wicket is declined.
        static bool RunOrDeclineRevive()
        {
            // Run is clicked only after the bat has hit and the Run button shows.
            if (HUD.Instance.IsReviveActive()) Do("click cancelRevive");
            else if (Ball.curBallState == BallMovement.BallState.BAT_HIT && Do("show").Contains("[Run]")) Do("click Run");
            return false;
        }

        [Theory]
        [InlineData("seriesIndVsNZBtn")]
        [InlineData("spBtnLiveEvents", "Cup", "201")]
        [InlineData("IPLChallengeBtn", "0")]
        public void ACompletedChallengePaysItsRewardOnceAndGoesBackToTheMenu(params string[] clicks)
        {
            // The seed fixes the random outcomes so that swiping right reaches the target within
            // the over.
            UnityEngine.Random.InitState(3);
            StartToMenuTutorialsDone();
            int coins = StoreManager.Instance.GetCoins();
            Do("click spBtnCricket");
            foreach (string click in clicks)
            {
                Do("click " + click);
                // Each click gets a second in tenths for screen changes to finish before the next
                // click.
                Host.Run(1f, 0.1f);
            }
            Host.Run(0.5f);
            Assert.StartsWith("Indoors", Host.ActiveScene);
            // At most six balls, one over, or fewer once the challenge is decided.
            for (int ball = 0; ball < 6 && !Decided; ball++)
                PlayBall("right");
            Assert.Equal(ChallengeStatus.Completed, SingleTon<ChallengeManager>.Instance.currentChallenge.challengeStatus);
            Host.Run(1f);
            Assert.Contains("[ClaimReward]", Do("show"));
            string end = Do("click ClaimReward");
            Assert.Contains("Challenge Completed", end);
            Assert.Contains("REWARD : 200 Coins", end);
            // Coins are checked after claiming and again back in the menu, so the reward is paid
            // exactly once.
            Assert.Equal(coins + 200, StoreManager.Instance.GetCoins());
            Do("key Escape");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Menu", 5f));
            Assert.Equal(coins + 200, StoreManager.Instance.GetCoins());
        }

        [Fact]
        public void ASeriesChallengeFailedAtItsOversPaysNothingAndIsPlayedAgain()
        {
            UnityEngine.Random.InitState(5);
            StartToMenuTutorialsDone();
            int coins = StoreManager.Instance.GetCoins();
            Do("click spBtnCricket");
            Do("click seriesIndVsNZBtn");
            Host.Run(0.5f);
            Challenge challenge = SingleTon<ChallengeManager>.Instance.currentChallenge;
            // Unswiped balls score nothing, so the loop runs until the over ends and the challenge
            // fails.
            while (!Decided)
                PlayBall(null);
            Assert.Equal(ChallengeStatus.Failed, challenge.challengeStatus);
            Assert.Equal(6, Session.GetNumberOfBallsBowled());
            Host.Run(1f);
            // A failed challenge's result screen names no reward.
            Assert.DoesNotContain("REWARD", Do("click ClaimReward"));
            Do("click Menu");
            Assert.Equal(coins, StoreManager.Instance.GetCoins());
            Do("click spBtnCricket");
            Do("click seriesIndVsNZBtn");
            // The same object, back to InProgress: a failed series challenge is reset and
            // replayed, not replaced.
            Assert.Same(challenge, SingleTon<ChallengeManager>.Instance.currentChallenge);
            Assert.Equal(ChallengeStatus.InProgress, challenge.challengeStatus);
        }

        /// <summary>
        /// One Image under "Lives" per chance left.
        /// </summary>
        static int Chances => GameObject.Find("Lives").GetComponentsInChildren<Image>().Length;

        [Fact]
        public void ASuperSixesLevelFromItsScreenSpendsAChanceABallBuysOneBackAndFailsAtNone()
        {
            UnityEngine.Random.InitState(4);
            StartToMenuTutorialsDone();
            Do("click spBtnCricket");
            string levels = Do("click spbtnSuperSixes");
            // Level1's entry does not end in ")" while Level2 ends in "(off)", so only level one
            // is open.
            Assert.Matches(@"\[Level1 [^\]]*[^)]\] \[Level2 [^\]]* \(off\)\]", levels);
            Do("click Level1");
            Host.Run(0.5f);
            Assert.Contains("LEVEL : 1/2", Do("show"));
            Do("click StartBtn");
            Assert.Equal(3, Chances);
            PlayBall(null);
            Assert.Equal(2, Chances);
            Assert.True(SingleTon<GameManager>.Instance.timerModeTimeLeft < 120f, "the mode's clock runs");
            Host.Run(0.5f);
            // EarnChances gives back the chance the first ball spent.
            Do("click EarnChances");
            Assert.Equal(3, Chances);
            // Three unhit balls spend the remaining three chances, and the level fails at none.
            for (int ball = 0; ball < 3; ball++)
                PlayBall(null);
            Assert.Equal(ChallengeStatus.Failed, SuperSixesModeManager.Instance.currentChallenge.challengeStatus);
            Host.Run(1f);
            Assert.Contains("Challenge Failed", Do("click ClaimReward"));
            Do("click Menu");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Menu", 5f));
            // After a failure the current level index stays at 0, level one.
            Assert.Equal(0, SuperSixesModeManager.Instance.CurrentChallengeindex);
        }

        // The menu's super sixes screen, its first level started.
        void StartSuperSixesLevelOne()
        {
            StartToMenuTutorialsDone();
            Do("click spBtnCricket");
            Do("click spbtnSuperSixes");
            Do("click Level1");
            Host.Run(0.5f);
            Do("click StartBtn");
        }

        [Fact]
        public void ASuperSixesLevelWonByLoftedSixesOpensTheNextLevel()
        {
            UnityEngine.Random.InitState(1);
            StartSuperSixesLevelOne();
            // A lofted shot with an up-right swipe at x = -2, earlier than the default, aims for
            // sixes.
            Do("click Loft");
            while (!Decided)
                PlayBall("upright", -2f);
            Assert.Equal(ChallengeStatus.Completed, SuperSixesModeManager.Instance.currentChallenge.challengeStatus);
            Host.Run(1f);
            Assert.Contains("Challenge Completed", Do("click ClaimReward"));
            Do("click Menu");
            Do("click spBtnCricket");
            // After the win the pattern flips: Level1 now ends in "(off)" and Level2 does not.
            Assert.Matches(@"\[Level1 [^\]]* \(off\)\] \[Level2 [^\]]*[^)]\]", Do("click spbtnSuperSixes"));
        }

        [Fact]
        public void ASuperSixesLevelFailsWhenItsClockRunsOut()
        {
            StartSuperSixesLevelOne();
            // 121 seconds in half-second steps passes the 120-second clock with no ball bowled.
            Host.Run(121f, 0.5f);
            Assert.Equal(ChallengeStatus.Failed, SuperSixesModeManager.Instance.currentChallenge.challengeStatus);
            Assert.Contains("[ClaimReward]", Do("show"));
        }
    }
}
