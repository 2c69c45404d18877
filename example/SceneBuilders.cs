using System;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Plays each scene's part: creates its root objects with the program's own components and sets
    /// what the scene holds (screen ids, the buttons the screens handle by name, server URLs).
    /// </summary>
    public static class SceneBuilders
    {
        public static void Register(string serverUrl)
        {
            Host.RegisterScene("Logos", () => BuildSplash(serverUrl));
            Host.RegisterScene("Menu", () => BuildMenu(serverUrl));
            Host.RegisterScene("Ads", BuildAds);
            Host.RegisterScene("Trivia_scene", () => BuildTrivia(serverUrl));
        }

        static void BuildSplash(string serverUrl)
        {
            GameObject root = new GameObject("Logos");
            Logos logos = root.AddComponent<Logos>();
            GameObject sponsor = Child("SponsorLogo", root.transform, typeof(Image), typeof(Brandeditem));
            sponsor.GetComponent<Brandeditem>().itemType = Branding.BrandPlacement.Splash;
            logos.logos = new[] { Child("CompanyLogo", root.transform, typeof(Image)), sponsor };
            GameObject loading = Child("LoadingScreen", root.transform);
            Label(loading.transform, "LoadingText", "Loading game data...");
            loading.SetActive(false);
            logos.bundleVersionChecker = Child("BundleVersionChecker", root.transform).AddComponent<BundleVersionChecker>();
            logos.bundleVersionChecker.url = serverUrl;
            logos.serverTimerGetter = Child("ServerTimerGetter", root.transform).AddComponent<ServerTimerGetter>();
            logos.serverTimerGetter.url = serverUrl;
        }

        static void BuildMenu(string serverUrl)
        {
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<UIScreenManager>();
            new GameObject("UIHelper").AddComponent<Privador.UI.UIHelper>();

            GameObject credits = Screen<CreditsUI>(canvas.transform, "Credits", UIEnums.UIScreenID.Credits);
            Credits scroller = credits.AddComponent<Credits>();
            scroller.m_CreditsTextFile = Resources.Load<TextAsset>("Credits");
            scroller.m_CreditsDisplay = Label(credits.transform, "CreditsText", "").GetComponent<Text>();

            GameObject terms = Screen<IplContestTermsUI>(canvas.transform, "IPLContestTermsAndInfo", UIEnums.UIScreenID.IPLContestTermsAndInfo);
            IplContestTermsUI termsUI = terms.GetComponent<IplContestTermsUI>();
            termsUI.termsPanel = Child("TermsPanel", terms.transform);
            Label(termsUI.termsPanel.transform, "TermsText", "Contest terms and conditions");
            termsUI.infoPanel = Child("InfoPanel", terms.transform);
            Label(termsUI.infoPanel.transform, "InfoText", "How the contest works");
            ButtonNamed(terms.transform, "Close");
            terms.SetActive(false);

            GameObject winners = Screen<LastWeeksWinnerScreen>(canvas.transform, "LastWeeksWinnerScreen", UIEnums.UIScreenID.LastWeeksWinnerScreen);
            ButtonNamed(winners.transform, "Close");
            winners.SetActive(false);

            BuildStore(canvas.transform);
            BuildOptions(canvas.transform);
            new GameObject("PrivadorGPGS").AddComponent<MeldeLia.PrivadorGPGS>();
            new GameObject("PrivadorAnalytics").AddComponent<PrivadorAnalytics>();
            GameObject signIn = Child("SignInPopup", canvas.transform, typeof(SignIn));
            Label(signIn.transform, "SignInText", "Sign in with Google or Facebook to take part");
            SignIn signInPopup = signIn.GetComponent<SignIn>();
            signInPopup.Google = ButtonNamed(signIn.transform, "Google");
            signInPopup.Facebook = ButtonNamed(signIn.transform, "Facebook");
            signInPopup.Close = ButtonNamed(signIn.transform, "Close");
            signIn.SetActive(false);
            ButtonNamed(Child("InviteFriends", canvas.transform, typeof(InviteFriendsManager)).transform, "Invite");
            GameObject matchMaker = new GameObject("MatchMaker", typeof(HttpWebHelper));
            matchMaker.AddComponent<MatchMaker>().rootUrl = serverUrl + "/matchmaking";
            BuildTournaments(canvas.transform);

            GameObject popups = Child("PopUps", canvas.transform);
            popups.AddComponent<UIPopUpManager>();
            GameObject popup = Child("Popup", popups.transform);
            Label(popup.transform, "Title", "");
            Label(popup.transform, "Message", "");
            ButtonNamed(popup.transform, "Yes");
            ButtonNamed(popup.transform, "No");
            ButtonNamed(popup.transform, "Ok");

            GameObject defaultUI = Child("DefaultUI", canvas.transform);
            defaultUI.AddComponent<DefaultUI>();
            GameObject exit = Child("ExitPopup", defaultUI.transform);
            Label(exit.transform, "ExitText", TextUtils.Get(Locale.CONFIRM_EXIT_TITLE));
            ButtonNamed(exit.transform, "Yes");
            ButtonNamed(exit.transform, "No");
        }

        // The ad plug-in test screen: a toggle per network, and the buttons that act on the chosen one.
        static void BuildAds()
        {
            GameObject canvas = new GameObject("NormetixPluginManager", typeof(NormetixPluginManager));
            ToggleGroup group = Child("Networks", canvas.transform, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
            foreach (string network in new[] { "Addappter", "Vungle", "Mobvista", "InMobi", "Pokkt", "StartApp", "Mobfox", "IronSource", "FacebookAds" })
            {
                Child(network, group.transform, typeof(Toggle)).GetComponent<Toggle>().group = group;
            }
            foreach (string action in new[] { "RequestBanner", "ShowBanner", "HideBanner", "RequestInterstitial", "ShowInterstitial", "RequestVideo", "ShowVideo" })
            {
                ButtonNamed(canvas.transform, action);
            }
        }

        // The store screen, the revive packs and the coin counter, with the store's managers.
        static void BuildStore(Transform canvas)
        {
            // The scene holds one item per store-data row.
            SingleTon<DataManager>.Instance.LoadStoreData();
            _ = SingleTon<Privador.StoreManager>.Instance;
            GameObject store = Screen<Store>(canvas, "Store", UIEnums.UIScreenID.Store);
            foreach (string tab in new[] { "BAT", "BALL", "PACKS", "COINS" })
            {
                ButtonNamed(store.transform, tab);
            }
            var items = SingleTon<Privador.GameManager>.Instance.StoreInfo;
            for (int i = 0; i < items.Count; i++)
            {
                Button item = ButtonNamed(store.transform, "Item" + i);
                StoreItemID id = item.gameObject.AddComponent<StoreItemID>();
                id.itemID = i;
                id.type = items[i].ItemType;
                Label(item.transform, "Name", "");
                Label(item.transform, "Price", "");
            }
            GameObject inApp = Child("InApp", store.transform);
            foreach (string sku in new[] { "AlphaPack", "UmpteenPack", "JumboPack", "MammothPack", "ColossalPack", "RemoveAds", "CoinsDoubler", "OfflineMode" })
            {
                ButtonNamed(inApp.transform, sku);
            }
            store.SetActive(false);

            GameObject revive = Screen<ReviveUIScreen>(canvas, "ReviveUIScreen", UIEnums.UIScreenID.ReviveUIScreen);
            foreach (string pack in new[] { "NOVICE", "MASTER", "LEGEND" })
            {
                ButtonNamed(revive.transform, pack);
            }
            GameObject noInternet = Child("Coins_Loading_Window", revive.transform);
            Label(noInternet.transform, "Message", TextUtils.Get(Locale.NO_INTERNET));
            ButtonNamed(noInternet.transform, "BacktoRevivePacks");
            revive.SetActive(false);

            GameObject coins = new GameObject("CoinsDisplay");
            Label(coins.transform, "Coins", "");
            coins.AddComponent<CoinsDisplay>();
        }

        // The settings screen, the scene's AudioManager it looks up by name, and the score contest
        // under the screens that it asks about.
        static void BuildOptions(Transform canvas)
        {
            new GameObject("AudioManager", typeof(AudioManager));
            Child("CustomScores", canvas, typeof(CustomScores));
            GameObject options = Screen<Options>(canvas, "Options", UIEnums.UIScreenID.Options);
            foreach (string name in new[] { "Sound_On", "Sound_Off", "Vibration_On", "Vibration_Off", "Swipe_Input", "Tap_Input", "EasyBTN", "HardBTN",
                "FrontBTN", "BackBTN", "LanguageEnglish", "LanguageHindi", "Tutorial", "Tutorial_On", "Tutorial_Off", "G_SignIn", "Achievements",
                "LeaderBoards", "logOutFB", "RemoveAdsBtn", "Btn_RevivePack", "ContestHighScores", "Credits" })
            {
                ButtonNamed(options.transform, name);
            }
            GameObject creditsPanel = Child("Credits_Panel", options.transform);
            ButtonNamed(creditsPanel.transform, "Credits_B");
            creditsPanel.SetActive(false);
            options.SetActive(false);
        }

        // The tournament screens: the team picker, the semi-finals, the match centre (a screen with
        // no code of its own), and the scene's team flags.
        static void BuildTournaments(Transform canvas)
        {
            GameObject tournament = Screen<Privador.Tournaments.Tournament>(canvas, "Tournaments", UIEnums.UIScreenID.Tournaments);
            ScrollViewCanvas carousel = Child("TeamScroll", tournament.transform).AddComponent<ScrollViewCanvas>();
            carousel.SeletedMode = ScrollViewCanvas.SelectionMode.TournamentTeamSelectionMode;
            carousel.moveVal = 800;
            carousel.SwapScreen = (RectTransform)Child("Content", carousel.transform).transform;
            // One page a team: the sixteen international teams.
            carousel.SwapScreen.sizeDelta = new Vector2(800 * 16, 480);
            carousel.PrevBtn = Child("Prev", carousel.transform);
            carousel.NextBtn = Child("Next", carousel.transform);
            ButtonNamed(tournament.transform, "Play");
            tournament.SetActive(false);

            GameObject semis = Screen<SemiFinalsDisplay>(canvas, "SemiFinals", UIEnums.UIScreenID.Tournaments_SemiFinal);
            for (int i = 1; i <= 4; i++)
            {
                Child("Flag_" + i, semis.transform, typeof(Image));
            }
            ButtonNamed(semis.transform, "Next");
            semis.SetActive(false);

            Screen<UIScreen>(canvas, "MatchCenter", UIEnums.UIScreenID.Tournaments_MatchCenter).SetActive(false);

            ResourceItems flags = new GameObject("Resources").AddComponent<ResourceItems>();
            // A blank flag a team, named after it, at the team's value - 1.
            flags.TeamImages_Edge = new Sprite[(int)Privador.GameConsts.Enums.Nation.Custom];
            for (int i = 0; i < flags.TeamImages_Edge.Length; i++)
            {
                flags.TeamImages_Edge[i] = new Sprite { name = ((Privador.GameConsts.Enums.Nation)(i + 1)).ToString() };
            }
        }

        // The trivia quiz: the game manager with its readers (the config URL on the game server),
        // the quiz canvas with its panels and the button callbacks the scene wires, the tick sound,
        // and the contest's task end screen.
        static void BuildTrivia(string serverUrl)
        {
            GameObject manager = new GameObject("TriviaGameManager");
            TRIVIA.TRIVIA_GameManager game = manager.AddComponent<TRIVIA.TRIVIA_GameManager>();
            manager.GetComponent<TRIVIA.TRIVIA_ConfigReader>().configURL = serverUrl + "/gamedata/files/trivia/TriviaConfig.json";
            GameObject sound = new GameObject("TriviaSound", typeof(AudioSource));
            sound.AddComponent<TRIVIA.TRIVIA_SoundManager>().timeManager = manager.GetComponent<TRIVIA.TRIVIA_TimeManager>();

            GameObject canvas = new GameObject("TriviaCanvas", typeof(CanvasGroup));
            TRIVIA.TRIVIA_UIManager ui = canvas.AddComponent<TRIVIA.TRIVIA_UIManager>();
            // Prefabs are kept under an inactive holder, out of the scene's view.
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            ui.lifePrefab = Child("Life", prefabs.transform, typeof(Image));
            Label(ui.lifePrefab.transform, "Text", "life");
            ui.bonusPopupPrefab = Child("BonusPopup", prefabs.transform);
            ui.bonusPopupPrefab.AddComponent<TRIVIA.TRIVIA_BonusTimePopup>().bonusTxt = Label(ui.bonusPopupPrefab.transform, "Text", "").GetComponent<Text>();
            ui.defaultColor = Color.white;
            ui.CorrectAnswerColor = Color.green;
            ui.WrongAnswerColor = Color.red;

            ui.FetchingDataPanel = Child("FetchingData", canvas.transform);
            Label(ui.FetchingDataPanel.transform, "Text", "Fetching questions...");
            ui.StartBtn_panel = Child("StartPanel", canvas.transform);
            ui.StartPanelInfo_Txt = Label(ui.StartBtn_panel.transform, "Info", "").GetComponent<Text>();
            ButtonNamed(ui.StartBtn_panel.transform, "Start").onClick.AddListener(ui.OnStartBtnClick);

            ui.QuestionPopup_panel = Child("QuestionPanel", canvas.transform);
            Transform question = ui.QuestionPopup_panel.transform;
            ui.timerTxt = Label(question, "Timer", "").GetComponent<Text>();
            ui.bonusTimeBG = Child("BonusTime", question, typeof(Image)).GetComponent<Image>();
            ui.bonusTimeTxt = Label(ui.bonusTimeBG.transform, "Text", "").GetComponent<Text>();
            ui.lifePanel = Child("Lives", question);
            ui.questionCounter = Label(question, "Counter", "").GetComponent<Text>();
            ui.questionTxt = Label(question, "Question", "").GetComponent<Text>();
            ui.options = new System.Collections.Generic.List<TRIVIA.TRIVIA_OptionObject>();
            for (int i = 1; i <= 4; i++)
            {
                // The answer text sits beside its button so that it shows among the screen's texts.
                TRIVIA.TRIVIA_OptionObject option = Child("Answer" + i, question).AddComponent<TRIVIA.TRIVIA_OptionObject>();
                option.optionTxt = Label(option.transform, "Text", "").GetComponent<Text>();
                Button button = ButtonNamed(option.transform, "Option" + i);
                option.ButtonImg = button.GetComponent<Image>();
                button.onClick.AddListener(() => ui.OnOptionBtnClick(option));
                ui.options.Add(option);
            }
            TRIVIA.TRIVIA_PowerupManager powerups = manager.GetComponent<TRIVIA.TRIVIA_PowerupManager>();
            powerups.powerUp1 = ButtonNamed(question, "Powerup1");
            powerups.power1Progress = Child("Powerup1Progress", question, typeof(Image)).GetComponent<Image>();
            powerups.powerUp2 = ButtonNamed(question, "Powerup2");
            powerups.power2progress = Child("Powerup2Progress", question, typeof(Image)).GetComponent<Image>();
            powerups.powerUp1.interactable = powerups.powerUp2.interactable = false;
            powerups.powerUp1.onClick.AddListener(() => powerups.usePowerup(1));
            powerups.powerUp2.onClick.AddListener(() => powerups.usePowerup(2));

            ui.BackButton = ButtonNamed(canvas.transform, "Back").gameObject;
            ui.BackButton.GetComponent<Button>().onClick.AddListener(ui.BackButtonClick);
            ui.MainMenuConfirmDialog = Child("MainMenuConfirm", canvas.transform);
            Label(ui.MainMenuConfirmDialog.transform, "Text", "Quit to the main menu?");
            ButtonNamed(ui.MainMenuConfirmDialog.transform, "Yes").onClick.AddListener(() => ui.QuitToMainMenuConfirm(true));
            ButtonNamed(ui.MainMenuConfirmDialog.transform, "No").onClick.AddListener(() => ui.QuitToMainMenuConfirm(false));
            ui.Continue_panel = Child("ContinuePanel", canvas.transform);
            ui.videoRewardInfo_Txt = Label(ui.Continue_panel.transform, "Info", "").GetComponent<Text>();
            ButtonNamed(ui.Continue_panel.transform, "WatchVideo").onClick.AddListener(ui.WatchVideoBtnClick);
            ButtonNamed(ui.Continue_panel.transform, "Cancel").onClick.AddListener(ui.CancelBtnClickFromContinue);
            ui.GameOverPanel = Child("GameOverPanel", canvas.transform);
            Label(ui.GameOverPanel.transform, "Text", "Game Over");
            ButtonNamed(ui.GameOverPanel.transform, "PlayAgain").onClick.AddListener(ui.PlayAgainBtnClick);
            ButtonNamed(ui.GameOverPanel.transform, "Menu").onClick.AddListener(ui.MainMenuButtonClickFromGameOver);

            GameObject taskEnd = Child("TaskEndScreen", canvas.transform, typeof(TaskEndScreen));
            ui.ContestEndScreen = taskEnd.GetComponent<TaskEndScreen>();
            ButtonNamed(taskEnd.transform, "Menu");
            taskEnd.SetActive(false);
        }

        static GameObject Screen<T>(Transform parent, string name, UIEnums.UIScreenID id) where T : UIScreen
        {
            GameObject go = Child(name, parent, typeof(T));
            go.GetComponent<T>().screenID = id;
            return go;
        }

        public static GameObject Child(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            go.transform.SetParent(parent, false);
            return go;
        }

        static GameObject Label(Transform parent, string name, string text)
        {
            GameObject go = Child(name, parent, typeof(Text));
            go.GetComponent<Text>().text = text;
            return go;
        }

        public static Button ButtonNamed(Transform parent, string name)
        {
            GameObject go = Child(name, parent, typeof(Image), typeof(Button));
            Label(go.transform, "Text", name);
            return go.GetComponent<Button>();
        }
    }
}
