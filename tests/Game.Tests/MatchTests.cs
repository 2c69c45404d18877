/*
 * Plays whole cricket matches through the command interface and the simulated host, then checks
 * the game state, the HUD, the cameras and the scene. Each test that depends on ball outcomes
 * seeds Unity's random generator first. It starts a match from the menu, then alternates commands
 * sent through Do with Host.Run or Host.RunUntil, so frames advance until a condition on the ball
 * state or the session holds. The static properties read their singletons afresh on every access,
 * so they follow whatever instances the current scene holds. Strip is set only by StartMatch, so
 * Wickets works only in tests that start through it.
 */
using System.IO;
using Privador;
using Privador.GameConsts.Enums;
using Privador.GameEvents;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// GameTest supplies StartToMenu, StartMatchFromMenu, Host and the per-test setup; xUnit builds
    /// a new instance for each test, so the constructor runs before every test.
    /// </summary>
    public class MatchTests : GameTest
    {
        /// <summary>
        /// Expression-bodied, so each read goes back through GameMechanics.Instance and gets the
        /// ball script of the scene loaded at that moment rather than one cached earlier.
        /// </summary>
        static BallMovement Ball => GameMechanics.Instance._ballMovementScriptObj;
        static PlayerManagement Players => PlayerManagement.Instance;
        static SessionManager Session => SingleTon<SessionManager>.Instance;
        /// <summary>
        /// Returns the text the command produces, which tests search with Assert.Contains for
        /// prompts and for the show listing.
        /// </summary>
        static string Do(string command) => Play.Program.Execute(command);

        public MatchTests()
        {
            // Registered before any scene loads, so the match scene can be built when the menu
            // starts a match.
            Play.MatchScene.Register();
        }

        // The menu's quick play, tutorials done; the user bats or bowls first at the toss.
        void StartMatch(bool userBats)
        {
            StartToMenu();
            StartMatchFromMenu(userBats ? "Bat" : "Bowl");
            // Looked up only after the match starts, because the score strip lives in the match
            // scene; Wickets reads from it.
            Strip = Object.FindObjectOfType<MatchInfoBarUI>();
        }

        // Taps to bowl, and swipes when the ball is a step short of the bat.
        void BatBall(string swipe)
        {
            Do("tap");
            // Steps one frame at 1/60 s until the bowled ball passes x = -1.5, so the swipe lands
            // close to that point; the 10 s cap fails the test instead of hanging.
            Assert.True(Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.BOWLING && Ball.transform.position.x < -1.5f, 10f, 1f / 60f));
            Do("swipe " + swipe);
        }

        // The user's wicket opens the revive window: it is declined, and the ball counts.
        static bool DeclineRevive()
        {
            // Always returns false, so inside a RunUntil condition it clears the revive prompt as
            // a side effect without ending the wait; the wait ends only when the ball is counted
            // or the innings ends.
            if (HUD.Instance.IsReviveActive())
                Do("click cancelRevive");
            return false;
        }

        // The HUD's score strip: "runs/wickets" and the overs.
        MatchInfoBarUI Strip;
        /// <summary>
        /// Splits at '/', so "1/0" gives 0; score text without a slash throws on the index.
        /// </summary>
        int Wickets => int.Parse(Strip.scoreText.text.Split('/')[1]);

        [Fact]
        public void TheUserBatsASwipedShotRunsAndTheHudCountsIt()
        {
            // Seed 3 fixes this delivery's random choices, so the shot, the single and the strip
            // text repeat on every run.
            UnityEngine.Random.InitState(3);
            StartMatch(true);
            BatBall("right");
            Assert.True(Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.BAT_HIT, 2f));
            // With the ball bowled along x, a larger z than |x| means it leaves across the pitch:
            // a velocity of (-2, 0, 8) passes and (-8, 0, 2) fails.
            Assert.True(Ball.velocityVector.z > Mathf.Abs(Ball.velocityVector.x), "a swipe right sends the ball square");
            Do("click Run");
            // The ball counts only once the run is complete, so this waits up to 15 s.
            Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() == 1, 15f));
            Assert.Equal(1, Session.GetCurrentBattingTeamScore());
            // One run and no wicket; the overs read "0.1", one ball into the first over.
            Assert.Equal("1/0", Strip.scoreText.text);
            Assert.Equal("0.1", Strip.oversText.text);
        }

        [Fact]
        public void WithNoShotTheBallIsBowledOrKeptAndTheInningsEndsAfterItsOvers()
        {
            UnityEngine.Random.InitState(5);
            StartMatch(true);
            // Eighteen balls bound the loop; it stops as soon as the session reports the innings
            // complete.
            for (int ball = 1; ball <= 18 && !Session.IsSessionComplete(); ball++)
            {
                // Half a second lets the last delivery settle before the next tap.
                Host.Run(0.5f);
                Do("tap");
                // DeclineRevive contributes false, so this holds only when ball number ball is
                // counted or the innings is over.
                Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() == ball || Session.IsSessionComplete() || DeclineRevive(), 15f), "ball " + ball);
            }
            Assert.True(Session.IsSessionComplete());
            Assert.True(Wickets > 0, "a straight ball with no shot hits the stumps");
            Host.Run(0.5f);
            // The show listing names visible controls in brackets; GO_Continue appears once the
            // end-of-innings screen is up.
            Assert.Contains("[GO_Continue]", Do("show"));
        }

        // The same straight balls with no shot, each a no-ball: none is out bowled.
        [Fact]
        public void ANoBallThatHitsTheStumpsIsNotOut()
        {
            // Same seed as the no-shot test, so the deliveries repeat those straight balls; only
            // the ball type differs.
            UnityEngine.Random.InitState(5);
            StartMatch(true);
            for (int ball = 1; ball <= 6; ball++)
            {
                Host.Run(0.5f);
                Do("tap");
                Assert.True(Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.BOWLING, 10f));
                // Overwritten while the ball is already in flight, which turns this delivery into
                // a leg no-ball.
                GameMechanics.Instance.BallType = BallType.LegNoBall;
                // Waits on the length of the current over's record, which gains one entry per
                // delivery here, so it matches the loop counter.
                Assert.True(Host.RunUntil(() => Session.currentOverInfo.Count == ball, 15f), "ball " + ball);
            }
            Assert.Equal(0, Wickets);
            // Six no-balls with no shot give six runs, one for each.
            Assert.Equal(6, Session.GetCurrentBattingTeamScore());
        }

        [Fact]
        public void TheUserBowlsAtTheMarkerAndTheAiBatsmanPlays()
        {
            // Seed 7 gives a sequence of deliveries whose first wicket is a catch.
            UnityEngine.Random.InitState(7);
            StartMatch(false);
            BowlingControls controls = Object.FindObjectOfType<BowlingControls>();
            // Each tap returns the next prompt, so these checks prove the order swing, then
            // marker, then speed.
            Assert.Contains("Choose the swing", Do("tap"));
            Assert.Equal(Player.PlayerAction.PA_DirectionSelection, Players.currentBowler.CurrentPlayerAction);
            Assert.True(controls.swingControl.activeSelf && !controls.speedControl.activeSelf, "the swing meter first");
            Host.Run(0.3f);
            Assert.Contains("Tap where the ball should pitch", Do("tap"));
            Assert.Equal(Player.PlayerAction.PA_MarkerPlacement, Players.currentBowler.CurrentPlayerAction);
            Host.Run(0.4f);
            Assert.Contains("Release at the right moment", Do("tap"));
            Assert.True(controls.speedControl.activeSelf, "then the speed meter");
            // Read after the third tap, when the marker is frozen, to compare with the ball's
            // path.
            Vector3 marker = BowlingMarker.Instance.transform.position;
            Assert.Equal(BowlingMarker.MarkerState.MS_FREEZE, BowlingMarker.Instance.markerState);
            Assert.True(Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.BOWLING, 5f));
            // Some path point lies within 0.5 of the marker in the ground plane (its own y is
            // copied into the marker point) and below 0.1 in height, so the ball pitches at the
            // marker.
            Assert.Contains(GameMechanics.Instance.pointsArr, p => Vector3.Distance(p.pos, new Vector3(marker.x, p.pos.y, marker.z)) < 0.5f && p.pos.y < 0.1f);
            Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() == 1, 20f));

            // Ball after ball until a batsman is out: this seed's next wicket is a catch.
            for (int ball = 2; Wickets == 0 && ball < 12; ball++)
            {
                Host.Run(0.5f);
                Do("tap");
                Host.Run(0.3f);
                Do("tap");
                Host.Run(0.4f);
                Do("tap");
                Assert.True(Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.BOWLING, 5f));
                // The bowler returning to idle marks the end of a delivery, including the AI's
                // shot and any running, and readiness for the next three taps.
                Assert.True(Host.RunUntil(() => Players.currentBowler.CurrentPlayerAction == Player.PlayerAction.PA_BowlingIdle, 25f));
            }
            // _ballData belongs to the last delivery, the one that ended the loop with a wicket.
            Assert.Equal(WicketType.Caught, GameMechanics.Instance._ballData.WicketInfo.Type);
            Assert.Equal(1, Wickets);
        }

        // The user's three taps: swing, marker, speed.
        void BowlBall()
        {
            Do("tap");
            // Same pauses as the bowling test: 0.3 s before the marker tap and 0.4 s before the
            // speed tap.
            Host.Run(0.3f);
            Do("tap");
            Host.Run(0.4f);
            Do("tap");
        }

        // A block to a fielder placed close in: he throws at the batting stumps while the batsmen run.
        [Fact]
        public void TheAiBatsmenRunAndAFielderCloseInThrowsDownTheStumps()
        {
            // Seed 1 fixes the rest of the delivery and the fielding.
            UnityEngine.Random.InitState(1);
            StartMatch(false);
            BowlBall();
            Assert.True(Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.BOWLING, 5f));
            // Fielder 4 is moved to six units along x from the batting stumps, close enough for a
            // direct throw.
            Players.fielders[4].transform.position = SceneData.Instance.BattingStumpsPos + new Vector3(6f, 0f, 0f);
            // Calls the batting decision directly with a downward swipe and perfect timing, so the
            // AI's own shot choice is bypassed and the ball is blocked.
            GameMechanics.Instance.BattingDecision(new BatsmanSwipeEvent(SwipeDirection.Down), GameMechanics.ShotTiming.PERFECT);
            Assert.True(Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.BAT_HIT, 5f));
            // The AI batsmen take the run, as the run button would send them.
            EventManager.Instance.QueueEvent(new RunButtonClickedEvent(true));
            Assert.True(Host.RunUntil(() => Ball.curBallState == BallMovement.BallState.DIRECT_TROW, 5f), "a direct throw from close in");
            Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() == 1, 10f));
            // The ?. leaves the comparison failing, rather than throwing, when the delivery has no
            // wicket info.
            Assert.Equal(WicketType.Runout, GameMechanics.Instance._ballData.WicketInfo?.Type);
            Assert.Equal(1, Wickets);
        }

        [Fact]
        public void TheChampionModesClockRunsDownAndEndsTheInnings()
        {
            StartToMenu();
            // ORs bit 1 << value of each tutorial type into the saved status, so every tutorial
            // counts as done; for example, type 2 sets the bit worth 4.
            foreach (TutorialType t in System.Enum.GetValues(typeof(TutorialType)))
                PlayerPrefs.SetInt("TutorialStatus", PlayerPrefs.GetInt("TutorialStatus") | 1 << (int)t);
            Do("click spBtnCricket");
            Do("click spBtnChampionMode");
            Assert.Equal(GameMode.TimerMode, SingleTon<GameManager>.Instance.GameMode);
            // Batting in timer mode starts with a countdown shown as 3.
            Do("click Bat");
            Assert.Equal("3", HUD.Instance.TimerHUD.countDownText.text);
            // 64 s in 0.1 s steps covers the countdown and then over a minute of bowling.
            Host.Run(64f, 0.1f);
            Assert.StartsWith("1:0", HUD.Instance.TimerHUD.timerText.text);
            Assert.True(Session.GetNumberOfBallsBowled() > 5, "the machine bowls once the countdown ends");
            // The innings ends either by moving to session 2 or by opening the session-over
            // screen; 80 s covers the rest of the clock.
            Assert.True(Host.RunUntil(() => Session.SessionCount == 2 || Object.FindObjectOfType<SessionOverScreen>() != null, 80f, 0.1f));
        }

        [Fact]
        public void StarsShowUnderTheBatsmanWhileTheBowlerWaitsAndANewBatsmanGetsHisCard()
        {
            UnityEngine.Random.InitState(8);
            StartMatch(true);
            Host.Run(1f);
            PlayerRating rating = GameObject.Find("BatsmanRating").GetComponent<PlayerRating>();
            SpriteRenderer[] stars = rating.GetComponentsInChildren<SpriteRenderer>();
            // The lit star count is the star value for the batsman's batting parameter plus one: a
            // value of 2 lights three stars.
            int lit = (int)SingleTon<GameManager>.Instance.GetStarsByRating(Players.currentBatsman.GetBattingParam()) + 1;
            Assert.Equal(lit, System.Array.FindAll(stars, s => s.sprite == rating.star_on).Length);
            // All stars are fully opaque before the first ball; a second after the tap they have
            // faded to alpha 0.
            Assert.All(stars, s => Assert.Equal(1f, s.color.a));
            Do("tap");
            Host.Run(1f);
            Assert.All(stars, s => Assert.Equal(0f, s.color.a));

            // No shot, ball after ball, until the opener is out.
            string opener = Players.currentBatsman.Properties.GetName();
            for (int ball = 1; Wickets == 0 && ball <= 12; ball++)
            {
                // Ball 1 was already bowled by the tap above, so only later balls are tapped here.
                if (ball > 1) { Host.Run(0.5f); Do("tap"); }
                // Ends early on the wicket; the revive prompt is dismissed without ending the
                // wait.
                Assert.True(Host.RunUntil(() => Wickets == 1 || DeclineRevive() || Session.GetNumberOfBallsBowled() == ball, 15f));
            }
            // Half a second for the new batsman to come in before the names are compared.
            Host.Run(0.5f);
            Assert.NotEqual(opener, Players.currentBatsman.Properties.GetName());
            Assert.True(GameObject.Find("BatsmenOutIntroStats").activeSelf);
            Assert.Contains(Players.currentBatsman.Properties.GetName(), Do("show"));
        }

        // A team whose number 7 opens: in the second innings his own batting animation is set.
        [Fact]
        public void PlayerSevenOpeningTheSecondInningsGetsHisBattingAnimation()
        {
            // Copies the Resources folder beside the test binaries into the persistent data path,
            // so the team file can be edited without touching the copy the other tests load.
            string from = Path.Combine(System.AppContext.BaseDirectory, "Resources"), to = Path.Combine(Application.persistentDataPath, "Resources");
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(from, to))).FullName + "/" + Path.GetFileName(file));
            string teams = Path.Combine(to, "JSONData", "Teams.json");
            string[] lines = File.ReadAllLines(teams);
            // FindIndex returns -1 when an id line is missing, and the swap below would then
            // throw.
            int one = System.Array.FindIndex(lines, l => l.Contains("{\"id\": 1,")), seven = System.Array.FindIndex(lines, l => l.Contains("{\"id\": 7,"));
            (lines[one], lines[seven]) = (lines[seven], lines[one]);
            File.WriteAllLines(teams, lines);
            // Points resource loading at the edited copy; the finally clears it so later tests
            // read the defaults.
            System.Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", to);
            try
            {
                StartToMenu();
                // One over, with the user bowling first, so the second innings is the user's to
                // bat.
                StartMatchFromMenu("Bowl", "spBtnExhibition", "One_Over");
                BowlBall();
                // After one ball the SkipInnings button appears, and clicking it ends the first
                // innings.
                Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() == 1 && GameObject.Find("SkipInnings") != null, 20f));
                Do("click SkipInnings");
                Host.Run(0.5f);
                Do("click GO_Continue");
                Do("click Bat");
                Assert.Equal(7, Players.currentBatsman.PlayerId);
                // This animator float set to 1 selects the batting animation bound to this player.
                Assert.Equal(1f, Players.currentBatsman.GetComponent<Animator>().GetFloat("AsDhoni"));
            }
            finally { System.Environment.SetEnvironmentVariable("UNITY_RESOURCES_PATH", null); }
        }

        [Fact]
        public void TheCamerasFollowThePhase()
        {
            StartMatch(true);
            Assert.Equal(CameraStates.BattingBroadCast, CameraManager.Instance.currentCameraState);
            Assert.Equal(CameraID.BattingBroadCast, CameraManager.Instance.currentCamera.camType);
            Assert.True(CameraManager.Instance.currentCamera.gameObject.activeSelf);
            // Forcing the cheerleaders state moves the camera to the cheerleaders view within a
            // tenth of a second.
            InGameManager.Instance.SetStateTo(InGameManager.InGameStateType.IGS_Cheerleaders);
            Host.Run(0.1f);
            Assert.Equal(CameraID.Cheerleaders, CameraManager.Instance.currentCamera.camType);
            // The camera just left is deactivated.
            Assert.False(CameraManager.Instance.prevCamera.gameObject.activeSelf);
            // After the state's configured cheerleadersTime, control returns to the batting
            // broadcast camera.
            Host.Run(InGameManager.Instance.cheerleadersTime);
            Assert.Equal(CameraID.BattingBroadCast, CameraManager.Instance.currentCamera.camType);
        }
    
        [Fact]
        public void TheStandsWaveAPlayingTeamsFlag()
        {
            StartMatch(true);
            // The name must be "flag" followed by the numeric value of one of the two teams, so a
            // team value of 4 gives "flag4".
            string flag = GameObject.Find("flag").GetComponent<Renderer>().material.mainTexture.name;
            Assert.Contains(flag, new[] { "flag" + (int)SingleTon<GameManager>.Instance.TeamA, "flag" + (int)SingleTon<GameManager>.Instance.TeamB });
        }
}
}
