/*
 * Shows the end-of-innings summary. When enabled it fills the batsman and bowler lists, writes who
 * scored what and either the target or the test-match day, and plays commentary or an interstitial
 * ad depending on the game mode. A second later it decides whether the follow-on button shows.
 * Button clicks then move the game on: to a friend challenge, the main menu, a test-match restart,
 * the tournament, the game-over screen, or the next innings through the toss logic. In
 * multiplayer, Update runs a state machine on NetworkEventManager that waits for both players'
 * sessions to end, flips who bats and calls AfterContinue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Privador;
using Privador.UI;
using GameMode = Privador.GameConsts.Enums.GameMode;

public class SessionOverScreen : UIScreen
{
    private Button _challengeButton;
    private Button _mainMenuButton;
    private Button _continueButton;
    public UnityEngine.GameObject BatsmanList;
    public UnityEngine.GameObject BowlersList;
    /// <summary>
    /// Set in OnEnable for multiplayer only, so that Update moves the network state out of
    /// WAIT_FOR_TURN once per enable.
    /// </summary>
    private bool waitForTurnState;
    public override void Awake()
    {
        base.Awake();

        _continueButton = GlobalHelper.FindChildGameObject(transform, "GO_Continue").GetComponent<Button>();
    }

    void OnEnable()
    {

        if (InGameManager.Instance != null)
        {
            InGameManager.Instance.UpdateSessionBatsmanScreen(BatsmanList.GetComponent<ListItem>());
            InGameManager.Instance.UpdateSessionBowlerScreen(BowlersList.GetComponent<ListItem>());
        }

        // A normalized position of 0.5 puts both scroll views at the middle of their range each
        // time the screen opens.
        BatsmanList.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 0.5f;
        BowlersList.transform.parent.GetComponent<ScrollRect>().verticalNormalizedPosition = 0.5f;

        Text teamName = null;
        Text targetScoreTxt = null;

        if (teamName == null)
        {
            teamName = GlobalHelper.FindChildGameObject(transform, "WinTxt").GetComponent<Text>();
        }
        if (targetScoreTxt == null)
        {
            targetScoreTxt = GlobalHelper.FindChildGameObject(transform, "TargetScoreTxt").GetComponent<Text>();
        }

        // Invoke finds the method by its name string, so renaming CheckForFollowOn_Btn silently
        // stops the follow-on check; it runs one second after enabling.
        Invoke("CheckForFollowOn_Btn", 1f);
        UIUtil.SetInteractability(_continueButton, true);

        // Continue is hidden in MultiPlayerChallenge mode, where the challenge and menu buttons
        // are the way out.
        _continueButton.gameObject.SetActive(GameManager.Instance.GameMode != GameMode.MultiPlayerChallenge);
        // With a score of 145 and 20 overs this gives " Scored 145 in 20", appended after the team
        // name below.
        string scoreInfo = " Scored " + SessionManager.Instance.GetCurrentBattingTeamScore().ToString() + " in " + SessionManager.Instance.GetNumberOfOvers();
        if (SessionManager.Instance.GetCurrentBattingTeam() == GameManager.Instance.TeamA)
        {
            // For a custom nation, a non-empty name saved under "TeamNamePanel" replaces the
            // display name; an empty or missing one falls back to it.
            if (SessionManager.Instance.GetCurrentBattingTeam() != GameConsts.Enums.Nation.Custom)
            {
                teamName.text = GameManager.Instance.GetTeamDisplayName(GameManager.Instance.TeamA) + scoreInfo;
            }
            else
            {
                string savedName = SaveManager.GetString("TeamNamePanel", string.Empty);
                if (savedName == null || savedName.Equals(string.Empty))
                {
                    teamName.text = GameManager.Instance.GetTeamDisplayName(GameManager.Instance.TeamA) + scoreInfo;
                }
                else
                {
                    teamName.text = savedName + scoreInfo;
                }
            }
        }
        else
        {
            teamName.text = GameManager.Instance.GetTeamDisplayName(GameManager.Instance.TeamB) + scoreInfo;
        }

        if (GameManager.Instance.GameMode == GameMode.Tournament || GameManager.Instance.GameMode == GameMode.Exibition 
            || GameManager.Instance.GameMode == GameMode.QuickPlay)
        {
            StartCoroutine(PlayIngEndAudio());
        }
        if (GameManager.Instance.GameMode == GameMode.TestMatch)
        {
            SessionManager.Instance.ClearLastSession();

            if (InGameManager.Instance.IsJustDayCompleted)
            {
                TestMatchData.DayType finishedDay = TestMatchData.DayType.First;
                // Steps the day enum back by one, so with the third day current the text names the
                // second day as completed.
                finishedDay = (TestMatchData.DayType)((int)TestMatchData.Instance.Day - 1);
                targetScoreTxt.text = finishedDay.ToString() + " " + TextUtils.Get(Locale.COMPLETED);
                // Clearing the flag makes the "completed" text appear only on the first summary
                // after a day ends.
                InGameManager.Instance.IsJustDayCompleted = false;
            }
            else
            {
                targetScoreTxt.text = TestMatchData.Instance.Day.ToString();
            }
        }
        else
        {
            // The target is one run more than the batting score: 145 gives "Target : 146".
            targetScoreTxt.text = " "+TextUtils.Get(Locale.Target) + " : " + (SessionManager.Instance.GetCurrentBattingTeamScore() + 1).ToString();
        }
        if (GameManager.Instance.GameMode != GameMode.MultiPlayer)
        {
            // No interstitial is shown when the session was completed by watching a video.
            if (!SessionManager.Instance.IsSessionCompletedByWatchingVideo)
            {
                PluginManager.AdManager.Instance.ShowInterstitial();
            }
        }
        else
        {
            waitForTurnState = true;
        }
    
        SessionManager.Instance.ResetCurrentOverData();

        // Escape toggles the exit pop-up while this screen is enabled; OnDisable removes the
        // handler.
        onEscape = () =>
        {
            DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
        };
    }

    private void OnDisable()
    {
        this.onEscape = null;
    }

    public override void Update()
    {
        base.Update();

        if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
        {
            if (gameObject.activeSelf)
            {
                // The button is disabled at the start of every frame, so it is only usable in
                // frames where one of the conditions below turns it back on.
                UIUtil.SetInteractability(_continueButton, false);
                // The batting side waits for the other player's session and the bowling side waits
                // for its own; clearing waitForTurnState keeps this to one move per enable.
                if (waitForTurnState && NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.WAIT_FOR_TURN)
                {
                    if (NetworkEventManager.Instance.isBatting)
                    {
                        NetworkEventManager.Instance.SetEventState(NetworkEventManager.NetEvent.WAIT_FOR_OTHER_SESSION_END);
                    }
                    else
                    {
                        NetworkEventManager.Instance.SetEventState(NetworkEventManager.NetEvent.WAIT_FOR_MY_SESSION_END);
                    }
                    waitForTurnState = false;
                }
                {
                        if (NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.WAIT_FOR_MY_SESSION_END)
                        {
                            // Only the other player has finished, so Continue is offered; clicking
                            // it marks this player's session over too.
                            if (!NetworkEventManager.Instance.IsMySessionOver && NetworkEventManager.Instance.IsOtherSessionOver)
                            {
                                UIUtil.SetInteractability(_continueButton, true);
                            }
                        else if (NetworkEventManager.Instance.IsMySessionOver && NetworkEventManager.Instance.IsOtherSessionOver)
                            {
                                // Both sessions are over: the batting decision is flipped for the
                                // next innings, the network state goes back to WAIT_FOR_TURN and
                                // AfterContinue starts it.
                                NetworkEventManager.Instance.SetBattingDecision(!NetworkEventManager.Instance.isBatting);
                                NetworkEventManager.Instance.Reset();
                                NetworkEventManager.Instance.SetEventState(NetworkEventManager.NetEvent.WAIT_FOR_TURN);
                                AfterContinue();
                            }
                        }
                        else if (NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.WAIT_FOR_OTHER_SESSION_END)
                        {
                            if (NetworkEventManager.Instance.IsMySessionOver && NetworkEventManager.Instance.IsOtherSessionOver)
                            {
                               // Both finished: the button shows the waiting-for-opponent text,
                               // then the same turn change as above follows.
                               TextUtils.Set(_continueButton.GetComponentInChildren<Text>(),Locale.WAITING_FOR_OPP);
                            NetworkEventManager.Instance.SetBattingDecision(!NetworkEventManager.Instance.isBatting);
                            NetworkEventManager.Instance.Reset();
                            NetworkEventManager.Instance.SetEventState(NetworkEventManager.NetEvent.WAIT_FOR_TURN);
                                AfterContinue();
                            }
                        }
                        if (NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.TAPTOCONTINUE)
                        {
                            UIUtil.SetInteractability(_continueButton, true);
                        }
                    }
                
            }
        }
    }

    IEnumerator PlayIngEndAudio()
    {
        InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Ing_1, true);

        yield return new UnityEngine.WaitForSeconds(2.5f);

        InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.Ing_2, true);
    }

    /// <summary>
    /// Picks what follows a session: game over if the match is done, the network batting side in
    /// multiplayer, bowling if TeamA just batted, otherwise the toss screen or batting depending on
    /// the saved "battingcontrol" value (0 means toss).
    /// </summary>
    void AfterContinue()
    {
        if (InGameManager.Instance.IsMatchOver()) EndMatch();
        else if (GameManager.Instance.GameMode == GameMode.MultiPlayer) InGameManager.Instance.OnTossSelected(NetworkEventManager.Instance.isBatting, true);
        else if (SessionManager.Instance.GetCurrentBattingTeam() == GameManager.Instance.TeamA)
        {
            InGameManager.Instance.OnTossSelected(false, true);
        }
        else
        {
            int battingcontrol = SaveManager.GetInt("battingcontrol", 0);
            if (battingcontrol == 0)
            {
                InGameManager.Instance.AddScreenToShow(UIEnums.UIScreenID.Toss, true);
                InGameManager.Instance.ShowNextInGameScreen();
            }
            else
            {
                InGameManager.Instance.OnTossSelected(true, true);
            }
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {
            case "CHALLENGE_FRND":
                // Sends the batting score and the balls bowled divided by six, converted to a
                // short, as the overs.
                MultiplayerManager.Instance.ChallengeFriend(GameManager.Instance.multiPlayerChallengeType,
                    SessionManager.Instance.GetCurrentBattingTeamScore(), System.Convert.ToInt16(SessionManager.Instance.GetNumberOfBallsBowled() / 6));
                break;
            case "MAIN_MENU":
                GameManager.Instance.LoadLevel(GameConsts.Enums.Scenes.MainMenu);
                break;
            case "GO_FollowOn":
                if (GameManager.Instance.GameMode == GameMode.TestMatch)
                {
                    // The level restarts only when the batting session is finished; otherwise the
                    // next queued in-game screen is shown.
                    if (SessionManager.Instance.IsBattingSessionDone())
                    {
                        TestMatchData.Instance.SetFollowOn();
                        GameManager.Instance.IsTestMatchContinue = true;
                        GameManager.Instance.Pause(false);
                        GameManager.Instance.RestartLevel();
                        // Clearing FollowBall stops the camera tracking a ball from the session
                        // that has ended.
                        UIScreenManager.Instance.GoToScreen();

                        if (CameraManager.Instance)
                        {
                            CameraManager.Instance.FollowBall = null;
                        }
                    }
                    else
                    {
                        InGameManager.Instance.ShowNextInGameScreen();
                    }
                }
                break;
            case "GO_Continue":
                // Disabled first so a second press cannot run the transition twice.
                UIUtil.SetInteractability(_continueButton, false);
                if (GameManager.Instance.GameMode == GameMode.MultiPlayer)
                {
                    if (NetworkEventManager.Instance.CurentEvent == NetworkEventManager.NetEvent.WAIT_FOR_MY_SESSION_END)
                    {
                        // Marks this session over only once the opponent's is; Update then sees
                        // both over and advances.
                        if (NetworkEventManager.Instance.IsOtherSessionOver)
                        {
                            NetworkEventManager.Instance.IsMySessionOver = true;
                        }
                    }
                }
                else if (GameManager.Instance.GameMode == GameMode.Tournament && SessionManager.Instance.SessionCount >= 2)
                {
                    // A tournament's match is over: its result goes to the tournament, and the menu
                    // opens on the match centre.
                    WorldCup.Instance.OnMatchComplete(SessionManager.Instance.GetMatchResult());
                    GameManager.Instance.isRequiredToShowTournamentScreen = true;
                    GameManager.Instance.LoadLevel(GameConsts.Enums.Scenes.MainMenu);
                }
                else if (InGameManager.Instance.IsMatchOver() && !SingleTon<IPLContestManager>.Instance.isPlayingContestTask)
                {
                    EndMatch();
                }
                else if (GameManager.Instance.GameMode == GameMode.TestMatch)
                {
                    UnityEngine.Debug.Log("Continue : 11111");
                    // Once either session of the test match is done, the level restarts to carry
                    // on the test; otherwise the day's commentary plays and the next screen is
                    // shown.
                    if (SessionManager.Instance.IsBattingSessionDone() || SessionManager.Instance.IsBowlingSessionDone())
                    {
                        UnityEngine.Debug.Log("Continue : 22222");
                        GameManager.Instance.IsTestMatchContinue = true;
                        GameManager.Instance.Pause(false);
                        GameManager.Instance.RestartLevel();

                        UnityEngine.Debug.Log("Continue : 33333");
                        UIScreenManager.Instance.GoToScreen();
                        if (CameraManager.Instance)
                        {
                            CameraManager.Instance.FollowBall = null;
                        }
                    }
                    else
                    {
                        UnityEngine.Debug.Log("Continue : 444444");
                        TestMatchData.Instance.PlayTestMatchCommentry(TestMatchData.Instance.Day, true);
                        InGameManager.Instance.ShowNextInGameScreen();
                    }
                }
                else if (SessionManager.Instance.GetCurrentBattingTeam() == GameManager.Instance.TeamA)
                {
                    InGameManager.Instance.OnTossSelected(false, true);
                }
                else
                {
                    int battingcontrol = SaveManager.GetInt("battingcontrol", 0);
                    if (battingcontrol == 0)
                    {
                        InGameManager.Instance.AddScreenToShow(UIEnums.UIScreenID.Toss, true);
                        InGameManager.Instance.ShowNextInGameScreen();
                    }
                    else
                    {
                        InGameManager.Instance.OnTossSelected(true, true);
                    }
                }
                break;
        }
    }

    // The match is over: it ends on its result.
    void EndMatch()
    {
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.GameOver);
    }

    // Use this for initialization
    void Start()
    {
        screenID = UIEnums.UIScreenID.SessionOver;
    }

    void CheckForFollowOn_Btn()
    {
         if (GameManager.Instance.GameMode == GameMode.TestMatch && SessionManager.Instance.IsBattingSessionDone())
        {
            // The follow-on button shows only in a test match after the batting session, and only
            // if follow-on applies; every other case hides it.
            GlobalHelper.FindChildGameObject(transform, "GO_FollowOn").SetActive(TestMatchData.Instance.IsFollowON);
           
        }
        else
        {
            GlobalHelper.FindChildGameObject(transform, "GO_FollowOn").SetActive(false);
        }
    }
}
