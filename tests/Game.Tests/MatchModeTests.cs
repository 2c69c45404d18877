/*
 * Each match mode and choice is started from the menu through Play's text commands, on a profile
 * with every tutorial marked done. The tests check the teams, HUD text, revives, tap input,
 * stumpings and AI difficulty. StartWithTutorialsDone sets one TutorialStatus bit per TutorialType
 * before the menu loads. Some tests build objects directly, a stadium carousel or a GameMechanics,
 * to check one behavior alone. AiPlay samples the AI's batting and bowling after a fixed seed, so
 * that difficulty levels can be compared count for count.
 */
using System.Collections.Generic;
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The match modes and choices (issue 19), each from the menu, on a profile whose tutorials are done.
    public class MatchModeTests : GameTest
    {
        static SessionManager Session => SingleTon<SessionManager>.Instance;
        static string Do(string command) => Play.Program.Execute(command);

        void StartWithTutorialsDone()
        {
            foreach (TutorialType t in System.Enum.GetValues(typeof(TutorialType)))
                PlayerPrefs.SetInt("TutorialStatus", PlayerPrefs.GetInt("TutorialStatus") | 1 << (int)t);
            StartToMenu();
            Do("click spBtnCricket");
        }

        [Theory]
        [InlineData("spBtnExhibition")]
        [InlineData("spBtnTestMatch")]
        public void TheCarouselsTeamsPlayTheMatch(string route)
        {
            Random.InitState(4);
            StartWithTutorialsDone();
            Do("click " + route);
            Do("click PlayerTeamNext");
            Do("click OpponentTeamNext");
            Do("click Three_Overs");
            Assert.Contains("[Bat] [Bowl]", Do("show"));
            string hud = Do("click Bat");
            List<Nation> teams = SingleTon<DataManager>.Instance.GetAvailableTeams(true);
            // One Next on each carousel leaves the user batting with teams[1] of the available
            // list, and TeamB as teams[2].
            Assert.Equal(teams[1], Session.GetCurrentBattingTeam());
            Assert.Equal(teams[2], SingleTon<GameManager>.Instance.TeamB);
            // An exhibition shows its overs limit on the HUD, and a test match shows which innings
            // it is.
            Assert.True(hud.Contains(route == "spBtnExhibition" ? "Overs: 0.0 / 10.0" : "Overs: 0.0 [ First ]"), hud);
            Do("tap");
            // The first ball ends either counted or in a wicket's revive window.
            Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() == 1 || HUD.Instance.IsReviveActive(), 15f));
        }

        [Fact]
        public void TheDominatorScreenListsItsChallengesAndPlaysOne()
        {
            StartWithTutorialsDone();
            Assert.Contains("Hit 8 boundaries in 3 overs", Do("click spBtnDominator"));
            // The challenge buttons are named by number, and clicking 2 picks the challenge whose
            // ID is 2.
            Do("click 2");
            Assert.Equal(GameMode.Dominator, SingleTon<GameManager>.Instance.GameMode);
            Assert.Equal(2, SingleTon<DominatorModeManager>.Instance.currentChallenge.challengeID);
            Assert.Contains("Overs: 0.0 / 3.0", Do("show"));
            // Passing true lets the search reach inactive children, so the assert checks that the
            // HUD is active rather than merely present.
            Assert.True(GlobalHelper.FindChildGameObject(HUD.Instance.transform, "DominatorModeHUD", true).activeInHierarchy);
            Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() == 1, 15f));
        }

        // Batting with no shot until the user's batsman is out (issue 28).
        static void BatUntilTheDominatorRevive()
        {
            // At most twelve balls with no shot, each waiting up to 20 seconds for the bowled
            // count to change or the dominator revive to open.
            for (int b = 0; b < 12 && !HUD.Instance.IsDominatorReviveActive(); b++)
            {
                int bowled = Session.GetNumberOfBallsBowled();
                Host.Run(0.5f);
                Do("tap");
                Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() != bowled || HUD.Instance.IsDominatorReviveActive(), 20f));
            }
        }

        [Fact]
        public void ADominatorWicketIsRevivedByCoinsOrFailsTheChallenge()
        {
            Random.InitState(6);
            StartWithTutorialsDone();
            Do("click spBtnDominator");
            Do("click 1");
            BatUntilTheDominatorRevive();
            Assert.Contains("[DominatorReviveByCoins] [DominatorReviveByVideo] [DominatorcancelRevive]", Do("show"));
            StoreManager store = SingleTon<StoreManager>.Instance;
            int coins = store.GetCoins();
            string hud = Do("click DominatorReviveByCoins");
            // Paying coins undoes the wicket: the score line reads India, some runs, and no
            // wickets, and the cancel button is gone.
            Assert.Matches(@"India \d+/0", hud);
            Assert.DoesNotContain("DominatorcancelRevive", hud);
            // The coins drop by exactly the price that GetCoinsRequiredToRevive reports.
            Assert.Equal(coins - store.GetCoinsRequiredToRevive(), store.GetCoins());
            BatUntilTheDominatorRevive();
            Assert.True(HUD.Instance.IsDominatorReviveActive());
            // After a second wicket, cancelling leads to the rewards screen and a failed
            // challenge.
            Assert.Contains("screen ClaimRewards", Do("click DominatorcancelRevive"));
            Assert.Contains("Challenge Failed", Do("click ClaimReward"));
        }
    
        [Fact]
        public void WithTapInputATapOnTheDirectionControlPlaysTheShot()
        {
            Random.InitState(3);
            StartWithTutorialsDone();
            Do("click Options");
            Do("click Tap_Input");
            // Tap input is chosen in Options, then Escape goes back to the menu.
            Do("key Escape");
            Do("click spBtnQuickPlay");
            Do("click Bat");
            BallMovement ball = GameMechanics.Instance._ballMovementScriptObj;
            // With tap input, the swipe controls are not active.
            Assert.Null(GameObject.Find("SwipeControls"));
            Do("tap");
            Assert.True(Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BOWLING && ball.transform.position.x < -1.5f, 10f, 1f / 60f));
            // The direction is clicked once the ball is close, the same moment the swipes use in
            // the other tests.
            Do("click TAP_Dir_Right");
            Assert.True(Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BAT_HIT, 2f));
            // A right shot goes square: its z speed exceeds the size of its x speed.
            Assert.True(ball.velocityVector.z > Mathf.Abs(ball.velocityVector.x), "the right direction sends the ball square");
        }
    
        // A stadium carousel, a page a stadium: its Next and Prev pages pick the stadium shown.
        [Fact]
        public void TheStadiumCarouselsPagesPickTheStadium()
        {
            // Builds a carousel directly: three pages 800 wide, each move 800, and swiping off so
            // only the buttons move it.
            ScrollViewCanvas carousel = Make<ScrollViewCanvas>("StadiumScroll", c =>
            {
                c.SeletedMode = ScrollViewCanvas.SelectionMode.StadiumSelectionMode;
                c.DisableSwipe = true;
                c.moveVal = 800;
                c.SwapScreen = (RectTransform)Play.SceneBuilders.Child("Content", c.transform).transform;
                c.SwapScreen.sizeDelta = new Vector2(800 * 3, 480);
            });
            // Next is wired to MoveLeft and Prev to MoveRight, so two Nexts and a Prev leave the
            // stadium index at 1.
            Play.SceneBuilders.ButtonNamed(carousel.transform, "StadiumNext").onClick.AddListener(carousel.MoveLeft);
            Play.SceneBuilders.ButtonNamed(carousel.transform, "StadiumPrev").onClick.AddListener(carousel.MoveRight);
            Do("click StadiumNext");
            Do("click StadiumNext");
            Do("click StadiumPrev");
            Assert.Equal(1, SingleTon<GameManager>.Instance.stadiumType);
        }

        [Fact]
        public void VibrationOffInOptionsKeepsTheDeviceStill()
        {
            StartWithTutorialsDone();
            Do("click Options");
            Do("click Vibration_Off");
            // The counter is zeroed so the checks count only this test's vibrations.
            Handheld.Vibrations = 0;
            GameMechanics mechanics = new GameObject("Mechanics").AddComponent<GameMechanics>();
            mechanics.InitiateDeviceVibration();
            // With vibration off the call adds nothing; once it is switched on, the same call adds
            // one.
            Assert.Equal(0, Handheld.Vibrations);
            Do("click Vibration_On");
            mechanics.InitiateDeviceVibration();
            Assert.Equal(1, Handheld.Vibrations);
        }
    
        // The opening bowler of the team data is a spinner: a batsman who strides out and misses
        // (a late swipe down) is stumped, ball after ball until it happens.
        [Fact]
        public void TheBatsmanWhoStridesOutToASpinnerAndMissesIsStumped()
        {
            StartWithTutorialsDone();
            Do("click spBtnExhibition");
            Do("click One_Over");
            Do("click Bat");
            // Stumpings come off spinners, so the test first checks that the opening bowler bowls
            // spin.
            Assert.Contains("Spin", PlayerManagement.Instance.currentBowler.Properties.bowlingStyle.ToString());
            BallMovement ball = GameMechanics.Instance._ballMovementScriptObj;
            // At most twelve balls, stopping once the last ball's wicket is Stumped. The
            // null-conditional reads keep the check from throwing before any ball data or wicket
            // exists.
            for (int b = 0; b < 12 && GameMechanics.Instance._ballData?.WicketInfo?.Type != WicketType.Stumped; b++)
            {
                // A wicket of another kind opens the revive, and cancelling it lets the next ball
                // come.
                if (HUD.Instance.IsReviveActive())
                    Do("click cancelRevive");
                int bowled = Session.GetNumberOfBallsBowled();
                Host.Run(0.5f);
                Do("tap");
                // The swipe down waits until the ball's x is half a unit beyond the batting
                // stumps'; if that never happens within 10 seconds, no swipe is made.
                if (Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BOWLING && ball.transform.position.x < SceneData.Instance.BattingStumpsPos.x - 0.5f, 10f, 1f / 60f))
                    Do("swipe down");
                Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() != bowled || HUD.Instance.IsReviveActive(), 20f));
            }
            Assert.Equal(WicketType.Stumped, GameMechanics.Instance._ballData.WicketInfo?.Type);
        }

        // Seeded: the perfectly timed shots of an AI batsman and the extras of an AI bowler, both rated 60.
        static (int perfect, int extras) AiPlay()
        {
            // The same seed is set on every call, so two calls differ only by the difficulty level
            // in effect.
            Random.InitState(1);
            AIController.BattingSkill batsman = new AIController.BattingSkill();
            batsman.BuildStats(60f);
            AIController.BowlingSkill bowler = new AIController.BowlingSkill();
            bowler.BuildStats(60f);
            int perfect = 0, extras = 0;
            // 300 draws from each skill; any ball type other than VALID counts as an extra.
            for (int i = 0; i < 300; i++)
            {
                if (batsman.PickTiming() == GameMechanics.ShotTiming.PERFECT) perfect++;
                if (bowler.BallType() != global::Player.BowlingAIBallType.VALID) extras++;
            }
            return (perfect, extras);
        }

        [Fact]
        public void AHarderLevelMakesTheAiPlayBetter()
        {
            StartWithTutorialsDone();
            Do("click Options");
            Do("click EasyBTN");
            var easy = AiPlay();
            Do("click HardBTN");
            var hard = AiPlay();
            // Hard must give more perfect timings and fewer extras than Easy; the message shows
            // both pairs of counts.
            Assert.True(hard.perfect > easy.perfect && hard.extras < easy.extras, easy + " " + hard);
            // The exhibition's own level wins over Options' in its match.
            Do("key Escape");
            Do("click spBtnExhibition");
            Do("click Difficulty_Block");
            Do("click Medium");
            var normal = AiPlay();
            // The exhibition's Medium must fall between Easy and Hard in perfect timings.
            Assert.True(normal.perfect > easy.perfect && normal.perfect < hard.perfect, normal.ToString());
            Do("click Difficulty_Block");
            Do("click Easy");
            // Easy chosen in the exhibition gives exactly the counts of Easy from Options, since
            // the seed is reset for each sample.
            Assert.Equal(easy, AiPlay());
        }
    }
}
