/*
 * These tests play whole matches through Play's text commands. BatBall and BowlBall each drive one
 * ball and then wait in BallDone until the bowler is idle again or the session is complete.
 * SkipInnings moves on through the session-over screen and returns what that screen shows. The
 * tests check that a new profile plays the batting tutorial and then the bowling one, each only
 * once, and that skipping a tutorial hands the match back to play. They also check the toss after
 * the AI bats, that a champion mode score reaches the score contest kept by the test's server, and
 * that Options can reset the tutorials.
 */
using System;
using Privador;
using Privador.GameConsts.Enums;
using Sdks.GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MatchEndTests : GameTest
    {
        static SessionManager Session => SingleTon<SessionManager>.Instance;
        /// <summary>
        /// This is read anew each time, so it follows the bowler of the current ball.
        /// </summary>
        static Player Bowler => PlayerManagement.Instance.currentBowler;
        static string Do(string command) => Play.Program.Execute(command);

        public MatchEndTests()
        {
            Play.MatchScene.Register();
        }

        static void BallDone()
        {
            // Waits up to 30 seconds for the bowler to be idle in a session still going. If the
            // ball completes the session, that condition never holds; the wait then runs out, and
            // the second check lets the ball pass.
            Assert.True(Host.RunUntil(() => Bowler.CurrentPlayerAction == Player.PlayerAction.PA_BowlingIdle && !Session.IsSessionComplete(), 30f)
                || Session.IsSessionComplete(), "the ball ends");
            Host.Run(0.5f);
        }

        // The user bats a ball: a tap to bowl, a swipe as the ball nears the bat.
        static void BatBall()
        {
            Do("tap");
            // Steps of 1/60 s let the swipe go in while the ball is still on its way, once its x
            // falls below -1.5.
            Assert.True(Host.RunUntil(() => GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.BOWLING && GameMechanics.Instance._ballMovementScriptObj.transform.position.x < -1.5f, 10f, 1f / 60f));
            Do("swipe right");
            BallDone();
        }

        // The user bowls: taps for the swing, the marker and the meter; in the tutorial's first
        // ball the meter stops at 80% for a tap, in its next ones the meter waits for a swipe.
        static void BowlBall(string then = null)
        {
            Do("tap");
            Host.Run(0.3f);
            Do("tap");
            Host.Run(0.4f);
            Do("tap");
            // The tutorial's marker waits for a tap of its own.
            for (int i = 0; then != null && i < 4 && Bowler.CurrentPlayerAction == Player.PlayerAction.PA_MarkerPlacement; i++)
            {
                Host.Run(0.5f);
                Do("tap");
            }
            if (then == "tap")
            {
                // The first tutorial ball pauses the game when the meter stops, and this tap
                // resumes it.
                Assert.True(Host.RunUntil(() => GameManager.Instance.gameState == GameManager.GameState.Paused, 5f, 1f / 60f), "the meter stops at 80%");
                Do("tap");
            }
            else if (then != null)
            {
                // The swipe waits until the speed meter reads at least 0.6.
                Assert.True(Host.RunUntil(() => HUD.Instance.BowlingCtrls.SpeedValue >= 0.6f, 5f, 1f / 60f));
                Do("swipe " + then);
            }
            BallDone();
        }

        // The innings is skipped by the HUD's button; the session-over screen then continues.
        static string SkipInnings()
        {
            Do("click SkipInnings");
            // After the skip, the shown screen is polled every 0.1 s for up to 10 seconds until
            // GO_Continue appears.
            Assert.True(Host.RunUntil(() => Do("show").Contains("[GO_Continue]"), 10f, 0.1f));
            return Do("click GO_Continue");
        }

        [Fact]
        public void ANewPlayersFirstQuickMatchPlaysBothTutorialsOnceAndEndsOnItsResult()
        {
            UnityEngine.Random.InitState(4);
            StartToMenu();
            Do("click spBtnCricket");
            Do("click spBtnQuickPlay");
            Do("click Bat");
            for (int ball = 0; ball < 5; ball++)
            {
                // From the second ball on the tutorial must be active; before the first ball it
                // may not have begun.
                Assert.True(GameManager.Instance.IsTutorialActive || ball == 0);
                BatBall();
            }
            Assert.False(GameManager.Instance.IsTutorialActive);
            Assert.DoesNotContain("[SKIP_TUTORIAL]", Do("show"));
            Assert.True(TutorialManager.Instance.IsTutorialFinished(TutorialType.BattingSwipe));

            // The AI bats second: the user bowls and the bowling tutorial runs its four balls.
            SkipInnings();
            // After the skip the user bowls in the second session.
            Assert.True(Bowler.IsAIPlayer() == false && Session.SessionCount == 2);
            // The first tutorial ball is stopped by a tap, and the next three are swiped up, right
            // and left.
            foreach (string then in new[] { "tap", "up", "right", "left" })
            {
                Assert.True(GameManager.Instance.IsTutorialActive || then == "tap");
                BowlBall(then);
            }
            Assert.True(TutorialManager.Instance.IsTutorialFinished(TutorialType.Bowling));
            Assert.False(GameManager.Instance.IsTutorialActive);

            // The AI may already have finished its innings during the tutorial balls; otherwise
            // the innings is skipped.
            string end = Session.IsSessionComplete() ? Do("click GO_Continue") : SkipInnings();
            string winner = Session.GetWinningTeamName();
            Assert.Contains("screen GameOver", end);
            // An empty winner name means a tie, so the screen must say "Match tied"; otherwise it
            // must say that team won.
            Assert.Contains(winner.Length > 0 ? winner + " won" : "Match tied", end);
            Do("click MAIN_MENU");
            Assert.True(Host.RunUntil(() => Host.ActiveScene == "Menu", 5f, 0.1f));

            // The next match plays no tutorial.
            Host.Step();
            Do("click spBtnCricket");
            Do("click spBtnQuickPlay");
            Do("click Bat");
            Do("tap");
            // The first tap of the next match leaves no tutorial active.
            Assert.False(GameManager.Instance.IsTutorialActive);
        }

        [Fact]
        public void SkipTutorialHandsTheFirstMatchBackToPlay()
        {
            StartToMenu();
            Do("click spBtnCricket");
            Do("click spBtnQuickPlay");
            Do("click Bat");
            BatBall();
            Assert.True(GameManager.Instance.IsTutorialActive);
            // Clicking SKIP_TUTORIAL takes the button off the shown screen and ends the tutorial.
            Assert.DoesNotContain("[SKIP_TUTORIAL]", Do("click SKIP_TUTORIAL"));
            Assert.False(GameManager.Instance.IsTutorialActive);
            BatBall();
            // The tutorial ball still counts, so the over info holds two entries after the second
            // ball.
            Assert.Equal(2, Session.currentOverInfo.Count);
        }

        [Fact]
        public void AfterTheAiBatsFirstTheTossOnlyHandsTheBatToTheUserWithANewTarget()
        {
            StartToMenu();
            PlayerPrefs.SetInt("TutorialStatus", 7);
            Do("click spBtnCricket");
            Do("click spBtnQuickPlay");
            Do("click Bowl");
            // Bowls again while the count stays at zero; this call makes no tutorial steps, since
            // then is null.
            while (Session.GetNumberOfBallsBowled() == 0)
            {
                BowlBall();
            }
            string toss = SkipInnings();
            // After the AI has batted first, the toss offers only Bat.
            Assert.Contains("[Bat]", toss);
            Assert.DoesNotContain("[Bowl]", toss);
            string hud = Do("click Bat");
            Assert.False(PlayerManagement.Instance.currentBatsman.IsAIPlayer());
            // The HUD shown on batting carries the session's target score.
            Assert.Contains("Target " + Session.GetTargetScore(), hud);
            Assert.False(GlobalHelper.FindChildGameObject(HUD.Instance.transform, "BatsmenOutIntroStats", true).activeSelf);
        }

        [Fact]
        public void AChampionModeMatchSendsTheParticipantsScoreToTheContestsLists()
        {
            // A contest that started a day ago, holding one entry with a score of 3, is saved on
            // the test's server before the game starts.
            GameServer.ScoreContest contest = new GameServer.ScoreContest { start = DateTime.UtcNow.AddDays(-1) };
            contest.scores.Add(new GameServer.ScoreEntry { username = "Asha", score = 3, time = DateTime.UtcNow });
            server.SaveScoreContest(contest);
            PlayerPrefs.SetInt("TutorialStatus", 7);
            PlayerPrefs.SetInt("IsInContest", 1);
            StartToMenu();
            Do("click Options");
            Do("click G_SignIn");
            // Signing in from Options, then Escape back to the menu before picking champion mode.
            Do("key Escape");
            Do("click spBtnCricket");
            Do("click spBtnChampionMode");
            Do("click Bat");
            // The test sends no input; it lets up to 200 seconds run in half-second steps until
            // the game offers GO_Continue.
            Assert.True(Host.RunUntil(() => Do("show").Contains("[GO_Continue]"), 200f, 0.5f));
            int score = Session.GetCurrentBattingTeamScore();
            Assert.Contains("screen GameOver", Do("click GO_Continue"));
            // The score reaches the server only after the click, so the test waits until the
            // contest holds a second entry, the user's.
            Assert.True(Host.RunUntil(() => server.ScoreContestState().scores.Count == 2, 5f, 0.1f));
            Assert.Equal(score, server.ScoreContestState().scores[1].score);

            string lists = Do("click ContestHighScores");
            Assert.True(Host.RunUntil(() => (lists = Do("show")).Contains("\n    Player\n"), 5f, 0.1f));
            // The rank depends on beating the stored 3. A score of 5 is listed first, with Player
            // and 5. Scores of 3 or less are listed second.
            Assert.Contains(score > 3 ? "1\n    Player\n    " + score : "2\n    Player\n    " + score, lists);
            Assert.Contains("screen GameOver", Do("click Back"));
        }

        [Fact]
        public void OptionsResetTheTutorialsAndBackFromTheHighScoresReturnsToOptions()
        {
            PlayerPrefs.SetInt("TutorialStatus", 7);
            StartToMenu();
            Do("click Options");
            // Resetting the tutorials returns to the main menu and clears the finished mark of the
            // bowling tutorial.
            Assert.Contains("screen MainMenu", Do("click Tutorial"));
            Assert.False(TutorialManager.Instance.IsTutorialFinished(TutorialType.Bowling));
            Do("click Options");
            Do("click ContestHighScores");
            Assert.Contains("screen Options", Do("click Back"));
            // No error collected during the test may mention a missing screen.
            Assert.DoesNotContain(errors, e => e.Contains("no screen"));
        }
    }
}
