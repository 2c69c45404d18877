using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class InMatchTests : GameTest
    {
        static SessionManager Session => SingleTon<SessionManager>.Instance;
        static StoreManager Store => StoreManager.Instance;
        static string Do(string command) => Play.Program.Execute(command);
        static bool Interactable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;

        public InMatchTests()
        {
            Play.MatchScene.Register();
        }

        // One over, tutorials done; the user bats first.
        void StartMatch(GameMode mode)
        {
            StartToMenu();
            foreach (TutorialType t in System.Enum.GetValues(typeof(TutorialType)))
                PlayerPrefs.SetInt("TutorialStatus", PlayerPrefs.GetInt("TutorialStatus") | 1 << (int)t);
            GameManager game = SingleTon<GameManager>.Instance;
            game.GameMode = mode;
            game.TeamA = Nation.India;
            game.TeamB = Nation.Australia;
            game.numberOfOvers = 1;
            game.LoadLevel(Scenes.IndoorsDay);
            Host.Run(0.1f);
            Do("click Bat");
        }

        [Fact]
        public void AWicketOffersARevivePaidWithAReviveOrNothingWhenNoneIsLeft()
        {
            UnityEngine.Random.InitState(8);
            StartMatch(GameMode.QuickPlay);
            Do("tap");
            Assert.True(Host.RunUntil(() => HUD.Instance.IsReviveActive(), 15f));
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Interactable("UseRevive") && Interactable("ReviveByCoins"));
            Do("click UseRevive");
            Assert.Equal(2, Store.GetRevivesCount());
            Assert.Equal(1, Session.GetNumberOfBallsBowled());
            Assert.Empty(Session.GetPlayerSessions(SessionType.Batting).FindAll(p => p.IsOut));

            Store.AddRevives(-2);
            Store.AddCoins(-Store.GetCoins());
            SingleTon<GameManager>.Instance.DisplayAds = false;
            for (int ball = 2; ball < 6 && !HUD.Instance.IsReviveActive(); ball++)
            {
                Host.Run(0.5f);
                Do("tap");
                Host.RunUntil(() => HUD.Instance.IsReviveActive() || Session.GetNumberOfBallsBowled() == ball, 15f);
            }
            Assert.False(Interactable("UseRevive") || Interactable("ReviveByCoins") || Interactable("RevivieByVideo"));
            Do("click cancelRevive");
            Assert.Single(Session.GetPlayerSessions(SessionType.Batting).FindAll(p => p.IsOut));
        }

        [Fact]
        public void CoinsSkipTheInningsToItsSummaryAndContinueStartsTheNext()
        {
            UnityEngine.Random.InitState(3);
            StartMatch(GameMode.QuickPlay);
            SingleTon<GameManager>.Instance.DisplayAds = false;
            Do("tap");
            Assert.True(Host.RunUntil(() => Session.GetNumberOfBallsBowled() == 1 || HUD.Instance.IsReviveActive(), 15f));
            if (HUD.Instance.IsReviveActive())
                Do("click cancelRevive");
            Assert.True(Host.RunUntil(() => GameObject.Find("SkipInnings") != null, 5f));
            int coins = Store.GetCoins();
            int score = Session.GetCurrentBattingTeamScore();
            Do("click SkipInnings");
            Host.Run(0.5f);
            Assert.Equal(coins - 100, Store.GetCoins());
            string shown = Do("show");
            Assert.Contains("Scored " + score + " in 1", shown);
            Assert.Contains("Target : " + (score + 1), shown);
            Assert.NotEmpty(GameObject.Find("BatsmanList").GetComponentsInChildren<Text>());
            Assert.Contains("0.1", GameObject.Find("BowlersList").GetComponentsInChildren<Text>()[1].text);

            Do("click GO_Continue");
            Host.Run(0.2f);
            Assert.Equal(Nation.Australia, Session.GetCurrentBattingTeam());
            Assert.Equal(score + 1, Session.GetTargetScore());
            Assert.Contains("[Pause]", Do("show"));
        }

        [Fact]
        public void TheOversBallChipsFollowTheBallsAndABoundaryShowsItsWord()
        {
            StartMatch(GameMode.QuickPlay);
            InGameManager.Instance.OnBallComplete(new BallData { Runs = 2 });
            Host.Run(0.5f);
            InGameManager.Instance.OnBallComplete(new BallData { Runs = 4, IsBoundary = true });
            Host.Run(0.5f);
            Text[] chips = CurrentOverInfoUI.Instance.GetComponentsInChildren<Text>();
            Assert.Equal(new[] { "2", "4" }, System.Array.ConvertAll(chips, t => t.text));

            GameMechanics.Instance.OnBoundary(true);
            Assert.Single(Text3D.Instance.text3dObjects, o => o.activeSelf);
        }

        [Fact]
        public void TheUserDeclaresInATestAndTheStadiumLoadsAgainForTheNextInnings()
        {
            UnityEngine.Random.InitState(3);
            StartMatch(GameMode.TestMatch);
            Do("tap");
            Assert.True(Host.RunUntil(() => GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.BOWLING && GameMechanics.Instance._ballMovementScriptObj.transform.position.x < -1.5f, 10f));
            Do("swipe right");
            Assert.True(Host.RunUntil(() => GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.BAT_HIT, 2f));
            Do("click Run");
            Assert.True(Host.RunUntil(() => GameObject.Find("DeclareInnings") != null, 15f));
            Do("click DeclareInnings");
            Host.Run(0.5f);
            Assert.True(Session.IsInningsDeclared);
            Assert.Contains("First", Do("show"));

            Do("click GO_Continue");
            Host.Run(0.5f);
            Assert.Equal(2, Session.SessionCount);
            Assert.Equal(Nation.Australia, Session.GetCurrentBattingTeam());
            Assert.Contains("India 1", TestMatchData.Instance.PrepareScoreText(true));
        }

        // A quick match from the menu, tutorials done as earlier play leaves them; the user bats.
        static void StartQuickMatch(int seed)
        {
            UnityEngine.Random.InitState(seed);
            foreach (TutorialType t in System.Enum.GetValues(typeof(TutorialType)))
                PlayerPrefs.SetInt("TutorialStatus", PlayerPrefs.GetInt("TutorialStatus") | 1 << (int)t);
            Do("click spBtnCricket");
            Do("click spBtnQuickPlay");
            Host.Run(0.5f);
            Do("click Bat");
        }

        [Fact]
        public void PauseOpensTheSettingsWhoseToggleHandsTheBattingToTheAi()
        {
            StartToMenu();
            StartQuickMatch(3);
            Do("click Pause");
            Do("click Settings");
            Do("click BattingAI");
            Do("click Tap");
            Assert.Equal(BattingControlsType.Tap, GameManager.Instance.BattingControlType);
            Do("click SettingsBack");
            Assert.Contains("[Resume] [Settings]", Do("show"));
            Do("click Resume");
            Do("tap");
            Assert.True(Host.RunUntil(() => GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.BAT_HIT, 10f), "the AI plays the shot");
        }

        [Fact]
        public void AWicketIsReplayedUntilSkipThenTheOutBatsmansCardShowsHisBallsAndHowHeWasOut()
        {
            StartToMenu();
            StartQuickMatch(5);
            for (int ball = 1; ball < 12 && InGameManager.Instance.CurrentState != InGameManager.InGameStateType.IGS_Replay; ball++)
            {
                Do("tap");
                Host.RunUntil(() => InGameManager.Instance.CurrentState == InGameManager.InGameStateType.IGS_Replay || Session.GetNumberOfBallsBowled() == ball, 15f);
                Host.Run(0.5f);
            }
            Assert.Equal(CameraID.Replay, CameraManager.Instance.currentCamera.camType);
            Assert.True(GameObject.Find("ReplayMask").activeSelf);
            Assert.Contains("[Skip]", Do("show"));
            Assert.DoesNotContain("[Skip]", Do("click Skip"));
            Assert.Equal(CameraID.BattingBroadCast, CameraManager.Instance.currentCamera.camType);
            Assert.Null(GameObject.Find("ReplayMask"));
            Assert.True(HUD.Instance.IsReviveActive());
            Do("click cancelRevive");
            Sessions.PlayerSession outBatsman = Session.GetPlayerSessions(SessionType.Batting).Find(p => p.IsOut);
            string shown = Do("show");
            Assert.Contains(outBatsman.WicketInfo, shown);
            Assert.Contains("Balls Faced: " + outBatsman.BallsFaced, shown);
        }

        [Fact]
        public void TheMenuAndTheStadiumShowTheSponsorsImages()
        {
            StartToMenu();
            Assert.Equal(4, GameObject.Find("SponsorBanner").GetComponent<Image>().sprite.texture.width);
            StartQuickMatch(3);
            Assert.NotNull(GameObject.Find("BoundaryBoard").GetComponent<Image>().sprite);
            Assert.NotNull(GameObject.Find("HoardingBoard").GetComponent<Image>().sprite);
        }

        [Fact]
        public void PauseStopsTheGameAndResumeGoesOn()
        {
            StartMatch(GameMode.QuickPlay);
            Do("click Pause");
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("[Resume]", Do("show"));
            Do("click Resume");
            Assert.Equal(1f, Time.timeScale);
            Assert.Contains("[Pause]", Do("show"));
        }
    }
}
