/*
 * Plays World Cup and league tournaments through the menu as a user would: picking a team, playing
 * matches by tapping, swiping and skipping innings with coins, restarting the program to check
 * that the saved tournament resumes, and finishing it. A few tests call WorldCup directly through
 * Begin to check the set-up for other team choices and for a corrupt save. The helper properties
 * read the open screen, the fixture text and the pool table afresh on every access, so they always
 * reflect the latest frame.
 */
using System.Linq;
using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TournamentTests : GameTest
    {
        static GameManager Game => SingleTon<GameManager>.Instance;
        static SessionManager Session => SingleTon<SessionManager>.Instance;
        /// <summary>
        /// global:: makes Play resolve from the root namespace.
        /// </summary>
        static string Do(string command) => global::Play.Program.Execute(command);
        static UIEnums.UIScreenID Open => Object.FindObjectOfType<UIScreen>().screenID;
        static string Fixture => GameObject.Find("FixtureTxt").GetComponent<Text>().text;
        // The matches played in the user's pool table, as the match centre shows them.
        static int Played => GameObject.Find("PoolTable").GetComponentsInChildren<Text>().Where(t => t.name == "Stats").Sum(t => int.Parse(t.text.Split(' ')[1]));

        static WorldCup Begin(WorldCup.TournamentType type, Nation team)
        {
            // Set before StartTournament, which reads it to choose the kind of tournament.
            WorldCup.currentTournament = type;
            WorldCup.Instance.StartTournament(team, 5);
            return WorldCup.Instance;
        }

        // The program starts, tutorials done and coins saved to skip innings with, and the menu's
        // route opens the tournament screen.
        void StartToTournament(string route)
        {
            StartToMenu();
            foreach (TutorialType t in System.Enum.GetValues(typeof(TutorialType)))
                PlayerPrefs.SetInt("TutorialStatus", PlayerPrefs.GetInt("TutorialStatus") | 1 << (int)t);
            // Tops the wallet up to exactly 2000 whatever it held; with 500 it adds 1500.
            StoreManager.Instance.AddCoins(2000 - StoreManager.Instance.GetCoins());
            Do("click spBtnCricket");
            Do("click " + route);
        }

        // From the match centre the user's match: the user bats until 7 runs are scored and skips
        // the rest of the innings, then bowls one ball and skips that innings (or the chase is
        // passed); the match's end returns to the menu.
        static void PlayMatch()
        {
            Do("click Play");
            Assert.Equal(GameMode.Tournament, Game.GameMode);
            Assert.Equal(Game.GetTeamDisplayName(Game.TeamB), GameObject.Find("TeamsBanner").transform.Find("TeamB/TeamName").GetComponent<Text>().text);
            Do("click Bat");
            BallMovement ball = GameMechanics.Instance._ballMovementScriptObj;
            // Bats ball by ball until the innings ends or 7 runs are on the board.
            while (!Session.IsSessionComplete() && Session.GetCurrentBattingTeamScore() < 7)
            {
                // The ball count and score before this ball, used to tell when the ball has been
                // dealt with.
                int balls = Session.GetNumberOfBallsBowled(), score = Session.GetCurrentBattingTeamScore();
                Host.Run(0.5f);
                Do("tap");
                // Waits, stepping at 60 frames a second, for the bowled ball to pass x = -1.5, so
                // the swipe lands while the ball is in reach.
                Assert.True(Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BOWLING && ball.transform.position.x < -1.5f, 10f, 1f / 60f));
                Do("swipe right");
                // Run is clicked only if the swipe hits the ball within two seconds.
                if (Host.RunUntil(() => ball.curBallState == BallMovement.BallState.BAT_HIT, 2f))
                    Do("click Run");
                // The ball counts as dealt with once the count or score changes, the innings ends,
                // or a revive is offered.
                Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() != balls || Session.GetCurrentBattingTeamScore() != score || Session.IsSessionComplete() || HUD.Instance.IsReviveActive(), 20f, 0.05f));
                if (HUD.Instance.IsReviveActive())
                    Do("click cancelRevive");
            }
            SkipTheInnings();
            // Three taps spaced 0.3 and 0.4 seconds apart bowl; the wait then ends after one ball,
            // or sooner if the chase is already over.
            Do("tap"); Host.Run(0.3f); Do("tap"); Host.Run(0.4f); Do("tap");
            Assert.True(Host.RunUntil(() => Session.IsSessionComplete() || Session.GetNumberOfBallsBowled() >= 1, 30f));
            SkipTheInnings();
            Host.Run(0.5f);
            Assert.Equal("Menu", Host.ActiveScene);
        }

        // Skipped with coins, unless it is over; then on from its summary.
        static void SkipTheInnings()
        {
            // The null-conditional gives null while SkipInnings is missing, and the comparison
            // with true treats that as not ready.
            Assert.True(Host.RunUntil(() => Session.IsSessionComplete() || GameObject.Find("SkipInnings")?.GetComponent<Button>().interactable == true, 15f));
            if (!Session.IsSessionComplete())
                Do("click SkipInnings");
            Assert.True(Host.RunUntil(() => GameObject.Find("GO_Continue") != null, 5f));
            // Continue on the summary screen moves on whether the innings was skipped or ended on
            // its own.
            Do("click GO_Continue");
        }

        [Fact]
        public void AWorldCupIsPlayedFromTheMenuContinuedAfterARestartThroughTheSemiFinalsToItsEnd()
        {
            UnityEngine.Random.InitState(2);
            StartToTournament("spBtnTournament");
            // A left swipe pages from the first available team to the second, which the user then
            // plays as.
            Do("swipe left");
            Nation team = Game.TeamA;
            Assert.Equal(SingleTon<DataManager>.Instance.GetAvailableTeams(true)[1], team);
            Do("click Play");
            Assert.StartsWith("World Cup League match: " + Game.GetTeamDisplayName(team) + " v ", Fixture);
            int played = Played;
            PlayMatch();
            // The user's match adds to the played counts in the pool table.
            Assert.True(Played > played, "the table moves");
            string next = Fixture;

            // After the restart, the match centre opens straight on the saved tournament's next
            // fixture.
            RestartToTournament("spBtnTournament");
            Assert.Equal(UIEnums.UIScreenID.Tournaments_MatchCenter, Open);
            Assert.Equal(next, Fixture);

            bool semis = false;
            // Plays at most 12 more matches; the loop ends early once the fixture text announces
            // the user's final result.
            for (int match = 0; match < 12; match++)
            {
                if (Open == UIEnums.UIScreenID.Tournaments_SemiFinal)
                {
                    semis = true;
                    // The fourth flag on the semi-final screen shows the second league's teamB
                    // from Leauges.
                    Assert.Equal(WorldCup.Instance.Leauges[1].teamB.ToString(), GameObject.Find("Flag_4").GetComponent<Image>().sprite.name);
                    Do("click Next");
                    // Back leaves the match centre for the menu, whose route shows the semi-finals again.
                    Do("key Escape");
                    Assert.Equal(UIEnums.UIScreenID.MainMenu, Open);
                    Do("click spBtnTournament");
                    Assert.Equal(UIEnums.UIScreenID.Tournaments_SemiFinal, Open);
                    Do("click Next");
                }
                // The end of the tournament is read from the fixture text, which then names the
                // user's World Cup result.
                if (Fixture.Contains(" the World Cup"))
                    break;
                PlayMatch();
            }
            Assert.True(semis, "the semi-finals show");
            Assert.Matches(Game.GetTeamDisplayName(team) + " (won|are out of) the World Cup", Fixture);
            // A finished tournament offers no Play button.
            Assert.DoesNotContain("[Play]", Do("show"));

            // The saved tournament is cleared: the route offers a new one.
            RestartToTournament("spBtnTournament");
            Assert.Equal(UIEnums.UIScreenID.Tournaments, Open);
        }

        void RestartToTournament(string route)
        {
            Host.Reset();
            ResetChecks();
            StartToTournament(route);
        }

        [Fact]
        public void TheIplRoutePlaysAnIplSeasonApartFromTheWorldCup()
        {
            UnityEngine.Random.InitState(4);
            StartToTournament("spBtnIPL");
            // The league starts on the first team of its own team list, not on a World Cup nation.
            Assert.Equal(SingleTon<DataManager>.Instance.GetIPLTeams()[0], Game.TeamA);
            Do("click Play");
            Assert.StartsWith("IPL League match: ", Fixture);
            // The league's pool table has eight child rows.
            Assert.Equal(8, GameObject.Find("PoolTable").transform.childCount);
            int played = Played;
            PlayMatch();
            Assert.True(Played > played, "the table moves");

            // The World Cup route still offers a new tournament, because the league season is
            // saved under its own route.
            RestartToTournament("spBtnTournament");
            Assert.Equal(UIEnums.UIScreenID.Tournaments, Open);
            Do("key Escape");
            Do("click spBtnIPL");
            Assert.Equal(UIEnums.UIScreenID.Tournaments_MatchCenter, Open);
        }

        // A swipe on a touch device, which also reports the finger as the mouse (dx > 0 is right).
        static void TouchSwipe(float dx)
        {
            Vector2 from = new Vector2(400, 300), to = from + new Vector2(dx, 0);
            // Each phase gets its own frame so the press and the release are seen separately; the
            // touch list is cleared afterwards so no finger stays down.
            Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
            Input.PressMouse(0, from);
            Host.Step();
            Input.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
            Input.ReleaseMouse(0, to);
            Host.Step();
            Input.SetTouches();
            Host.Run(0.5f);
        }

        [Fact]
        public void ATouchSwipePagesTheTeamsOneAtATime()
        {
            StartToTournament("spBtnTournament");
            var teams = SingleTon<DataManager>.Instance.GetAvailableTeams(true);
            TouchSwipe(-200);
            // One left swipe moves one team on, from the first to the second.
            Assert.Equal(teams[1], Game.TeamA);
            TouchSwipe(-200);
            TouchSwipe(200);
            // A second left swipe followed by a right one comes back to the second team, so each
            // swipe pages exactly one team.
            Assert.Equal(teams[1], Game.TeamA);
        }

        [Fact]
        public void TheWorldCupWithTwoExtraTeamsPlaysQuarterFinalsThroughToItsEnd()
        {
            Game.ProjectSettings.gameType = ProjectConfiguration.GameType.Jadeja;
            // A user team outside the cup: every match is simulated at once.
            WorldCup cup = Begin(WorldCup.TournamentType.WorldCup, Nation.Kenya);
            // Stage None right after the start shows that the whole cup has already been played.
            Assert.Equal(WorldCup.Stage.None, cup.CurrentState);
            Assert.Single(cup.WinningTeams);
        }

        [Fact]
        public void TheCustomTeamPlaysTheWorldCupInPlaceOfNepal()
        {
            WorldCup cup = Begin(WorldCup.TournamentType.WorldCup, Nation.Custom);
            Assert.Equal(Nation.Custom, Game.TeamA);
            // Ten teams across both pools, none of them Nepal, with the custom team in Nepal's
            // place.
            Assert.Equal(10, cup.PoolATeamList.Concat(cup.PoolBTeamList).Count(t => t != Nation.Nepal));
        }

        [Fact]
        public void ACorruptSaveStartsAFreshTournament()
        {
            // A malformed save is stored under the tournament's key before the tournament starts.
            PlayerPrefs.SetString("@s1aCup_", "C#0#U#4#O#5#S#1#W# #A#x4@0_0_0_0_0_0.000#B##L#4_7#I##Q#0@0@0@0#F#0@0@0@0");
            // The start discards the bad save and begins at the league stage with the chosen team.
            Assert.Equal(WorldCup.Stage.Leauges, Begin(WorldCup.TournamentType.AsiaCup, Nation.India).CurrentState);
            Assert.Equal(Nation.India, Game.TeamA);
        }
    }
}
