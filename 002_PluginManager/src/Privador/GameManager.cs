using System;
using System.Collections;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Privador
{
    /// <summary>
    /// The game's state across scenes: which scene is loaded, the game state, quitting.
    /// </summary>
    public class GameManager : SingleTon<GameManager>
    {
        public enum GameState
        {
            Menu,
            Paused
        }

        public GameState gameState;

        // The match being set up: its mode, the user's team (TeamA) and the opponent, its overs, the
        // stadium; comingToMainmenu while the game returns to the menu.
        public GameMode GameMode;
        public Nation TeamA;
        public Nation TeamB;
        public int numberOfOvers = 5;
        public int stadiumType;
        public bool comingToMainmenu;

        public string GetTeamDisplayName(Nation team)
        {
            return SingleTon<DataManager>.Instance.GetTeamDisplayName(team);
        }

        ProjectConfiguration _projectSettings;

        // The project's settings asset, read once.
        public ProjectConfiguration ProjectSettings
        {
            get
            {
                if (_projectSettings == null)
                {
                    _projectSettings = Resources.Load<ProjectConfiguration>("ProjectConfiguration");
                }
                return _projectSettings;
            }
        }

        // The store's items, filled by DataManager.LoadStoreData; an item's id is its index.
        public System.Collections.Generic.List<DataManager.StoreData> StoreInfo = new System.Collections.Generic.List<DataManager.StoreData>();

        // Ratings run 0 to 100: below 60 is one star, below 80 two, else three.
        public StarType GetStarsByRating(float rating)
        {
            if (rating < 60)
            {
                return StarType.OneStar;
            }
            return rating < 80 ? StarType.TwoStar : StarType.ThreeStar;
        }

        // What the menu chose for the next match, and where it returns to.
        public MMMode MainMenuMode;
        public bool IsBeachMode;
        public bool IsTestMatchContinue;
        // The kind of friend challenge a finished innings offers: to score as many when the user's
        // team batted it, to concede no more when it bowled.
        public MultiplayerChallengeType multiPlayerChallengeType { get { return SingleTon<SessionManager>.Instance.GetCurrentBattingTeam() == TeamA ? MultiplayerChallengeType.Batting : MultiplayerChallengeType.Bowling; } }
        public bool IsTestModePro;
        public string prefContest = "IsInContest";
        public bool isInContest;
        public bool isFirstTimeMenuLoaded;
        public bool isGameEndInterstitial;
        public bool isRequiredToShowStoreScreen;
        public bool isRequiredToShowContestScreen;
        public string whatToShowOnStoreScreen = string.Empty;
        public string whatToShowOnTournamentScreen = string.Empty;
        // A tournament's match is over: the menu opens on the tournament's match centre.
        public bool isRequiredToShowTournamentScreen;
        public bool[] isCommentaryDownloaded = new bool[Enum.GetValues(typeof(Language)).Length];

        // The champion (timer) mode's time left, in seconds.
        public float timerModeTimeLeft;
        const float TimerModeTime = 120f;

        // The player's settings, kept between runs.
        public BattingControlsType BattingControlType
        {
            get { return (BattingControlsType)SaveManager.GetInt("BattingControlType", (int)BattingControlsType.Swipe); }
            set { SaveManager.SetInt("BattingControlType", (int)value); }
        }

        public GameDiffulty GameDifficulty
        {
            get { return (GameDiffulty)SaveManager.GetInt("GameDifficulty", (int)GameDiffulty.Easy); }
            set { SaveManager.SetInt("GameDifficulty", (int)value); }
        }

        public CameraView CameraView
        {
            get { return (CameraView)SaveManager.GetInt("CameraView", (int)CameraView.Front); }
            set { SaveManager.SetInt("CameraView", (int)value); }
        }

        public Language GameLanguage
        {
            get { return (Language)SaveManager.GetInt("GameLanguage", (int)Language.English); }
            set { SaveManager.SetInt("GameLanguage", (int)value); }
        }

        public bool DeviceVibration
        {
            get { return SaveManager.GetBool("DeviceVibration", 1); }
            set { SaveManager.SetBool("DeviceVibration", value); }
        }

        private void Awake()
        {
            DoNotDestroyOnLoad = true;
            // English commentary ships with the game; other languages are downloaded.
            isCommentaryDownloaded[(int)Language.English] = true;
        }

        // A challenge's team, given by name; a name that is no team gives Team_Unknown.
        public Nation ConvertToNationEnums(string team)
        {
            Nation nation;
            return Enum.TryParse(team, out nation) ? nation : Nation.Team_Unknown;
        }

        // A team as a challenge names it.
        public string ConvertToStoryNationEnums(Nation team)
        {
            return team.ToString();
        }

        // Any of the available teams but that one.
        public Nation GetRandomTeamExcept(Nation team)
        {
            System.Collections.Generic.List<Nation> teams = SingleTon<DataManager>.Instance.GetAvailableTeams(true);
            teams.Remove(team);
            return teams[UnityEngine.Random.Range(0, teams.Count)];
        }

        public void ResetTimerModeTime()
        {
            timerModeTimeLeft = TimerModeTime;
        }

        // One of the two indoor stadiums, day or night.
        public Scenes GetRandomStadium()
        {
            return UnityEngine.Random.Range(0, 2) == 0 ? Scenes.IndoorsDay : Scenes.IndoorsNight;
        }

        /// <summary>
        /// Downloads an asset bundle, reporting progress under key to the listener kept by
        /// AssetBundleManager; at 1 the bundle is kept and its "url_version" is handed on.
        /// </summary>
        public void DownloadAssetBundle(string url, int version, string key, Action<string, string, float> callback)
        {
            AssetBundleManager.UpdateCallBack(key, callback);
            StartCoroutine(DownloadBundle(url, version, key));
        }

        IEnumerator DownloadBundle(string url, int version, string key)
        {
            string prefValue = url + "_" + version;
            WWW www = new WWW(url);
            while (!www.isDone)
            {
                AssetBundleManager.RaiseProgress(key, prefValue, www.progress * 0.99f);
                yield return null;
            }
            if (string.IsNullOrEmpty(www.error))
            {
                AssetBundleManager.AddAssetBundle(url, version, www.assetBundle);
                AssetBundleManager.RaiseProgress(key, prefValue, 1f);
            }
            else
            {
                Debug.LogError("GameManager : asset bundle not downloaded, " + www.error);
            }
        }

        public void SetGameState(GameState state)
        {
            gameState = state;
        }

        public void LoadLevel(Scenes scene)
        {
            SceneManager.LoadScene(GetSceneName(scene));
        }

        // The stadium again, for the test match's next innings.
        public void RestartLevel()
        {
            LoadLevel(GetCurrentScene());
        }

        // The main menu's scene is named "Menu"; every other scene goes by its enum name.
        static string GetSceneName(Scenes scene)
        {
            return scene == Scenes.MainMenu ? "Menu" : scene.ToString();
        }

        public Scenes GetCurrentScene()
        {
            string name = SceneManager.GetActiveScene().name;
            foreach (Scenes scene in System.Enum.GetValues(typeof(Scenes)))
            {
                if (GetSceneName(scene) == name)
                {
                    return scene;
                }
            }
            return Scenes.Logos;
        }

        public void QuitApplication()
        {
            Application.Quit();
        }

        // The match side: a tutorial running, ads shown, paused play.
        public bool IsTutorialActive { get; set; }
        public bool DisplayAds = true;
        GameState _stateBeforePause;

        // Timer, Dominator and Hit Sixer are played with their own HUDs and rules.
        public bool IsSpecialMode()
        {
            return GameMode == GameMode.TimerMode || GameMode == GameMode.Dominator || GameMode == GameMode.HitSixer;
        }

        public void Pause(bool pause)
        {
            if (pause && gameState != GameState.Paused)
            {
                _stateBeforePause = gameState;
                gameState = GameState.Paused;
            }
            else if (!pause && gameState == GameState.Paused)
            {
                gameState = _stateBeforePause;
            }
            Time.timeScale = pause ? 0f : 1f;
        }

        // A team's enum name as it is shown.
        public string ConvertTeamName(string team)
        {
            Nation nation;
            return System.Enum.TryParse(team, out nation) ? GetTeamDisplayName(nation) : team;
        }
    }
}
