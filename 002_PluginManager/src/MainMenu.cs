/*
 * Drives the main menu screen: it finds its child objects by name when created, then, each time it
 * is enabled, refreshes reward badges, ads and config-driven button visibility, and sends button
 * presses through one switch on the pressed button's GameObject name. Most cases set fields on
 * SingleTon managers such as GameManager, StoreManager, StoryModeManager and SeriesModeManager,
 * then load a level or call UIScreenManager.GoToScreen. The continue, recharge, prize and exit
 * popups share one BGPanel and one `show` flag that each of their Show calls flips, so opening and
 * closing calls must alternate. Escape presses reach OnEscape, which is subscribed in OnEnable and
 * removed in OnDisable; it closes the first matching popup in a fixed order before falling back to
 * mode panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Privador;
using Privador.Network;
using Privador.UI;
using MeldeLia;

public class MainMenu : UIScreen
{
    public GameObject signInPopUp;
    Animator _myTeamInfo;
    public GameObject CustomTeam;
    /// <summary>
    /// Buttons appended in array order to the CircularScroll's itemPrefabs list during Awake.
    /// </summary>
    public Button[] Menu;
    Animator _storeInfo, _settingsInfo;
    bool _isStoreInfoDisplayed;
    CircularScroll _circularScrollList;
    public Sprite grayGPGS, highLightGPGS, GPGSSignInBG, GPGSSignOutBG, GPGSLeaderOn, GPGSLeaderOff, GPGSAchiveOn, GPGSAchiveOff;
    public GameObject CircularScrollObj;
    /// <summary>
    /// Shared open/closed toggle for the continue, recharge, prize and exit popups. Each of their
    /// Show calls sets its popup and BGPanel to the current value and then flips it, so true means
    /// the next call opens and false means it closes, whichever of those popups was used last.
    /// </summary>
    public bool show = true;
    bool IsIosMode = true;

    public GameObject BGPanel, ExitPoup, rechargePoup, continueNewPopup;

    public GameObject messagePopUp, StoreObject;
    public Button[] ExitPopUpButtons;
    private Button _gpgsButton;

    private Button _storyContinue;
    private BikesMenu _bikesMenu;
    private GameObject watchVideoBtn, unClaimObj;
    private Text inboxTxt;
    private GameObject mailPanel, storeMenuScorePopup, prizPoup;
    public GameObject[] modesPanels;
    private GameObject _gpgsPopupPanel;
    private Image _gpgsIMG, _gpgsLeadeBoard, _gpgsAchivements;
    private Text ExitPopupTxt, ExitPopupYesBtnTxt, ExitPopupNoBtnTxt, messagePopUpTxt;
    private GameObject liveTasksByn;
    /// <summary>
    /// Tells the Yes and No cases in OnClick whether ExitPoup is confirming a game-mode purchase
    /// (true) or confirming quitting (false).
    /// </summary>
    bool gamemodePopUpwin = false;
    private StoreItemID _currentSelectedItem;
    GameObject playerModel = null;
    /// <summary>
    /// Child object names read from BundleVersionInfo in Awake and applied on every OnEnable; left
    /// null when the config supplies no list, which makes the apply step do nothing.
    /// </summary>
    List<string> buttonsToDisableItems;
    List<string> buttonsToEnableItems;
    /// <summary>
    /// When true, OnEscape clears it and ignores that one escape press.
    /// </summary>
    public bool isVersionUpdatePopupActive = false;
    bool isTestModeNewMatchPopupActive = false;
    bool isLiveEventsInternetPopupActive = false;
    GameObject liveEventInternetPopup = null;
    /// <summary>
    /// One-shot guard: the next OnEscape call only clears it and returns.
    /// </summary>
    public bool dontCallOnEscape = false;
    public GameObject iplContestWeekEndPopUp, iplContestEnterButton, iplContestLastContestWinners,iplLoginLoadingPanel;
    /// <summary>
    /// Counts OnEnable calls since the last interstitial; OnEnable uses it to show one every fourth
    /// activation.
    /// </summary>
    int numvisit = 0;
    private Button[] MenuButtons;
    /// <summary>
    /// Open state sent to the GPGS selection panel's animator; the GPGS button flips it.
    /// </summary>
    private bool _showPopup;

    // Use this for initialization
    public override void Awake()
    {
        Debug.Log("Inside MainMenu OnAwake >>>>>>>>>>>>>>>>>>>>>>>>>>>>>> OnAwake");
        // Loads store data before base.Awake runs; skipped when no DataManager instance exists.
        if (SingleTon<DataManager>.Instance)
        {
            SingleTon<DataManager>.Instance.LoadStoreData();
        }

        gamemodePopUpwin = false;
        base.Awake();
        // Store is searched from the parent transform, not from this screen, and is needed later
        // by LoadingCoinsStore.
        if (GlobalHelper.FindChildGameObject(transform.parent, "Store", true) != null)
            StoreObject = GlobalHelper.FindChildGameObject(transform.parent, "Store", true).gameObject;
        if (GlobalHelper.FindChildGameObject(ExitPoup.transform, "Message_Txt", true) != null)
            ExitPopupTxt = GlobalHelper.FindChildGameObject(ExitPoup.transform, "Message_Txt", true).GetComponent<Text>();
        // These popups are found by child name; a renamed object leaves the field null, and the
        // SetActive calls on it elsewhere in this class would then throw NullReferenceException.
        rechargePoup = GlobalHelper.FindChildGameObject(transform, "RechargePopUP", true);
        continueNewPopup = GlobalHelper.FindChildGameObject(transform, "ContinueOrNew", true);
        messagePopUp = GlobalHelper.FindChildGameObject(transform, "MessagePopUp", true);
        if (GlobalHelper.FindChildGameObject(messagePopUp.transform, "Message_Txt", true) != null)
            messagePopUpTxt = GlobalHelper.FindChildGameObject(messagePopUp.transform, "Message_Txt", true).GetComponent<Text>();

    

        _gpgsPopupPanel = GlobalHelper.FindChildGameObject(transform, "Gpgs_Selection", true);
        _gpgsLeadeBoard = GlobalHelper.FindChildGameObject(transform, "LeaderBaordBtn", true).GetComponent<Image>();
        _gpgsAchivements = GlobalHelper.FindChildGameObject(transform, "AcheivementsBtn", true).GetComponent<Image>();
        _bikesMenu = GetComponentInChildren<BikesMenu>();

        CircularScrollObj = GlobalHelper.FindChildGameObject(transform, "Menu_Scroll_panel", true).gameObject;
        // Every Menu button is added, in array order, to the CircularScroll's item list before
        // that scroll is cached below.
        foreach (var menuButton in Menu)
        {
            CircularScrollObj.GetComponent<CircularScroll>().itemPrefabs.Add(menuButton.gameObject);
        }
        SingleTon<GameManager>.Instance.SetGameState(GameManager.GameState.Menu);
        _circularScrollList = GetComponentInChildren<CircularScroll>();
        _gpgsButton = GlobalHelper.FindChildGameObject(transform, "GPGS", true).GetComponent<Button>();
        _gpgsIMG = GlobalHelper.FindChildGameObject(transform, "GPGSBtn", true).GetComponent<Image>();

        watchVideoBtn = GlobalHelper.FindChildGameObject(transform, "WatchVideoBtn", true);
        
        // The label shows the configured WatchVideoRewardCoins, the same amount EarnCoins grants
        // after a finished video.
        GameObject rewardCoinsAmt = GlobalHelper.FindChildGameObject(watchVideoBtn.transform, "RewardCoinsAmt", true);
        if (rewardCoinsAmt != null)
        {
            rewardCoinsAmt.GetComponent<Text>().text = SingleTon<GameManager>.Instance.ProjectSettings.WatchVideoRewardCoins.ToString();
        }
        
        GameObject numRecv = GlobalHelper.FindChildGameObject(transform, "recvCount", true);
        if(numRecv != null)
        {
            inboxTxt = numRecv.GetComponent<Text>();
        }

        liveTasksByn = GlobalHelper.FindChildGameObject(transform, "spBtnLiveEvents", true);

        // Reopens the mode panel last stored on GameManager, so returning to the menu shows the
        // same panel as before.
        ActivateModePanel(SingleTon<GameManager>.Instance.MainMenuMode);


        // Contest membership is stored as an int: 0 or a missing key means not in a contest, any
        // other value means in one.
        if (PlayerPrefs.GetInt(SingleTon<GameManager>.Instance.prefContest, 0) == 0)
        {
            SingleTon<GameManager>.Instance.isInContest = false;
        }
        else
        {
            SingleTon<GameManager>.Instance.isInContest = true;
        }


        liveEventInternetPopup = GlobalHelper.FindChildGameObject(transform, "LiveEventInternetPopUp", true);

        playerModel = GlobalHelper.FindChildGameObject(transform, "PlayerModel", true);
        EnablePlayerModel(false);
        SingleTon<StoreManager>.Instance.ResetAllItemsUnlockedPerMatch();

        // The config lists are parsed once here; OnEnable applies them again on each activation.
        ParseButtonsToDisableString();
        ParseButtonsToEnableString();

        PrivadorAnalytics.GetInstance ().LogEvent (Application.version);

        if (PrivadorAnalytics.GetInstance ()) {
			PrivadorAnalytics.GetInstance ().LogEvent ("PRIVADOR CONTEST : MainMenu Contest Logo");
		}
        Debug.Log("Inside MainMenu >>>>>>>>>>>>>>>>>>>>>>>>>>>>>> start end");

  
    }

    private void ParseButtonsToDisableString()
    {
        // Expects the config to return a List<object>; a non-null value of another type makes the
        // cast throw InvalidCastException. Null entries and empty names are dropped, so a list of
        // "Store", null and "" yields just "Store".
        object buttonNames = BundleVersionInfo.Instance.GetButtonsToDisableItems();
        if (buttonNames == null)
        {
            return;
        }
        List<object> list = (List<object>)buttonNames;
        if (list != null)
        {
            buttonsToDisableItems = new List<string>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    string buttonName = list[i].ToString();
                    if (!string.IsNullOrEmpty(buttonName))
                    {
                        buttonsToDisableItems.Add(buttonName);
                    }
                }
            }
        }
    }

    private void SetButtonsToDisable()
    {
        if (buttonsToDisableItems == null)
        {
            return;
        }

        for (int i = 0; i < buttonsToDisableItems.Count; i++)
        {
            // Names are matched against any descendant of this screen; a name with no match is
            // skipped.
            GameObject button = GlobalHelper.FindChildGameObject(transform, buttonsToDisableItems[i], true);
            if (button != null)
            {
                button.SetActive(false);
            }
        }
    }

    private void ParseButtonsToEnableString()
    {
        // Same parsing rules as ParseButtonsToDisableString, for the list of objects to show.
        object buttonNames = BundleVersionInfo.Instance.GetButtonsToEnableItems();
        if (buttonNames == null)
        {
            return;
        }
        List<object> list = (List<object>)buttonNames;
        if (list != null)
        {
            buttonsToEnableItems = new List<string>();
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] != null)
                {
                    string buttonName = list[i].ToString();
                    if (!string.IsNullOrEmpty(buttonName))
                    {
                        buttonsToEnableItems.Add(buttonName);
                    }
                }
            }
        }
    }

    private void SetButtonsToEnable()
    {
        if (buttonsToEnableItems == null)
        {
            return;
        }

        for (int i = 0; i < buttonsToEnableItems.Count; i++)
        {
            GameObject button = GlobalHelper.FindChildGameObject(transform, buttonsToEnableItems[i], true);
            if (button != null)
            {
                button.SetActive(true);
            }
        }
    }

    private void ActivatePlayerModel()
    {        
        EnablePlayerModel(true);
    }

    private void EnablePlayerModel(bool isEnable)
    {
    }

    private void ActivateModePanel(GameConsts.Enums.MMMode mode)
	{
		// Panels are matched by index to the enum's integer value: a mode whose value is 2 shows
		// modesPanels[2] and hides every other entry. A value outside the array hides them all but
		// is still stored.
		int modeAsInt = (int)mode;

		for (int i = 0; i < modesPanels.Length; i++)
		{
			modesPanels [i].SetActive (modeAsInt == i);
		}

        // Stored on GameManager so Awake can restore this panel the next time the menu is created.
        SingleTon<GameManager>.Instance.MainMenuMode = mode;
    }

	//When a Toggle gets changed ( by clicking ) this function gets called
	public override void OnValueChange (Toggle t, bool val)
	{
		base.OnValueChange (t, val);
	}

	void OnEnable()
	{
        // Clears the contest-task flag whenever the menu becomes active.
        if (SingleTon<IPLContestManager>.Instance.isPlayingContestTask) {
            SingleTon<IPLContestManager>.Instance.isPlayingContestTask = false;
        }
        if (CoinsDisplay.Instance)
        {
            CoinsDisplay.Instance.EnableCoinDisplay(true);
        }
        // Re-shows the exit popup's two buttons, which the insufficient-coins path in OnClick
        // hides.
        ExitPopUpButtons[0].transform.gameObject.SetActive(true);
        ExitPopUpButtons[1].transform.gameObject.SetActive(true);
        // Paired with the unsubscribe in OnDisable so OnEscape is attached once per activation.
        onEscape += OnEscape;

        CheckForClaimableRewards();
        // The three navigation checks run 0.2 seconds later through Invoke by method name, so
        // renaming those methods stops them from running without a compile error.
        Invoke("CheckForStore", 0.2f);
        Invoke("CheckForContestScreen", 0.2f);
        Invoke("CheckForTournamentScreen", 0.2f);

        bool isDailyRewardManagerInitialized = false;
        if (SingleTon<DailyRewardManager>.Instance == null)
        {
            isDailyRewardManagerInitialized = true;
        }
        else if(SingleTon<DailyRewardManager>.Instance.IsInitialized)
        {
            isDailyRewardManagerInitialized = true;
        }

        // Disable runs before enable, so a name present in both config lists ends up active.
        SetButtonsToDisable();
        SetButtonsToEnable();

        if(MatchMaker.Instance != null)
        {
            MatchMaker.Instance.PingServer();
        }
        // Starting from 0, the first three activations raise numvisit to 1, 2 and 3; the fourth
        // finds 3, resets it to 0 and shows an interstitial, so one interstitial plays per four
        // activations of this object.
        if ((numvisit >= 3))
        {
            numvisit = 0;
            PluginManager.AdManager.Instance.ShowInterstitial();
        }
        else
        {
            numvisit++;
        }
        PluginManager.AdManager.Instance.ShowBanner();
        // Syncs the watch-video button with current ad availability.
        CheckForRewardVideo();
    }

    public void CheckForStore()
    {
        // Each check clears its GameManager flag before navigating, so one request leads to one
        // redirect.
        if(SingleTon<GameManager>.Instance.isRequiredToShowStoreScreen)
        {
            SingleTon<GameManager>.Instance.isRequiredToShowStoreScreen = false;

            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Store, true);
        }
    }

    public void CheckForContestScreen()
    {
        if (SingleTon<GameManager>.Instance.isRequiredToShowContestScreen)
        {
            SingleTon<GameManager>.Instance.isRequiredToShowContestScreen = false;

            // Three routes: a logged-in, non-guest network session goes straight to the contest; a
            // signed-in Fb or GPGS account first logs into IPLContestManager behind the loading
            // panel; otherwise the sign-in popup opens and is told which screen to reach
            // afterwards.
            if (SingleTon<NetworkManager>.Instance.IsLoggedIn && !SingleTon<NetworkManager>.Instance.isGuest)
            {
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.IPLContest, true);
            }
            else if(PrivadorFb.GetInstance().IsLoggedIn() || PrivadorGPGS.GetInstance().isLoggedIn())
            {
                iplLoginLoadingPanel.SetActive(true);
                SingleTon<IPLContestManager>.Instance.Login((bool success, IPLContestManager.UserData data) => 
                {
                    OnLoginToIPLContest(success, data, UIEnums.UIScreenID.IPLContest);
                }, false);
            }
            else
            {
                signInPopUp.SetActive(true);
                signInPopUp.gameObject.GetComponent<SignIn>().SignInMethod(UIEnums.UIScreenID.IPLContest);
            }
        }
    }

    public void CheckForTournamentScreen()
    {
        if (SingleTon<GameManager>.Instance.isRequiredToShowTournamentScreen)
        {
            SingleTon<GameManager>.Instance.isRequiredToShowTournamentScreen = false;
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments_MatchCenter, true);
        }
    }

    private void CheckForRewardVideo() {
        // Shows the watch-video button only while a video ad is ready; called on enable and again
        // by EarnCoins after each video.
        if (PluginManager.AdManager.Instance.IsVideoAdAvailable())
        {
            Debug.Log("PluginManager.AdManager.Instance.IsVideoAdAvailable ()      "+ PluginManager.AdManager.Instance.IsVideoAdAvailable());
            if (watchVideoBtn != null)
            {
                watchVideoBtn.SetActive(true);
            }
        }
        else
        {
            Debug.Log("PluginManager.AdManager.Instance.IsVideoAdAvailable ()     falseeeeeeeeeeeeeeeee ");
            if (watchVideoBtn != null)
            {
                watchVideoBtn.SetActive(false);
            }
        }
    }

    public void CheckForClaimableRewards() {
        if(SingleTon<RewardSystem>.Instance) {
            // Unity runs OnEnable before Start, so on the first activation comingToMainmenu is
            // still true and the rewards refresh; Start then clears the flag, and later
            // activations reuse the cached count unless the flag is set again.
            if (SingleTon<GameManager>.Instance.comingToMainmenu)
            {
                SingleTon<RewardSystem>.Instance.RefreshContents();
            }
            if(unClaimObj == null)
                unClaimObj = GlobalHelper.FindChildGameObject(transform, "UnClaimCount", true);
            int count = SingleTon<RewardSystem>.Instance.GetUnClaimCount;
            // With a positive count the number text and its background are shown; at 0 only the
            // background is hidden.
            if(count > 0) {
                unClaimObj.GetComponent<Text>().text = count.ToString();
                unClaimObj.SetActive(true);
                GlobalHelper.FindChildGameObject(transform, "UnClaimBg", true).SetActive(true);
            }
            else
            {
                GlobalHelper.FindChildGameObject(transform, "UnClaimBg", true).SetActive(false);
            }
        }
    }

    void ShowMessagePopUp(string message)
    {
        messagePopUpTxt.text = message;
        messagePopUp.SetActive(true);
        // The dim background appears only for an empty message; any text hides it.
        if(message.Equals(string.Empty))
        {
            BGPanel.SetActive(true);
        }
        else
        {
            BGPanel.SetActive(false);
        }
    }

    void ShowContinueScreen() {
        // Header text follows the current GameMode: Story, Series and TestMatch get their
        // localized labels, and any other mode gets an empty header.
        GameObject gameModeTypeObj = GlobalHelper.FindChildGameObject(continueNewPopup.transform, "Header", true);
        if(gameModeTypeObj != null) {
            Text gameModeTypeText = gameModeTypeObj.GetComponent<Text>();
            if(SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.Story) {
                TextUtils.Set(gameModeTypeText, Locale.CAREER);
            }
            else if(SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.Series) {
                TextUtils.Set(gameModeTypeText, Locale.SERIES);
            }
            else if(SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.TestMatch) {
                TextUtils.Set(gameModeTypeText, Locale.TEST_MATCH);
            }
            else {
                gameModeTypeText.text = string.Empty;
            }
        }
        // Visibility comes from the shared show flag, so the same call opens the popup and, on the
        // next call, closes it.
        continueNewPopup.SetActive(show);
        BGPanel.SetActive(show);
        show = !show;
    }

    void ShowRechargePopUP()
    {
        rechargePoup.SetActive(show);
        BGPanel.SetActive(show);
        show = !show;
    }
    void ShowPrizPopup()
    {
        prizPoup.SetActive(show);
        BGPanel.SetActive(show);
        show = !show;
    }


    void ShowExitPopup()
    {
        TextUtils.Set(ExitPopupTxt, Locale.CONFIRM_EXIT_TITLE);
        ExitPoup.SetActive(show);
        BGPanel.SetActive(show);
        show = !show;
    }

    public void Start()
    {
        _isStoreInfoDisplayed = SaveManager.GetBool("IsStoreInfoDisplayed", 0);

        StoryModeManager story = SingleTon<StoryModeManager>.Instance;
		SuperSixesModeManager superSixes = SingleTon<SuperSixesModeManager> .Instance;


        if (GlobalHelper.FindChildGameObject(transform, "BestScoreTxt", true) != null)
        {
            Text bestScoreText = GlobalHelper.FindChildGameObject(transform, "BestScoreTxt", true).GetComponent<Text>();
            // Shows the best score from PlayerPrefs, or 0 when none was saved.
            bestScoreText.text = string.Empty + PlayerPrefs.GetInt(Launcher.bestPrefKey, 0);
        }

        // On the first Start after returning to the menu, turns beach mode off and clears
        // comingToMainmenu, which CheckForClaimableRewards reads earlier in OnEnable.
        if (SingleTon<GameManager>.Instance.comingToMainmenu)
        {
            SingleTon<GameManager>.Instance.IsBeachMode = false;
            SingleTon<GameManager>.Instance.comingToMainmenu = false;
        }
        IsIosMode = false;
        SingleTon<GameManager>.Instance.isFirstTimeMenuLoaded = true;
        if(MatchMaker.Instance!= null)
        {
            MatchMaker.Instance.ResetPreviousInvitations();
        }
        // Runs the contest week check, which does anything only when the network session is logged
        // in.
        OnMenuSceneEntered();
    }
    private void CheckDailyRewards() {
    }

    void StoryNewGameYes()
    {
        // Resets progress to the first challenge before starting, discarding the saved index.
        SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex = 0;
        SingleTon<StoryModeManager>.Instance.StartStoryMode(false);
    }

    void SeriesNewGameYes()
    {
        SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex = 0;
        SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
    }

    void LiveEventsInternetPopUp_OkBtn()
    {
        isLiveEventsInternetPopupActive = false;
        // Removes the listener that OnClick added when the popup opened, so repeated opens don't
        // stack handlers on the OK button.
        Button btn = GlobalHelper.FindChildGameObject(liveEventInternetPopup.transform, "OkBtn", true).GetComponent<Button>();
        btn.onClick.RemoveAllListeners();
        liveEventInternetPopup.SetActive(false);
    }

    void StoryNewGameNo()
    {
    }

    void SeriesNewGameNo()
    {
    }

    void TestMatchNewGameYes()
    {
        // Flips the continue popup through the shared show flag, then empties both saved
        // PlayerPrefs strings; spBtnTestMatch treats two empty strings as no unfinished match.
        ShowContinueScreen();
        SingleTon<GameManager>.Instance.IsTestMatchContinue = false;
        PlayerPrefs.SetString("Te5tD@t@", string.Empty);
        PlayerPrefs.SetString("Se$$ion", string.Empty);
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Exibition, true);
        
    }

    void TestMatchNewGameNo()
    {
        // Clears the flag so OnEscape no longer swallows the next escape press.
        isTestModeNewMatchPopupActive = false;       
    }

    public override void Update()
    {
        base.Update();
        // Inbox badge: its parent is shown with the number of received entries in MatchMaker and
        // hidden when there are none.
        if(inboxTxt != null && MatchMaker.Instance != null) {
            if(MatchMaker.Instance.ReceivedDetails.Count > 0) {
                inboxTxt.transform.parent.gameObject.SetActive(true);
                inboxTxt.text = MatchMaker.Instance.ReceivedDetails.Count.ToString();
            }
            else {
                inboxTxt.transform.parent.gameObject.SetActive(false);
            }
        }
        // Runs every frame; the sprite is reassigned only when it differs.
        ModifyGPGSSprite();
    }

    public override void OnClick(Button button)
    {
        // While MyTeamInfoPopup is open, every press is ignored except the dummy tournament
        // button, which closes the popup and renames itself to spBtnTournament so the switch
        // handles it as the real tournament button from then on.
        if(GlobalHelper.FindChildGameObject(transform, "MyTeamInfoPopup", true).activeInHierarchy)
        {
            if(button.name.Contains("spBtnTournament_Dummy"))
            {
                GlobalHelper.FindChildGameObject(transform, "MyTeamInfoPopup", true).SetActive(false);
                button.name = "spBtnTournament";
            }
            else
            {
                return;
            }
        }

        // base.OnClick runs even when ButonPressDisabled then stops the switch below.
        base.OnClick(button);

        if (GetComponent<ScrollCheck>().ButonPressDisabled)
            return;
        // Routing is by GameObject name, so renaming a button in the scene detaches it from its
        // case. Most play buttons require either the OfflineMode purchase or a reachable network
        // before doing anything.
        switch(button.name)
        {
            case "LoadAdsScene":
                UnityEngine.SceneManagement.SceneManager.LoadScene("Ads");
                break;
            case "spBtnStory":
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Story;
                    // Index 0 means no story progress, so play starts directly; otherwise the
                    // continue-or-new popup lets the player choose.
                    if (SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex == 0)
                    {
                        SingleTon<StoryModeManager>.Instance.StartStoryMode(false);
                    }
                    else
                    {
                        ShowContinueScreen();
                    }
                }
                break;
            case "spBtnKeeping":
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    ActivateModePanel(GameConsts.Enums.MMMode.Keeping);
                }
                break;
            case "spBtnBikeMode":
                ActivateModePanel(GameConsts.Enums.MMMode.BikeMode);
                break;
            case "spBtnMultiplayer":
                if (OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.MultiPlayer;
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Multiplayer, true);
                }
                break;
            case "spBtnLiveEvents":
                // While live tasks are not loaded, shows the internet popup if it exists and
                // requests the tasks; a later press navigates once IsLoaded is true.
                if (SingleTon<DailyTaskManager>.Instance.IsLoaded)
                {
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.DailyChallengeScreen, true);
                }
                else
                {
                    if(liveEventInternetPopup != null)
                    {
                        isLiveEventsInternetPopupActive = true;
                        liveEventInternetPopup.SetActive(true);
                        Button btn = GlobalHelper.FindChildGameObject(liveEventInternetPopup.transform, "OkBtn", true).GetComponent<Button>();
                        // A listener is added on each such press and removed again by
                        // LiveEventsInternetPopUp_OkBtn.
                        btn.onClick.AddListener(() =>
                        {
                            LiveEventsInternetPopUp_OkBtn();
                        });
                    }
                    SingleTon<DailyTaskManager>.Instance.GetLiveChallenges();
                }
                break;  
            case "spBtnCricket":
                ActivateModePanel(GameConsts.Enums.MMMode.Cricket);
                EnablePlayerModel(false);
				break;
		// Plays a timer-mode match in an indoor stadium through PlayContest, whereas the
		// ChampionMode case below uses a random stadium.
		case "spBtnChampionMode":
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    PlayContest();
                }
            break;
        case "spBtnTestMatch":
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true)) {
                    // A non-empty value in either saved string counts as an unfinished test match
                    // and opens the continue popup.
                    string savedTestMatch = PlayerPrefs.GetString("Te5tD@t@", string.Empty);
                    string savedSession = PlayerPrefs.GetString("Se$$ion", string.Empty);
                    
                    SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.TestMatch;
                   
                    if (savedTestMatch.Equals(string.Empty) && savedSession.Equals(string.Empty)) {
                        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Exibition, true);
                    } else {
                        ShowContinueScreen();
                    }
                }
                break;
            case "Challenges":
                SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Challenge;
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Challenges, true);
                break;
            case "StoryPlay":                
                if (SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex == 0)
                {
                    StoryNewGameYes();
                }
                else
                {
                    UIPopUpManager.Instance.ShowPopup(TextUtils.Get(Locale.RESTART_STORY_CONFIRMATION), StoryNewGameYes, StoryNewGameNo);
                }
              break;
            case "StoryContinue":
                SingleTon<StoryModeManager>.Instance.StartStoryMode(false);
                break;
            case "CheatProgressMinus":
                // Pre-decrements, then clamps at 0: index 0 becomes -1 and is stored back as 0.
                SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex = (--SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex) < 0 ? 0 : SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex;
                break;
            case "CheatProgressPlus":
                // Pre-increments, then caps at the challenge count itself: with 10 challenges,
                // index 9 becomes 10 and stays 10, equal to the count.
                SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex = (++SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex) < SingleTon<StoryModeManager>.Instance.storyModeChallenges.Count ?
                    SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex : SingleTon<StoryModeManager>.Instance.storyModeChallenges.Count;
                break;
            case "BikePlay":
                SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.DragRace;
				SingleTon<GameManager>.Instance.LoadLevel(GameConsts.Enums.Scenes.DragRace);
				break;
            case "DownloadDragRaceBundle":
                // BikesMenu is looked up again if Awake found none.
                if(_bikesMenu == null)
                {
                    _bikesMenu = GetComponentInChildren<BikesMenu>();
                }
                if (_bikesMenu)
                {
                    _bikesMenu.StartDownloadingBundle();
                }
                break;
            case "BikeBuy":
                if (_bikesMenu == null)
                {
                    _bikesMenu = GetComponentInChildren<BikesMenu>();
                }
                if (_bikesMenu)
                {
                    _bikesMenu.BuyBike();
                }
                break;
				case "KeepingPlay":
                SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.WicketKeeping;
				SingleTon<GameManager>.Instance.LoadLevel(GameConsts.Enums.Scenes.KeeperMode);
				break;
		case "spBtnExhibition":
                SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Exibition;
                SingleTon<GameManager>.Instance.IsBeachMode = false;
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Exibition, true);
                break;
            case "Exibition":
            case "spBtnODI":
                SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Exibition;
                SingleTon<GameManager>.Instance.IsBeachMode = false;
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Exibition, true);
                break;
        case "PaytmContest":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ContestMenu, true);
                break;
            case "Profile":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.PlayerProfile, true);
                break;
        case "MyTeam":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.CustomTeam, true);
                break;
      case "Store":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Store, true);
                break;
            case "Tournament":
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen = string.Empty;
                    SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Tournament;
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments, true);
                }
                break;
            case "spBtnTournament":
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen = string.Empty;
                    SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Tournament;
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments, true);
                }
                break;
            case "spBtnBeachCricket":
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Exibition;
                    SingleTon<GameManager>.Instance.IsBeachMode = true;
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.BeachExhibition, true);
                }
                break;
            case "MultiplayerMode":
                if (OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.MultiPlayer;
                   
                    WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.CustomTeam, true);
                }

                break;
            case "Options":
                // Hides the highlight panel under the first child before leaving for Options.
                GameObject highlightPanel = GlobalHelper.FindChildGameObject(transform.GetChild(0), "HighlightPanel", true);
                highlightPanel.SetActive(false);
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Options, true);
                break;
            case "TeamInfoClose":
                CloseMyTeamInfo();
                break;
            case "StoreInfoClose":
                CloseStoreInfo();
                break;
            case "SettingsInfoClose":
                CloseSettingsInfo();
                break;
            case "GPGSBtn":
                if (!PrivadorGPGS.GetInstance().isLoggedIn())
                {
                    PrivadorGPGS.GetInstance().Activate(null, false);
                }
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.GPGSScreen, true);
                break;
            case "GPGS":
                // Toggles the GPGS selection panel through its animator's IsOpen_AnimID bool.
                _showPopup = !_showPopup;
                _gpgsPopupPanel.GetComponent<Animator>().SetBool(IsOpen_AnimID, _showPopup);
                break;
            case "GPGS_SignIn_ios":
                if (!PrivadorGPGS.GetInstance().isLoggedIn())
                {
                    PrivadorGPGS.GetInstance().Activate(null, false);

                }
                else
                {
                    PrivadorGPGS.GetInstance().SignOut();
                }
                break;
            case "GPGS_Achievements":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowAchievements());
                break;
            case "GPGS_Achievements_ios":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowAchievements());
                break;
            case "AcheivementsBtn":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowAchievements());
                break;
            case "GPGS_LeaderBoards": 
                StartCoroutine(PrivadorGPGS.GetInstance().ShowLeaderBoards());
                break;
            case "GPGS_LeaderBoards_ios":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowLeaderBoards());
                break;
            case "LeaderBaordBtn":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowLeaderBoards());
                break;
            case "Yes":
                // ExitPoup serves two purposes: with gamemodePopUpwin set it confirms buying a
                // game mode, otherwise it confirms quitting.
                if (gamemodePopUpwin)
                {
                    gamemodePopUpwin = false;
                    // With enough coins, deducts the price and records the item before loading.
                    // Otherwise it swaps screens if Store was the previous one, replaces the popup
                    // text, hides both popup buttons and lets LoadingCoinsStore open the coin
                    // store after one second.
                    if (SingleTon<StoreManager>.Instance.HasEnoughCoins(_currentSelectedItem.price))
                    {
                        SingleTon<StoreManager>.Instance.AddCoins(-_currentSelectedItem.price, false);
                        SingleTon<StoreManager>.Instance.AddToPurchasedIDsList(_currentSelectedItem.itemID);
                        loadGamemode();
                    }
                    else {
                        if(UIScreenManager.Instance.IsPrevScreenThis(UIEnums.UIScreenID.Store)) {
                            UIScreenManager.Instance.SwapScreens();
                        }
                        TextUtils.Set(ExitPopupTxt, Locale.IN_APP_STORE_REDIRECT_TITLE);
                        ExitPopupTxt.text = "Insufficient Coins Taking you to InApp Store?";
                        ExitPopUpButtons[0].transform.gameObject.SetActive(false);
                        ExitPopUpButtons[1].transform.gameObject.SetActive(false);
                        StartCoroutine(LoadingCoinsStore());
                    }
                }
                else
                {
                    // When an interstitial is ready, QuitApplication is attached to its close
                    // event so the app exits after the ad; otherwise it quits at once.
                    if (PluginManager.AdManager.Instance.IsInterstitialAvailable())
                    {
                        SingleTon<GameManager>.Instance.isGameEndInterstitial = true;
                        PluginManager.AdManager.Instance.OnInterstitialClosed += SingleTon<GameManager>.Instance.QuitApplication;
                        PluginManager.AdManager.Instance.ShowInterstitial();
                    }
                    else
                    {
                        SingleTon<GameManager>.Instance.QuitApplication();
                    }
                }
                break;
            case "No":
                // For the quit prompt, No goes through ShowExitPopup, which hides it only when the
                // shared show flag is currently false.
                if (gamemodePopUpwin)
                {
                    ExitPoup.SetActive(false);
                    gamemodePopUpwin = false;
                }
                else
                {
                    SingleTon<GameManager>.Instance.isGameEndInterstitial = false;
                    ShowExitPopup();
                }
                break;
            case "QuickPlay":
            case "spBtnQuickPlay":
                // This case and the ChampionMode and spBtnDominator cases return instead of
                // breaking, so they skip the EnablePlayerModel call at the end of OnClick.
                SetQuickMatchConditions();
                SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
                return;
            
case "ChampionMode":
                SetTimerModeConditions();
                SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
                return;
            case "spBtnDominator":
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Dominator, true);
                }
                return;
            case "Coins":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.StoreCoinsScreen, true);
                break;
            case "BackToMenu":
                ActivateModePanel(GameConsts.Enums.MMMode.Story);
                EnablePlayerModel(false);
                break;
            case "VodafoneBtn":
                ShowRechargePopUP();
                break;
            case "URechargeBtn":
                ShowRechargePopUP();
                break;
            case "newBack":
                ShowContinueScreen();
                break;
            case "ContinueGame":
                if(SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.TestMatch) {
                    // Pro difficulty is restored when the saved mode string equals "pro"; any
                    // other or missing value means not pro.
                    SingleTon<GameManager>.Instance.IsTestModePro = PlayerPrefs.GetString("Te5tModeD@t@").Equals("pro") ? true : false;
                    SingleTon<GameManager>.Instance.IsTestMatchContinue = true;
                    SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
                }
                else if(SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.Story) {
                    SingleTon<StoryModeManager>.Instance.StartStoryMode(false);
                }
                else if(SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.Series) {
                    SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
                }
                break;

            case "NewGame":
                if(SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.TestMatch) {
                    // The flag lets OnEscape swallow one escape press while this confirmation is
                    // showing.
                    isTestModeNewMatchPopupActive = true;
                    UIPopUpManager.Instance.ShowPopup(TextUtils.Get(Locale.RESTART_STORY_CONFIRMATION), TestMatchNewGameYes, TestMatchNewGameNo);
                }
                else if(SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.Story) {
                    if(SingleTon<StoryModeManager>.Instance.StoryModeCurrentIndex == 0) {
                        SingleTon<StoryModeManager>.Instance.StartStoryMode(false);
                    }
                    else {
                        UIPopUpManager.Instance.ShowPopup(TextUtils.Get(Locale.RESTART_STORY_CONFIRMATION), StoryNewGameYes, StoryNewGameNo);
                    }
                }
                else if(SingleTon<GameManager>.Instance.GameMode == GameConsts.Enums.GameMode.Series) {
                    if(SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex == 0) {
                        SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
                    }
                    else {
                        UIPopUpManager.Instance.ShowPopup(TextUtils.Get(Locale.RESTART_STORY_CONFIRMATION), SeriesNewGameYes, SeriesNewGameNo);
                    }
                }
                break;
            case "WatchVideoBtn":
			if (PluginManager.AdManager.Instance.IsVideoAdAvailable())
			{
                        // Clears OnVideoComplete before subscribing, so EarnCoins is the only
                        // handler for this video and handlers from earlier presses don't pile up.
                        PluginManager.AdManager.Instance.OnVideoComplete = null;
                        PluginManager.AdManager.Instance.OnVideoComplete += EarnCoins;
				PluginManager.AdManager.Instance.ShowVideoAd();
			}
                break;
            case "PrizePopP":
                break;
            case "Rewards":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.RewardsScreen, true);
                break;

		case "Storebutton":
				SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = string.Empty;
				UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Store, true);
                break;
            case "IPLChallengeBtn":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.IPLLiveChallenge, true);
                break;
		case "mailbutton":
                if (OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.MultiPlayer;
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MailBoxScreen, true);
                }
                break;
            case "seriesBtn":
                Debug.Log("Series mode btn pressed");
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Series;
                    // Series buttons choose which series SeriesModeManager runs, then start fresh
                    // at index 0 or offer continue or new game.
                    SingleTon<SeriesModeManager>.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.IndVsAus);
                    if (SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex == 0)
                    {
                        SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
                    }
                    else
                    {
                        ShowContinueScreen();
                    }
                }

                break;
            case "ContestMenuBtn":
                if (OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ContestMenu, true);
                }
                break;
            case "seriesIndVsNZBtn":
                Debug.Log("Series mode btn pressed");
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Series;
                    SingleTon<SeriesModeManager>.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.IndVsNZ);
                    if (SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex == 0)
                    {
                        SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
                    }
                    else
                    {
                        ShowContinueScreen();
                    }
                }

                break;
            case "HighlightBox_OK":
                break;
            case "HighlightBox_NotNow":
                break;
            case "IPLContestJoin":
                if (OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    if (SingleTon<NetworkManager>.Instance.IsLoggedIn && !SingleTon<NetworkManager>.Instance.isGuest)
                    {
                        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.IPLContest, true);
                    }
                    else if(PrivadorFb.GetInstance().IsLoggedIn() || PrivadorGPGS.GetInstance().isLoggedIn())
                    {
                        iplLoginLoadingPanel.SetActive(true);
                        SingleTon<IPLContestManager>.Instance.Login((bool success, IPLContestManager.UserData data) => 
                        {
                            OnLoginToIPLContest(success, data, UIEnums.UIScreenID.IPLContest);
                        }, false);
                    }
                    else
                    {
                        signInPopUp.SetActive(true);
                        signInPopUp.gameObject.GetComponent<SignIn>().SignInMethod(UIEnums.UIScreenID.IPLContest);
                    }
                }
                break;
            case "IPLContestTerms":
                // The terms and info buttons open the same screen and differ only in this static
                // flag on IplContestTermsUI.
                IplContestTermsUI.showTerms = true;
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.IPLContestTermsAndInfo, true);
                break;
            case "IPLContestInfo":
                IplContestTermsUI.showTerms = false;
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.IPLContestTermsAndInfo, true);
                break;
            case "spBtnChallenges":
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.LiveChallenges, true);
                }
                break;
            case "IPLContestLastWeekWinner":
                if (OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    if (SingleTon<NetworkManager>.Instance.IsLoggedIn && !SingleTon<NetworkManager>.Instance.isGuest)
                    {
                        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.LastWeeksWinnerScreen, true);
                    }
                    else if(PrivadorFb.GetInstance().IsLoggedIn() || PrivadorGPGS.GetInstance().isLoggedIn())
                    {
                        iplLoginLoadingPanel.SetActive(true);
                        SingleTon<IPLContestManager>.Instance.Login((bool success, IPLContestManager.UserData data) => 
                        {
                            OnLoginToIPLContest(success, data, UIEnums.UIScreenID.LastWeeksWinnerScreen);
                        }, false);
                    }
                    else
                    {
                        signInPopUp.SetActive(true);
                        signInPopUp.gameObject.GetComponent<SignIn>().SignInMethod(UIEnums.UIScreenID.LastWeeksWinnerScreen);
                    }
                }
                break;
            case "spBtnBatStore":
                // whatToShowOnStoreScreen picks the store section to open; the Storebutton case
                // sets it to empty.
                SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Bats";
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Store, true);
                break;
            case "spBtnBowlStore":
                SingleTon<GameManager>.Instance.whatToShowOnStoreScreen = "Balls";
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Store, true);
                break;
            case "spBtnIPL":
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    // Tournament buttons set GameMode to Tournament and pass a filter through
                    // whatToShowOnTournamentScreen: empty for the generic buttons, "IPL" here.
                    SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen = "IPL";
                    SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Tournament;
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments, true);
                }
                break;
            case "spBtntrivia":
                Debug.Log("Triva Clicked");
                if (OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Trivia_scene");
                }
                    break;
            case "spbtnSuperSixes":
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.SuperSixesScreen, true);
                break;

            case "FriendsChallengeBtn":
                if (SingleTon<StoreManager>.Instance.IsAlreadyPurchased(StoreManager.StoreItems.OfflineMode) || OnlinedConnectivity.Instance.IsNetReachable(true))
                {
                    UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ChallengeFriendScreen, true);
                }
                break;
        }

        EnablePlayerModel(IsOpen);
    }

    void EarnCoins (bool res)
	{
                // Grants WatchVideoRewardCoins only when the video reports completion; in both
                // cases the button is refreshed, since another ad may not be ready yet.
                if(res) {
			Debug.Log ("Reward coins earned .. video complete");
			Debug.Log ("Reward coins : " + SingleTon<GameManager>.Instance.ProjectSettings.WatchVideoRewardCoins);
			SingleTon<StoreManager> .Instance.AddCoins (SingleTon<GameManager>.Instance.ProjectSettings.WatchVideoRewardCoins, false);
		}
		CheckForRewardVideo ();
	}

    /// <summary>
    /// Callback for IPLContestManager.Login from CheckForContestScreen and the contest buttons;
    /// screenId carries the screen chosen by the caller.
    /// </summary>
    void OnLoginToIPLContest(bool Success, IPLContestManager.UserData userdata, UIEnums.UIScreenID screenId)
    {
        // Navigation happens only if the loading panel is still showing and the main menu is still
        // the current scene. A login that finishes after the user has left does nothing; a failed
        // one hides the panel.
        if(Success && iplLoginLoadingPanel.activeSelf && SingleTon<GameManager>.Instance.GetCurrentScene() == GameConsts.Enums.Scenes.MainMenu)
        {
            iplLoginLoadingPanel.SetActive(false);
            UIScreenManager.Instance.GoToScreen(screenId, true);
        }
        else if (!Success)
        {
            iplLoginLoadingPanel.SetActive(false);
        }
    }

    public void OnMenuSceneEntered()
    {
        if(SingleTon<NetworkManager>.Instance.IsLoggedIn)
        {
            ShowPreviousContestWinners();
        }
    }

    void ShowPreviousContestWinners()
    {
        // A missing key reads as week 1. Example: saved 3, current 4 and previous 3 shows the
        // week-end popup and saves 4; on the next entry, saved 4 equals current 4, so nothing
        // shows until the week changes again.
        int savedWeek = PlayerPrefs.GetInt("IPLContestSavedWeek", 1);
        if(savedWeek != SingleTon<IPLContestManager>.Instance.currentContestWeek && SingleTon<IPLContestManager>.Instance.prevContestWeek > 0)
        {
            if(iplContestWeekEndPopUp != null)
            {
                iplContestWeekEndPopUp.SetActive(true);
            }
            PlayerPrefs.SetInt("IPLContestSavedWeek", SingleTon<IPLContestManager>.Instance.currentContestWeek);
        }
    }

    void EnableIPLContestEnterButton()
    {
    }

    IEnumerator LoadingCoinsStore() {
        // The one-second wait leaves the insufficient-coins message on screen; the store then
        // opens on its coins tab, and ExitPoup is hidden only after navigation.
        yield return new WaitForSeconds(1.0f);

        StoreObject.GetComponent<Store> ().curStoreType = GameConsts.Enums.StoreITemType.COINS;

        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Store, true);
        ExitPoup.SetActive(false);
    }

    void ShowBuyGameModePopup(string text)
    {
        // Opens ExitPoup directly, without going through the shared show flag.
        ExitPopupTxt.text = TextUtils.Get(Locale.CONFIRM_ITEM_PURCHASE) + " " + text + " ?";
        ExitPoup.SetActive(true);
    }

    IEnumerator ShowMyTeamInfo(float duration)
    {
        if (_myTeamInfo == null)
        {
            yield return null;
        }
        // Opens the info panel after one second, keeps it open for duration seconds, then closes
        // it.
        yield return new WaitForSeconds(1.0f);
        _myTeamInfo.SetBool(IsOpen_AnimID, true);				
        yield return new WaitForSeconds(duration);
        CloseMyTeamInfo();
    }

    void loadGamemode()
    {        
        // Loads a quick match only if item 19 is recorded as purchased.
        if(SingleTon<StoreManager>.Instance.IsAlreadyPurchased(19, false)) {
            SetQuickMatchConditions();
            SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
        }
    }

    void CloseMyTeamInfo()
    {
        // The info animators are not assigned on this screen; with none, there is nothing to close.
        if (_myTeamInfo != null)
        {
            _myTeamInfo.SetBool(IsOpen_AnimID, false);
        }
    }

    IEnumerator ShowSettingsInfo(float duration)
    {
        if (_settingsInfo == null)
        {
            yield return null;
        }
        // Same timing as ShowMyTeamInfo, for the settings info panel.
        yield return new WaitForSeconds(1.0f);
        _settingsInfo.SetBool(IsOpen_AnimID, true);
        yield return new WaitForSeconds(duration);
        CloseSettingsInfo();
    }

    IEnumerator ShowStoreInfo(float duration)
    {
        if (_storeInfo == null)
        {
            yield return null;
        }
        // Same timing as ShowMyTeamInfo, for the store info panel.
        yield return new WaitForSeconds(1.0f);
        _storeInfo.SetBool(IsOpen_AnimID, true);
        yield return new WaitForSeconds(duration);
        CloseStoreInfo();
    }

    void CloseSettingsInfo()
    {
        if (_settingsInfo != null)
        {
            _settingsInfo.SetBool(IsOpen_AnimID, false);
        }
    }

    void CloseStoreInfo()
    {

        // Also checks the animator's current bool, so closing an already closed panel sets
        // nothing.
        if (_storeInfo != null && _storeInfo.GetBool(IsOpen_AnimID))
        {
            _storeInfo.SetBool(IsOpen_AnimID, false);
        }
    }

    void OnDisable()
    {
        // Mirrors OnEnable: hides the coin display and detaches the escape handler.
        if(CoinsDisplay.Instance)
        {
            CoinsDisplay.Instance.EnableCoinDisplay(false);
        }
        onEscape -= OnEscape;
    }

    private void ModifyGPGSSprite()
    {
        // Gray sprite when the GPGS instance exists but is signed out; highlight sprite when it is
        // signed in or when GetInstance returns null.
        if (PrivadorGPGS.GetInstance() != null && !PrivadorGPGS.GetInstance().isLoggedIn())
        {
            if (_gpgsIMG && grayGPGS != null  && _gpgsIMG.sprite != grayGPGS)
            {
                _gpgsIMG.sprite = grayGPGS;
            }
        }
        else
        {
            if (_gpgsIMG && highLightGPGS != null && _gpgsIMG.sprite != highLightGPGS)
            {
                _gpgsIMG.sprite = highLightGPGS;
            }
        }
    }

    public string appUrl;

    public void OnEscape()
    {
        // Checks run in priority order and each consumes one press: guard flags first, then the
        // sign-in, recharge and continue popups, then the exit prompt or a return to the Story
        // panel.
        if(dontCallOnEscape)
        {
            dontCallOnEscape = false;
            return;
        }

        // The test-match and version flags are only cleared here; this method does not hide their
        // popups.
        if(isTestModeNewMatchPopupActive)
        {
            isTestModeNewMatchPopupActive = false;
            return;
        }

        if(isLiveEventsInternetPopupActive)
        {
            isLiveEventsInternetPopupActive = false;
            liveEventInternetPopup.SetActive(false);
            return;
        }

        if(isVersionUpdatePopupActive)
        {
            isVersionUpdatePopupActive = false;
            return;
        }

        if (signInPopUp != null && signInPopUp.activeSelf)
        {
            signInPopUp.SetActive(false);
            return;
        }
            
        // ShowRechargePopUP and ShowContinueScreen close their popups by flipping the shared show
        // flag.
        if (rechargePoup != null && rechargePoup.activeSelf)
        {
            ShowRechargePopUP();
        } 
        else if (continueNewPopup.activeSelf)
        {
            ShowContinueScreen();
        }
        else if (modesPanels[0].activeInHierarchy)
        {
            ShowExitPopup();
        }
        else
        {
            ActivateModePanel(GameConsts.Enums.MMMode.Story);
        }
    }

    void SetQuickMatchConditions()
    {
        SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.QuickPlay;

        // Quick play is a fixed 3-over match between random teams.
        SingleTon<GameManager>.Instance.numberOfOvers = 3;
        SetRandomTeams();
    }

    public static void SetRandomTeams()
    {
        // TeamA is drawn from the available teams minus Afghanisthan. TeamB comes from a fresh
        // list minus TeamA, shuffled, taking the first entry, so Afghanisthan can still be TeamB.
        // Each draw needs at least one team left, or indexing throws.
        List<GameConsts.Enums.Nation> tempTeamsList = SingleTon<DataManager>.Instance.GetAvailableTeams(true);
        if(tempTeamsList.Contains(GameConsts.Enums.Nation.Afghanisthan)) {
            tempTeamsList.Remove(GameConsts.Enums.Nation.Afghanisthan);
        }
        SingleTon<GameManager>.Instance.TeamA = tempTeamsList[UnityEngine.Random.Range(0, tempTeamsList.Count)];
        tempTeamsList = SingleTon<DataManager>.Instance.GetAvailableTeams(true);
        if(tempTeamsList.Contains(SingleTon<GameManager>.Instance.TeamA)) {
            tempTeamsList.Remove(SingleTon<GameManager>.Instance.TeamA);
        }
        GlobalHelper.Shuffle<GameConsts.Enums.Nation>(tempTeamsList);
        SingleTon<GameManager>.Instance.TeamB = tempTeamsList[0];
    }

    void SetTimerModeConditions()
	{
        // Resets the timer, then sets India against Australia over 100 overs with swipe batting.
        SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.TimerMode;
        SingleTon<GameManager>.Instance.ResetTimerModeTime();
        SingleTon<GameManager>.Instance.BattingControlType = GameConsts.Enums.BattingControlsType.Swipe;
        SingleTon<GameManager>.Instance.numberOfOvers = 100;
        SingleTon<GameManager>.Instance.TeamA = GameConsts.Enums.Nation.India;
        SingleTon<GameManager>.Instance.TeamB = GameConsts.Enums.Nation.Australia;
	}

	void PlayContest()
	{
        SetTimerModeConditions();
        // Picks the indoor day or night stadium with roughly equal odds, depending on whether the
        // random number 0..99 is even.
        SingleTon<GameManager>.Instance.LoadLevel(UnityEngine.Random.Range(0, 100) % 2 == 0 ? GameConsts.Enums.Scenes.IndoorsDay : GameConsts.Enums.Scenes.IndoorsNight);  
	}

	void DisplayContestInfo()
	{
        // Opens the contest menu only for players not already in a contest, using the flag Awake
        // reads from PlayerPrefs.
        if(!SingleTon<GameManager>.Instance.isInContest)
        {   
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ContestMenu, true); 
        }
	}

	public void RateMyApp()
	{		
		// Opens appUrl, a public field the Inspector can set.
		Application.OpenURL(appUrl);
	}

	static bool isPrize = false;

		
}
