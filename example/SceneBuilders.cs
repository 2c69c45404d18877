/*
 * Builds every scene's objects in code when Host loads that scene, since there are no scene files.
 * Register ties scene names to builder delegates. BuildMenu calls the other builders in an order
 * that matters, because later ones look up earlier objects by name under the shared "Canvas": the
 * main menu finds the sign-in and week-end popups, the leaderboard finds the winners screen, and
 * the beach screen copies "Overs". Each UIScreen is created with its screenID and then hidden. Row
 * templates sit under inactive holders. Child, Label and ButtonNamed give every button a text
 * holding its own name, which is what Program's Show and FindControl read.
 */
using System;
using System.Linq;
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
        /// <summary>
        /// Only delegates are stored here; no object is created until a scene's builder is invoked.
        /// The URL is captured by the lambdas that need it.
        /// </summary>
        public static void Register(string serverUrl)
        {
            Host.RegisterScene("Logos", () => BuildSplash(serverUrl));
            Host.RegisterScene("Menu", () => BuildMenu(serverUrl));
            // BuildAds needs no URL, so it is passed as a method group.
            Host.RegisterScene("Ads", BuildAds);
            // The 9Apps payment test screens (immediate-mode) and the SDK's callback listener.
            Host.RegisterScene("NineApps", () => new GameObject("SDKUnityCallbackListener", typeof(SDKUnityCallbackListener), typeof(TestingWrapper), typeof(Demo)));
            MatchScene.Register();
            Host.RegisterScene("Trivia_scene", () => BuildTrivia(serverUrl));
            Host.RegisterScene("KeeperMode", BuildKeeperMode);
        }

        /// <summary>
        /// The splash root holds the Logos component and everything it drives. All of its children
        /// stay active except LoadingScreen.
        /// </summary>
        static void BuildSplash(string serverUrl)
        {
            GameObject root = new GameObject("Logos");
            Logos logos = root.AddComponent<Logos>();
            // Image and Brandeditem are added when the object is created. The sponsor's placement
            // is set to the splash slot just after.
            GameObject sponsor = Child("SponsorLogo", root.transform, typeof(Image), typeof(Brandeditem));
            sponsor.GetComponent<Brandeditem>().itemType = Branding.BrandPlacement.Splash;
            // The logo order is company first, sponsor second.
            logos.logos = new[] { Child("CompanyLogo", root.transform, typeof(Image)), sponsor };
            GameObject loading = Child("LoadingScreen", root.transform);
            Label(loading.transform, "LoadingText", "Loading game data...");
            // The loading text is built hidden, so Show lists it only once something activates
            // LoadingScreen.
            loading.SetActive(false);
            logos.bundleVersionChecker = Child("BundleVersionChecker", root.transform).AddComponent<BundleVersionChecker>();
            // Both the version checker and the timer getter get the game server's URL from Main.
            logos.bundleVersionChecker.url = serverUrl;
            logos.serverTimerGetter = Child("ServerTimerGetter", root.transform).AddComponent<ServerTimerGetter>();
            logos.serverTimerGetter.url = serverUrl;
        }

        static void BuildMenu(string serverUrl)
        {
            // The services the screens use wake first.
            new GameObject("PrivadorGPGS").AddComponent<MeldeLia.PrivadorGPGS>();
            new GameObject("PrivadorAnalytics").AddComponent<PrivadorAnalytics>();
            // Every screen and popup built below is a child of this one Canvas, which holds the
            // UIScreenManager.
            GameObject canvas = new GameObject("Canvas");
            canvas.AddComponent<UIScreenManager>();
            new GameObject("UIHelper").AddComponent<Privador.UI.UIHelper>();

            // The terms screen holds two panels, both active within it, and a Close button. The
            // whole screen starts hidden.
            GameObject terms = Screen<IplContestTermsUI>(canvas.transform, "IPLContestTermsAndInfo", UIEnums.UIScreenID.IPLContestTermsAndInfo);
            IplContestTermsUI termsUI = terms.GetComponent<IplContestTermsUI>();
            termsUI.termsPanel = Child("TermsPanel", terms.transform);
            Label(termsUI.termsPanel.transform, "TermsText", "Contest terms and conditions");
            termsUI.infoPanel = Child("InfoPanel", terms.transform);
            Label(termsUI.infoPanel.transform, "InfoText", "How the contest works");
            ButtonNamed(terms.transform, "Close");
            terms.SetActive(false);

            // LastWeeksWinnerScreen must exist before BuildContests runs, because BuildLeaderboard
            // puts the previous week's rows under it by name.
            GameObject winners = Screen<LastWeeksWinnerScreen>(canvas.transform, "LastWeeksWinnerScreen", UIEnums.UIScreenID.LastWeeksWinnerScreen);
            ButtonNamed(winners.transform, "Close");
            winners.SetActive(false);

            // The store is built first among the larger screens. Its managers are touched before
            // any store screen component is added.
            BuildStore(canvas.transform);
            BuildOptions(canvas.transform);
            // The sign-in popup is a direct child of the canvas, and its name ends in "Popup", so
            // Show lists it whenever it is active. It is passed to the contest, friends and
            // multiplayer builders and found by name by the main menu.
            GameObject signIn = Child("SignInPopup", canvas.transform, typeof(SignIn));
            Label(signIn.transform, "SignInText", "Sign in with Google or Facebook to take part");
            SignIn signInPopup = signIn.GetComponent<SignIn>();
            signInPopup.Google = ButtonNamed(signIn.transform, "Google");
            signInPopup.Facebook = ButtonNamed(signIn.transform, "Facebook");
            signInPopup.Close = ButtonNamed(signIn.transform, "Close");
            signIn.SetActive(false);
            ButtonNamed(Child("InviteFriends", canvas.transform, typeof(InviteFriendsManager)).transform, "Invite");
            // BuildExhibition must come before BuildCoinsRewardsAndBeach, which copies the "Overs"
            // screen it creates.
            BuildExhibition(canvas.transform);
            BuildCoinsRewardsAndBeach(canvas.transform);
            GameObject matchMaker = new GameObject("MatchMaker", typeof(HttpWebHelper));
            matchMaker.AddComponent<MatchMaker>().rootUrl = serverUrl + "/matchmaking";
            BuildTournaments(canvas.transform);
            // BuildContests also creates IPLContestWeekEndPopup, which BuildMainMenu looks up
            // later.
            BuildContests(canvas.transform, signIn);
            BuildChallenges(canvas.transform, serverUrl);
            BuildFriends(canvas.transform, signIn);
            BuildMultiplayer(canvas.transform, signIn);
            // The main menu comes last among the screens because it finds SignInPopup and
            // IPLContestWeekEndPopup with canvas.Find. If either were missing, Find would return
            // null and .gameObject would throw.
            BuildMainMenu(canvas.transform);

            // Program.FindControl gives controls under this popup manager first claim on a click.
            // The single "Popup" child ends in "Popup", so Show lists it.
            GameObject popups = Child("PopUps", canvas.transform);
            popups.AddComponent<UIPopUpManager>();
            GameObject popup = Child("Popup", popups.transform);
            // Title and Message start empty, so Show prints nothing for them until they are
            // filled.
            Label(popup.transform, "Title", "");
            Label(popup.transform, "Message", "");
            ButtonNamed(popup.transform, "Yes");
            ButtonNamed(popup.transform, "No");
            ButtonNamed(popup.transform, "Ok");

            // Controls under DefaultUI share the popups' click priority. Unlike the other popups,
            // ExitPopup is not hidden here.
            GameObject defaultUI = Child("DefaultUI", canvas.transform);
            defaultUI.AddComponent<DefaultUI>();
            GameObject exit = Child("ExitPopup", defaultUI.transform);
            // The exit question's text comes from TextUtils for the current locale rather than a
            // fixed string.
            Label(exit.transform, "ExitText", TextUtils.Get(Locale.CONFIRM_EXIT_TITLE));
            ButtonNamed(exit.transform, "Yes");
            ButtonNamed(exit.transform, "No");
        }

        // The ad plug-in test screen: a toggle per network, and the buttons that act on the chosen one.
        static void BuildAds()
        {
            // The ad test scene has one root, named after and holding its manager.
            GameObject canvas = new GameObject("NormetixPluginManager", typeof(NormetixPluginManager));
            // The Networks object holds a ToggleGroup, and each network toggle joins it, so at
            // most one network is on at a time.
            ToggleGroup group = Child("Networks", canvas.transform, typeof(ToggleGroup)).GetComponent<ToggleGroup>();
            foreach (string network in new[] { "Addappter", "Vungle", "Mobvista", "InMobi", "Pokkt", "StartApp", "Mobfox", "IronSource", "FacebookAds", "Zedo" })
            {
                Child(network, group.transform, typeof(Toggle)).GetComponent<Toggle>().group = group;
            }
            // The seven action buttons sit directly under the root, beside the network list.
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
            // The instance is read and discarded, only so that the store manager is accessed
            // before the store screen exists.
            _ = SingleTon<Privador.StoreManager>.Instance;
            GameObject store = Screen<Store>(canvas, "Store", UIEnums.UIScreenID.Store);
            // The four tab buttons sit on the store screen itself.
            foreach (string tab in new[] { "BAT", "BALL", "PACKS", "COINS" })
            {
                ButtonNamed(store.transform, tab);
            }
            // Item buttons are numbered by row index. Row 0 becomes Item0, with itemID 0 and that
            // row's ItemType; an empty StoreInfo gives no item buttons.
            var items = SingleTon<Privador.GameManager>.Instance.StoreInfo;
            for (int i = 0; i < items.Count; i++)
            {
                Button item = ButtonNamed(store.transform, "Item" + i);
                StoreItemID id = item.gameObject.AddComponent<StoreItemID>();
                id.itemID = i;
                id.type = items[i].ItemType;
                // Name and Price start empty. Because they are under the button, once filled they
                // print as its label, like [Item0 "name / price"].
                Label(item.transform, "Name", "");
                Label(item.transform, "Price", "");
            }
            GameObject inApp = Child("InApp", store.transform);
            // The same five coin packs also appear on StoreCoinsScreen, built separately.
            foreach (string sku in new[] { "AlphaPack", "UmpteenPack", "JumboPack", "MammothPack", "ColossalPack", "RemoveAds", "CoinsDoubler", "OfflineMode" })
            {
                // Each in-app button holds the store item it sells.
                ButtonNamed(inApp.transform, sku).gameObject.AddComponent<StoreCoinItem>().itemID = Enum.Parse<Privador.StoreManager.StoreItems>(sku);
            }
            store.SetActive(false);

            // Three revive packs sit on their own screen, which starts hidden.
            GameObject revive = Screen<ReviveUIScreen>(canvas, "ReviveUIScreen", UIEnums.UIScreenID.ReviveUIScreen);
            foreach (string pack in new[] { "NOVICE", "MASTER", "LEGEND" })
            {
                ButtonNamed(revive.transform, pack);
            }
            // The no-connection window stays active inside the revive screen. Its message is the
            // localised NO_INTERNET text, and its button leads back to the packs.
            GameObject noInternet = Child("Coins_Loading_Window", revive.transform);
            Label(noInternet.transform, "Message", TextUtils.Get(Locale.NO_INTERNET));
            ButtonNamed(noInternet.transform, "BacktoRevivePacks");
            revive.SetActive(false);

            // CoinsDisplay lives outside the canvas. Its Coins text is created before the
            // component is added, so the child already exists when the component is attached.
            GameObject coins = new GameObject("CoinsDisplay");
            Label(coins.transform, "Coins", "");
            coins.AddComponent<CoinsDisplay>();
        }

        // The home screen: the mode panels (story, cricket, keeping, bikes), the mode buttons on its
        // carousel, the popups it opens, and the bike menu with its five bikes.
        static void BuildMainMenu(Transform canvas)
        {
            GameObject home = Screen<MainMenu>(canvas, "MainMenu", UIEnums.UIScreenID.MainMenu);
            // ScrollCheck is added beside MainMenu on the same object.
            home.AddComponent<ScrollCheck>();
            MainMenu menu = home.GetComponent<MainMenu>();
            // Both lookups need objects built earlier by BuildMenu and BuildContests. The main
            // menu keeps references rather than searching again.
            menu.signInPopUp = canvas.Find("SignInPopup").gameObject;
            menu.iplContestWeekEndPopUp = canvas.Find("IPLContestWeekEndPopup").gameObject;
            // The contest login's loading panel, hidden until a login starts.
            menu.iplLoginLoadingPanel = Child("IPLLoginLoadingPopup", canvas);
            menu.iplLoginLoadingPanel.SetActive(false);
            // The panel order is fixed and used by index below: 0 holds the tiles, 1 the cricket
            // scroll, 2 KeepingPlay, and 3 the bike menu.
            menu.modesPanels = new[] { Child("StoryPanel", home.transform), Child("CricketPanel", home.transform), Child("KeepingPanel", home.transform), Child("BikePanel", home.transform) };
            // All of these buttons sit directly on the home screen, outside the four mode panels,
            // so they remain while the panels switch.
            foreach (string name in new[] { "spBtnStory", "spBtnCricket", "spBtnKeeping", "spBtnBikeMode", "Store", "Coins", "Options", "GPGS", "Rewards", "ContestMenuBtn", "FriendsChallengeBtn", "spBtnBatStore", "spBtnBowlStore", "IPLContestJoin", "IPLContestInfo", "IPLContestTerms", "IPLContestLastWeekWinner", "IPLChallengeBtn" })
            {
                ButtonNamed(home.transform, name);
            }
            // The extra text is a child of the button, so once filled it prints as the button's
            // label. For example, a filled RewardCoinsAmt of 50 shows as [WatchVideoBtn "50"].
            Label(ButtonNamed(home.transform, "WatchVideoBtn").transform, "RewardCoinsAmt", "");
            Label(ButtonNamed(home.transform, "mailbutton").transform, "recvCount", "");
            // The home panel's tiles, made by SlideUI from their prefabs (kept outside the screens).
            GameObject tiles = new GameObject("MenuTilePrefabs");
            // The tile holder is an inactive root, so its buttons never show or take clicks
            // themselves. SlideUI receives them as its Teams in the listed order.
            tiles.SetActive(false);
            Child("Tiles", menu.modesPanels[0].transform, typeof(SlideUI)).GetComponent<SlideUI>().Teams =
                new[] { "StoryPlay", "Exibition", "Tournament", "Store" }.Select(name => ButtonNamed(tiles.transform, name).gameObject).ToArray();
            ButtonNamed(menu.modesPanels[2].transform, "KeepingPlay");
            Label(menu.modesPanels[2].transform, "BestScoreTxt", "");
            // The cricket panel's carousel gets fifteen mode buttons. menu.Menu keeps them in
            // exactly the listed order.
            GameObject scroll = Child("Menu_Scroll_panel", menu.modesPanels[1].transform, typeof(CircularScroll));
            menu.Menu = new[] { "spBtnQuickPlay", "spBtnExhibition", "spBtnBeachCricket", "spBtnTournament", "spBtnIPL", "spBtnTestMatch", "seriesBtn",
                "seriesIndVsNZBtn", "spBtnChallenges", "spBtnLiveEvents", "spBtnMultiplayer", "spBtnDominator", "spbtnSuperSixes", "spBtnChampionMode", "spBtntrivia" }
                .Select(name => ButtonNamed(scroll.transform, name)).ToArray();

            menu.BGPanel = Child("BGPanel", home.transform);
            // The sponsor's banner, its image from the branding data.
            Child("SponsorBanner", home.transform, typeof(Image), typeof(Brandeditem)).GetComponent<Brandeditem>().itemType = Branding.BrandPlacement.MainMenu;
            // "ExitPopUp" does not end in "Popup", so Show never lists it separately. When it is
            // active, its texts and buttons print as part of the MainMenu screen.
            menu.ExitPoup = Child("ExitPopUp", home.transform);
            Label(menu.ExitPoup.transform, "Message_Txt", "");
            // The array order is Yes, then No.
            menu.ExitPopUpButtons = new[] { ButtonNamed(menu.ExitPoup.transform, "Yes"), ButtonNamed(menu.ExitPoup.transform, "No") };
            GameObject continueOrNew = Child("ContinueOrNew", home.transform);
            Label(continueOrNew.transform, "Header", "");
            ButtonNamed(continueOrNew.transform, "ContinueGame");
            ButtonNamed(continueOrNew.transform, "NewGame");
            GameObject message = Child("MessagePopUp", home.transform);
            Label(message.transform, "Message_Txt", "");
            // This popup is created without a variable and fetched back by name in the hiding loop
            // below.
            ButtonNamed(Child("LiveEventInternetPopUp", home.transform).transform, "OkBtn");
            menu.continueNewPopup = continueOrNew;
            menu.messagePopUp = message;
            menu.rechargePoup = Child("RechargePopUP", home.transform);
            // Every home popup starts hidden, including MyTeamInfoPopup, which is created inline.
            // MyTeamInfoPopup ends in "Popup", so Show lists it separately once shown.
            foreach (GameObject popup in new[] { menu.BGPanel, menu.ExitPoup, continueOrNew, message, menu.rechargePoup, home.transform.Find("LiveEventInternetPopUp").gameObject, Child("MyTeamInfoPopup", home.transform) })
            {
                popup.SetActive(false);
            }

            // The Play Games panel and the bike menu are built while their panels are still
            // active, and the panels are hidden only afterwards.
            BuildPlayGames(canvas, home.transform);
            BuildBikesMenu(menu.modesPanels[3].transform);
            // All four mode panels start hidden.
            foreach (GameObject panel in menu.modesPanels)
            {
                panel.SetActive(false);
            }
        }

        // The home screen's Play Games panel (slid open by its Animator) with its three buttons, and
        // the Play Games screen its first button opens (no code of its own).
        static void BuildPlayGames(Transform canvas, Transform home)
        {
            // The panel carries an Animator, and its three buttons sit directly on it.
            GameObject panel = Child("Gpgs_Selection", home, typeof(Animator));
            foreach (string name in new[] { "GPGSBtn", "AcheivementsBtn", "LeaderBaordBtn" })
            {
                ButtonNamed(panel.transform, name);
            }
            // The Play Games screen uses the base UIScreen with only an id and starts hidden.
            Screen<UIScreen>(canvas, "GPGSScreen", UIEnums.UIScreenID.GPGSScreen).SetActive(false);
        }

        // Exhibition set-up: the overs screen and the difficulty screen, each leading to the other.
        static void BuildExhibition(Transform canvas)
        {
            // The overs screen carries the Exibition id, spelled as in the enum. Button_Click and
            // overCheck sit on the same object.
            GameObject overs = Screen<Overs>(canvas, "Overs", UIEnums.UIScreenID.Exibition);
            overs.AddComponent<Button_Click>();
            overCheck check = overs.AddComponent<overCheck>();
            check.Overs = overs.GetComponent<Overs>();
            // overCheck is linked to the screen's Overs component and to the OversText label's
            // Text.
            check.OversText = Label(overs.transform, "OversText", "").GetComponent<Text>();
            foreach (string name in new[] { "One_Over", "Three_Overs", "Five_Overs", "Settings", "Difficulty_Block" })
            {
                ButtonNamed(overs.transform, name);
            }
            // The team carousels are added before the screen is hidden, so they are part of the
            // copy BuildCoinsRewardsAndBeach makes.
            BuildTeamCarousels(overs);
            overs.SetActive(false);
            // The difficulty screen holds three level buttons plus Settings and Overs_Block, under
            // the EX_Exibition id.
            GameObject difficulty = Screen<Diffuculty>(canvas, "Difficulty", UIEnums.UIScreenID.EX_Exibition);
            foreach (string name in new[] { "Easy", "Medium", "Legend", "Settings", "Overs_Block" })
            {
                ButtonNamed(difficulty.transform, name);
            }
            difficulty.SetActive(false);
        }

        // The coin-pack store (a button a pack, holding the pack it sells), the rewards screen (no code
        // of its own), and the beach exhibition: the exhibition screen as built, under its own id.
        static void BuildCoinsRewardsAndBeach(Transform canvas)
        {
            // Each coin-pack button holds a StoreCoinItem naming the pack it sells.
            GameObject coins = Screen<StoreCoinsScreen>(canvas, "StoreCoinsScreen", UIEnums.UIScreenID.StoreCoinsScreen);
            foreach (string pack in new[] { "AlphaPack", "UmpteenPack", "JumboPack", "MammothPack", "ColossalPack" })
            {
                // An unknown pack name would make Enum.Parse throw while the scene is built.
                ButtonNamed(coins.transform, pack).gameObject.AddComponent<StoreCoinItem>().itemID = Enum.Parse<Privador.StoreManager.StoreItems>(pack);
            }
            coins.SetActive(false);
            // The rewards screen is a bare UIScreen with its id and starts hidden.
            Screen<UIScreen>(canvas, "RewardsScreen", UIEnums.UIScreenID.RewardsScreen).SetActive(false);
            // Instantiate copies the already hidden Overs tree, carousels included, under the
            // canvas, so the copy also starts inactive. Without the rename it would be called
            // "Overs(Clone)".
            GameObject beach = UnityEngine.Object.Instantiate(canvas.Find("Overs").gameObject, canvas);
            beach.name = "BeachExhibition";
            // Both the copy and the original hold an Overs component; only the screen id tells the
            // beach version apart.
            beach.GetComponent<Overs>().screenID = UIEnums.UIScreenID.BeachExhibition;
            // The copy's carousel buttons page its own carousels, as the editor's listeners would.
            foreach (ScrollViewCanvas carousel in beach.GetComponentsInChildren<ScrollViewCanvas>(true))
            {
                // The true argument above also finds the carousels on inactive objects, which
                // every copied object is. PrevBtn and NextBtn in the copy refer to the copy's own
                // buttons, because the references point inside the copied tree.
                carousel.PrevBtn.GetComponent<Button>().onClick.AddListener(carousel.MoveRight);
                carousel.NextBtn.GetComponent<Button>().onClick.AddListener(carousel.MoveLeft);
            }
        }

        // An exhibition screen's two team carousels, the user's team and the opponent, a page a team
        // (the opponent's opens on the second), each with its Prev and Next buttons: the sixteen
        // international teams.
        public static void BuildTeamCarousels(GameObject screen)
        {
            foreach (string side in new[] { "PlayerTeam", "OpponentTeam" })
            {
                // Both sides get identical carousels except for Playerswipe and the starting page.
                ScrollViewCanvas carousel = Child(side, screen.transform).AddComponent<ScrollViewCanvas>();
                carousel.SeletedMode = ScrollViewCanvas.SelectionMode.TeamSelectionMode;
                carousel.Playerswipe = side == "PlayerTeam";
                carousel.DisableSwipe = true;
                // Pages are 800 wide, so Content is 800 × 16 = 12800 by 480.
                carousel.moveVal = 800;
                carousel.SwapScreen = (RectTransform)Child("Content", carousel.transform).transform;
                carousel.SwapScreen.sizeDelta = new Vector2(800 * 16, 480);
                // The player starts at page 0 and the opponent at page 1. Page i sits at x =
                // -800·i, so the opponent's content starts at x = -800.
                carousel.i = carousel.Playerswipe ? 0 : 1;
                carousel.SwapScreen.localPosition = new Vector3(-800 * carousel.i, 0, 0);
                Button prev = ButtonNamed(carousel.transform, side + "Prev");
                // Prev moves the content right, towards x = 0, which brings lower-numbered pages
                // into view; Next moves it left.
                prev.onClick.AddListener(carousel.MoveRight);
                Button next = ButtonNamed(carousel.transform, side + "Next");
                next.onClick.AddListener(carousel.MoveLeft);
                // The carousel keeps the buttons' GameObjects, which the beach copy relies on when
                // it rewires its listeners.
                carousel.PrevBtn = prev.gameObject;
                carousel.NextBtn = next.gameObject;
            }
        }

        static void BuildBikesMenu(Transform panel)
        {
            // Until something switches panels, only the locked panel with its download button
            // shows. The unlocked panel and the progress object start hidden.
            GameObject bikes = Child("BikesMenu", panel, typeof(BikesMenu));
            ButtonNamed(Child("BikeModeLocked", bikes.transform).transform, "DownloadDragRaceBundle");
            GameObject unlocked = Child("BikeModeUnlocked", bikes.transform);
            unlocked.SetActive(false);
            Label(unlocked.transform, "bikeTitle", "");
            ButtonNamed(unlocked.transform, "BikePlay");
            ButtonNamed(unlocked.transform, "BikeBuy");
            Child("DownloadProgress", bikes.transform).SetActive(false);
            // The five bikes sit in a circular scroll inside the unlocked panel.
            GameObject scroll = Child("BikeScroll", unlocked.transform, typeof(CircularScroll));
            // The price goes by bike index: bike_1 costs 0 and bike_5 costs 8000.
            int[] prices = { 0, 2000, 4000, 6000, 8000 };
            for (int i = 0; i < prices.Length; i++)
            {
                // Names are 1-based, and each bike carries CircularItem for the scroll and
                // BikeLock for its price and stats.
                BikeLock bike = Child("bike_" + (i + 1), scroll.transform, typeof(CircularItem), typeof(BikeLock)).GetComponent<BikeLock>();
                bike.price = prices[i];
                // The stats grow with the index. bike_1 gets (0.5, 0.4, 0.6) and bike_5, with i =
                // 4, gets (0.9, 0.8, 0.92).
                bike.bikeStats = new Vector3(0.5f + i * 0.1f, 0.4f + i * 0.1f, 0.6f + i * 0.08f);
                Child("model", bike.transform, typeof(Image));
                // Each bike's highlight starts off.
                Child("Highlight", bike.transform).SetActive(false);
            }
        }

        // The settings screen, the scene's AudioManager it looks up by name, and the score contest
        // under the screens that it asks about.
        static void BuildOptions(Transform canvas)
        {
            // AudioManager is a root object, outside the canvas.
            new GameObject("AudioManager", typeof(AudioManager));
            // CustomScores sits under the canvas, beside the screens rather than inside one.
            Child("CustomScores", canvas, typeof(CustomScores));
            GameObject options = Screen<Options>(canvas, "Options", UIEnums.UIScreenID.Options);
            // Twenty-three settings buttons sit directly on the Options screen.
            foreach (string name in new[] { "Sound_On", "Sound_Off", "Vibration_On", "Vibration_Off", "Swipe_Input", "Tap_Input", "EasyBTN", "HardBTN",
                "FrontBTN", "BackBTN", "LanguageEnglish", "LanguageHindi", "Tutorial", "Tutorial_On", "Tutorial_Off", "G_SignIn", "Achievements",
                "LeaderBoards", "logOutFB", "RemoveAdsBtn", "Btn_RevivePack", "ContestHighScores", "Credits" })
            {
                ButtonNamed(options.transform, name);
            }
            GameObject creditsPanel = Child("Credits_Panel", options.transform);
            ButtonNamed(creditsPanel.transform, "Credits_B");
            Credits scroller = creditsPanel.AddComponent<Credits>();
            // Resources.Load gives null when no TextAsset named "Credits" is present, and the
            // field is then left null.
            scroller.m_CreditsTextFile = Resources.Load<TextAsset>("Credits");
            scroller.m_CreditsDisplay = Label(creditsPanel.transform, "CreditsText", "").GetComponent<Text>();
            // The credits panel and the options screen both start hidden.
            creditsPanel.SetActive(false);
            options.SetActive(false);
        }

        // The tournament screens: the team picker, the semi-finals, the match centre (the next
        // fixture, the pool table's rows, Play), and the scene's team flags.
        static void BuildTournaments(Transform canvas)
        {
            // Unlike BuildTeamCarousels, this carousel's Prev and Next are plain objects with no
            // Button and no listeners added here.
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
            // The four flags are named Flag_1 to Flag_4.
            for (int i = 1; i <= 4; i++)
            {
                Child("Flag_" + i, semis.transform, typeof(Image));
            }
            ButtonNamed(semis.transform, "Next");
            semis.SetActive(false);

            GameObject centre = Screen<Privador.Tournaments.MatchCenter>(canvas, "MatchCenter", UIEnums.UIScreenID.Tournaments_MatchCenter);
            Label(centre.transform, "FixtureTxt", "");
            // The table row template sits under an inactive root, so it never shows; ListItem gets
            // it as the row to copy.
            GameObject prefabs = new GameObject("TournamentPrefabs");
            prefabs.SetActive(false);
            GameObject row = Child("TableRow", prefabs.transform);
            Label(row.transform, "Team", "");
            Label(row.transform, "Stats", "");
            Child("PoolTable", centre.transform, typeof(ListItem)).GetComponent<ListItem>().itemPrefab = row;
            ButtonNamed(centre.transform, "Play");
            centre.SetActive(false);

            // The returned flag holder is not needed here.
            TeamFlags();
        }

        // The scene's team flags: a blank flag a team, named after it, at the team's value - 1.
        public static ResourceItems TeamFlags()
        {
            // The holder is a new root object named "Resources".
            ResourceItems flags = new GameObject("Resources").AddComponent<ResourceItems>();
            // The array has one slot per enum value from 1 up to Custom. If Custom were 16, the
            // slots would cover values 1 to 16.
            flags.TeamImages_Edge = new Sprite[(int)Privador.GameConsts.Enums.Nation.Custom];
            for (int i = 0; i < flags.TeamImages_Edge.Length; i++)
            {
                // Slot i is named after the Nation whose value is i + 1. The last slot is
                // therefore named "Custom", and a value with no member prints as its number.
                flags.TeamImages_Edge[i] = new Sprite { name = ((Privador.GameConsts.Enums.Nation)(i + 1)).ToString() };
            }
            // The flags are returned for callers that need them.
            return flags;
        }

        // The IPL contest hub with its task row, e-mail popup, rules panel and timers; the week-end
        // winners popup; the score contest's screen.
        static void BuildContests(Transform canvas, GameObject signIn)
        {
            GameObject hub = Screen<ContestUIScreen>(canvas, "IPLContest", UIEnums.UIScreenID.IPLContest);
            ContestUIScreen contest = hub.GetComponent<ContestUIScreen>();
            // Two tab toggles select between the challenges body and the leaderboard body.
            contest.ChallengesToggle = Child("Challenges", hub.transform, typeof(Toggle)).GetComponent<Toggle>();
            contest.LeaderBoardToggle = Child("LeaderBoardsORREwards", hub.transform, typeof(Toggle)).GetComponent<Toggle>();
            contest.ChallengesBody = Child("ChallengesBody", hub.transform);
            contest.LeaderBoardBody = Child("LeaderBoardBody", hub.transform);
            // The leaderboard is built inside LeaderBoardBody and needs LastWeeksWinnerScreen,
            // built earlier in BuildMenu, for its previous-week rows.
            BuildLeaderboard(contest.LeaderBoardBody, canvas);
            // Task rows copied from contestTaskPrefab go under this Tasks object.
            contest.contestTasksParent = Child("Tasks", contest.ChallengesBody.transform);
            contest.playerProfilePic = Child("ProfilePic", hub.transform, typeof(Image)).GetComponent<Image>();
            contest.playerScore = Label(hub.transform, "Score", "").GetComponent<Text>();
            contest.playerRank = Label(hub.transform, "Rank", "").GetComponent<Text>();
            // The list index is the day minus one: Day1 is index 0 and Day7 is index 6.
            contest.dayToggleList = new System.Collections.Generic.List<Toggle>();
            for (int day = 1; day <= 7; day++)
            {
                contest.dayToggleList.Add(Child("Day" + day, hub.transform, typeof(Toggle)).GetComponent<Toggle>());
            }
            // fillImage holds the DailyProgress Slider.
            contest.fillImage = Child("DailyProgress", hub.transform, typeof(Slider)).GetComponent<Slider>();
            contest.claimButton = ButtonNamed(hub.transform, "Claim").gameObject;
            // The claimed text starts hidden next to the Claim button.
            contest.claimedText = Label(hub.transform, "Claimed", "Claimed");
            contest.claimedText.SetActive(false);
            contest.FirstTimeVideoImage = Child("FirstTimeVideoImage", hub.transform);
            ButtonNamed(contest.FirstTimeVideoImage.transform, "CloseVideo");
            contest.FirstTimeVideoImage.SetActive(false);
            // The loading and poor-connection panels are plain Text objects and both start active.
            contest.loadingPanel = Label(hub.transform, "Loading", "Loading...");
            contest.poorConnectionPanel = Label(hub.transform, "PoorConnection", TextUtils.Get(Locale.NO_INTERNET));
            contest.counterLimit = 10;
            ButtonNamed(hub.transform, "Close");
            GameObject email = Child("AskEmailPopup", hub.transform);
            // The same input name "EmailInput" is also used by the friend picker's invite panel.
            // Program's "type" command takes the first active match.
            Child("EmailInput", email.transform, typeof(InputField));
            // The invalid-email message starts hidden inside the popup, which itself starts
            // hidden.
            Label(email.transform, "ErrorNoEmail", TextUtils.Get(Locale.INVALID_EMAIL_ID)).SetActive(false);
            ButtonNamed(email.transform, "EmailSubmit");
            ButtonNamed(email.transform, "EmailClose");
            email.SetActive(false);
            // The rules panel stays active inside the hub, with its text and GotIt button.
            GameObject rules = Child("MegaContestRules", hub.transform, typeof(MegaContestRules));
            Label(rules.transform, "RulesText", "Play the day's tasks to earn contest points");
            ButtonNamed(rules.transform, "GotIt");
            foreach (string timer in new[] { "DayTimer", "WeekTimer" })
            {
                // Each timer component sits on its own label. isWeeklyTime is true only for
                // WeekTimer.
                IPLContestTimerTextHandler handler = Label(hub.transform, timer, "").AddComponent<IPLContestTimerTextHandler>();
                handler.timerText = handler.GetComponent<Text>();
                handler.isWeeklyTime = timer == "WeekTimer";
            }
            // The hub is hidden only after all its parts are built.
            hub.SetActive(false);

            // The task row that the hub copies, a prefab outside the scene's screens.
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            // The task row is itself a Button. Its Description and Points texts therefore print as
            // its label whenever a copy is shown.
            GameObject row = Child("ContestTask", prefabs.transform, typeof(Image), typeof(Button));
            ContestTaskItem item = row.AddComponent<ContestTaskItem>();
            // The two backgrounds are new, empty sprites that carry only their names.
            item.FBBackground = new Sprite { name = "FBBackground" };
            item.OtherBackground = new Sprite { name = "OtherBackground" };
            item.descText = Label(row.transform, "Description", "").GetComponent<Text>();
            item.pointsText = Label(row.transform, "Points", "").GetComponent<Text>();
            // The completed mark starts hidden on the template, so copies start without it.
            Label(row.transform, "completed", "Completed").SetActive(false);
            contest.contestTaskPrefab = row;

            // The week-end popup is a child of the canvas, not a screen. MainMenu finds it by this
            // exact name, and Show lists it whenever it is active.
            GameObject weekEnd = Child("IPLContestWeekEndPopup", canvas, typeof(IPLContestWeekEndScreen));
            IPLContestWeekEndScreen winners = weekEnd.GetComponent<IPLContestWeekEndScreen>();
            winners.weekCompletedText = Label(weekEnd.transform, "WeekCompleted", "This week's contest is over").GetComponent<Text>();
            winners.tierOneWinners = Label(weekEnd.transform, "TierOne", "").GetComponent<Text>();
            winners.tierTwoWinners = Label(weekEnd.transform, "TierTwo", "").GetComponent<Text>();
            winners.tierThreeWinners = Label(weekEnd.transform, "TierThree", "").GetComponent<Text>();
            winners.nextContestText = Label(weekEnd.transform, "NextContest", "A new contest has started").GetComponent<Text>();
            winners.rewardImages = new System.Collections.Generic.List<Image>();
            // Reward images go in tier order, Reward1 to Reward3.
            for (int i = 1; i <= 3; i++)
            {
                winners.rewardImages.Add(Child("Reward" + i, weekEnd.transform, typeof(Image)).GetComponent<Image>());
            }
            winners.closeButton = ButtonNamed(weekEnd.transform, "Close");
            winners.enterButton = ButtonNamed(weekEnd.transform, "Enter");
            // The same sign-in popup is shared with the main menu, friends panel and multiplayer
            // lobby.
            winners.signInPopUp = signIn;
            weekEnd.SetActive(false);

            GameObject scores = Screen<ContestModeUI>(canvas, "ContestMenu", UIEnums.UIScreenID.ContestMenu);
            // "MessagePopUp" does not end in "Popup", so its content prints under the ContestMenu
            // screen rather than as a popup.
            GameObject message = Child("MessagePopUp", scores.transform);
            Label(message.transform, "Text", "Sign in with Google to take part");
            ButtonNamed(message.transform, "BtnSignIn");
            ButtonNamed(message.transform, "BtnCancel");
            // The registration form holds two separate email fields, named emailField and
            // confirmEmailField for Program's "type" command.
            GameObject form = Child("RegistrationForm", scores.transform);
            Label(form.transform, "userNameField", "");
            Child("emailField", form.transform, typeof(InputField));
            Child("confirmEmailField", form.transform, typeof(InputField));
            Label(form.transform, "ErrorMsg", "");
            ButtonNamed(form.transform, "Btn_Confirm");
            Label(scores.transform, "Loading", "Loading...");
            GameObject participate = Child("ParticipateForm", scores.transform);
            ButtonNamed(participate.transform, "BtnParticipate");
            ButtonNamed(participate.transform, "BtnPCancel");
            GameObject winner = Child("WinnerPopup", scores.transform);
            Label(winner.transform, "ServerMsg", "");
            ButtonNamed(winner.transform, "BtnWinnerOK");
            Label(scores.transform, "PrizePopP", "Win prizes with the day's best score");
            ButtonNamed(scores.transform, "Back");
            scores.SetActive(false);

            GameObject highScores = Screen<ContestHighScoresUI>(canvas, "ContestHighScores", UIEnums.UIScreenID.ContestHighScores);
            Child("DAILY", highScores.transform, typeof(Toggle));
            Child("AllTime", highScores.transform, typeof(Toggle));
            // Eleven rows, user0 to user10, are created, each with RANK, Item0 and Item1 texts.
            for (int i = 0; i <= 10; i++)
            {
                GameObject user = Child("user" + i, highScores.transform);
                foreach (string column in new[] { "RANK", "Item0", "Item1" })
                {
                    Label(user.transform, column, "");
                }
            }
            ButtonNamed(highScores.transform, "Back");
            highScores.SetActive(false);
            // The task end screen goes on the Menu canvas here, and BuildTrivia builds another on
            // its own canvas.
            BuildTaskEnd(canvas);
        }

        // The hub's leaderboard tab: this week's top and nearby rows, the prize texts, the pool, the
        // last-week button, whose rows go to the last week's winners screen; the row a prefab.
        static void BuildLeaderboard(GameObject body, Transform canvas)
        {
            // The leaderboard component sits on the hub's LeaderBoardBody object that is passed
            // in.
            ContestLeaderboardUI board = body.AddComponent<ContestLeaderboardUI>();
            board.leaderboardContent = Child("TopRanks", body.transform);
            board.nearByLeaderboardContent = Child("NearbyRanks", body.transform);
            // Previous-week rows go under LastWeeksWinnerScreen, so that screen shows them when
            // opened.
            board.prevLeaderboardContent = Child("PrevRanks", canvas.Find("LastWeeksWinnerScreen"));
            // The leaderboard keeps the last-week button's GameObject, not the Button.
            board.LastWeekButton = ButtonNamed(body.transform, "LastWeeksWinners").gameObject;
            board.participantTxt = Label(body.transform, "Participants", "").GetComponent<Text>();
            board.poolAmt = Label(body.transform, "PrizePool", "").GetComponent<Text>();
            board.rewardTexts = new System.Collections.Generic.List<Text>();
            // Prize texts go in rank order, Prize1 to Prize3.
            for (int i = 1; i <= 3; i++)
            {
                board.rewardTexts.Add(Label(body.transform, "Prize" + i, "").GetComponent<Text>());
            }
            // The row template sits under its own inactive root, so the template itself never
            // shows.
            GameObject prefabs = new GameObject("LeaderboardPrefabs");
            prefabs.SetActive(false);
            GameObject row = Child("LeaderboardRow", prefabs.transform, typeof(Image));
            LeaderboardPlayerItem item = row.AddComponent<LeaderboardPlayerItem>();
            item.rank = Label(row.transform, "Rank", "").GetComponent<Text>();
            item.profileImage = Child("Avatar", row.transform, typeof(Image)).GetComponent<Image>();
            item.Name = Label(row.transform, "Name", "").GetComponent<Text>();
            item.Score = Label(row.transform, "Points", "").GetComponent<Text>();
            item.reward = Label(row.transform, "Reward", "").GetComponent<Text>();
            board.leaderBoardPlayerItem = row;
            // The body starts hidden.
            body.SetActive(false);
        }

        // A contest task's end: completed or failed, the points, the share offers, the way back.
        public static TaskEndScreen BuildTaskEnd(Transform canvas)
        {
            // Completed and Failed are both left active here; the screen as a whole starts hidden.
            GameObject go = Screen<TaskEndScreen>(canvas, "TaskEndScreen", UIEnums.UIScreenID.TaskEndScreen);
            TaskEndScreen end = go.GetComponent<TaskEndScreen>();
            end.Completed = Label(go.transform, "Completed", "Task completed");
            end.Failed = Label(go.transform, "Failed", "Task failed");
            end.pointsEarned = Label(go.transform, "PointsEarned", "").GetComponent<Text>();
            end.totalpointsText = Label(go.transform, "TotalPoints", "").GetComponent<Text>();
            // The share panel holds its own Share button, separate from the one under Completed.
            end.fbShare = Child("FBSharePanel", go.transform);
            Label(end.fbShare.transform, "ShareInfo", "Share the game on Facebook to complete the task");
            ButtonNamed(end.fbShare.transform, "Share");
            // shareButton and ShareText sit under the Completed text, so they show or hide
            // together with it. This makes two buttons named "Share" on one screen.
            end.shareButton = ButtonNamed(end.Completed.transform, "Share").gameObject;
            end.ShareText = Label(end.Completed.transform, "ShareText", "Share to double your points").GetComponent<Text>();
            ButtonNamed(go.transform, "Menu");
            go.SetActive(false);
            // Returned so that BuildTrivia can hand the screen to its UI manager.
            return end;
        }

        // The challenge screens: the live challenges hub with its continue-or-new popup, the daily
        // challenges (series, then tasks), the IPL challenges with the popup that offers the open one,
        // the server clock they read, and the friends' Facebook challenge requests.
        static void BuildChallenges(Transform canvas, string serverUrl)
        {
            // The Menu scene gets its own ServerTimerGetter, pointed at the same game server URL
            // as the splash's one.
            new GameObject("ServerTimerGetter").AddComponent<ServerTimerGetter>().url = serverUrl;
            // Every challenge row template built below goes under this one inactive root.
            GameObject prefabs = new GameObject("ChallengePrefabs");
            prefabs.SetActive(false);

            GameObject hub = Screen<LiveChallengesUI>(canvas, "LiveChallenges", UIEnums.UIScreenID.LiveChallenges);
            foreach (string name in new[] { "spBtnLiveEvents", "seriesBtn", "seriesIndVsNZBtn", "seriesIndVsEngBtn" })
            {
                ButtonNamed(hub.transform, name);
            }
            // The hub's continue-or-new popup is separate from the main menu's one of the same
            // name and starts hidden.
            GameObject continueOrNew = Child("ContinueOrNew", hub.transform);
            Label(continueOrNew.transform, "Header", "");
            foreach (string name in new[] { "ContinueGame", "NewGame", "newBack" })
            {
                ButtonNamed(continueOrNew.transform, name);
            }
            continueOrNew.SetActive(false);
            hub.SetActive(false);

            GameObject daily = Screen<DailyChallengeScreen>(canvas, "DailyChallengeScreen", UIEnums.UIScreenID.DailyChallengeScreen);
            // Series and task rows go under holders nested in their own view objects.
            Child("SeriesHolder", Child("SeriesView", daily.transform).transform);
            Child("TasksHolder", Child("TasksView", daily.transform).transform);
            ButtonNamed(daily.transform, "DailyBack");
            DailyChallengeScreen dailyScreen = daily.GetComponent<DailyChallengeScreen>();
            // Both templates are buttons. A filled series row prints as [Series "caption / desc"],
            // and its own "Series" text is dropped because it equals the name.
            dailyScreen.seriesPrefab = ButtonNamed(prefabs.transform, "Series").gameObject;
            dailyScreen.taskPrefab = ButtonNamed(prefabs.transform, "Task").gameObject;
            foreach (string name in new[] { "Caption", "Desc" })
            {
                Label(dailyScreen.seriesPrefab.transform, name, "");
                Label(dailyScreen.taskPrefab.transform, name, "");
            }
            Child("Notification", dailyScreen.seriesPrefab.transform);
            // Tick, Play, TaskPlay and lock start hidden on each task copy, while the series
            // Notification starts shown.
            foreach (string name in new[] { "Tick", "Play", "TaskPlay", "lock" })
            {
                Child(name, dailyScreen.taskPrefab.transform).SetActive(false);
            }
            daily.SetActive(false);

            GameObject ipl = Screen<IPLChallengeScreen>(canvas, "IPLLiveChallenge", UIEnums.UIScreenID.IPLLiveChallenge);
            Child("TasksHolder", ipl.transform);
            ButtonNamed(ipl.transform, "DailyBack");
            GameObject iplRow = ButtonNamed(prefabs.transform, "IPLChallenge").gameObject;
            // The IPL row shows four texts as its label. Its Tick, lock and Notification start
            // active, unlike the daily task row.
            foreach (string name in new[] { "Title", "Desc", "Reward", "Time" })
            {
                Label(iplRow.transform, name, "");
            }
            foreach (string name in new[] { "Tick", "lock", "Notification" })
            {
                Child(name, iplRow.transform);
            }
            ipl.GetComponent<IPLChallengeScreen>().taskPrefab = iplRow;
            ipl.SetActive(false);

            // The super sixes levels, from the cricket panel's spbtnSuperSixes.
            GameObject sixes = Screen<SuperSixesScreen>(canvas, "SuperSixesScreen", UIEnums.UIScreenID.SuperSixesScreen);
            Child("TasksHolder", sixes.transform);
            ButtonNamed(sixes.transform, "Back");
            GameObject level = ButtonNamed(prefabs.transform, "Level").gameObject;
            Label(level.transform, "Title", "");
            Label(level.transform, "Desc", "");
            Child("Tick", level.transform);
            Child("lock", level.transform);
            sixes.GetComponent<SuperSixesScreen>().taskPrefab = level;
            sixes.SetActive(false);
            // The dominator challenges, from the cricket panel's spBtnDominator.
            GameObject dominator = Screen<DominatorScreen>(canvas, "Dominator", UIEnums.UIScreenID.Dominator);
            Child("TasksHolder", dominator.transform);
            GameObject dominatorRow = Child("DominatorChallenge", prefabs.transform);
            Label(dominatorRow.transform, "Title", "");
            Label(dominatorRow.transform, "Desc", "");
            ButtonNamed(dominatorRow.transform, "Play");
            dominator.GetComponent<DominatorScreen>().taskPrefab = dominatorRow;
            dominator.SetActive(false);

            // The holder "IPLChallengePopUp" does not end in "Popup", but the inner
            // "IPLChallengePopup" does, so Show lists the inner panel once it is active.
            GameObject offer = Child("IPLChallengePopUp", canvas);
            GameObject panel = Child("IPLChallengePopup", offer.transform);
            Label(panel.transform, "gameplay", "");
            ButtonNamed(panel.transform, "yesBtn");
            ButtonNamed(panel.transform, "noBtn");
            panel.SetActive(false);
            // The popup component is added only after its panel is built and hidden, with
            // showPopup already true.
            offer.AddComponent<IPLChallengePopUp>().showPopup = true;

            // The request list sits under the canvas, and its row template goes under the
            // challenge templates' inactive root.
            MPRequestsUI requests = Child("MPRequests", canvas).AddComponent<MPRequestsUI>();
            requests.requestPrefab = Child("Request", prefabs.transform);
            Label(requests.requestPrefab.transform, "Message", "");
            ButtonNamed(requests.requestPrefab.transform, "Accept");
            ButtonNamed(requests.requestPrefab.transform, "Delete");
        }

        // The friends panel and the screens it opens: the challenge screen (inbox, opponent picker,
        // confirm popup, overs, team and bet) and the gift screen, with the rows they copy.
        static void BuildFriends(Transform canvas, GameObject signIn)
        {
            // The friends panel holds only the two buttons that lead to its screens and shares the
            // sign-in popup.
            GameObject panel = Screen<ChallengeFriendUI>(canvas, "ChallengeFriendScreen", UIEnums.UIScreenID.ChallengeFriendScreen);
            panel.GetComponent<ChallengeFriendUI>().signInPopUp = signIn;
            ButtonNamed(panel.transform, "ChallengeFriends");
            ButtonNamed(panel.transform, "GiftScreen");
            panel.SetActive(false);
            // All friend row templates sit under one inactive root.
            GameObject prefabs = new GameObject("FriendPrefabs");
            prefabs.SetActive(false);

            GameObject screen = Screen<ChallengeFriendUIScreen>(canvas, "ChallengeFriends", UIEnums.UIScreenID.ChallengeFriends);
            foreach (string name in new[] { "Coins", "FbInvite", "Close" })
            {
                ButtonNamed(screen.transform, name);
            }
            GameObject inbox = Child("Inbox", screen.transform, typeof(ChallengeInboxManager));
            ChallengeInboxManager inboxManager = inbox.GetComponent<ChallengeInboxManager>();
            // The three inbox tabs share a ToggleGroup, so at most one is on at a time.
            ToggleGroup tabs = inbox.AddComponent<ToggleGroup>();
            foreach (string tab in new[] { "Received", "Sent", "Friend" })
            {
                Child(tab, inbox.transform, typeof(Toggle)).GetComponent<Toggle>().group = tabs;
            }
            ButtonNamed(inbox.transform, "CreateChallenge");
            // Inbox rows copied from the template go under InboxContent.
            inboxManager.inboxScrollViewContent = Child("InboxContent", inbox.transform);
            inboxManager.WarningText = Label(inbox.transform, "Warning", "").GetComponent<Text>();
            inboxManager.notEnoughCoinsPopUp = Child("NotEnoughCoins", inbox.transform);
            ButtonNamed(inboxManager.notEnoughCoinsPopUp.transform, "ClosePopUp");
            GameObject row = Child("InboxItem", prefabs.transform, typeof(ChallengeInboxItem));
            ChallengeInboxItem item = row.GetComponent<ChallengeInboxItem>();
            // Bet, target score, target overs and status are grouped under ChallengeTexts, while
            // the name and friend-request texts sit on the row itself.
            item.challengeTexts = Child("ChallengeTexts", row.transform);
            item.playerName = Label(row.transform, "PlayerName", "").GetComponent<Text>();
            item.betText = Label(item.challengeTexts.transform, "Bet", "").GetComponent<Text>();
            item.targetScoreText = Label(item.challengeTexts.transform, "TargetScore", "").GetComponent<Text>();
            item.targetOversText = Label(item.challengeTexts.transform, "TargetOvers", "").GetComponent<Text>();
            item.statusText = Label(item.challengeTexts.transform, "Status", "").GetComponent<Text>();
            item.friendReqDesc = Label(row.transform, "FriendRequest", "").GetComponent<Text>();
            item.acceptChallenge = ButtonNamed(row.transform, "Accept").gameObject;
            item.rejectChallenge = ButtonNamed(row.transform, "Reject").gameObject;
            item.resendChallenge = ButtonNamed(row.transform, "Resend").gameObject;
            item.claimReward = ButtonNamed(row.transform, "ClaimReward").gameObject;
            inboxManager.inboxItemPrefab = row;

            GameObject select = Child("SelectFriend", screen.transform, typeof(FriendSelectionManager));
            FriendSelectionManager picker = select.GetComponent<FriendSelectionManager>();
            // The picker's three list tabs form their own ToggleGroup.
            ToggleGroup lists = select.AddComponent<ToggleGroup>();
            foreach (string tab in new[] { "Global", "Friends", "Invite" })
            {
                Child(tab, select.transform, typeof(Toggle)).GetComponent<Toggle>().group = lists;
            }
            picker.friendScrollViewPanel = Child("Players", select.transform);
            picker.friendScrollViewContent = Child("PlayersContent", picker.friendScrollViewPanel.transform);
            picker.warningText = Label(select.transform, "Warning", "").GetComponent<Text>();
            picker.inviteFriendsPanel = Child("InvitePanel", select.transform);
            // This invite field has the same name as the contest's email field.
            Child("EmailInput", picker.inviteFriendsPanel.transform, typeof(InputField));
            ButtonNamed(picker.inviteFriendsPanel.transform, "EmailInvite");
            GameObject player = Child("PlayerItem", prefabs.transform, typeof(FriendsScrollViewItem));
            FriendsScrollViewItem playerItem = player.GetComponent<FriendsScrollViewItem>();
            playerItem.playerName = Label(player.transform, "Name", "").GetComponent<Text>();
            playerItem.coinsEarned = Label(player.transform, "CoinsEarned", "").GetComponent<Text>();
            playerItem.gamesWon = Label(player.transform, "GamesWon", "").GetComponent<Text>();
            ButtonNamed(player.transform, "sendChallenge");
            picker.friendItemPrefab = player;

            GameObject confirm = Child("ConfirmChallenge", screen.transform);
            Label(confirm.transform, "Text", "Send a friend request or a challenge?");
            ButtonNamed(confirm.transform, "SendChallenge");
            // Only SendFriendRequest is stored on the picker; SendChallenge and CloseConfirm are
            // matched by name alone.
            picker.confirmPopUpSendButton = ButtonNamed(confirm.transform, "SendFriendRequest");
            ButtonNamed(confirm.transform, "CloseConfirm");
            picker.confirmChallengePanel = confirm;

            GameObject overs = Child("OverSelection", screen.transform, typeof(OverScriptUI));
            OverScriptUI bet = overs.GetComponent<OverScriptUI>();
            // The four over counts form one ToggleGroup.
            ToggleGroup overGroup = overs.AddComponent<ToggleGroup>();
            foreach (string name in new[] { "Overs3", "Overs10", "Overs20", "Overs50" })
            {
                Child(name, overs.transform, typeof(Toggle)).GetComponent<Toggle>().group = overGroup;
            }
            Child("UserTeamPanel", overs.transform, typeof(CircularScroll));
            // Team toggles are copied from a template carrying Image, Button and Exi_Team_Obj.
            GameObject team = Child("TeamItem", prefabs.transform, typeof(Image), typeof(Button), typeof(Exi_Team_Obj));
            Label(team.transform, "Text", "");
            Child("Flag", team.transform, typeof(Image));
            Child("HighLight", team.transform, typeof(Image));
            bet.teamTogglePrefab = team;
            // The bet is typed into the "Bet" input field, for example "type Bet 100".
            bet.betText = Child("Bet", overs.transform, typeof(InputField)).GetComponent<InputField>();
            ButtonNamed(overs.transform, "Play");
            ButtonNamed(overs.transform, "WatchVideo");
            bet.notEnoughCoinsPopUp = Child("NotEnoughCoins", overs.transform);
            ButtonNamed(bet.notEnoughCoinsPopUp.transform, "ClosePopUp");
            picker.overSelectionPanel = overs;
            // The picker, confirm popup, overs panel and whole screen start hidden. The inbox
            // stays active within the hidden screen.
            foreach (GameObject hidden in new[] { select, confirm, overs, screen })
            {
                hidden.SetActive(false);
            }

            GameObject gifts = Screen<GiftManager>(canvas, "GiftScreen", UIEnums.UIScreenID.GiftScreen);
            GiftManager giftManager = gifts.GetComponent<GiftManager>();
            ToggleGroup giftTabs = gifts.AddComponent<ToggleGroup>();
            // With allowSwitchOff, all four gift tabs may be off at the same time.
            giftTabs.allowSwitchOff = true;
            foreach (string tab in new[] { "ReceivedToggle", "SentToggle", "SendToggle", "InviteFriends" })
            {
                Child(tab, gifts.transform, typeof(Toggle)).GetComponent<Toggle>().group = giftTabs;
            }
            ButtonNamed(gifts.transform, "Close");
            ButtonNamed(gifts.transform, "Coins");
            giftManager.GiftScrollViewContent = Child("GiftContent", gifts.transform);
            giftManager.warningText = Label(gifts.transform, "Warning", "").GetComponent<Text>();
            giftManager.inviteFriendsPanel = Child("InvitePanel", gifts.transform);
            ButtonNamed(giftManager.inviteFriendsPanel.transform, "FbInvite");
            giftManager.SendGiftsPopup = Child("SendGiftsPopup", gifts.transform, typeof(SendGiftsPopup));
            // The send popup's Close and Send are stored on its own component, and the popup
            // starts hidden.
            giftManager.SendGiftsPopup.GetComponent<SendGiftsPopup>().Close = ButtonNamed(giftManager.SendGiftsPopup.transform, "Close");
            giftManager.SendGiftsPopup.GetComponent<SendGiftsPopup>().Send = ButtonNamed(giftManager.SendGiftsPopup.transform, "SendGift");
            giftManager.SendGiftsPopup.SetActive(false);
            foreach (string kind in new[] { "ReceivedGift", "SentGift" })
            {
                GameObject gift = Child(kind, prefabs.transform, typeof(GiftScreenItem));
                gift.GetComponent<GiftScreenItem>().description = Label(gift.transform, "Description", "").GetComponent<Text>();
                // Only received gifts get a Claim button; sent gifts show just their description.
                if (kind == "ReceivedGift")
                {
                    gift.GetComponent<GiftScreenItem>().claimButton = ButtonNamed(gift.transform, "Claim").gameObject;
                    giftManager.receivedGiftPrefab = gift;
                }
                else
                {
                    giftManager.SentGiftPrefab = gift;
                }
            }
            // Friend rows for sending gifts carry a name text, an avatar image and a Send button.
            GameObject friend = Child("FriendGift", prefabs.transform, typeof(FriendListItem));
            friend.GetComponent<FriendListItem>().playerName = Label(friend.transform, "Name", "").GetComponent<Text>();
            friend.GetComponent<FriendListItem>().playerImage = Child("Avatar", friend.transform, typeof(Image)).GetComponent<Image>();
            ButtonNamed(friend.transform, "Send");
            giftManager.FriendGiftPrefab = friend;
            gifts.SetActive(false);
        }

        // The trivia quiz: the game manager with its readers (the config URL on the game server),
        // the quiz canvas with its panels and the button callbacks the scene wires, the tick sound,
        // and the contest's task end screen.
        static void BuildTrivia(string serverUrl)
        {
            // Only TRIVIA_GameManager is added here. The ConfigReader, TimeManager and
            // PowerupManager fetched below must already be on this object after that, since
            // nothing here adds them.
            GameObject manager = new GameObject("TriviaGameManager");
            TRIVIA.TRIVIA_GameManager game = manager.AddComponent<TRIVIA.TRIVIA_GameManager>();
            manager.GetComponent<TRIVIA.TRIVIA_ConfigReader>().configURL = serverUrl + "/gamedata/files/trivia/TriviaConfig.json";
            GameObject sound = new GameObject("TriviaSound", typeof(AudioSource));
            // The sound object gets an AudioSource at creation and is linked to the manager's
            // TimeManager.
            sound.AddComponent<TRIVIA.TRIVIA_SoundManager>().timeManager = manager.GetComponent<TRIVIA.TRIVIA_TimeManager>();

            GameObject canvas = new GameObject("TriviaCanvas", typeof(CanvasGroup));
            TRIVIA.TRIVIA_UIManager ui = canvas.AddComponent<TRIVIA.TRIVIA_UIManager>();
            // Prefabs are kept under an inactive holder, out of the scene's view.
            GameObject prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            // The life and bonus templates sit under an inactive root that the UI manager copies
            // from.
            ui.lifePrefab = Child("Life", prefabs.transform, typeof(Image));
            Label(ui.lifePrefab.transform, "Text", "life");
            ui.bonusPopupPrefab = Child("BonusPopup", prefabs.transform);
            ui.bonusPopupPrefab.AddComponent<TRIVIA.TRIVIA_BonusTimePopup>().bonusTxt = Label(ui.bonusPopupPrefab.transform, "Text", "").GetComponent<Text>();
            // These three colours are the neutral, right-answer and wrong-answer colours the UI
            // manager is given.
            ui.defaultColor = Color.white;
            ui.CorrectAnswerColor = Color.green;
            ui.WrongAnswerColor = Color.red;

            // No trivia panel is hidden here, so all of them print until the UI manager hides
            // some.
            ui.FetchingDataPanel = Child("FetchingData", canvas.transform);
            Label(ui.FetchingDataPanel.transform, "Text", "Fetching questions...");
            ui.StartBtn_panel = Child("StartPanel", canvas.transform);
            ui.StartPanelInfo_Txt = Label(ui.StartBtn_panel.transform, "Info", "").GetComponent<Text>();
            // Unlike the Menu screens, trivia buttons get their listeners here, so a click calls
            // the UI manager directly.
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
                // Each option keeps its button's Image, created by ButtonNamed.
                option.ButtonImg = button.GetComponent<Image>();
                // option is declared inside the loop body, so each lambda captures its own option
                // and button 3 passes the third option.
                button.onClick.AddListener(() => ui.OnOptionBtnClick(option));
                ui.options.Add(option);
            }
            TRIVIA.TRIVIA_PowerupManager powerups = manager.GetComponent<TRIVIA.TRIVIA_PowerupManager>();
            powerups.powerUp1 = ButtonNamed(question, "Powerup1");
            powerups.power1Progress = Child("Powerup1Progress", question, typeof(Image)).GetComponent<Image>();
            powerups.powerUp2 = ButtonNamed(question, "Powerup2");
            powerups.power2progress = Child("Powerup2Progress", question, typeof(Image)).GetComponent<Image>();
            // Both power-ups start disabled. Show prints them as [Powerup1 (off)], and FindControl
            // skips them until they are enabled.
            powerups.powerUp1.interactable = powerups.powerUp2.interactable = false;
            // The power-up number passed is 1 or 2 to match the button.
            powerups.powerUp1.onClick.AddListener(() => powerups.usePowerup(1));
            powerups.powerUp2.onClick.AddListener(() => powerups.usePowerup(2));

            // BackButton is kept as a GameObject, and its Button is wired just after.
            ui.BackButton = ButtonNamed(canvas.transform, "Back").gameObject;
            ui.BackButton.GetComponent<Button>().onClick.AddListener(ui.BackButtonClick);
            ui.MainMenuConfirmDialog = Child("MainMenuConfirm", canvas.transform);
            Label(ui.MainMenuConfirmDialog.transform, "Text", "Quit to the main menu?");
            // Yes confirms quitting with true, and No passes false.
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

            // The contest end screen is built on the trivia canvas and starts hidden.
            ui.ContestEndScreen = BuildTaskEnd(canvas.transform);
        }

        // The keeper mode: the bowling machine, the round's launcher, and the canvas with the keeper
        // HUD (its texts, the ten spot buttons, the tutorial layer, pause), the pause screen and the
        // round's end.
        static void BuildKeeperMode()
        {
            // The bowling machine is a root object with an Animator and the keeper-mode sound
            // component.
            Bm_SoundKeeperMode machine = new GameObject("BowlingMachine", typeof(Animator)).AddComponent<Bm_SoundKeeperMode>();
            GameObject canvas = new GameObject("KeeperCanvas");
            GameObject hud = Child("KeeperHUD", canvas.transform);
            foreach (string name in new[] { "ScoreTxt", "ballsTxt", "levelText", "CountDownTimer" })
            {
                Label(hud.transform, name, "");
            }
            // The timing text sits inside a Message object that has its own Animator.
            Label(Child("Message", hud.transform, typeof(Animator)).transform, "timingText", "");
            Label(Child("InfoPanel", hud.transform).transform, "Infomessage", "");
            GameObject spots = Child("InputPanel", hud.transform);
            // The ten spot buttons are named "1" to "10", so "click 7" targets spot 7. While
            // InputPanel is hidden, Show does not list them.
            for (int i = 1; i <= 10; i++)
            {
                ButtonNamed(spots.transform, i.ToString());
            }
            spots.SetActive(false);
            Child("TutorialPanel", hud.transform).SetActive(false);
            ButtonNamed(hud.transform, "Pause");
            Child("BotScoreboard", hud.transform);
            // KeeperHUD is added after all its children exist and is given the spot panel.
            KeeperHUD keeperHud = hud.AddComponent<KeeperHUD>();
            keeperHud.inputPanel = spots;

            // The pause and round-over screens belong to MiniGameUI on the canvas and start
            // hidden.
            MiniGameUI ui = canvas.AddComponent<MiniGameUI>();
            ui.pauseScreen = Child("PauseScreen", canvas.transform);
            Label(ui.pauseScreen.transform, "Title", "Paused");
            ui.gameOverScreen = Child("GameOverScreen", canvas.transform);
            Label(ui.gameOverScreen.transform, "Title", "Round over");
            Label(ui.gameOverScreen.transform, "FinalScore", "");
            Label(ui.gameOverScreen.transform, "FinalBest", "");
            foreach (string name in new[] { "Resume", "Restart", "Home" })
            {
                ButtonNamed(ui.pauseScreen.transform, name);
            }
            ButtonNamed(ui.gameOverScreen.transform, "Restart");
            ButtonNamed(ui.gameOverScreen.transform, "Home");
            ui.pauseScreen.SetActive(false);
            ui.gameOverScreen.SetActive(false);

            // The launcher is created last, so that the HUD and machine it links already exist.
            Launcher launcher = new GameObject("Launcher").AddComponent<Launcher>();
            launcher.hud = keeperHud;
            launcher.machine = machine;
        }

        // The multiplayer lobby: its status, the players' and requests' lists and their rows.
        static void BuildMultiplayer(Transform canvas, GameObject signIn)
        {
            GameObject lobby = Screen<MultiplayerScreen>(canvas, "Multiplayer", UIEnums.UIScreenID.Multiplayer);
            MultiplayerScreen screen = lobby.GetComponent<MultiplayerScreen>();
            screen.signInPopUp = signIn;
            screen.status = Label(lobby.transform, "Status", "").GetComponent<Text>();
            // Player and request rows go under these two transforms.
            screen.playersContent = Child("Players", lobby.transform).transform;
            screen.requestsContent = Child("Requests", lobby.transform).transform;
            foreach (string name in new[] { "Refresh", "Random", "Retry", "Back" })
            {
                ButtonNamed(lobby.transform, name);
            }
            // Unlike the other row templates, these sit under a hidden child of the lobby rather
            // than a root, so Show skips them.
            GameObject prefabs = Child("LobbyRows", lobby.transform);
            prefabs.SetActive(false);
            screen.playerPrefab = Child("Player", prefabs.transform);
            Label(screen.playerPrefab.transform, "Name", "");
            ButtonNamed(screen.playerPrefab.transform, "Join");
            screen.requestPrefab = Child("Request", prefabs.transform);
            Label(screen.requestPrefab.transform, "Name", "");
            ButtonNamed(screen.requestPrefab.transform, "Accept");
            ButtonNamed(screen.requestPrefab.transform, "Reject");
            lobby.SetActive(false);
        }

        /// <summary>
        /// T must be a UIScreen so that screenID can be set. The screen object is created active,
        /// and callers hide it when done.
        /// </summary>
        static GameObject Screen<T>(Transform parent, string name, UIEnums.UIScreenID id) where T : UIScreen
        {
            GameObject go = Child(name, parent, typeof(T));
            go.GetComponent<T>().screenID = id;
            return go;
        }

        /// <summary>
        /// Components are added as the object is created. SetParent with false keeps the local
        /// position, rotation and scale, and a null parent leaves the object at the root.
        /// </summary>
        public static GameObject Child(string name, Transform parent, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// Returns the GameObject so callers can hide it or read its Text.
        /// </summary>
        static GameObject Label(Transform parent, string name, string text)
        {
            GameObject go = Child(name, parent, typeof(Text));
            go.GetComponent<Text>().text = text;
            return go;
        }

        /// <summary>
        /// Every button gets an Image, a Button and a "Text" child holding its own name. The name
        /// is what FindControl matches, and Show drops that text from the label, so a bare button
        /// prints as [Close].
        /// </summary>
        public static Button ButtonNamed(Transform parent, string name)
        {
            GameObject go = Child(name, parent, typeof(Image), typeof(Button));
            Label(go.transform, "Text", name);
            return go.GetComponent<Button>();
        }
    }
}
