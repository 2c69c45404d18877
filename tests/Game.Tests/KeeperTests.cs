/*
 * These tests cover the keeper mini game. After a countdown the launcher sends balls at numbered
 * spots, and the test clicks the spot button named by the spot's integer value. The ball's spot is
 * read from Launcher's private _ballSpot field by reflection, so a catch or a miss can be chosen
 * on purpose. A round runs on a clock (roundTime against TimeSpent) and ends with a game-over
 * screen that keeps the best score. The first round plays a tutorial unless KeeperTutorialDone is
 * set before the mode opens.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Spot = KeeperMechanincs.KeeperState;

namespace Game.Tests
{
    /// <summary>The keeper mode in the scene the example builds, opened by the menu's KeepingPlay.</summary>
    public class KeeperTests : GameTest
    {
        static Launcher Round => Launcher.Instance;
        /// <summary>
        /// FindObjectsOfType skips inactive objects, so First throws when no active Text has that
        /// name.
        /// </summary>
        static string Text(string name) => Object.FindObjectsOfType<Text>().First(t => t.name == name).text;
        // The spot the ball in flight goes to, which the player sees by its path.
        static Spot Ball => (Spot)typeof(Launcher).GetField("_ballSpot", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Round);
        /// <summary>
        /// Any spot other than the ball's will do: SPOT_2 when the ball goes to SPOT_1, and SPOT_1
        /// otherwise.
        /// </summary>
        static Spot Other => Ball == Spot.SPOT_1 ? Spot.SPOT_2 : Spot.SPOT_1;
        /// <summary>
        /// The spot buttons are named by the enum's integer value, so the cast number forms the
        /// click command.
        /// </summary>
        static void Pick(Spot spot) => Play.Program.Execute("click " + (int)spot);

        void OpenKeeper(bool tutorialDone = true)
        {
            StartToMenu();
            if (tutorialDone)
            {
                // This is set before the mode opens, so the round starts straight into play
                // instead of the tutorial.
                PlayerPrefs.SetInt("KeeperTutorialDone", 1);
            }
            Play.Program.Execute("click spBtnKeeping");
            Play.Program.Execute("click KeepingPlay");
        }

        [Fact]
        public void BallsComeAfterTheCountdownAndTheSpotChosenForEachCatchesOrMissesIt()
        {
            OpenKeeper();
            Assert.Equal("3", Text("CountDownTimer"));
            Assert.Equal(0, Round.GetBallCounts());
            Assert.False(Round.hud.inputPanel.activeSelf);

            // 3.8 seconds in 0.05 s steps gets past the countdown shown as 3 and into the first
            // ball's flight.
            Host.Run(3.8f, 0.05f);
            Assert.Equal(1, Round.GetBallCounts());
            Assert.True(Round.hud.inputPanel.activeSelf);
            Assert.Equal(Round.roundTime, Round.TimeSpent, 0.5f);
            // The machine's throw sounds.
            AudioClip throwSound = Object.FindObjectOfType<Bm_SoundKeeperMode>().machineSound;
            Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.clip == throwSound && s.isPlaying);
            // Picking the ball's own spot catches it and scores 1, and the input panel hides until
            // the next ball.
            Pick(Ball);
            Assert.Equal(1, Round.GetScore());
            Assert.Equal("Caught!", Text("timingText"));
            Assert.False(Round.hud.inputPanel.activeSelf);

            Host.Run(1f, 0.05f);
            Assert.Equal(2, Round.GetBallCounts());
            Pick(Other);
            Assert.Equal("Missed", Text("timingText"));
            Host.Run(1f, 0.05f);
            Assert.Equal(3, Round.GetBallCounts());
            // A ball left alone is missed when it reaches the keeper, and the next one comes.
            Host.Run(1.3f, 0.05f);
            Assert.Equal("Missed", Text("timingText"));
            Host.Run(1f, 0.05f);
            Assert.Equal(4, Round.GetBallCounts());
            Assert.Equal(1, Round.GetScore());
            Assert.Equal("Score : 1", Text("ScoreTxt"));
            // The round's clock counts down once balls are coming: a few seconds into play,
            // TimeSpent is already more than four below roundTime.
            Assert.True(Round.TimeSpent < Round.roundTime - 4);
        }

        [Fact]
        public void TheRoundEndsWhenItsClockRunsOutAndTheBestScoreIsKept()
        {
            OpenKeeper();
            Host.Run(3.8f, 0.05f);
            Pick(Ball);
            // 61 seconds is enough here for the round's clock to run out.
            Host.Run(61f, 0.1f);
            Assert.True(MiniGameUI.Instance.gameOverScreen.activeSelf);
            Assert.False(Round.hud.gameObject.activeSelf);
            int balls = Round.GetBallCounts();
            Host.Run(3f, 0.1f);
            // After game over no more balls come, so the count is unchanged three seconds later.
            Assert.Equal(balls, Round.GetBallCounts());
            Assert.Equal("Score : 1", Text("FinalScore"));
            Assert.Equal("Best : 1", Text("FinalBest"));

            // A worse round keeps the best; the menu shows it.
            Play.Program.Execute("click Restart");
            // Restart reloads the KeeperMode scene, and its HUD shows the kept best before any
            // ball.
            Assert.Equal("KeeperMode", Host.ActiveScene);
            Assert.Equal("Best : 1", Text("ballsTxt"));
            // A round with no pick scores 0, and the best of 1 is kept.
            Host.Run(65f, 0.1f);
            Assert.Equal("Score : 0", Text("FinalScore"));
            Assert.Equal("Best : 1", Text("FinalBest"));
            Play.Program.Execute("click Home");
            Play.Program.Execute("click spBtnKeeping");
            // The menu's keeping screen shows the same best score.
            Assert.Equal("1", Text("BestScoreTxt"));
        }

        [Fact]
        public void TheFirstRoundTeachesThreeBallsThatWaitForTheirLitSpotBeforeTheClockRuns()
        {
            OpenKeeper(tutorialDone: false);
            Host.Run(3.8f, 0.05f);
            Assert.Equal(Launcher.TutorialState.STRAIGHT_BALL, Round.TutState);
            Assert.Equal("A straight ball: tap the lit spot to take it", Text("Infomessage"));
            Host.Run(5f, 0.1f);
            // The tutorial ball waits for its spot, so five seconds later the round's clock still
            // stands at roundTime.
            Assert.Equal(Round.roundTime, Round.TimeSpent, 0.5f);
            // Passing true includes inactive children, so the hidden Pause button can still be
            // found and checked.
            Assert.False(Round.hud.GetComponentsInChildren<Button>(true).First(b => b.name == "Pause").gameObject.activeSelf);

            // A wrong spot during the tutorial is counted as missed, and the same tutorial state
            // stays.
            Pick(Spot.SPOT_3);
            Assert.Equal("Missed", Text("timingText"));
            Host.Run(1f, 0.05f);
            // Each tutorial ball lights one spot, whose button sits under TutorialPanel. Picking
            // it moves to the next state, and the third ball ends at NONE.
            foreach (var (spot, next) in new[] { (Spot.SPOT_5, Launcher.TutorialState.IN_SWING), (Spot.SPOT_2, Launcher.TutorialState.OUT_SWING), (Spot.SPOT_7, Launcher.TutorialState.NONE) })
            {
                Assert.Equal("TutorialPanel", GameObject.Find(((int)spot).ToString()).transform.parent.name);
                Pick(spot);
                Assert.Equal(next, Round.TutState);
                Host.Run(1f, 0.05f);
            }
            Assert.Equal("Well done!", Text("CountDownTimer"));
            // The lit spots are back among the ten, the tutorial layer gone.
            Assert.Equal(10, Round.hud.inputPanel.GetComponentsInChildren<Button>().Length);
            Assert.Equal(0, Round.GetScore());
            // The tutorial's catches add nothing to the score.
            Assert.Equal(1, Round.GetBallCounts());
            Host.Run(2f, 0.1f);
            // After the tutorial the clock runs: two seconds later more than one second has gone
            // from roundTime.
            Assert.True(Round.TimeSpent < Round.roundTime - 1);

            Play.Program.Execute("scene KeeperMode");
            // Reloading the scene starts with no tutorial, since the finished tutorial is
            // remembered.
            Assert.Equal(Launcher.TutorialState.NONE, Round.TutState);
        }
    }
}
