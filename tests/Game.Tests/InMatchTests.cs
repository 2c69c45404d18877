/*
 * These tests drive matches started from the menu through Play's text commands (tap, swipe, click
 * by name, show) and advance the host's clock until conditions on the session, the HUD or the ball
 * hold. Each test reaches the menu, seeds Unity's random so the bowled balls repeat, and starts a
 * batting match through StartQuickMatch. The helpers BallsUntilRevive and BatUntilDeclared play
 * ball after ball up to a fixed bound and stop early on the state they look for. Tests that need
 * no network set UNITY_INTERNET_REACHABLE to "0" and clear it in a finally block, so no later test
 * inherits it even when an assert fails.
 */
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class InMatchTests : GameTest
    {
        /// <summary>
        /// These are properties, not fields, so each read gets whatever instance is current at that
        /// moment rather than one captured when the class loaded.
        /// </summary>
        static SessionManager Session => SingleTon<SessionManager>.Instance;
        static StoreManager Store => StoreManager.Instance;
        static BallMovement Ball => GameMechanics.Instance._ballMovementScriptObj;
        static string Do(string command) => Play.Program.Execute(command);
        /// <summary>
        /// GameObject.Find sees only active objects, so a missing or hidden button makes this throw
        /// rather than return false.
        /// </summary>
        static bool Interactable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;

        public InMatchTests()
        {
            // xUnit builds a new instance for every test, so the match scene is registered before
            // each one.
            Play.MatchScene.Register();
        }

        // A match from the menu's match modes, tutorials done as earlier play leaves them; the user bats.
        static void StartQuickMatch(int seed, params string[] clicks)
        {
            // The seed makes the same balls come each run, and the tests rely on that: seed 8 is
            // used where a wicket must come within twelve balls.
            UnityEngine.Random.InitState(seed);
            StartMatchFromMenu("Bat", clicks);
        }

        // Balls left alone until the user's wicket opens the revive window.
        static bool BallsUntilRevive()
        {
            // At most twelve balls, and the loop stops as soon as the revive window is open. Each
            // ball waits up to 15 seconds for either the revive or the bowled count to reach the
            // ball's number, so a wicket ends the wait early.
            for (int ball = 1; ball < 13 && !HUD.Instance.IsReviveActive(); ball++)
            {
                Host.Run(0.5f);
                Do("tap");
                Host.RunUntil(() => HUD.Instance.IsReviveActive() || Session.GetNumberOfBallsBowled() == ball, 15f);
            }
            // This is false when twelve balls pass with no wicket, and the callers assert against
            // that.
            return HUD.Instance.IsReviveActive();
        }

        [Fact]
        public void AWicketOffersARevivePaidWithAStoredRevive()
        {
            StartToMenu();
            StartQuickMatch(8);
            Assert.True(BallsUntilRevive());
            // While the revive window is open the game is frozen at time scale 0, and using a
            // revive puts it back to 1.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Interactable("UseRevive") && Interactable("ReviveByCoins"));
            Do("click UseRevive");
            Assert.Equal(2, Store.GetRevivesCount());
            Assert.Equal(1f, Time.timeScale);
            // A revive undoes the wicket, so no batting session is left marked out.
            Assert.Empty(Session.GetPlayerSessions(SessionType.Batting).FindAll(p => p.IsOut));
        }

        [Fact]
        public void WithNoReviveCoinsOrVideoTheReviveOffersNothingAndTheWicketStands()
        {
            // These zero counts are written before the menu starts, so the revive window opens
            // with neither a stored revive nor coins to pay with.
            SaveManager.SetInt("RevivesC0unt", 0);
            SaveManager.SetInt("TotalCoins", 0);
            StartToMenu();
            StartQuickMatch(8);
            // The variable is set only after the match has started, so the menu and the match
            // start still see the network.
            System.Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
            try
            {
                Assert.True(BallsUntilRevive());
                // All three ways to pay must be disabled, not just hidden; Interactable would
                // throw on a missing button.
                Assert.False(Interactable("UseRevive") || Interactable("ReviveByCoins") || Interactable("RevivieByVideo"));
                Do("click cancelRevive");
                // Cancelling lets the wicket stand, so exactly one batsman is out.
                Assert.Single(Session.GetPlayerSessions(SessionType.Batting).FindAll(p => p.IsOut));
            }
            finally { System.Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", null); }
        }

        [Fact]
        public void WithNoVideoReadyCoinsSkipTheInningsToItsSummary()
        {
            StartToMenu();
            // Unlike the revive test, the network is cut before the match starts.
            System.Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", "0");
            try
            {
                StartQuickMatch(3);
                Do("tap");
                // Seed 3 can take a wicket on the very first ball, and cancelling that revive
                // keeps the test on one path either way.
                Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() == 1 || HUD.Instance.IsReviveActive(), 15f));
                if (HUD.Instance.IsReviveActive()) Do("click cancelRevive");
                Assert.True(Host.RunUntil(() => GameObject.Find("SkipInnings") != null, 5f));
                Do("click SkipInnings");
                Host.Run(0.5f);
            }
            finally { System.Environment.SetEnvironmentVariable("UNITY_INTERNET_REACHABLE", null); }
            // The balance is checked against a fixed 400 after the skip, so it depends on the
            // profile's starting coins and on what the skip costs.
            Assert.Equal(400, Store.GetCoins());
            int score = Session.GetCurrentBattingTeamScore();
            string shown = Do("show");
            // The summary's target is the score plus one: a score of 37 shows "Scored 37 in " and
            // "Target : 38".
            Assert.Contains("Scored " + score + " in ", shown);
            Assert.Contains("Target : " + (score + 1), shown);
            Assert.NotEmpty(GameObject.Find("BatsmanList").GetComponentsInChildren<Text>());
            Assert.NotEmpty(GameObject.Find("BowlersList").GetComponentsInChildren<Text>());
        }

        [Fact]
        public void TheOversBallChipsFollowTheBallsAndABoundaryShowsItsWord()
        {
            StartToMenu();
            StartQuickMatch(1);
            bool word = false;
            // Up to six balls, stopping at the first one whose shot shows a boundary word.
            for (int ball = 1; ball < 7 && !word; ball++)
            {
                Host.Run(0.5f);
                // If the screen still offers Skip, it is clicked so that the tap bowls a new ball.
                if (Do("show").Contains("[Skip]")) Do("click Skip");
                Do("tap");
                // Steps of 1/60 s let the swipe go in while the bowled ball is still on its way,
                // once its x falls below -2.
                Assert.True(Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.BOWLING && Ball.transform.position.x < -2f, 10f, 1f / 60f));
                Do("swipe upright");
                // The assignment inside the condition records whether any Text3D object is active.
                // The wait also ends when the over info gains this ball's entry or a wicket opens
                // the revive.
                Host.RunUntil(() => (word = System.Array.Exists(Text3D.Instance.text3dObjects, o => o.activeSelf)) || Session.currentOverInfo.Count == ball || HUD.Instance.IsReviveActive(), 15f);
                if (HUD.Instance.IsReviveActive()) Do("click cancelRevive");
            }
            Assert.True(word, "a boundary shows its word");
            // The chips are rebuilt after the over info changes, so the test waits until their
            // count matches before comparing them.
            Assert.True(Host.RunUntil(() => CurrentOverInfoUI.Instance.GetComponentsInChildren<Text>().Length == Session.currentOverInfo.Count, 15f));
            Text[] chips = CurrentOverInfoUI.Instance.GetComponentsInChildren<Text>();
            // Each chip's text must equal its over-info entry, in the same order.
            Assert.Equal(Session.currentOverInfo, System.Array.ConvertAll(chips, t => t.text));
        }

        // Balls batted until the user leads and may declare, then the declaration, or to the innings' end.
        static void BatUntilDeclared()
        {
            // At most eighteen balls. The loop stops at the innings' end or once DeclareInnings
            // appears, which Find sees only while it is active.
            for (int ball = 1; ball < 19 && !Session.IsSessionComplete() && GameObject.Find("DeclareInnings") == null; ball++)
            {
                Host.Run(0.5f);
                Do("tap");
                Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.BOWLING && Ball.transform.position.x < -1.5f, 10f, 1f / 60f);
                Do("swipe right");
                // A run is called only when the ball was actually hit; otherwise the 2-second wait
                // returns false.
                if (Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.BAT_HIT, 2f)) Do("click Run");
                Host.RunUntil(() => Session.GetNumberOfBallsBowled() == ball || HUD.Instance.IsReviveActive(), 15f);
                if (HUD.Instance.IsReviveActive()) Do("click cancelRevive");
                Host.Run(0.5f);
            }
            // The declaration is clicked after the loop, whichever way the loop ended.
            Do("click DeclareInnings");
            Host.Run(0.5f);
        }

        [Fact]
        public void TheUserDeclaresInATestAndTheStadiumLoadsAgainForTheNextInnings()
        {
            StartToMenu();
            // The extra clicks pick a test match of one over before the user bats.
            StartQuickMatch(3, "spBtnTestMatch", "One_Over");
            BatUntilDeclared();
            Assert.True(Session.IsInningsDeclared);
            Assert.Contains("First", Do("show"));

            int score = Session.GetCurrentBattingTeamScore();
            Do("click GO_Continue");
            Host.Run(0.5f);
            // Continuing starts the second session, with TeamB batting.
            Assert.Equal(2, Session.SessionCount);
            Assert.Equal(GameManager.Instance.TeamB, Session.GetCurrentBattingTeam());
            // The first innings' score is carried into the test match's score text.
            Assert.Contains(" " + score, TestMatchData.Instance.PrepareScoreText(true));
            // Only the last innings is a chase: the second and third have no target.
            Assert.DoesNotContain("Target", Do("show"));
            // The other side's innings: one ball bowled, then skipped.
            for (int tap = 0; tap < 3; tap++, Host.Run(0.4f)) Do("tap");
            // The wait ends only when the ball is counted and the skip button is showing.
            Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() == 1 && GameObject.Find("SkipInnings") != null, 20f));
            Do("click SkipInnings");
            Host.Run(0.5f);
            Do("click GO_Continue");
            Host.Run(0.5f);
            Assert.DoesNotContain("Target", Do("show"));
            // In the third innings the user bats again, up to a declaration.
            BatUntilDeclared();
            Do("click GO_Continue");
            Host.Run(0.5f);
            var user = Session.GetTeamScores(GameManager.Instance.TeamA);
            var other = Session.GetTeamScores(GameManager.Instance.TeamB);
            // The target is the user's two innings minus the other side's one, plus one. For
            // example, innings of 20 and 15 against 30 give a target of 6.
            int target = user[0] + user[1] - other[0] + 1;
            Assert.Contains("Target " + target, Do("show"));
            // The chase ends when the target is reached.
            for (int ball = 0; ball < 18 && !Session.IsSessionComplete() && Session.GetCurrentBattingTeamScore() < target; ball++, Host.Run(4f))
                for (int tap = 0; tap < 3; tap++, Host.Run(0.4f)) Do("tap");
            Assert.True(Session.IsSessionComplete());
        }

        [Fact]
        public void PauseOpensTheSettingsWhoseToggleHandsTheBattingToTheAi()
        {
            StartToMenu();
            StartQuickMatch(3);
            Do("click Pause");
            Do("click Settings");
            Do("click BattingAI");
            // Tap is chosen while still in the settings, and the control type reads Tap at once.
            Do("click Tap");
            Assert.Equal(BattingControlsType.Tap, GameManager.Instance.BattingControlType);
            Do("click SettingsBack");
            // Going back from the settings returns to the pause menu, not to play.
            Assert.Contains("[Resume] [Settings]", Do("show"));
            Do("click Resume");
            Do("tap");
            // With the AI batting, one tap bowls, and the ball reaches BAT_HIT without any swipe
            // from the test.
            Assert.True(Host.RunUntil(() => GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.BAT_HIT, 10f), "the AI plays the shot");
        }

        [Fact]
        public void AWicketIsReplayedUntilSkipThenTheOutBatsmansCardShowsHisBallsAndHowHeWasOut()
        {
            StartToMenu();
            StartQuickMatch(5);
            // At most eleven balls, stopping when the in-game state turns to replay. Seed 5 brings
            // a wicket that is replayed.
            for (int ball = 1; ball < 12 && InGameManager.Instance.CurrentState != InGameManager.InGameStateType.IGS_Replay; ball++)
            {
                Do("tap");
                Host.RunUntil(() => InGameManager.Instance.CurrentState == InGameManager.InGameStateType.IGS_Replay || Session.GetNumberOfBallsBowled() == ball, 15f);
                Host.Run(0.5f);
            }
            Assert.Equal(CameraID.Replay, CameraManager.Instance.currentCamera.camType);
            Assert.True(GameObject.Find("ReplayMask").activeSelf);
            Assert.Contains("[Skip]", Do("show"));
            // Skip ends the replay at once: the shown screen loses Skip, the camera is back on the
            // batting broadcast, and Find no longer sees the mask.
            Assert.DoesNotContain("[Skip]", Do("click Skip"));
            Assert.Equal(CameraID.BattingBroadCast, CameraManager.Instance.currentCamera.camType);
            Assert.Null(GameObject.Find("ReplayMask"));
            // The revive window is open once the replay is gone, and cancelling it leaves the
            // batsman out.
            Assert.True(HUD.Instance.IsReviveActive());
            Do("click cancelRevive");
            Sessions.PlayerSession outBatsman = Session.GetPlayerSessions(SessionType.Batting).Find(p => p.IsOut);
            string shown = Do("show");
            // The out batsman's card on screen carries his wicket text and the balls he faced.
            Assert.Contains(outBatsman.WicketInfo, shown);
            Assert.Contains("Balls Faced: " + outBatsman.BallsFaced, shown);
        }

        [Fact]
        public void TheMenuAndTheStadiumShowTheSponsorsImages()
        {
            StartToMenu();
            Assert.Equal(4, GameObject.Find("SponsorBanner").GetComponent<Image>().sprite.texture.width);
            StartQuickMatch(3);
            // Both stadium boards must have a sprite assigned once the match is running.
            Assert.NotNull(GameObject.Find("BoundaryBoard").GetComponent<Image>().sprite);
            Assert.NotNull(GameObject.Find("HoardingBoard").GetComponent<Image>().sprite);
        }

        [Fact]
        public void PauseStopsTheGameAndResumeGoesOn()
        {
            StartToMenu();
            StartQuickMatch(3);
            Do("click Pause");
            // Pause stops time and the HUD offers Resume; Resume restores normal speed and brings
            // back the Pause button.
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("[Resume]", Do("show"));
            Do("click Resume");
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("[Pause]", Do("show"));
        }
    }
}
