/*
 * Settings screen that mirrors shared game settings into two-state Scrollbar switches and writes
 * button presses back to those settings. Awake caches the switch components and child objects.
 * OnEnable reads GameManager and AudioManager to put each switch at 0 or 1, and OnClick, routed by
 * button name, updates both the switch and the matching setting. Opening the credits panel clears
 * the inherited canGoBack flag, and closing it by its button or by escape sets the flag again.
 * Update keeps the Facebook log-out button visible only while logged in.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;
using SVoice;
using System.Collections.Generic;
using Privador;
using Privador.InternetConnectivity;
using Privador.GameConsts;
using MeldeLia;
using System.Collections;

public class Options : UIScreen {
    public GameObject SwipeTapToggle; //0 swipe 1 tap
    public GameObject Difficulty; //0 Easy 1 Hard
    public Scrollbar TutorialToggle;
    public Scrollbar MusicToggle;
    public Scrollbar CommentatorToggle;
    public GameObject AudioManager, CameraView, contestScores;
    public Sprite[] gpgsGreySprites, gpgsGreenSprites;
    /// <summary>
    /// Scrollbar components fetched once in Awake from SwipeTapToggle, Difficulty and CameraView;
    /// OnClick writes through these, while OnEnable looks the same components up again.
    /// </summary>
    Scrollbar cameraViewToggle,InputToggle, difficultyToggle;
    private Button[] GoogleButtons;
    GameObject _creditsPanel, _gpgsButtonsPanel;
    Text _gSignInButtonTxt;
    Scrollbar _vibrationScroll;
    GameObject facebookBtn;
    GameObject removeAdsBtn;

    public override void Awake() {
        base.Awake();
        removeAdsBtn = GlobalHelper.FindChildGameObject(transform, "RemoveAdsBtn", true);
        InputToggle = SwipeTapToggle.GetComponent<Scrollbar>();
        difficultyToggle = Difficulty.GetComponent<Scrollbar>();
        cameraViewToggle= CameraView.GetComponent<Scrollbar>();
        // The contest scores entry is shown only if CustomScores reports AVAILABLE when Awake
        // runs; a later status change does not toggle it here.
        if (UIScreenManager.Instance.transform.GetComponentInChildren<CustomScores>().CurrentStatus == CustomScores.ContestStatus.AVAILABLE)
        {
            contestScores.SetActive(true);
        }
        else 
        {
            contestScores.SetActive(false);
        }
        // Replaces whatever was assigned to the public AudioManager field with the scene object
        // named "AudioManager"; OnEnable and the sound cases need it to carry an AudioManager
        // component.
        AudioManager = GameObject.Find("AudioManager");
        _vibrationScroll = GlobalHelper.FindChildGameObject(transform, "Vibration_ON_OFF_Toggle", true).GetComponent<Scrollbar>();
        _creditsPanel = GlobalHelper.FindChildGameObject(transform, "Credits_Panel", true);
        facebookBtn = GlobalHelper.FindChildGameObject(transform, "logOutFB", true);
    }

    private void OnEnable() {
        // Vibration on maps to 0 and off to 1, the same positions the Vibration_On and
        // Vibration_Off cases write.
        if (_vibrationScroll != null && SingleTon<GameManager>.Instance) {
            _vibrationScroll.value = SingleTon<GameManager>.Instance.DeviceVibration ? 0 : 1;
        }
        // A control type of 0 is shown as 0, otherwise the switch takes the type minus one; for
        // example type 2 gives 1 and type 1 gives 0.
        SwipeTapToggle.GetComponent<Scrollbar>().value = (int)SingleTon<GameManager>.Instance.BattingControlType != 0 ? (int)SingleTon<GameManager>.Instance.BattingControlType - 1 : 0;
        Difficulty.GetComponent<Scrollbar>().value = (int)SingleTon<GameManager>.Instance.GameDifficulty;
        CameraView.GetComponent<Scrollbar>().value= (int)SingleTon<GameManager>.Instance.CameraView;
        // A muted effects flag puts the sound switch at 1, the position Sound_Off writes.
        if (AudioManager.GetComponent<AudioManager>().MuteSFX)
            MusicToggle.value = 1;
        else
            MusicToggle.value = 0;

        if (CommentatorToggle != null && SingleTon<GameManager>.Instance)
        {
            // The language's enum value becomes the switch position, so it lines up with the 0 for
            // English and 1 for Hindi written by the language cases.
            CommentatorToggle.value = (int)SingleTon<GameManager>.Instance.GameLanguage;
        }
    }

    public override void Update() {
        base.Update();
        // Checked every frame, so the log-out button appears or hides as soon as the Facebook
        // login state changes.
        if (facebookBtn) {
            facebookBtn.SetActive(PrivadorFb.GetInstance().IsLoggedIn());
        }
    }

    public override void OnClick(Button button) {
        base.OnClick(button);
        // Dispatch is by the clicked GameObject's name, so renaming a button in the scene stops
        // its case from running without any error.
        switch (button.name) {
            case "Tutorial":
                // Removing the saved tutorial status makes the tutorials count as not yet seen
                // before the main menu is opened.
                SaveManager.DeleteKey("TutorialStatus");
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.MainMenu, true);
                break;

            case "Credits":

                if (!_creditsPanel.activeSelf) {
                    _creditsPanel.SetActive(true);
                }
                // Blocks the screen's back navigation while the credits panel is up; Credits_B or
                // OnEscape lifts the block.
                canGoBack = false;
                break;
            case "Sound_On":
                MusicToggle.value = 0f;
                // The mute flag is set before ChangeMusicVolume so the volume update sees the new
                // state, and SaveInstance then stores it.
                AudioManager.GetComponent<AudioManager>().MuteSFX = false;
                AudioManager.GetComponent<AudioManager>().ChangeMusicVolume();
                AudioManager.GetComponent<AudioManager>().SaveInstance();
                break;

            case "Sound_Off":

                MusicToggle.value = 1f;
                AudioManager.GetComponent<AudioManager>().MuteSFX = true;
                AudioManager.GetComponent<AudioManager>().ChangeMusicVolume();
                AudioManager.GetComponent<AudioManager>().SaveInstance();
                break;

            case "Vibration_On":
                SingleTon<GameManager>.Instance.DeviceVibration = true;
                if (_vibrationScroll) {
                    _vibrationScroll.value = 0;
                }
                break;
            case "Vibration_Off":
                SingleTon<GameManager>.Instance.DeviceVibration = false;
                if (_vibrationScroll) {
                    _vibrationScroll.value = 1;
                }
                break;
            case "Tutorial_On":
                TutorialToggle.value = 0f;
                SaveManager.DeleteKey("TutorialStatus");
                break;
            case "Tutorial_Off":
                TutorialToggle.value = 1f;
                // Each tutorial's bit (bowling, swipe, tap) set, so none runs.
                SaveManager.SetInt("TutorialStatus", 7);
                break;
            case "Swipe_Input":
                InputToggle.value = 0;
                SingleTon<GameManager>.Instance.BattingControlType = Privador.GameConsts.Enums.BattingControlsType.Swipe;
                break;
            case "Tap_Input":
                InputToggle.value = 1;
                SingleTon<GameManager>.Instance.BattingControlType = Privador.GameConsts.Enums.BattingControlsType.Tap;
                break;

            case "EasyBTN":
                difficultyToggle.value = 0;
                SingleTon<GameManager>.Instance.GameDifficulty = Privador.GameConsts.Enums.GameDiffulty.Easy;
                break;
            case "HardBTN":
                difficultyToggle.value = 1;
                SingleTon<GameManager>.Instance.GameDifficulty = Privador.GameConsts.Enums.GameDiffulty.Hard;
                break;
            case "LanguageEnglish":
                SingleTon<GameManager>.Instance.GameLanguage = Privador.GameConsts.Enums.Language.English;
                CommentatorToggle.value = 0f;
                break;
            case "LanguageHindi":

                // Hindi becomes the language only once its commentary is flagged as downloaded at
                // Hindi's index; otherwise the language and switch stay as they were and a popup
                // explains why.
                if (SingleTon<GameManager>.Instance.isCommentaryDownloaded[(int)Privador.GameConsts.Enums.Language.Hindi])
                {
                    SingleTon<GameManager>.Instance.GameLanguage = Privador.GameConsts.Enums.Language.Hindi;
                    CommentatorToggle.value = 1f;
                }
                else {
                    string message = string.Empty;
                    // With a reachable network the popup reports the download as in progress,
                    // without one it reports it as failed.
                    if (OnlinedConnectivity.Instance.IsNetReachable(false)) message = TextUtils.Get(Locale.COMMENTARY_DOWNLOADING_IN_PROGRESS);
                    else message = TextUtils.Get(Locale.COMMENTARY_DOWNLOADING_FAILED);
                    UIPopUpManager.Instance.ShowPopup(string.Empty , message);
                }
                break;
            case "Achievements":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowAchievements());
                break;
            case "LeaderBoards":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowLeaderBoards());
                break;
            case "SignIn":
                StartCoroutine(PrivadorGPGS.GetInstance().ShowAchievements());
                break;
            case "G_SignIn":
                // One button serves both ways: it signs in when logged out and signs out when
                // logged in.
                if (!PrivadorGPGS.GetInstance().isLoggedIn()) {
                    PrivadorGPGS.GetInstance().Activate(null, false);
                } else {
                    PrivadorGPGS.GetInstance().SignOut();
                }
                break;
            case "Credits_B":
                _creditsPanel.SetActive(false);
                canGoBack = true;
                break;
            case "RemoveAdsBtn":
                SingleTon<StoreManager>.Instance.PurchaseItem(StoreManager.StoreItems.RemoveAds);
                break;
            case "Btn_RevivePack":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ReviveUIScreen, true);
                break;
            case "ContestHighScores":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ContestHighScores, true);
                break;
            case "logOutFB":
                PrivadorFb.GetInstance().LogOut();
                break;
            case "FrontBTN":
                cameraViewToggle.value = 0;
                SingleTon<GameManager>.Instance.CameraView = Privador.GameConsts.Enums.CameraView.Front;
                break;
            case "BackBTN":
                cameraViewToggle.value = 1;
                SingleTon<GameManager>.Instance.CameraView = Privador.GameConsts.Enums.CameraView.Back;
                break;
        }
    }

    /// <summary>
    /// Gives each button the sprite at its own index from the grey set when signed out or the green
    /// set when signed in, so both sprite arrays must be at least as long as the button array.
    /// </summary>
    private void SetGpgsButtons(Button[] googleButtons) {
        for (int i = 0; i < googleButtons.Length; i++) {
            if (!PrivadorGPGS.GetInstance().isLoggedIn()) {
                googleButtons[i].GetComponent<Image>().overrideSprite = gpgsGreySprites[i];
            } else {
                googleButtons[i].GetComponent<Image>().overrideSprite = gpgsGreenSprites[i];
            }
        }
    }

    void OnEscape() {
        if (_creditsPanel.activeSelf) {
            _creditsPanel.SetActive(false);
            // Hides the credits panel and restores back navigation only at the end of the frame
            // rather than at once.
            StartCoroutine("SetCanGoBack");
        }
    }

    IEnumerator SetCanGoBack() {
        // Waiting for the end of the frame keeps canGoBack false for the rest of the frame in
        // which the panel closed.
        yield return new WaitForEndOfFrame();
        canGoBack = true;
    }
}
