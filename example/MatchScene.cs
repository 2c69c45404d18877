/*
 * Builds the stadium scene entirely in code. Register maps three scene names to Build, which
 * creates the field and its marks, the ball and GameMechanics, the bowling machine, the cameras,
 * the player template and the match manager, then the UI through BuildHud and BuildTeamsBanner.
 * Most screens are created inactive, with their buttons and texts named as the screen scripts use
 * them, through the shared Screen, Child and SceneBuilders helpers. The canvas must exist before
 * the teams banner is built, because the banner's parent is looked up from it by name.
 */
using System.Linq;
using System;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The stadium scenes (IndoorsDay, IndoorsNight, Demo): the pitch and its marks, the ball, the
    /// marker, the cameras, the players' template, the match managers and the HUD, as the scene
    /// holds them. The pitch runs along x: the batsman's stumps at -x, the bowler's at +x.
    /// </summary>
    public static class MatchScene
    {
        /// <summary>
        /// Every mark sits on this z, the pitch's centre line; x 0 is midway between the two sets
        /// of stumps.
        /// </summary>
        static readonly Vector3 Centre = new Vector3(0, 0, 2.75f);

        public static void Register()
        {
            // All three names use the same Build, so these scenes come out identical.
            Host.RegisterScene("IndoorsDay", Build);
            Host.RegisterScene("IndoorsNight", Build);
            // The stadium a Facebook friend's challenge is played in.
            Host.RegisterScene("Demo", Build);
        }

        /// <summary>
        /// Order matters wherever one object refers to another: the ball exists before
        /// GameMechanics receives it, and the HUD exists before the teams banner looks up its
        /// parent.
        /// </summary>
        static void Build()
        {
            GameObject field = new GameObject("Field");
            SceneData scene = field.AddComponent<SceneData>();
            scene.faceTextures = new Texture[] { new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4), new Texture2D(4, 4) };
            // The stumps stand 10.06 either side of the centre, 20.12 apart, and each has an
            // Animator.
            Mark(field, "BattingStumps", -10.06f, typeof(Animator));
            Mark(field, "BowlingStumps", 10.06f, typeof(Animator));
            // Both lengths lie on the batsman's half: FullLength is 0.26 from the batting stumps
            // at -10.06, and ShortLength is 3.06 from them.
            Mark(field, "FullLength", -9.8f);
            Mark(field, "ShortLength", -7f);
            ScoreManager score = Child("ScoringCenter", field.transform, typeof(ScoreManager)).GetComponent<ScoreManager>();
            score.transform.position = Centre;
            // The scoring centre is the object's own transform, placed on Centre.
            score.scoringCenter = score.transform;

            // The ball is created before GameMechanics so that both references can point at it
            // straight away.
            GameObject ball = new GameObject("Ball", typeof(BallMovement));
            GameMechanics mechanics = new GameObject("GameMechanics").AddComponent<GameMechanics>();
            // GameMechanics gets the ball object and that same object's BallMovement.
            mechanics.bowlingBallObj = ball;
            mechanics._ballMovementScriptObj = ball.GetComponent<BallMovement>();
            // The bowling marker is created at the root, and no reference to it is kept here.
            new GameObject("BowlingMarker", typeof(BowlingMarker));
            Child("BowlingMachine", field.transform, typeof(Animator), typeof(Bm_sound));
            GameObject words = new GameObject("Text3D", typeof(Text3D));
            // Enum.GetNames returns the names ordered by the enum's values, so text3dObjects[i] is
            // the child named after the i-th Text3DType value.
            words.GetComponent<Text3D>().text3dObjects = Array.ConvertAll(Enum.GetNames(typeof(Text3D.Text3DType)), n => Child(n, words.transform, typeof(MeshRenderer)));

            GameObject cameras = new GameObject("Cameras");
            CameraManager cameraManager = cameras.AddComponent<CameraManager>();
            cameraManager.sceneCamerasParant = cameras;
            // Enum.GetValues also runs in value order, creating one camera per CameraID, each
            // child named after its id and given that id as its camType.
            foreach (CameraID id in Enum.GetValues(typeof(CameraID)))
            {
                GameObject cam = Child(id.ToString(), cameras.transform, typeof(Camera), typeof(Animator), typeof(GameCamera));
                cam.GetComponent<GameCamera>().camType = id;
                // Only the Default camera starts active and becomes the current camera; every
                // other CameraID gets an inactive camera of its own.
                cam.SetActive(id == CameraID.Default);
                if (id == CameraID.Default)
                {
                    cameraManager.currentCamera = cam.GetComponent<GameCamera>();
                }
            }

            GameObject players = new GameObject("Players");
            // The template carries the Animator, AIController and ReleaseTheBall, and
            // PlayerManagement keeps it as playerTemplate.
            GameObject template = Child("PlayerTemplate", players.transform, typeof(Animator), typeof(AIController), typeof(ReleaseTheBall));
            // The template is deactivated before Player is added, so Player's Awake waits until
            // the template or a copy of it is activated.
            template.SetActive(false);
            Player player = template.AddComponent<Player>();
            player.Faces = new[] { Child("Face0", template.transform, typeof(MeshRenderer)), Child("Face1", template.transform, typeof(MeshRenderer)) };
            // Each template has two face meshes and two bats, in that array order.
            player.bats = new[] { Child("Bat0", template.transform), Child("Bat1", template.transform) };
            GameObject wrist = Child("Wrist", template.transform);
            // The wrist sits 2.1 up and 0.3 along z in the template's local space.
            wrist.transform.localPosition = new Vector3(0, 2.1f, 0.3f);
            template.GetComponent<ReleaseTheBall>().wristPosTransfrom = wrist.transform;
            PlayerManagement management = players.AddComponent<PlayerManagement>();
            management.playerTemplate = template;
            // Rating gives each rating three star sprites, star0 to star2.
            management.batsmanRating = Rating(players.transform, "BatsmanRating");
            management.runnerRating = Rating(players.transform, "RunnerRating");
            management.bowlerRating = Rating(players.transform, "BowlerRating");

            GameObject match = new GameObject("InGameManager", typeof(InGameManager));
            // The commentator is a child of the match manager and is handed to it directly; the
            // particles sit beside it.
            match.GetComponent<InGameManager>().CommentatorVO = Child("Commentator", match.transform, typeof(Commentator)).GetComponent<Commentator>();
            Child("Particles", match.transform, typeof(ParticleManager));
            // The stands' flags wave a playing team's flag (blank art, one per team).
            match.GetComponent<InGameManager>().nationTextures = Enumerable.Range(1, 40).Select(i => new Texture2D(2, 2) { name = "flag" + i }).ToArray<Texture>();
            // The animated StandFlag holds a child named flag that carries the mesh.
            Child("flag", Child("StandFlag", match.transform, typeof(FlagAnimation)).transform, typeof(MeshRenderer));
            // The sponsor's boards (world-space images) on the boundary and the hoarding, from the branding data.
            foreach (Branding.BrandPlacement placement in new[] { Branding.BrandPlacement.Boundary, Branding.BrandPlacement.Hoarding })
            {
                // The enum's name plus Board gives BoundaryBoard and HoardingBoard, and each board
                // is given its placement.
                Child(placement + "Board", field.transform, typeof(Image), typeof(Brandeditem)).GetComponent<Brandeditem>().itemType = placement;
            }

            BuildHud();
            // GameObject.Find only finds active objects, which Canvas still is; Toss has been
            // deactivated, so it is reached through transform.Find, which also finds inactive
            // children.
            BuildTeamsBanner(GameObject.Find("Canvas").transform.Find("Toss"));
        }

        // The teams' banner that opens the match, on the toss screen: each team's flag and name.
        static void BuildTeamsBanner(Transform toss)
        {
            // The banner lives inside the toss screen, so it shows only while Toss is active.
            GameObject banner = Child("TeamsBanner", toss, typeof(CanvasGroup), typeof(Animator));
            foreach (string side in new[] { "TeamA", "TeamB" })
            {
                // Each side is an Image holding a TeamName text, with TeamA first and TeamB
                // second.
                Child("TeamName", Child(side, banner.transform, typeof(Image)).transform, typeof(Text));
            }
            banner.AddComponent<DisplayTeams>().resourceItems = SceneBuilders.TeamFlags();
        }

        static void BuildHud()
        {
            // UI input in Unity goes through an EventSystem, which is created here at the root.
            new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
            // Every screen below is a child of this object, which carries UIScreenManager.
            GameObject canvas = new GameObject("Canvas", typeof(UIScreenManager));
            // The toss screen gets Bat and Bowl buttons and then starts hidden.
            GameObject toss = Child("Toss", canvas.transform, typeof(TossScreen));
            toss.GetComponent<TossScreen>().screenID = UIEnums.UIScreenID.Toss;
            SceneBuilders.ButtonNamed(toss.transform, "Bat");
            SceneBuilders.ButtonNamed(toss.transform, "Bowl");
            toss.SetActive(false);
            GameObject hud = Child("HUD", canvas.transform, typeof(HUD));
            hud.GetComponent<HUD>().screenID = UIEnums.UIScreenID.HUD;
            Child("MatchInfoBar", hud.transform, typeof(MatchInfoBarUI));
            // The bowling controls get their LeftSide and RightSide buttons assigned directly.
            GameObject bowling = Child("BowlingControls", hud.transform, typeof(BowlingControls));
            BowlingControls controls = bowling.GetComponent<BowlingControls>();
            controls.leftSide = SceneBuilders.ButtonNamed(bowling.transform, "LeftSide");
            controls.rightSide = SceneBuilders.ButtonNamed(bowling.transform, "RightSide");
            GameObject batting = Child("BattingControls", hud.transform, typeof(HUDController));
            HUDController controller = batting.GetComponent<HUDController>();
            // The Run button is assigned, and runButtonHolder is a RectTransform added to that
            // same button object.
            controller.runButton = SceneBuilders.ButtonNamed(batting.transform, "Run");
            controller.runButtonHolder = controller.runButton.gameObject.AddComponent<RectTransform>();
            GameObject swipe = Child("SwipeControls", batting.transform, typeof(SwipeControlSetup));
            SwipeControlSetup shots = swipe.GetComponent<SwipeControlSetup>();
            shots.grounded = Child("Grounded", swipe.transform, typeof(Toggle)).GetComponent<Toggle>();
            shots.loft = Child("Loft", swipe.transform, typeof(Toggle)).GetComponent<Toggle>();
            controller.SwipeControlSetup = shots;
            controller.HudControllerTutorial = Child("HudTutorial", batting.transform, typeof(HudControllerTutorial)).GetComponent<HudControllerTutorial>();
            // Both tutorial panels start hidden, and the controller keeps references to them.
            controller.powerShotDescription = Child("PowerShotDescription", batting.transform);
            controller.powerShotDescription.SetActive(false);
            controller.stumpingPreview = Child("StumpingPreview", batting.transform);
            controller.stumpingPreview.SetActive(false);
            BattingControlsUI schemes = Child("BattingControlsUI", hud.transform, typeof(BattingControlsUI)).GetComponent<BattingControlsUI>();
            // Both control schemes hang off BattingControlsUI: the swipe scheme lives under
            // BattingControls, and the tap scheme lives under BattingControlsUI itself.
            schemes.SwipeControl = swipe;
            // The tap scheme: a tap plays the shot; its direction toggles (Down blocks) pick where.
            schemes.TapControl = Child("TapControl", schemes.transform);
            TapDirectionControlGroup directions = Child("TapDirection", schemes.TapControl.transform, typeof(TapDirectionControlGroup), typeof(ToggleGroup)).GetComponent<TapDirectionControlGroup>();
            foreach (string name in new[] { "Upleft", "Up", "UpRight", "Left", "Right", "Down" })
            {
                // All six toggles join one ToggleGroup, so at most one direction is on at a time.
                Child("TAP_Dir_" + name, directions.transform, typeof(Toggle)).GetComponent<Toggle>().group = directions.GetComponent<ToggleGroup>();
            }
            schemes.TapControl.AddComponent<TapInputControl>().directionControl = directions;
            // The HUD pieces from Joystick down get no references here; each is only a named child
            // carrying its script.
            Child("Joystick", hud.transform, typeof(JoystickControl));
            Child("HelpText", hud.transform, typeof(HelpText));
            Child("MatchStats", hud.transform, typeof(MatchStatsDialouge));
            Child("ScoreDisplay", hud.transform, typeof(ScoreDisplay));
            Child("SkipInnings", hud.transform, typeof(Image), typeof(Button), typeof(SkipInningsButton));
            // EarnChances carries the same SkipInningsButton script as SkipInnings.
            Child("EarnChances", hud.transform, typeof(Image), typeof(Button), typeof(SkipInningsButton));
            Child("ChallengeObjectives", hud.transform, typeof(ChallengeInfoHUD));
            Child("BoundariesHUD", hud.transform, typeof(DisplayBoundaries));
            // The two mode HUDs start hidden, unlike the HUD parts above them.
            Child("TimerModeHUD", hud.transform, typeof(TimerModeHUD)).SetActive(false);
            Child("DominatorModeHUD", hud.transform, typeof(DominatorModeHUD)).SetActive(false);
            // Super sixes: the chances left, an icon each.
            GameObject sixesHud = Child("HitSixerHUD", hud.transform);
            LivesDisplay lives = Child("Lives", sixesHud.transform, typeof(LivesDisplay)).GetComponent<LivesDisplay>();
            // Range(1, 5) gives five life icons, Life1 to Life5, at array indexes 0 to 4.
            lives.lives = Enumerable.Range(1, 5).Select(i => Child("Life" + i, lives.transform, typeof(Image))).ToArray();
            hud.GetComponent<HUD>()._hitSixerModeParent = sixesHud;
            hud.GetComponent<HUD>()._livesDisplay = lives;
            // The sixes HUD is hidden only after HUD holds references to it and to its lives.
            sixesHud.SetActive(false);
            Child("BatsmenOutIntroStats", hud.transform, typeof(BatsmenOutIntroStats)).SetActive(false);
            // TargetDialog is a plain child holding the TargetText.
            Child("TargetText", Child("TargetDialog", hud.transform).transform, typeof(Text));
            foreach (string name in new[] { "Pause", "Skip", "SKIP_TUTORIAL", "DeclareInnings" })
            {
                SceneBuilders.ButtonNamed(hud.transform, name);
            }
            // DeclareInnings is found by name as a direct child of HUD and hidden, while the other
            // three buttons stay visible.
            hud.transform.Find("DeclareInnings").gameObject.SetActive(false);
            // Copied rows: the over's ball chips and the scorecard lines.
            GameObject prefabs = new GameObject("Prefabs");
            // The Prefabs root is inactive, so the chip and row templates never show in the scene.
            prefabs.SetActive(false);
            GameObject chip = Child("BallChip", prefabs.transform, typeof(RectTransform), typeof(Text));
            // One scorecard row template, with Name, Info, Runs and Balls texts, is shared by the
            // batsman and bowler lists below.
            GameObject row = Child("ScoreRow", prefabs.transform);
            foreach (string name in new[] { "Name", "Info", "Runs", "Balls" })
            {
                Child(name, row.transform, typeof(Text));
            }
            // The over view gets the chip template and an empty LayoutParent child.
            GameObject over = Child("CurrentOverInfo", hud.transform, typeof(CurrentOverInfoUI));
            over.GetComponent<CurrentOverInfoUI>().itemPrefab = chip;
            Child("LayoutParent", over.transform);

            // The revive window after the user's wicket; the out batsman's card once his ball counts.
            GameObject revive = Child("ReviveWindow", hud.transform, typeof(SaveWicket));
            // The four revive buttons are created as children of the revive window.
            foreach (string name in new[] { "UseRevive", "ReviveByCoins", "RevivieByVideo", "cancelRevive" })
            {
                SceneBuilders.ButtonNamed(revive.transform, name);
            }
            // CoinsRequired is looked up under the ReviveByCoins button, so that button must be a
            // direct child of the revive window with exactly that name.
            Child("CoinsRequired", revive.transform.Find("ReviveByCoins"), typeof(Text));
            Child("revcnt", revive.transform, typeof(Text));
            Child("InitialMsg", revive.transform, typeof(Text));
            GameObject outStats = Child("BatsmenOutStats", hud.transform, typeof(BatsmenOutStats));
            // Five texts make up the out batsman's card.
            foreach (string name in new[] { "BatsmenName", "Runs", "WicketInfo", "FallOfWicket", "BallsFaced" })
            {
                Child(name, outStats.transform, typeof(Text));
            }
            // Both windows are hidden only after all their children exist.
            revive.SetActive(false);
            outStats.SetActive(false);
            // Dominator mode's own revive window.
            GameObject dominatorRevive = Child("DominatorReviveWindow", hud.transform);
            // The dominator window has no script here, only three buttons, and it starts hidden.
            foreach (string name in new[] { "DominatorReviveByCoins", "DominatorReviveByVideo", "DominatorcancelRevive" })
            {
                SceneBuilders.ButtonNamed(dominatorRevive.transform, name);
            }
            dominatorRevive.SetActive(false);

            // The pause menu from the HUD's Pause button: its buttons in its first window.
            GameObject pause = Child("PauseMenu", canvas.transform, typeof(PauseUI));
            pause.GetComponent<PauseUI>().screenID = UIEnums.UIScreenID.PauseMenu;
            GameObject pauseWindow = Child("PauseWindow", pause.transform);
            // Resume, Settings and menuDiscBtn sit in PauseWindow, not on PauseMenu itself.
            foreach (string name in new[] { "Resume", "Settings", "menuDiscBtn" })
            {
                SceneBuilders.ButtonNamed(pauseWindow.transform, name);
            }
            // HUD keeps the pause menu object, which starts hidden a few steps later.
            hud.GetComponent<HUD>().PauseUIObject = pause;
            // The action replay's frame over the HUD while the replay camera plays.
            Child("ReplayMask", hud.transform, typeof(Image)).SetActive(false);
            pause.SetActive(false);

            // The innings' summary: the scorecard lists, the score, the target or the test's day.
            GameObject summary = Child("SessionOver", canvas.transform, typeof(SessionOverScreen));
            SessionOverScreen sessionOver = summary.GetComponent<SessionOverScreen>();
            sessionOver.screenID = UIEnums.UIScreenID.SessionOver;
            // Both lists get the same row template built with the prefabs.
            sessionOver.BatsmanList = ScoreList(summary.transform, "BatsmanList", row);
            sessionOver.BowlersList = ScoreList(summary.transform, "BowlersList", row);
            Child("WinTxt", summary.transform, typeof(Text));
            Child("TargetScoreTxt", summary.transform, typeof(Text));
            // The summary has four buttons, all direct children of SessionOver.
            foreach (string name in new[] { "GO_Continue", "GO_FollowOn", "MAIN_MENU", "CHALLENGE_FRND" })
            {
                SceneBuilders.ButtonNamed(summary.transform, name);
            }
            summary.SetActive(false);

            // The challenges' screens: the super sixes challenge, the rewards, the challenge's end
            // and a friend challenge's result.
            GameObject sixer = Screen("HitSixerChallenge", canvas.transform, typeof(HitSixerChallengeScreen), UIEnums.UIScreenID.HitSixerChallengeScreen, "StartBtn");
            foreach (string name in new[] { "levelTxt", "InfoText", "challengeInfoText" })
            {
                Child(name, sixer.transform, typeof(Text));
            }
            // ChallengesRewards has only its ClaimReward button.
            Screen("ChallengesRewards", canvas.transform, typeof(ChallengesRewards), UIEnums.UIScreenID.ClaimRewards, "ClaimReward");
            GameObject end = Screen("ChallengeComplete", canvas.transform, typeof(ChallengeComplete), UIEnums.UIScreenID.ChallengeComplete, "Menu");
            // ChallengeComplete gets its Status and Reward texts as direct references.
            end.GetComponent<ChallengeComplete>().status = Child("Status", end.transform, typeof(Text)).GetComponent<Text>();
            end.GetComponent<ChallengeComplete>().reward = Child("Reward", end.transform, typeof(Text)).GetComponent<Text>();
            Screen("ChallengeFriendGameOver", canvas.transform, typeof(ChallengeFriendGameOver), UIEnums.UIScreenID.ChallengeFriendGameOver, "Menu");

            // The in-game settings: the AI toggles and the batting controls.
            GameObject settings = Child("Settings", canvas.transform, typeof(SettingsUI));
            settings.GetComponent<SettingsUI>().screenID = UIEnums.UIScreenID.Settings;
            foreach (string name in new[] { "BowlingAI", "BattingAI", "Swipe", "Tap" })
            {
                // The two AI toggles and the Swipe and Tap toggles are plain children, with no
                // references set here.
                Child(name, settings.transform, typeof(Toggle));
            }
            // SettingsBack is the settings screen's only button.
            SceneBuilders.ButtonNamed(settings.transform, "SettingsBack");
            settings.SetActive(false);
            SceneBuilders.BuildTaskEnd(canvas.transform);
            // BuildGameOver adds its screens to the same canvas last.
            BuildGameOver(canvas.transform);
        }

        // The match's end with its result, and the score contest's lists it opens.
        static void BuildGameOver(Transform canvas)
        {
            // ContestHighScores is both the name of a button on GameOver and the name of the
            // screen built below.
            GameObject gameOver = Screen("GameOver", canvas, typeof(GameOverScreen), UIEnums.UIScreenID.GameOver, "ContestHighScores", "MAIN_MENU");
            Child("ResultTxt", gameOver.transform, typeof(Text));
            Child("ScoresTxt", gameOver.transform, typeof(Text));
            // CustomScores stays active at canvas level, unlike the screens.
            Child("CustomScores", canvas, typeof(CustomScores));
            GameObject highScores = Screen("ContestHighScores", canvas, typeof(ContestHighScoresUI), UIEnums.UIScreenID.ContestHighScores, "Back");
            Child("DAILY", highScores.transform, typeof(Toggle));
            Child("AllTime", highScores.transform, typeof(Toggle));
            // i runs from 0 to 10 inclusive, so there are eleven rows, user0 to user10, each with
            // RANK, Item0 and Item1 texts.
            for (int i = 0; i <= 10; i++)
            {
                GameObject user = Child("user" + i, highScores.transform);
                foreach (string column in new[] { "RANK", "Item0", "Item1" })
                {
                    Child(column, user.transform, typeof(Text));
                }
            }
        }

        static GameObject ScoreList(Transform parent, string name, GameObject row)
        {
            // The objects nest as parent, then nameScroll with a ScrollRect, then name with
            // ListItem; the inner list object is returned, with row as its item prefab.
            GameObject list = Child(name, Child(name + "Scroll", parent, typeof(ScrollRect)).transform, typeof(ListItem));
            list.GetComponent<ListItem>().itemPrefab = row;
            return list;
        }

        // A screen closed until the match opens it, with the buttons it handles by name.
        static GameObject Screen(string name, Transform parent, Type type, UIEnums.UIScreenID id, params string[] buttons)
        {
            GameObject screen = Child(name, parent, type);
            // type must derive from UIScreen for screenID to be set here.
            screen.GetComponent<UIScreen>().screenID = id;
            foreach (string button in buttons)
            {
                SceneBuilders.ButtonNamed(screen.transform, button);
            }
            screen.SetActive(false);
            return screen;
        }

        static PlayerRating Rating(Transform parent, string name)
        {
            GameObject rating = Child(name, parent, typeof(PlayerRating));
            // Three stars, star0 to star2, are created as sprites under the rating.
            for (int i = 0; i < 3; i++)
            {
                Child("star" + i, rating.transform, typeof(SpriteRenderer));
            }
            return rating.GetComponent<PlayerRating>();
        }

        static void Mark(GameObject field, string name, float x, params Type[] components)
        {
            // This sets the world position, so a mark lands at (x, 0, 2.75) whatever its parent's
            // transform is.
            Child(name, field.transform, components).transform.position = new Vector3(x, 0, Centre.z);
        }

        static GameObject Child(string name, Transform parent, params Type[] components)
        {
            // All child creation goes through SceneBuilders.Child, which receives the name, the
            // parent and the component types.
            return SceneBuilders.Child(name, parent, components);
        }
    }
}
