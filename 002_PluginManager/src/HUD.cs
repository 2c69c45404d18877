/*
 * Drives the in-match heads-up display for a cricket game: it shows and hides panels, forwards
 * control commands, and turns button presses into game actions through the match singletons
 * (GameManager, SessionManager, InGameManager, GameMechanics, StoreManager, the ad manager). Awake
 * resolves every child panel by name and publishes the static instance. Start, which runs after
 * Awake, reads those references and sets the skip-innings price. OnEnable subscribes to the
 * batting-HUD rearrange event and the escape handler, and OnDisable removes both. OnClick
 * dispatches on the clicked button's GameObject name, and several flows (loft tutorial, revive
 * windows) freeze play with Time.timeScale = 0 until a button restores it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Privador;
using UnityEngine.Events;
using Privador.GameConsts;
using Privador.GameEvents;
using System.Collections.Generic;
using Privador.UI;

/// <summary>
/// Screen registered as the HUD screen; most public methods are thin wrappers that null-check a
/// child panel or control and then toggle it or forward to it, often branching on
/// GameManager.Instance.GameMode.
/// </summary>
public class HUD : UIScreen
{
    public GameObject PauseMenu;

    /// <summary>
    /// Assigned near the end of Awake, so Instance stays null until a HUD has awoken, and the HUD
    /// that awoke last replaces any earlier one.
    /// </summary>
    private static HUD _instance = null;
    private BowlingControls _bowlingControls;

    public GameObject Boundaries_hud;
    public Text MaxBoundaries;
    public Text BoundariesScored;
    public Sprite StarOn, StarOff;

    private GameObject _IntroText;
    private GameObject _RunnerText;
    private GameObject _BatsmanScoreText;
    private GameObject _multiLoading;

    private BattingControlsUI _battingControlsUI;
    private MatchInfoBarUI _matchInfoBar;
    private JoystickControl _joystickCtrl = null;
    private GameObject _tutorialPanel = null;
    /// <summary>
    /// Holds the original parent of the batting controls while HighLightShotTypeButtons has moved
    /// them under the tutorial panel; null means there is nothing to restore yet.
    /// </summary>
    private Transform _prevParent = null;
    private GameObject _timingSlider;

    public GameObject _bowlerInfo;
    public GameObject _batsmanInfo;
    public DistanceProgressDisplay _distanceProgress;
    public LivesDisplay _livesDisplay;

    private GameObject _highlightRing;
    private GameObject _targetDisplayDialoge;
    private GameObject _skipBtn;

    private GameObject _actionReplayMask;

    private GameObject _fakeBall;
    public DistanceMarker _distanceAchievedMarker;
    public RecommendedBatPopup _recommendedBatPopup;

    private GameObject _skipTutorialBtn;

    private ChallengeInfoHUD _challengeInfoHUD;

    /// <summary>
    /// Glass-crack overlay: StartGlassBreakEffect shows it and sets startBreakEffect, and Update
    /// then animates its scale from _breakTimer.
    /// </summary>
    private Image _glassBreak;
    private bool startBreakEffect = false;

    private int prevId = -1;
    /// <summary>
    /// Hashed once so the coroutines can drive the "Open" bool parameter of their Animators without
    /// a string lookup per call.
    /// </summary>
    private int Open_AnimID = Animator.StringToHash("Open");
    public GameObject PauseUIObject;
    /// <summary>
    /// Seconds elapsed since the last StartGlassBreakEffect, advanced in Update only while
    /// startBreakEffect is true.
    /// </summary>
    private float _breakTimer = 0;
    /// <summary>
    /// Selector passed to ShowControl; SwingControl and SpeedControl are forwarded unchanged to
    /// BowlingControls.ShowControl, and TimerMode has no case there, so it has no effect.
    /// </summary>
    public enum ControlType  {
        BattingControls = 0,
        BowlingControls,
        ScoreStrip,
        SwingControl,
        SpeedControl,
        BattingTimer,
        TimerMode
    }

    private TimerModeHUD _timerModeHUD;
    private DominatorModeHUD _dominatorModeHUD;
    private GameObject disconnectPanel;

    private GameObject _testMatchExtraHud;

    private Button _pauseButton;

    public static HUD Instance {
        get { return _instance; }
    }

    public BowlingControls BowlingCtrls {
        get { return _bowlingControls; }
    }
    public BattingControlsUI GetBattingControlsUI() { return _battingControlsUI ; }

    public TimerModeHUD TimerHUD {
        get { return _timerModeHUD; }
    }

    public DominatorModeHUD DominatorHUD {
        get { return _dominatorModeHUD; }
    }

    /// <summary>
    /// Lazily resolved: Awake fills it first, and if it is still null the getter searches the
    /// children again on every call until one is found.
    /// </summary>
    public JoystickControl JoystickCtrl {
        get {
            if (_joystickCtrl == null)
            {
                _joystickCtrl = GetComponentInChildren<JoystickControl>();
            }
            return _joystickCtrl;
        }
    }

    private HUDController _hudController;
    /// <summary>
    /// Found lazily among all children, including inactive ones, and the first match is kept; if no
    /// HUDController exists the [0] index throws.
    /// </summary>
    public HUDController HudController
    {
        get {
            if(_hudController == null )
            {
                _hudController = GetComponentsInChildren<HUDController>(true)[0];
            }

            return _hudController;
        }
    }

    private GameObject _LoftMeter;
    private Image _LoftMeterSlider;
    private Text _LoftMeterText;

    public Text _challengeNoText;
    public GameObject _hitSixerModeParent;

    private GameObject _LoftMeterTutorial;
    /// <summary>
    /// PlayerPrefs key; a stored value of 1 means the loft meter tutorial was acknowledged, and 0
    /// (the default read in Awake) means it has not been.
    /// </summary>
    private const string loftMeterTutorialCompleted = "LoftMeterTutorialCompleted";
    private bool isLoftTutorialComplete;

    private SkipInningsButton _skipInningsButton;
    private SkipInningsButton _earnChancesButton;
    private GameObject _autoCompletePanel;
    private Text _autoCompleteScore;
    private Text _autoCompleteOvers;
    private GameObject _targetInfo;
    private GameObject _leadInfo;
    private GameObject _oppInfo;
    private GameObject _videAdFailedToShowPopup;
    private GameObject _storyModeOverComplete;
    /// <summary>
    /// Coin price for the Coins state of both the skip-innings and earn-chances buttons, fixed in
    /// Start by SetSkipInningsCoins from the match's over count.
    /// </summary>
    [HideInInspector]
    public int skipInningsCoinsCost;

    private DisplayBoundaries _displyBoundaries;
    private GameObject reviveWindow;
    private GameObject dominatorReviveWindow;
    private GameObject declareInnings;
    private GameObject _batsmenOutStats;
    private GameObject _batsmenOutIntroStats;

    private Animator _pauseMenuAnimator;

    private GameObject freeHit;
    /// <summary>
    /// Runs after Awake, so _skipBtn and the other child references are already resolved here.
    /// </summary>
    void Start()
    {           
        _skipBtn.SetActive(false);

        // In challenge and daily-challenge modes, the boundary counter is shown only for the two
        // boundary-scoring challenge types and is filled at once from the current challenge.
        if (GameManager.Instance.GameMode == Enums.GameMode.Challenge || GameManager.Instance.GameMode == Enums.GameMode.DailyChallenge)
        {            
            if (ChallengeManager.Instance.currentChallenge.challengeType == Enums.ChallengeType.ScoreBoundaries || ChallengeManager.Instance.currentChallenge.challengeType == Enums.ChallengeType.ScoreFoursAndSixes)
            {
                Boundaries_hud.SetActive(true);
                UpdatingCHallengeInfo();
            }
            else
            {
                Boundaries_hud.SetActive(false);
            }
        }

        // During the tutorial the objectives panel keeps whatever state it already has.
        if (!GameManager.Instance.IsTutorialActive)
        {
            EnableObjectivesHUD();
        }

        if (SessionManager.Instance)
        {
            SessionManager.Instance.RefreshHUD();
        }

        // SetSkipInningsCoins also writes the field itself; the assignment here stores the same
        // value.
        skipInningsCoinsCost = SetSkipInningsCoins();
    }

    /// <summary>
    /// Resolves all named child objects once; calls chained straight onto a lookup (GetComponent,
    /// SetActive) need that child to exist, while the null-checked fields are optional.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        _matchInfoBar = GetComponentInChildren<MatchInfoBarUI>();
        _bowlingControls = GetComponentInChildren<BowlingControls>();
        _joystickCtrl = GetComponentInChildren<JoystickControl>();
        _tutorialPanel = GlobalHelper.FindChildGameObject(transform, "TutorialPanel", true);
        _timingSlider = GlobalHelper.FindChildGameObject(transform, "BattingTimingSlider", true);
        _highlightRing = GlobalHelper.FindChildGameObject(transform, "HighLightRing", true);
        _targetDisplayDialoge = GlobalHelper.FindChildGameObject(transform, "TargetDialog", true);
        _skipBtn = GlobalHelper.FindChildGameObject(transform, "Skip", true);
        _skipTutorialBtn = GlobalHelper.FindChildGameObject(transform, "SKIP_TUTORIAL", true);
        _actionReplayMask = GlobalHelper.FindChildGameObject(transform, "ReplayMask", true);
        _pauseButton = GlobalHelper.FindChildGameObject(transform, "Pause", true).GetComponent<Button>();
        _challengeInfoHUD = GlobalHelper.FindChildGameObject(transform, "ChallengeObjectives", true).GetComponent<ChallengeInfoHUD>();
        _glassBreak = GlobalHelper.FindChildGameObject(transform, "GlassBreak", true).GetComponent<Image>();
        // The overlay starts hidden, and OnDisable hides it again, so it is only visible between
        // StartGlassBreakEffect and StopGlassEffect.
        _glassBreak.gameObject.SetActive(false);
        _IntroText = GlobalHelper.FindChildGameObject(transform, "PlayerIntroName", true);
        _BatsmanScoreText = GlobalHelper.FindChildGameObject(transform, "BatsmanScore", true);
        _autoCompletePanel = GlobalHelper.FindChildGameObject(transform, "AutoCompletePanel", true);
        // Both labels are searched under the auto-complete panel, so that panel must be resolved
        // first.
        _autoCompleteScore = GlobalHelper.FindChildGameObject(_autoCompletePanel.transform, "scoreTxt", true).GetComponent<Text>();
        _autoCompleteOvers = GlobalHelper.FindChildGameObject(_autoCompletePanel.transform, "oversTxt", true).GetComponent<Text>();
        _targetInfo = GlobalHelper.FindChildGameObject(transform, "TargetInfoText", true);
        _leadInfo = GlobalHelper.FindChildGameObject(transform, "leadInfo", true);
        _oppInfo = GlobalHelper.FindChildGameObject(transform, "OppInfoText", true);
        _skipInningsButton = GlobalHelper.FindChildGameObject(transform, "SkipInnings", true).GetComponent<SkipInningsButton>();
        _earnChancesButton = GlobalHelper.FindChildGameObject(transform, "EarnChances", true).GetComponent<SkipInningsButton>();
        _videAdFailedToShowPopup = GlobalHelper.FindChildGameObject(transform, "VideoAdFailedPopUp", true);
        _storyModeOverComplete = GlobalHelper.FindChildGameObject(transform, "OverCompleteImg", true);
        _displyBoundaries = GlobalHelper.FindChildGameObject(transform, "BoundariesHUD", true).GetComponent<DisplayBoundaries>();
        reviveWindow = GlobalHelper.FindChildGameObject(transform, "ReviveWindow", true);
        // Revive windows start closed; IsReviveActive, OnEscape and OnApplicationPause read their
        // activeSelf to decide what to do.
        reviveWindow.SetActive(false);
        dominatorReviveWindow = GlobalHelper.FindChildGameObject(transform, "DominatorReviveWindow", true);
        dominatorReviveWindow.SetActive(false);

        _RunnerText = GlobalHelper.FindChildGameObject(transform, "RunnerIntroName", true);
        _IntroText.SetActive(false);
        _RunnerText.SetActive(false);
        _BatsmanScoreText.SetActive(false);
        _batsmenOutStats = GlobalHelper.FindChildGameObject(transform, "BatsmenOutStats", true);
        _batsmenOutIntroStats = GlobalHelper.FindChildGameObject(transform, "BatsmenOutIntroStats", true);
        

        freeHit = GlobalHelper.FindChildGameObject(transform, "FreeHitRibbon", true);

        _timerModeHUD = GlobalHelper.FindChildGameObject(transform, "TimerModeHUD", true).GetComponent<TimerModeHUD>();

        // Only one mode-specific panel is activated. _dominatorModeHUD is assigned only in
        // Dominator special mode, so in every other mode it stays null and the Dominator branches
        // elsewhere are skipped by their null checks.
        if (GameManager.Instance.IsSpecialMode() && GameManager.Instance.GameMode == Enums.GameMode.TimerMode) {
            _timerModeHUD.transform.gameObject.SetActive(true);
        }else if (GameManager.Instance.IsSpecialMode() && GameManager.Instance.GameMode == Enums.GameMode.Dominator) {
            _dominatorModeHUD = GlobalHelper.FindChildGameObject(transform, "DominatorModeHUD", true).GetComponent<DominatorModeHUD>();
            if (GameManager.Instance.IsSpecialMode() && GameManager.Instance.GameMode == Enums.GameMode.Dominator) {
                _dominatorModeHUD.transform.gameObject.SetActive(true);
            }
        }
        else if (GameManager.Instance.IsSpecialMode() && GameManager.Instance.GameMode == Enums.GameMode.HitSixer)
        {           
            _hitSixerModeParent.SetActive(true);
        }

        // Published after the child lookups, so Instance is never handed out before the references
        // above are set.
        _instance = this;
        screenID = Privador.UI.UIEnums.UIScreenID.HUD;
       
        if (PauseUIObject != null)
        {
            _pauseMenuAnimator = PauseUIObject.GetComponent<Animator>();
        }
        
        declareInnings = GlobalHelper.FindChildGameObject(transform, "DeclareInnings", true);

        // Hides the declare button at startup, but only when its checks pass: it returns early in
        // the tutorial, before the first ball, or when TeamA is not batting.
        EnableDeclareInnings(false);

        // The test-match background is tied directly to the mode: on in TestMatch, off otherwise.
        GlobalHelper.FindChildGameObject(transform, "TestBG", true).SetActive(GameManager.Instance.GameMode == Enums.GameMode.TestMatch);


        _multiLoading = GlobalHelper.FindChildGameObject(transform, "MultiplayerPanel", true);
        disconnectPanel = GlobalHelper.FindChildGameObject(transform, "Disconnected", true);
        // The multiplayer quit button and its confirm panel both start hidden; Update shows the
        // quit button each frame in multiplayer, and OnMultiplayerBack shows the confirm panel.
        _multiplayerPause = GlobalHelper.FindChildGameObject(transform, "MultiplayerQuit", true);
        if (_multiplayerPause)
        {
            _multiplayerPause.SetActive(false);
            _multiplayerConfirm = GlobalHelper.FindChildGameObject(_multiplayerPause.transform, "btnPanel", true);
            if (_multiplayerConfirm)
            {
                _multiplayerConfirm.SetActive(false);
            }
        }

        _LoftMeter = GlobalHelper.FindChildGameObject(transform, "LoftMeter", true);
        _LoftMeterSlider = GlobalHelper.FindChildGameObject(_LoftMeter.transform, "Image", false).GetComponent<Image>();
        _LoftMeterText = _LoftMeter.transform.GetComponentInChildren<Text>();

        _LoftMeterTutorial = GlobalHelper.FindChildGameObject(_LoftMeter.transform, "Tutorial", true);
        // Read once; afterwards only the tutorial's OK listener changes it, in memory and in
        // PlayerPrefs.
        isLoftTutorialComplete = PlayerPrefs.GetInt(loftMeterTutorialCompleted, 0) == 1;

        _timingSlider.gameObject.SetActive(false);
    }

    /// <summary>
    /// On first use the game is frozen (timeScale 0) behind the tutorial, and only the OK button's
    /// listener resumes it and saves completion. The meter itself is shown in either case.
    /// </summary>
    public void EnableLoftMeter()
    {
        if(!isLoftTutorialComplete)
        {
            _LoftMeterTutorial.SetActive(true);
            Time.timeScale = 0;
            GlobalHelper.FindChildGameObject(_LoftMeterTutorial.transform, "LoftMeterDescOK", true).GetComponent<Button>().onClick.AddListener(() =>
            {
                _LoftMeterTutorial.SetActive(false);
                PlayerPrefs.SetInt(loftMeterTutorialCompleted, 1);
                isLoftTutorialComplete = true;
                Time.timeScale = 1;
            });
        }

        _LoftMeter.SetActive(true);
    }

    public void DisableLoftMeter()
    {
        _LoftMeter.SetActive(false);
    }

    /// <summary>
    /// Fill is the player's loft level divided by 10, so level 7 gives 0.7. Below 0.8 the shot type
    /// is forced to GROUNDED (and, with swipe controls, the lofted images are hidden). Level 8 or
    /// higher gives 0.8 or more and re-enables those images under swipe controls without changing
    /// the selected shot type.
    /// </summary>
    public void UpdateLoftMeterSlider(int batsmanId, bool showBattingHud = true)
    {
        _LoftMeterSlider.fillAmount = PlayerLoftManager.Instance.GetLoftLevelForPlayerId(batsmanId) / 10.0f;
        UpdateLoftMeterText();

        HudController.EnableBattingHUD(showBattingHud);

        if (_LoftMeterSlider.fillAmount < 0.8f)
        {
            GameMechanics.Instance.SelectedShotType = GameMechanics.ShotType.GROUNDED;

            if (GameManager.Instance.BattingControlType == Enums.BattingControlsType.Swipe)
            {
                HudController.SwipeControlSetup.SetShotType(GameMechanics.ShotType.GROUNDED);
                HudController.ToggleBattingControlImages(false);

            }
               
        }
        else {
            if (GameManager.Instance.BattingControlType == Enums.BattingControlsType.Swipe)
            {
                HudController.ToggleBattingControlImages(true);
            }
        }
    }
    /// <summary>
    /// True only at exactly 1.0, which the division above reaches at loft level 10; a missing
    /// slider reads as not full.
    /// </summary>
    public bool IsLoftMeterFull()
    {
        if (_LoftMeterSlider != null && _LoftMeterSlider.fillAmount == 1.0f)
        {
            return true;
        }
        return false;

    }
    /// <summary>
    /// Shows the fill as a rounded percentage, for example 0.7 becomes "70".
    /// </summary>
    void UpdateLoftMeterText()
    {
        float textValue = _LoftMeterSlider.fillAmount;
        textValue *= 100;
        _LoftMeterText.text = Mathf.RoundToInt(textValue).ToString();
    }

    /// <summary>
    /// The game pause and the panel toggle together; when the panel is missing neither happens.
    /// </summary>
    public void EnableMultiplayerLoadingUI(bool isEnable)
    {
        if (_multiLoading != null)
        {
            GameManager.Instance.Pause(isEnable);
            _multiLoading.SetActive(isEnable);
        }
    }

    /// <summary>
    /// Same pairing as the multiplayer loading panel: showing the disconnect panel pauses the game
    /// and hiding it resumes it.
    /// </summary>
    public void EnableDisconnectUI(bool isEnable)
    {
        if (disconnectPanel != null)
        {
            GameManager.Instance.Pause(isEnable);
            disconnectPanel.SetActive(isEnable);
        }
    }
    public bool IsReviveActive()
    {
        if (reviveWindow)
        {
            return reviveWindow.activeSelf;
        }

        return false;
    }

    public bool IsDominatorReviveActive()
    {
        if (dominatorReviveWindow)
        {
            return dominatorReviveWindow.activeSelf;
        }

        return false;
    }

    /// <summary>
    /// Reports whether a ReviveBuyPanel child exists under the revive window, searching inactive
    /// objects too, not whether it is currently shown.
    /// </summary>
    public bool IsBuyRevivePanel_Present()
    {
        if (reviveWindow)
        {
            return GlobalHelper.FindChildGameObject(reviveWindow.transform, "ReviveBuyPanel", true) != null;
        }

        return false;
    }

    /// <summary>
    /// Opening freezes time and closing restores timeScale 1 and calls RaiseBallData. The time
    /// change happens even if the window object is missing, so every close path (use, coins, video,
    /// cancel, escape) resumes play through here.
    /// </summary>
    public void EnableReviveWindow(bool isEnable)
    {
        if (reviveWindow)
        {
            reviveWindow.SetActive(isEnable);
        }
        if (!isEnable)
        {
            Time.timeScale = 1;
            GameMechanics.Instance.RaiseBallData();
        }
        else
        {

            Time.timeScale = 0;

        }
    }

    /// <summary>
    /// Dominator variant: freezes and resumes time the same way but does not call RaiseBallData on
    /// close.
    /// </summary>
    public void EnableDominatorReviveWindow(bool isEnable) {
        if (dominatorReviveWindow) {
            dominatorReviveWindow.SetActive(isEnable);

        }
            
        if (!isEnable) {
            Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = 0;
        }
    }


    /// <summary>
    /// The declare button is offered only after at least one ball, outside the tutorial, while
    /// TeamA bats in a TestMatch. It is forced off in the last innings or when the user is not
    /// eligible; otherwise it follows isEnable.
    /// </summary>
    public void EnableDeclareInnings(bool isEnable)
    {
        if (GameManager.Instance.IsTutorialActive || SessionManager.Instance.GetNumberOfBallsBowled() < 1)
        {
            return;
        }
        if(SessionManager.Instance.GetCurrentBattingTeam() != GameManager.Instance.TeamA)
        {
            return;
        }
        if (GameManager.Instance.GameMode == Enums.GameMode.TestMatch)
        {
            if (declareInnings)
            {
                if (TestMatchData.Instance.isLastInnings() || !TestMatchData.Instance.isUserEligibleForDeclare())
                {
                    declareInnings.SetActive(false);
                }
                else
                {
                    declareInnings.SetActive(isEnable);
                }
            }

        }
    }
    public void EnableFreeHIT(bool isEnable) {
        if (freeHit)
        {
            freeHit.SetActive(isEnable);
        }
    }
    /// <summary>
    /// Starts the crack effect: the active camera shakes if it has a CameraShake, the device
    /// vibrates, and the timer resets so Update replays the scale animation from zero.
    /// </summary>
    public void StartGlassBreakEffect()
    {
        if (CameraManager.Instance && CameraManager.Instance.ActiveCamera)
        {
            CameraShake cs = CameraManager.Instance.ActiveCamera.GetComponent<CameraShake>();
            if (cs)
            {
                cs.Shake();
            }
        }
        _glassBreak.gameObject.SetActive(true);
        startBreakEffect = true;
        GameMechanics.Instance.InitiateDeviceVibration();
        _breakTimer = 0;
    }

    public void StopGlassEffect()
    {       
        startBreakEffect = false;
        _glassBreak.gameObject.SetActive(false);
                
    }

    /// <summary>
    /// The Name and Score children are looked up only when showing, so hiding works without them.
    /// </summary>
    public void EnableBatsmanScore(bool isEnable, string name = "", int score = 0)
    {

        _BatsmanScoreText.SetActive(isEnable);

        if (isEnable)
        {
            Text uiName = GlobalHelper.FindChildGameObject(_BatsmanScoreText.transform, "Name", false).GetComponent<Text>();
            Text uiScore = GlobalHelper.FindChildGameObject(_BatsmanScoreText.transform, "Score", false).GetComponent<Text>();

            uiName.text = name;
            uiScore.text = score.ToString();
        }
    }

    /// <summary>
    /// Does nothing while the HUD is inactive. An empty name hides the label, and name must not be
    /// null because Equals is called on it. Toggle i is on when i &lt;= stars, so stars = 2 lights
    /// toggles 0, 1 and 2.
    /// </summary>
    public void EnablePlayerIntroLabel(string name, int stars)
    {

        if (!gameObject.activeSelf)
        {
            return;
        }
        if (_IntroText)
        {
            bool enable = !name.Equals(string.Empty);
            _IntroText.SetActive(enable);
            if (enable)
            {

                _IntroText.GetComponentInChildren<Text>().text = name;
                Toggle[] rating = _IntroText.GetComponentsInChildren<Toggle>();
                for (int i = 0; i < rating.Length; i++)
                {
                    if (i <= stars)
                    {
                        rating[i].isOn = true;
                    }
                    else
                    {
                        rating[i].isOn = false;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Runner label; it follows the same rules as EnablePlayerIntroLabel, including the inclusive
    /// star count.
    /// </summary>
    public void EnableRunnerIntroLabel(string name, int stars)
    {

        if (!gameObject.activeSelf)
        {
            return;
        }
        if (_RunnerText)
        {
            bool enable = !name.Equals(string.Empty);
            _RunnerText.SetActive(enable);
            if (enable)
            {

                _RunnerText.GetComponentInChildren<Text>().text = name;
                Toggle[] rating = _RunnerText.GetComponentsInChildren<Toggle>();
                for (int i = 0; i < rating.Length; i++)
                {
                    if (i <= stars)
                    {
                        rating[i].isOn = true;
                    }
                    else
                    {
                        rating[i].isOn = false;
                    }
                }
            }
        }

    }
    /// <summary>
    /// Recording a reached distance hides the lives display and the challenge counter;
    /// ResetDistanceTrackingProgress brings them back.
    /// </summary>
    public void SetAchievedDistanceMarkerUI(float distance)
    {
        _distanceProgress.SetDistanceReachedStatus((int)distance);
        SetHitSixerHUDVisibility(false);
    }
    /// <summary>
    /// While a contest task is being played, the challenge counter stays hidden whatever status is
    /// passed; the lives display always follows status.
    /// </summary>
    void SetHitSixerHUDVisibility(bool status)
    {
        _livesDisplay.gameObject.SetActive(status);
        if (SingleTon<IPLContestManager>.Instance.isPlayingContestTask)
        {
            _challengeNoText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            _challengeNoText.transform.parent.gameObject.SetActive(status);
        }
    }
    /// <summary>
    /// Makes distance tracking visible and passes the current and target distances through to the
    /// progress widget.
    /// </summary>
    public void SetDisplayProgressWindow(float distance, float targetDistance)
    {
        _distanceProgress.DistanceTrackingSetVisibility(true);
        _distanceProgress.SetDistanceToDisplay(distance, targetDistance);
    }
    public void SetDistanceAchievedStatusIndicator(bool status)
    {
        _distanceProgress.SetDistanceAchieved(status);
    }
    /// <summary>
    /// Hides distance tracking and restores the lives and challenge-number displays hidden by
    /// SetAchievedDistanceMarkerUI.
    /// </summary>
    public void ResetDistanceTrackingProgress()
    {
        _distanceProgress.DistanceTrackingSetVisibility(false);
        SetHitSixerHUDVisibility(true);
    }
    public void RefreshSuperSixesHUD()
    {
        _livesDisplay.UpdateLives(SuperSixesModeManager.Instance.GetRemainingChance());
    }

    /// <summary>
    /// Builds the counter text from the two floats, for example 3 and 10 give "Challenge : 3/10".
    /// During contest tasks the counter is hidden instead.
    /// </summary>
    public void DisplayCurrentChallengeNumber(float currentNo, float maxNo)
    {
        if (!SingleTon<IPLContestManager>.Instance.isPlayingContestTask)
        {
            _challengeNoText.transform.parent.gameObject.SetActive(true);
            _challengeNoText.text = "Challenge : " + currentNo + "/" + maxNo;
        }
        else
        {
            _challengeNoText.transform.parent.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The popup is shown first, so if the recommended bat ID has no store entry it appears with
    /// its previous contents.
    /// </summary>
    public void ShowRecommendedBatPopup()
    {
        _recommendedBatPopup.gameObject.SetActive(true);
        DataManager.StoreData recommendedBat = DataManager.Instance.GetStoreData(SuperSixesModeManager.Instance.currentChallenge.recommendedBatID);
        if (recommendedBat != null)
        {
            _recommendedBatPopup.SetRecommendedContents(recommendedBat.name);
        }
    }
    public void HideRecommendedBatPopup()
    {
        _recommendedBatPopup.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Outside multiplayer an interstitial is requested whenever the balls bowled are a multiple of
    /// 12 (12, 24, ...), and also at zero balls since 0 % 12 is 0.
    /// </summary>
    public void ShowStoryModeOverComplete()
    {
        if ((SessionManager.Instance.GetNumberOfBallsBowled() % 12 == 0) && GameManager.Instance.GameMode != Enums.GameMode.MultiPlayer)
        {
            PluginManager.AdManager.Instance.ShowInterstitial();
        }            

        if (_storyModeOverComplete)
        {                        
            _storyModeOverComplete.SetActive(true);            
        }
    }
    /// <summary>
    /// The game is paused or resumed with val even when the popup object is missing.
    /// </summary>
    public void ShowVideoFailedPopup(bool val)
    {
        GameManager.Instance.Pause(val);
        if (_videAdFailedToShowPopup)
        {
            _videAdFailedToShowPopup.SetActive(val);
        }
    }

    /// <summary>
    /// Dominator mode sends only the sixes and fours counts to its own HUD; every other mode shows
    /// the full boundaries panel with all ten values.
    /// </summary>
    public void ShowBoundaries(int sixes, int maxSixes, int fours, int maxFours, int targetScore, int targetMax, int wickets, int targetWickets,int boundaries, int totalBoundaries)
    {
        if (_displyBoundaries && GameManager.Instance.GameMode != Enums.GameMode.Dominator)
        {
            _displyBoundaries.gameObject.SetActive(true);
            _displyBoundaries.DisplayFoursAndSixes(sixes, maxSixes, fours, maxFours, targetScore, targetMax, wickets, targetWickets, boundaries, totalBoundaries);
        }
        else if (_dominatorModeHUD && GameManager.Instance.GameMode == Enums.GameMode.Dominator)
        {
            _dominatorModeHUD.DisplayFoursAndSixes(sixes, maxSixes, fours, maxFours);
        }
    }

    /// <summary>
    /// Dispatches on the clicked button's GameObject name, so each case string must match the
    /// object name in the scene exactly. Names with no case are ignored after the base handling.
    /// </summary>
    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {
            case "Pause":
                ShowPauseScreen();
                break;
            case "menuDiscBtn":
                {
                    GameManager.Instance.Pause(false);
                    GameManager.Instance.LoadLevel(Enums.Scenes.MainMenu);
                    if (CameraManager.Instance)
                    {
                        CameraManager.Instance.FollowBall = null;
                    }
                }
                break;
            case "Skip":
                InGameManager.Instance.SkipButton();
                break;
            case "SkipInnings":
                if (_skipInningsButton)
                {
                    // Logic for skip inning.                    
                    switch (_skipInningsButton.currentState)
                    {
                        case SkipInningsButton.ButtonState.Coins:
                            // The Coins state is set by ShowSkipInnings only when the player had
                            // enough coins at that moment, so no balance check is repeated here.
                            StoreManager.Instance.AddCoins(-skipInningsCoinsCost);                           
                            if (InGameManager.Instance.IsFreeHit)
                            {
                                InGameManager.Instance.IsFreeHit = false;
                            }
                            // Skip Innings.
                            SessionManager.Instance.CompleteCurrentSession();
                            ShowSkipInnings(false);
                            break;
                        case SkipInningsButton.ButtonState.VideoAd:
                            // Clearing the callback before adding this handler leaves
                            // OnWatchingVideoAd as the only receiver of the ad result.
                            PluginManager.AdManager.Instance.OnVideoComplete = null;
                            PluginManager.AdManager.Instance.OnVideoComplete += OnWatchingVideoAd;
                            PluginManager.AdManager.Instance.ShowVideoAd();
                            ShowSkipInnings(false);
                            break;
                    }
                    // Set after the inner switch for every button state, including one with no
                    // matching case.
                    GameMechanics.Instance.IsSkipInnings = true;
                }
                break;
            case "EarnChances":
                // The video path defers the reward to SuperSixesModeManager's callback when the ad
                // finishes, while the coin path calls that same callback with true at once.
                if (_earnChancesButton)
                {
                    switch (_earnChancesButton.currentState)
                    {
                        case SkipInningsButton.ButtonState.VideoAd:
                            PluginManager.AdManager.Instance.OnVideoComplete = null;
                            PluginManager.AdManager.Instance.OnVideoComplete += SuperSixesModeManager.Instance.OnWatchingVideoAd;
                            PluginManager.AdManager.Instance.ShowVideoAd();
                            ShowEarnChances(false);
                            break;
                        case SkipInningsButton.ButtonState.Coins:
                            StoreManager.Instance.AddCoins(-skipInningsCoinsCost);                            
                            SuperSixesModeManager.Instance.OnWatchingVideoAd(true);
                            ShowEarnChances(false);
                            break;
                    }
                    // Runs right after the button press; in the video path the reward arrives
                    // later through the ad callback.
                    RefreshSuperSixesHUD();
                }
                break;

            case "SKIP_TUTORIAL":
                // Jumps the tutorial straight to its completed state and moves the in-game state
                // to UI, then hides the skip button and the tutorial text.
                if (TutorialManager.Instance && GameManager.Instance.IsTutorialActive)
                {
                    TutorialManager.Instance.SetStateTo(Enums.TutorialStates.TutorialComplete);
                    InGameManager.Instance.SetStateTo(InGameManager.InGameStateType.IGS_UI);
                    EnableSkipTutorialButton(false);

                    HudController.HudControllerTutorial.ShowText(false, string.Empty);
                }
                break;

            case "VideoAdFailedClose":
                ShowVideoFailedPopup(false);
                break;
            // Marks the innings as declared before forcing the session to end, then queues
            // TeamSessionComplete and hides the button.
            case "DeclareInnings":
                SessionManager.Instance.IsInningsDeclared = true;
                SessionManager.Instance.ForceEndSession();
                EventManager.Instance.QueueEvent(new TeamSessionComplete());
                EnableDeclareInnings(false);
                break;

            // Spends one stored revive, cancels the wicket, advances with the skip action, and
            // closes the window, which resumes time.
            case "UseRevive":
                StoreManager.Instance.AddRevives(-1);
                GameMechanics.Instance.OverrideWicket();
                InGameManager.Instance.SkipButton();
                EnableReviveWindow(false);
                break;
            // With too few coins nothing happens and the window stays open with time still frozen.
            case "ReviveByCoins":
                if (StoreManager.Instance.HasEnoughCoins(StoreManager.Instance.GetCoinsRequiredToRevive()))
                {
                    StoreManager.Instance.AddCoins(-StoreManager.Instance.GetCoinsRequiredToRevive());
                    GameMechanics.Instance.OverrideWicket();
                    InGameManager.Instance.SkipButton();
                    EnableReviveWindow(false);
                }
                break;
                case "DominatorReviveByCoins":
                if (StoreManager.Instance.HasEnoughCoins(StoreManager.Instance.GetCoinsRequiredToRevive())) {
                    StoreManager.Instance.AddCoins(-StoreManager.Instance.GetCoinsRequiredToRevive());
                    DominatorModeManager.Instance.SaveChallenge(true);
                    EnableDominatorReviveWindow(false);
                }
                break;
                // Unlike the regular revive, the window closes right away, and SaveChallenge
                // receives the ad's success flag when the video finishes.
                case "DominatorReviveByVideo":
                // If no video is available, the window is closed without granting a revive: the challenge is lost.
                if (PluginManager.AdManager.Instance.IsVideoAdAvailable()) {
                    PluginManager.AdManager.Instance.OnVideoComplete = null;
                    PluginManager.AdManager.Instance.OnVideoComplete += DominatorModeManager.Instance.SaveChallenge;
                    PluginManager.AdManager.Instance.ShowVideoAd();
                    EnableDominatorReviveWindow(false);
                } else
                {
                    DominatorModeManager.Instance.SaveChallenge(false);
                    EnableDominatorReviveWindow(false);
                }
                break;
                // Ends the current Dominator challenge and closes its revive window.
                case "DominatorcancelRevive":
                    DominatorModeManager.Instance.currentChallenge.StopCurrentChallenge();
                    EnableDominatorReviveWindow(false);
                break;
            // When a video exists the window stays open and frozen until OnWatchingRevivalAd
            // closes it; without one the wicket stands and play moves on.
            case "RevivieByVideo":
                // Show Ad
                if (PluginManager.AdManager.Instance.IsVideoAdAvailable())
                {
                    PluginManager.AdManager.Instance.OnVideoComplete = null;
                    PluginManager.AdManager.Instance.OnVideoComplete += OnWatchingRevivalAd;
                    PluginManager.AdManager.Instance.ShowVideoAd();
                }
                else
                {
                    InGameManager.Instance.SkipButton();
                    EnableReviveWindow(false);
                }
                break;
            // Declines the revive: the wicket stands, play advances, and the window closes.
            case "cancelRevive":
                InGameManager.Instance.SkipButton();
                EnableReviveWindow(false);
                break;

            case "MultiplayerQuit":
                OnMultiplayerBack();
                break;
            // In multiplayer the network match is quit first. QuitToMM is scheduled by name
            // through Invoke 0.2 seconds later, so renaming that method breaks this call.
            case "mqYesBtn":
                {
                    if (GameManager.Instance.GameMode == Enums.GameMode.MultiPlayer)
                    {
                        NetworkEventManager.Instance.QuitMatch();
                    }
                    Invoke("QuitToMM", 0.2f);
                }
                break;
            case "mqNoBtn":
                HideMultiConfirmPanel();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Stops the network client in multiplayer, unpauses, and loads the main menu scene.
    /// </summary>
    void QuitToMM()
    {
        if (GameManager.Instance.GameMode == Enums.GameMode.MultiPlayer)
        {
            NetworkEventManager.Instance.StopClient();
        }

        GameManager.Instance.Pause(false);
        GameManager.Instance.LoadLevel(Enums.Scenes.MainMenu);
    }

    void HideMultiConfirmPanel()
    {
        if (_multiplayerConfirm)
        {
            _multiplayerConfirm.SetActive(false);
        }
    }
    /// <summary>
    /// Ad callback for the regular revive: the wicket is overridden only when the ad succeeded, and
    /// the window closes and play advances in both cases.
    /// </summary>
    void OnWatchingRevivalAd(bool result)
    {
        UnityEngine.Debug.Log("Is Revive scuccess : " + result);
        if(result)
        {
            GameMechanics.Instance.OverrideWicket();
        }
        InGameManager.Instance.SkipButton();
        EnableReviveWindow(false);
    }

    /// <summary>
    /// The banner is shown only in the five listed modes and only while AdsFPSChecker does not
    /// block ads; every other mode hides it.
    /// </summary>
    void ShowBanner()
    {
        switch (GameManager.Instance.GameMode)
        {
            case Enums.GameMode.Exibition:
            case Enums.GameMode.Tournament:
            case Enums.GameMode.QuickPlay:
            case Enums.GameMode.TestMatch:
            case Enums.GameMode.Dominator:
                {
                    if (!AdsFPSChecker.IsAdsBlocked)
                    {
                        PluginManager.AdManager.Instance.ShowBanner();
                    }
                }
                break;
            default:
                {
                    PluginManager.AdManager.Instance.HideBanner();
                }
                break;
            }
    }

    /// <summary>
    /// The batting controls UI is resolved here, and the current control type from GameManager is
    /// pushed into it through the BattingControlType setter each time the HUD is enabled.
    /// </summary>
    void OnEnable()
    {
        ShowBanner();

        _battingControlsUI = GetComponentInChildren<BattingControlsUI>();
        BattingControlType = GameManager.Instance.BattingControlType;

        // A positive target outside TestMatch opens the target dialog, for example "Target : 150"
        // in the current locale.
        if (SessionManager.Instance && SessionManager.Instance.GetTargetScore() > 0 && GameManager.Instance.GameMode != Enums.GameMode.TestMatch)
        {
            ShowTargetDialouge(TextUtils.Get(Locale.Target) + " : " + SessionManager.Instance.GetTargetScore());
        }
        
        // Listening is started here and stopped in OnDisable.
        ListenToEvents(true);
        // Paired with the removal in OnDisable, so the handler is attached once per enable cycle.
        onEscape += OnEscape;
    }


    /// <summary>
    /// Reapplies pause-button visibility every frame: hidden during the tutorial, swapped for the
    /// multiplayer quit button in multiplayer, and shown otherwise.
    /// </summary>
    void Update()
    {
        if (GameManager.Instance.IsTutorialActive && _pauseButton && _pauseButton.gameObject.activeSelf)
        {
            _pauseButton.gameObject.SetActive(false);
        }
        else if (!GameManager.Instance.IsTutorialActive)
        {
            if (GameManager.Instance.GameMode == Enums.GameMode.MultiPlayer)
            {
                _multiplayerPause.SetActive(true);
                _pauseButton.gameObject.SetActive(false);
            }
            else
            {
                _pauseButton.gameObject.SetActive(true);
            }
        }

        // Crack animation driven by elapsed time: up to 0.1 s the overlay is at 0.3 scale, then
        // full scale, and after 1 s the flag clears. At 0.05 s the scale is 0.3, and at 0.5 s it
        // is 1. The overlay stays visible until StopGlassEffect or OnDisable.
        if(startBreakEffect)
        {
            _breakTimer += Time.deltaTime;
            if(_breakTimer > 1.0f)
            {
                startBreakEffect = false;
                _glassBreak.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;

            }else if(_breakTimer > 0.1f)
            {
                _glassBreak.gameObject.GetComponent<RectTransform>().localScale = Vector3.one;

            }else
            {
                _glassBreak.gameObject.GetComponent<RectTransform>().localScale = 0.3f * Vector3.one;
            }
        }
    }

    public void EnableSkip(bool val)
    {
        _skipBtn.SetActive(val);
    }

    public void EnableActionReplayMask(bool val)
    {
        _actionReplayMask.SetActive(val);
    }

    /// <summary>
    /// These three values are read straight from the bowling controls found in Awake.
    /// </summary>
    public float SwingValue { get { return _bowlingControls.SwingValue; } }

    public float SpeedValue { get { return _bowlingControls.SpeedValue; } }

    public bool IsStateStopped { get { return _bowlingControls.IsStateStopped; } }

    public void ShowSideSelectionBtns(bool isVisible)
    {
        if (_bowlingControls)
        {
            _bowlingControls.ShowSideSelectionBtns(isVisible);
        }
    }

    public void EnableSideSelectionInteraction(bool isEnable)
    {
        if (_bowlingControls)
        {
            _bowlingControls.EnableSideSelectionInteraction(isEnable);
        }
    }

    public void PickRandomSpeed()
    {
        if (_bowlingControls)
        {
            _bowlingControls.PickRandomSpeed();
        }
    }

    public void ActivateSpeedControl(float speed, float stopMeter = 0.0f)
    {
        if (_bowlingControls)
        {
            _bowlingControls.ActivateSpeedControl(speed, stopMeter);
        }
    }

    public void StopBowlingControl()
    {
        if (_bowlingControls)
        {
            _bowlingControls.DeActivateSpeedControl();
        }
    }

    /// <summary>
    /// In any special mode the type is ignored: Dominator toggles only the batting HUD and the
    /// other special modes do nothing. In normal modes each type toggles its own control.
    /// </summary>
    public void ShowControl(ControlType type, bool isVisible)
    {
        if (GameManager.Instance.IsSpecialMode()) {
            if (GameManager.Instance.GameMode == Enums.GameMode.Dominator)
            {
                HudController.EnableBattingHUD(isVisible);
            }
            return;
        }
        switch (type)
        {
            case HUD.ControlType.BattingControls:
                EnableBattingUI(isVisible); 
                break;
            case HUD.ControlType.BowlingControls:
                if (_bowlingControls)
                {
                    _bowlingControls.gameObject.SetActive(isVisible);
                }
                break;
            case HUD.ControlType.ScoreStrip:
                if (_matchInfoBar)
                {
                    _matchInfoBar.gameObject.SetActive(isVisible);
                }
                break;
            case HUD.ControlType.SwingControl:
            case HUD.ControlType.SpeedControl:
                if (_bowlingControls)
                {
                    _bowlingControls.ShowControl(type, isVisible);
                }
                break;
            case HUD.ControlType.BattingTimer:
                if(_timingSlider)
                {
                    _timingSlider.SetActive(isVisible);
                }
                break;
        }
    }

    public void UpdateTimingText(string text)
    {
        if (_bowlingControls)
        {
            _bowlingControls.UpdateTimingText(text);
        }
    }

    public void ActivateSwingDirectionControl(float speed, float min, float max)
    {
        if (_bowlingControls)
        {
            _bowlingControls.ActivateSwingDirectionControl(speed, min, max);
        }
    }

    /// <summary>
    /// In a pro TestMatch outside the tutorial, enabling shows the loft meter and refreshes it for
    /// the active batsman. That refresh also enables the batting HUD through
    /// UpdateLoftMeterSlider's default argument. Every other case toggles the batting HUD directly.
    /// </summary>
    public void EnableBattingUI(bool isEnable)
    {
        if(HudController)
        {
            if (GameManager.Instance.GameMode == Enums.GameMode.TestMatch &&
                !GameManager.Instance.IsTutorialActive && isEnable && GameManager.Instance.IsTestModePro)
            {
                EnableLoftMeter();
                UpdateLoftMeterSlider(SessionManager.Instance.ActiveBatsmanID);
            }
            else
            {
                HudController.EnableBattingHUD(isEnable);
            }
            
        }
    }

    /// <summary>
    /// Stored on the batting controls UI, so it is valid only after OnEnable has found that
    /// component.
    /// </summary>
    public Enums.BattingControlsType BattingControlType {
        get { return _battingControlsUI.BattingControlsType; }
        private set { _battingControlsUI.BattingControlsType = value; }
    }

    public void StopDirectionSelection()
    {
        if (_battingControlsUI)
        {
        }

    }

    /// <summary>
    /// Also rewrites the auto-complete overs label. With info "3.2" and 5 overs it reads
    /// "&lt;OVERS&gt;: 3.2 / 5.0", and in TestMatch the day is appended in brackets instead. The
    /// target, opponent and lead labels are filled only in TestMatch and cleared otherwise.
    /// </summary>
    public void UpdateOversInfo(string info)
    {
        if (_matchInfoBar)
        {
            _matchInfoBar.UpdateOversInfo(info);
        }

        if (_autoCompleteOvers)
        {
            if(GameManager.Instance.GameMode == Enums.GameMode.TestMatch)
            {
                _autoCompleteOvers.text = TextUtils.Get(Locale.OVERS) + ": " + info + " [ " + TestMatchData.Instance.Day.ToString() + " ]";
            }
            else
            {
                _autoCompleteOvers.text = TextUtils.Get(Locale.OVERS) + ": " + info + " / " + (GameManager.Instance.numberOfOvers).ToString() + ".0";
            }            
        }

        Text targetInfo = _targetInfo.GetComponent<Text>();
        Text oppInfo = _oppInfo.GetComponent<Text>();
        Text leadInfo = _leadInfo.GetComponent<Text>();

        leadInfo.text = string.Empty;
        if (GameManager.Instance.GameMode == Enums.GameMode.TestMatch)
        {
            if(targetInfo)
            {
                targetInfo.text = TestMatchData.Instance.PrepareScoreText(true);
            }
            if (oppInfo)
            {
                oppInfo.text = TestMatchData.Instance.PrepareScoreText(false);
            }

            if(leadInfo)
            {
                leadInfo.text = TestMatchData.Instance.GetLeadText();
            }
        }
        else
        {            
            if (targetInfo)
            {
                targetInfo.text = string.Empty;
            }
            if (oppInfo)
            {
                oppInfo.text = string.Empty;
            }
        }                
    }

    /// <summary>
    /// The auto-complete label pairs the converted team name with the score data, separated by a
    /// space.
    /// </summary>
    public void UpdateScoreInfo(Enums.Nation nation, string data)
    {
        if (_matchInfoBar)
        {
            _matchInfoBar.UpdateScoreInfo(nation, data);
        }

        if (_autoCompleteScore)
        {
            _autoCompleteScore.text = GameManager.Instance.ConvertTeamName(nation.ToString())+ " " + data ;
        }
    }

    public void ResetMatchInfoBar()
    {
        if (_matchInfoBar)
        {
            _matchInfoBar.ResetData();
        }
    }
    
    /// <summary>
    /// Acts only in Challenge, Story, DailyChallenge and Series modes; in other modes calling with
    /// false does not hide the panel either.
    /// </summary>
    public void EnableObjectivesHUD(bool val = true)
    {
        bool enable = GameManager.Instance.GameMode == Enums.GameMode.Challenge ||
            GameManager.Instance.GameMode == Enums.GameMode.Story ||
            GameManager.Instance.GameMode == Enums.GameMode.DailyChallenge ||
            GameManager.Instance.GameMode == Enums.GameMode.Series;
        if (enable && _challengeInfoHUD != null)
        {
            _challengeInfoHUD.gameObject.SetActive(val);
        }
    }
    /// <summary>
    /// Routes the clock to whichever mode HUD matches the current mode; other modes ignore the
    /// call.
    /// </summary>
    public void UpdateTimer(float secs)
    {
        if (_timerModeHUD && GameManager.Instance.GameMode == Enums.GameMode.TimerMode)
        {
            _timerModeHUD.UpdateTimer(secs);
        }else if(_dominatorModeHUD && GameManager.Instance.GameMode == Enums.GameMode.Dominator){
            _dominatorModeHUD.UpdateTimer(secs);
         }
        
    }
    /// <summary>
    /// Returns -1 when neither the timer nor the Dominator HUD applies to the current mode.
    /// </summary>
    public int GetTimerModeScore()
    {
        if(_timerModeHUD && GameManager.Instance.GameMode == Enums.GameMode.TimerMode)
        {
            return _timerModeHUD.Score;
        }else if(_dominatorModeHUD && GameManager.Instance.GameMode == Enums.GameMode.Dominator)
        {
            return _dominatorModeHUD.Score;
        }
        return -1;
    }

    public void DisplayCountDownTime(string txt)
    {
        if (_timerModeHUD && GameManager.Instance.GameMode == Enums.GameMode.TimerMode)
        {
            _timerModeHUD.DisplayCountDownTime(txt);
        }else if(_dominatorModeHUD && GameManager.Instance.GameMode == Enums.GameMode.Dominator)
        {
            _dominatorModeHUD.DisplayCountDownTime(txt);
        }
    }

    public void BlinkTimer()
    {
        if (_timerModeHUD && GameManager.Instance.GameMode == Enums.GameMode.TimerMode)
        {
            _timerModeHUD.BlinkTimer();
        }else if(_dominatorModeHUD && GameManager.Instance.GameMode == Enums.GameMode.Dominator)
        {
            _dominatorModeHUD.BlinkTimer();
        }
    }

    /// <summary>
    /// The two checks are independent ifs, but because the modes are distinct at most one of them
    /// runs.
    /// </summary>
    public void ShowAddedTime(float secs)
    {
        if (_timerModeHUD && GameManager.Instance.GameMode == Enums.GameMode.TimerMode)
        {
            _timerModeHUD.ShowAddedTime(secs);
        }
        if (_dominatorModeHUD && GameManager.Instance.GameMode == Enums.GameMode.Dominator) {
            _dominatorModeHUD.ShowAddedTime(secs);
        }
    }
    public void EnableAutoCompletePanel(bool val)
    {
        if (_autoCompletePanel)
        {
            _autoCompletePanel.gameObject.SetActive(val);
        }
    }
    /// <summary>
    /// Writes the required and current boundary counts of the active challenge into the two counter
    /// labels.
    /// </summary>
    public void UpdatingCHallengeInfo()
    {
        MaxBoundaries.text = ChallengeManager.Instance.currentChallenge.primaryConditions.GetTotalBoundariesRequired().ToString();
        BoundariesScored.text = ChallengeManager.Instance.currentChallenge.GetCurrentBoundaries().ToString();
    }

    public void EnableRunButton(bool val)
    {
        if(HudController)
        {
            HudController.EnableRunButton(val);
        }
    }

    public void EnableBatsmenOutStats(bool val)
    {
        _batsmenOutStats.SetActive(val);
    }

    /// <summary>
    /// batsmen_OR_runner is passed unchanged to AssignData, including the default -1, and only when
    /// showing.
    /// </summary>
    public void EnableBatsmenOutIntroStats(bool val, int batsmen_OR_runner = -1)
    {
        _batsmenOutIntroStats.SetActive(val);

        if(val)
        {
            _batsmenOutIntroStats.GetComponent<BatsmenOutIntroStats>().AssignData(batsmen_OR_runner);
        }
    }

    /// <summary>
    /// Showing moves the batting controls under the dimmed tutorial panel (alpha 0.8) and remembers
    /// the old parent. Hiding moves them back. A hide before any show returns early, because there
    /// is no saved parent.
    /// </summary>
    public void HighLightShotTypeButtons(bool val, string txtToShow = "", string hudObjName = "")
    {
        Transform bHud = GetBattingControlsUI().gameObject.transform;
        if(bHud == null || _tutorialPanel == null  || (!val && _prevParent == null))
        {
            return;
        }

        GlobalHelper.SetAlpha(_tutorialPanel.GetComponent<Image>(), val ? 0.8f : 0);
        _tutorialPanel.SetActive(val);
        _prevParent = val ? bHud.parent.transform : _prevParent;
        bHud.SetParent(val ? _tutorialPanel.transform : _prevParent);
    }

    /// <summary>
    /// Names containing "TAP_Dir" highlight the tap control. Names containing "Run" or "Cancel" are
    /// looked up as an exact child name under the batting UI, and that child's Highlight object is
    /// toggled.
    /// </summary>
    public void HighlightElement(bool val, string name)
    {
        if (name.Contains("TAP_Dir"))
        {
            GameObject highlight = GlobalHelper.FindChildGameObject(GetBattingControlsUI().TapControl.transform, "Highlight", true);
            if (highlight)
            {
                highlight.SetActive(val);
            }
        }
        else if (name.Contains("Run") || name.Contains("Cancel"))
        {                        
            GameObject highlight = GlobalHelper.FindChildGameObject(GlobalHelper.FindChildGameObject(GetBattingControlsUI().transform, name, true).transform, "Highlight", true);
            if(highlight)
            {
                highlight.SetActive(val);
            }
        }
    }

    public void ShowShotTypeHelp(GameMechanics.ShotType shotType)
    {        
        if(BattingControlType == Enums.BattingControlsType.Tap ? shotType == GameMechanics.ShotType.DEFENSIVE : shotType == GameMechanics.ShotType.GROUNDED )
        { }
    }

    /// <summary>
    /// Showing moves the dimming panel to just before the slider in sibling order (index 0 stays
    /// 0), so the slider draws above it. For example, with the slider at 4 the panel goes to 3.
    /// Hiding sends the panel back to the last sibling.
    /// </summary>
    public void HighLightTimingMeter(bool val)
    {
        if(_timingSlider == null || _tutorialPanel == null)
        {
            return;
        }

        _tutorialPanel.SetActive(val);
        GlobalHelper.FindChildGameObject(_timingSlider.transform, "TimingTutorial", true).gameObject.SetActive(val);
        int siblingIndx = _timingSlider.transform.GetSiblingIndex();
        siblingIndx = siblingIndx == 0 ? siblingIndx : siblingIndx - 1;
        if (val)
        {                     
            _tutorialPanel.transform.SetSiblingIndex(siblingIndx);
            GlobalHelper.SetAlpha(_tutorialPanel.GetComponent<Image>(), val ? 0.8f : 0);
        }
        else
        {
            _tutorialPanel.transform.SetAsLastSibling();
        }
    }

    /// <summary>
    /// Same layering as HighLightTimingMeter but positioned relative to the bowling controls; it
    /// still needs the batting timing slider to be present.
    /// </summary>
    public void HighLightBowlingTimingMeter(bool val)
    {
        if (_timingSlider == null || _tutorialPanel == null)
        {
            return;
        }

        _tutorialPanel.SetActive(val);
        int siblingIndx = _bowlingControls.transform.GetSiblingIndex();
        siblingIndx = siblingIndx == 0 ? siblingIndx : siblingIndx - 1;
        if (val)
        {
            _tutorialPanel.transform.SetSiblingIndex(siblingIndx);
            GlobalHelper.SetAlpha(_tutorialPanel.GetComponent<Image>(), val ? 0.8f : 0);
        }
        else
        {
            _tutorialPanel.transform.SetAsLastSibling();
        }

    }

    /// <summary>
    /// The arrow is rotated about Z: Right 0, Up 90, Left 180, DownLeft -135 degrees; other
    /// directions keep the last angle. If no arrow exists the text is still set, but the panel is
    /// not toggled.
    /// </summary>
    public void HighLightSwipeInfo(Enums.SwipeDirection direction, bool val, string txtToDisplay = "")
    {        
        if( _tutorialPanel == null )
        {
            return;
        }
        
        GlobalHelper.SetAlpha(_tutorialPanel.GetComponent<Image>(), val ? 0.8f : 0);

        GameObject arrow = GlobalHelper.FindChildGameObject(_tutorialPanel.transform, "Arrow", true);
        
        Text swipeInfo = GlobalHelper.FindChildGameObject(_tutorialPanel.transform, "SwipeInfo", true).GetComponent<Text>();
        swipeInfo.text = txtToDisplay;
        
        if (!arrow) {
            return;
        }
        switch (direction)
        {
            case Enums.SwipeDirection.Left:
                arrow.transform.localEulerAngles = new Vector3(0, 0, 180);                
                break;
            case Enums.SwipeDirection.Right:
                arrow.transform.localEulerAngles = new Vector3(0, 0, 0);                
                break;
            case Enums.SwipeDirection.DownLeft:
                arrow.transform.localEulerAngles = new Vector3(0, 0, -135);                
                break;
            case Enums.SwipeDirection.Up:
                arrow.transform.localEulerAngles = new Vector3(0, 0, 90);                
                break;
            default:
                break;
        }
        arrow.transform.parent.gameObject.SetActive(val);
        _tutorialPanel.SetActive(val);
    }
    
    /// <summary>
    /// Cached result read by ShowSkipInnings and ShowEarnChances; only CheckForVideoAvailable
    /// refreshes it, so call that first for a current value.
    /// </summary>
    bool IsVideoAvailable = false;
    public void CheckForVideoAvailable()
    {
        if (PluginManager.AdManager.Instance != null)
            IsVideoAvailable = PluginManager.AdManager.Instance.IsVideoAdAvailable();
        else
            IsVideoAvailable = false;
    }
	
	public void ShowTapToContinue(bool val)
	{
		if( _tutorialPanel == null)
			return;		
    }

    /// <summary>
    /// Offered after the first ball, outside the tutorial, in Exibition, Tournament, QuickPlay or
    /// TestMatch, and in TestMatch only while TeamA is not batting. When shown, the state is
    /// VideoAd if ads are on and a video was cached as available, else Coins if affordable, else
    /// NotAvailable.
    /// </summary>
    public void ShowSkipInnings(bool val)
    {
        if (GameManager.Instance.IsTutorialActive || SessionManager.Instance.GetNumberOfBallsBowled() < 1)
        {
            return;
        }

        if (GameManager.Instance.GameMode != Enums.GameMode.Exibition
            && GameManager.Instance.GameMode != Enums.GameMode.Tournament
            && GameManager.Instance.GameMode != Enums.GameMode.QuickPlay
            && GameManager.Instance.GameMode != Enums.GameMode.TestMatch)
        {
            return;
        }

        if (GameManager.Instance.GameMode == Enums.GameMode.TestMatch)
        {
            if(SessionManager.Instance.GetCurrentBattingTeam() == GameManager.Instance.TeamA)
            {
                return;
            }
        }


        if (_skipInningsButton)
        {
            if (val)
            {
                Debug.Log( "ShowSkipInnings   val is  " + val + "  Privador.GameManager.Instance.DisplayAds  is  " + GameManager.Instance.DisplayAds + "     And     " + PluginManager.AdManager.Instance.IsVideoAdAvailable());
                if (GameManager.Instance.DisplayAds && IsVideoAvailable)
                {
                    _skipInningsButton.SetButtonState(SkipInningsButton.ButtonState.VideoAd);
                }
                else
                {
                    if (StoreManager.Instance != null && StoreManager.Instance.HasEnoughCoins(skipInningsCoinsCost))
                    {
                        _skipInningsButton.SetButtonState(SkipInningsButton.ButtonState.Coins);
                    }
                    else
                    {
                        _skipInningsButton.SetButtonState(SkipInningsButton.ButtonState.NotAvailable);
                    }
                }
            }
            _skipInningsButton.gameObject.SetActive(val);
        }
    }

    /// <summary>
    /// Uses the same state choice as ShowSkipInnings and the same coin price, but with no mode,
    /// tutorial or ball-count checks.
    /// </summary>
    public void ShowEarnChances(bool val)
    {
        if (_earnChancesButton)
        {
            Debug.Log("ShowEarnChances   val is  " + val + "  Privador.GameManager.Instance.DisplayAds  is  " + GameManager.Instance.DisplayAds + "     And     " + PluginManager.AdManager.Instance.IsVideoAdAvailable());
            if (val)
            {                
                if (GameManager.Instance.DisplayAds && IsVideoAvailable)
                {
                    _earnChancesButton.SetButtonState(SkipInningsButton.ButtonState.VideoAd);
                }
                else
                {
                    if (StoreManager.Instance != null && StoreManager.Instance.HasEnoughCoins(skipInningsCoinsCost))
                    {
                        _earnChancesButton.SetButtonState(SkipInningsButton.ButtonState.Coins);
                    }
                    else
                    {
                        _earnChancesButton.SetButtonState(SkipInningsButton.ButtonState.NotAvailable);
                    }
                }
            }
            _earnChancesButton.gameObject.SetActive(val);
        }
    }

    /// <summary>
    /// Shows or hides the tutorial panel, and its InfoTxt child if present, setting that child's
    /// text.
    /// </summary>
    public void ShowText(bool val, string text)
    {
        if(_tutorialPanel == null)
        {
            return;
        }

        _tutorialPanel.SetActive(val);
        GameObject infoTxt = GlobalHelper.FindChildGameObject(_tutorialPanel.transform, "InfoTxt", true);
        if(infoTxt)
        {
            infoTxt.SetActive(val);
            infoTxt.GetComponent<Text>().text = text;
        }
    }

    /// <summary>
    /// Waits 0.5 s, shows the text with the Open animation, then clears and hides it after
    /// duration. WaitForSeconds uses scaled time, so these waits stall while timeScale is 0.
    /// </summary>
    public IEnumerator ShowGrattification(string text, float duration)
    {
        GameObject gratiffObj = GlobalHelper.FindChildGameObject(transform, "TutorialGratiffTxt", true);
        
        if(gratiffObj == null || string.IsNullOrEmpty(text))
        {
            yield break;
        }

        yield return new WaitForSeconds(0.5f);

        gratiffObj.SetActive(true);
        gratiffObj.GetComponent<Text>().text = text;
        gratiffObj.GetComponent<Animator>().SetBool(Open_AnimID, true);
        yield return new WaitForSeconds(duration);
        gratiffObj.GetComponent<Text>().text = string.Empty;
        gratiffObj.GetComponent<Animator>().SetBool(Open_AnimID, false);
        gratiffObj.SetActive(false);
    }

    

    /// <summary>
    /// The style string is read before the null guard, so a current bowler is needed even when the
    /// panel is missing. A style name containing "LeftArm" has that removed; any other name has
    /// "RightArm" removed.
    /// </summary>
    public IEnumerator ShowBowlerInfo(float duration)
    {
        string bowlerType = PlayerManagement.Instance.currentBowler.Properties.bowlingStyle.ToString();
        // The arm prefix is removed from the bowling style name.
        bowlerType = bowlerType.Replace(bowlerType.Contains("LeftArm") ? "LeftArm" : "RightArm", string.Empty);

        if (_bowlerInfo == null || _bowlerInfo.GetComponent<Animator>() == null)
        {
            yield break;
        }

        _bowlerInfo.GetComponentInChildren<Text>().text = bowlerType + " " + TextUtils.Get(Locale.BOWLER);
        Animator animator = _bowlerInfo.GetComponent<Animator>();
        animator.SetBool(Open_AnimID, true);
        yield return new WaitForSeconds(duration);
        animator.SetBool(Open_AnimID, false);      
    }

    public void SetBottomBarActive(bool val)
    {
        if(_matchInfoBar)
        {
            _matchInfoBar.gameObject.SetActive(val);
        }        
    }

    /// <summary>
    /// An empty message hides an already visible dialog; any other message shows the dialog with
    /// that text.
    /// </summary>
    public void ShowTargetDialouge(string msg)
    {
        if(string.IsNullOrEmpty(msg) && _targetDisplayDialoge.activeSelf)
        {
            _targetDisplayDialoge.SetActive(false);
            return;
        }
        if (_targetDisplayDialoge)
        {
            _targetDisplayDialoge.SetActive(true);
            _targetDisplayDialoge.GetComponentInChildren<Text>().text = msg;
        }
    }

    public void EnableSkipTutorialButton(bool val)
    {
        if (_skipTutorialBtn)
        {
            _skipTutorialBtn.SetActive(val);
        }

    }

    public void EnableTickMark(int starIndex)
    {
        if (_challengeInfoHUD)
        {
            _challengeInfoHUD.EnableTick(starIndex);
        }
    }

    /// <summary>
    /// When the app is paused, this presses the Pause button in code, which opens the pause screen
    /// unless the tutorial is active or the revive window is open.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (pause && !GameManager.Instance.IsTutorialActive && !reviveWindow.activeSelf && _pauseButton)
        {
            OnClick(_pauseButton);            
        }
    }

    private void OnValueChanged(Toggle t, bool val)
    {
    }

    /// <summary>
    /// Hides the crack overlay and detaches the escape handler; the event listener is removed only
    /// when EventManager.Instance is still available.
    /// </summary>
    void OnDisable()
    {
        _glassBreak.gameObject.SetActive(false);
        startBreakEffect = false;
        onEscape -= OnEscape;
        if (EventManager.Instance)
        {
            ListenToEvents(false);
        }
    }

    /// <summary>
    /// Adds or removes OnHUDReArranged as the BattingHUDChangedEvent listener, matching OnEnable
    /// and OnDisable.
    /// </summary>
    void ListenToEvents(bool val)
    {
        if (val)
        {
            EventManager.Instance.AddListener<BattingHUDChangedEvent>(OnHUDReArranged);            
        }
        else
        {
            EventManager.Instance.RemoveListener<BattingHUDChangedEvent>(OnHUDReArranged);
        }
    }

    /// <summary>
    /// TwoHanded and LeftHanded both pass true to the controller's rearrange, and RightHanded
    /// passes false.
    /// </summary>
    void OnHUDReArranged(BattingHUDChangedEvent eventInfo)
    {
        switch (eventInfo.hudType)
        {
            case Enums.BattingHUDArrangement.TwoHanded:
            case Enums.BattingHUDArrangement.LeftHanded:
                HudController.OnHUDReArranged(true);

                break;
            case Enums.BattingHUDArrangement.RightHanded:
                HudController.OnHUDReArranged(false);
                break;
        }
    }

    /// <summary>
    /// Pins the pause button to the top-left or top-right corner by setting pivot and both anchors
    /// to that corner, then offsets it 11 units inward and 10 units down.
    /// </summary>
    void MovePauseButton(bool isLeft)
    {
        RectTransform rt = _pauseButton.GetComponent<RectTransform>();
        Vector2 pivot = new Vector2(isLeft ? 0f : 1f, 1f);
        rt.pivot = pivot;
        rt.anchorMax = pivot;
        rt.anchorMin = pivot;
        rt.anchoredPosition3D = new Vector3((isLeft ? 1 : -1) * 11, -10, 0);
    }

    /// <summary>
    /// Opens the pause menu, resets its windows, pauses audio, and pauses the game; this does
    /// nothing during the tutorial.
    /// </summary>
    void ShowPauseScreen()
    {        
        if( !GameManager.Instance.IsTutorialActive )
        {
            
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.PauseMenu);
            PauseUIObject.GetComponent<PauseUI>().ResetWindows();
            SingleTon<AudioManager>.Instance.PauseAudio();
            GameManager.Instance.Pause(true);
        }
    }
    private GameObject _multiplayerPause;
    private GameObject _multiplayerConfirm;
    /// <summary>
    /// Shows the quit confirmation and schedules HideMultiConfirmPanel by name after 4 s; each
    /// press schedules another hide.
    /// </summary>
    void OnMultiplayerBack()
    {
        if(_multiplayerConfirm)
        {
            _multiplayerConfirm.SetActive(true);
        }
        Invoke("HideMultiConfirmPanel", 4.0f);
    }
    /// <summary>
    /// Escape is handled in priority order: an open revive window is declined as with cancelRevive,
    /// multiplayer shows the quit confirmation, and a pause menu still in its Open or Close
    /// animation state ignores the press. Otherwise the pause screen opens.
    /// </summary>
    void OnEscape()
    {
        if (reviveWindow.activeSelf)
        {
            InGameManager.Instance.SkipButton();
            EnableReviveWindow(false);
            return;
        }

        if( GameManager.Instance.GameMode == Enums.GameMode.MultiPlayer)
        {
            OnMultiplayerBack();
            return;
        }

        if (_pauseMenuAnimator != null)
        {

            if (_pauseMenuAnimator.GetCurrentAnimatorStateInfo(0).IsName("Open") || _pauseMenuAnimator.GetCurrentAnimatorStateInfo(0).IsName("Close"))
            {
                return;
            }
        }
        ShowPauseScreen();
        
    }

    /// <summary>
    /// Ad callback for skip innings: success clears any pending free hit and completes the session
    /// with true, while failure opens the failed-video popup, which also pauses the game.
    /// </summary>
    void OnWatchingVideoAd(bool result)
    {
        if (result)
        {
            if (InGameManager.Instance.IsFreeHit)
            {
                InGameManager.Instance.IsFreeHit = false;
            }
            SessionManager.Instance.CompleteCurrentSession(true);               
        }
        else
        {
            ShowVideoFailedPopup(true);
        }
    }

    /// <summary>
    /// Maps the over count to a price: 2 overs cost 50, 3/5/10 cost 100, 20/30 cost 300, and 50/90
    /// cost 500. Any other count, such as 4, falls to the default 100, which is returned without
    /// being written to the field.
    /// </summary>
    int SetSkipInningsCoins()
    {
       
        switch (GameManager.Instance.numberOfOvers)
        {
            case 2:
                return skipInningsCoinsCost=50;
            case 3:
            case 5:
            case 10:
                return skipInningsCoinsCost=100;
            case 20:
            case 30:
                return skipInningsCoinsCost=300;
            case 50:
                return skipInningsCoinsCost=500;
            case 90:
                return skipInningsCoinsCost=500;
            default:
                break;
        }
        return 100;
    }
    
}
