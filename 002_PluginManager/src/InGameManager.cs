using System.Collections.Generic;
using UnityEngine;
using Privador;
using Privador.UI;
using Privador.GameEvents;
using Privador.GameConsts.Enums;

/// <summary>
/// The match in the stadium: the toss's outcome starts an innings, each ball's result goes to the
/// session and the next ball is set up (strike, the new batsman, the next over's bowler), the
/// cameras follow the phase, and innings end on their overs or wickets.
/// </summary>
public class InGameManager : MonoBehaviour
{
    public enum InGameStateType
    {
        IGS_UI,
        IGS_GamePlay,
        IGS_Cheerleaders,
        IGS_Replay
    }

    public static InGameManager Instance { get; private set; }

    public Commentator CommentatorVO;
    // The teams' flag textures, by team value - 1.
    public Texture[] nationTextures;
    public float cheerleadersTime = 3f;
    public float replayTime = 3f;

    public InGameStateType CurrentState { get; private set; }
    public bool IsFreeHit { get; set; }
    public bool CanFielderCelebrate { get; set; }
    public bool StartTimer { get; set; }
    public bool isPlayerStatsStateNeeded { get; set; }
    public int isShowPlayerIntro { get; set; }
    public bool IsJustDayCompleted { get; set; }

    List<UIEnums.UIScreenID> _screensToShow = new List<UIEnums.UIScreenID>();

    // The menu's difficulty choice for the next match (Easy, Normal or Legend).
    public static string GameDifficulty = string.Empty;

    // Set by the bot scoreboard: the player leads it.
    public bool isTopInLeaderboards;

    void Awake()
    {
        Instance = this;
        CurrentState = InGameStateType.IGS_UI;
    }

    // The match starts as the next innings does: at the toss screen, or with the user batting
    // when the saved batting choice skips it.
    void Start()
    {
        if (SingleTon<ChallengeManager>.Instance.StartMatch())
        {
            return;
        }
        GameManager game = SingleTon<GameManager>.Instance;
        if (game.GameMode == GameMode.TestMatch && game.IsTestMatchContinue && SingleTon<TestMatchData>.Instance.innings.Count > 0)
        {
            OnTossSelected(SingleTon<TestMatchData>.Instance.IsUserBattingNext(), true);
        }
        else if (game.GameMode == GameMode.MultiPlayer)
        {
            // No toss: the lobby decided who bats first.
            OnTossSelected(SingleTon<NetworkEventManager>.Instance.isBatting, false);
        }
        else if (SaveManager.GetInt("battingcontrol", 0) == 0)
        {
            AddScreenToShow(UIEnums.UIScreenID.Toss, true);
            ShowNextInGameScreen();
        }
        else
        {
            OnTossSelected(true, false);
        }
    }

    // The timer modes' clock runs while play is on and the HUD shows it; at 0 the innings ends.
    void Update()
    {
        GameManager game = SingleTon<GameManager>.Instance;
        // A tutorial step or its skip leaves the UI state with the HUD still open: play goes on.
        if (CurrentState == InGameStateType.IGS_UI && HUD.Instance && HUD.Instance.IsOpen)
        {
            CurrentState = InGameStateType.IGS_GamePlay;
        }
        if (StartTimer && CurrentState == InGameStateType.IGS_GamePlay && game.timerModeTimeLeft > 0f)
        {
            game.timerModeTimeLeft = Mathf.Max(0f, game.timerModeTimeLeft - Time.deltaTime);
            HUD.Instance.UpdateTimer(game.timerModeTimeLeft);
            if (game.timerModeTimeLeft <= 0f)
            {
                SingleTon<SessionManager>.Instance.CompleteCurrentSession();
            }
        }
    }

    void OnEnable()
    {
        EventManager.Instance.AddListener<TeamSessionComplete>(OnSessionComplete);
    }

    void OnDisable()
    {
        if (EventManager.Instance)
        {
            EventManager.Instance.RemoveListener<TeamSessionComplete>(OnSessionComplete);
        }
    }

    /// <summary>
    /// An innings starts: isBatting says whether the user's team (TeamA) bats in it.
    /// </summary>
    public void OnTossSelected(bool isBatting, bool isNextSession)
    {
        GameManager game = SingleTon<GameManager>.Instance;
        SingleTon<SessionManager>.Instance.StartSession(isBatting ? game.TeamA : game.TeamB, isBatting ? game.TeamB : game.TeamA);
        PlayerManagement.Instance.SetUpSides(isBatting);
        SessionManager session = SingleTon<SessionManager>.Instance;
        OnBatsmanSelected(session.GetAvailablePlayers(SessionType.Batting)[0], session.GetAvailablePlayers(SessionType.Batting)[1], 0, 0);
        OnBowlerSelected(session.GetAvailablePlayers(SessionType.Bowling)[0]);
        PlayerManagement.Instance.ResetForNextBall();
        CommentatorVO.Play(isNextSession && session.SessionCount > 1 ? Commentator.CommentType.Ing_2 : Commentator.CommentType.Ing_1, true);
        // The HUD opens first: its target dialog is filled while it shows. The last innings'
        // new-batsman and out cards, target and the AI bowler's marker go.
        UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.HUD);
        HUD.Instance.EnableBatsmenOutIntroStats(false);
        HUD.Instance.EnableBatsmenOutStats(false);
        GlobalHelper.FindChildGameObject(HUD.Instance.transform, "TargetDialog", true).SetActive(false);
        BowlingMarker.Instance.ShowMarker(false);
        if (session.GetTargetScore() > 0)
        {
            HUD.Instance.ShowTargetDialouge(TextUtils.Get(Locale.Target) + " " + session.GetTargetScore());
        }
        SetStateTo(InGameStateType.IGS_GamePlay);
        if (game.IsSpecialMode() && game.GameMode != GameMode.HitSixer && !StartTimer)
        {
            StartCoroutine(CountDown());
        }
    }

    // The timer modes count 3, 2, 1, GO on the HUD; then the clock runs and the machine bowls.
    System.Collections.IEnumerator CountDown()
    {
        for (int i = 3; i > 0; i--)
        {
            HUD.Instance.DisplayCountDownTime(i.ToString());
            yield return new WaitForSeconds(1f);
        }
        HUD.Instance.DisplayCountDownTime(TextUtils.Get(Locale.GO_));
        yield return new WaitForSeconds(1f);
        HUD.Instance.DisplayCountDownTime(string.Empty);
        GameMechanics.Instance.EnableTimerModeElements(true);
        StartTimer = true;
    }

    public void OnBatsmanSelected(int strikerId, int runnerId, int strikerScore, int runnerScore)
    {
        PlayerManagement.Instance.SetBatsmen(strikerId, runnerId);
        SingleTon<SessionManager>.Instance.ActiveBatsmanID = strikerId;
    }

    public void OnBowlerSelected(int bowlerId)
    {
        PlayerManagement.Instance.SetBowler(bowlerId);
    }

    public void SetStateTo(InGameStateType state)
    {
        CurrentState = state;
        switch (state)
        {
            case InGameStateType.IGS_GamePlay:
                CameraManager.Instance.SetCamStateTo(CameraStates.BattingBroadCast);
                break;
            case InGameStateType.IGS_Cheerleaders:
                CameraManager.Instance.SetCamStateTo(CameraStates.CheerleadersCam);
                Invoke("SkipButton", cheerleadersTime);
                break;
            case InGameStateType.IGS_Replay:
                // The replay camera looks where the delivery was decided: its last critical point.
                CameraManager.Instance.SetCamStateTo(CameraStates.ReplayCam);
                if (ReplaySystem.points.Count > 0)
                {
                    CameraManager.Instance.currentCamera.transform.LookAt(ReplaySystem.points[ReplaySystem.points.Count - 1].ballPosition);
                }
                HUD.Instance.EnableActionReplayMask(true);
                HUD.Instance.EnableSkip(true);
                Invoke("SkipButton", replayTime);
                break;
        }
    }

    // The cheerleaders or a replay are skipped: play goes on.
    public void SkipButton()
    {
        CancelInvoke("SkipButton");
        if (CurrentState == InGameStateType.IGS_Cheerleaders)
        {
            SetStateTo(InGameStateType.IGS_GamePlay);
        }
        else if (CurrentState == InGameStateType.IGS_Replay)
        {
            HUD.Instance.EnableActionReplayMask(false);
            HUD.Instance.EnableSkip(false);
            SetStateTo(InGameStateType.IGS_GamePlay);
            GameMechanics.Instance.OnReplayComplete();
        }
    }

    // The AI oversteps now and then; a better bowler less often.
    public bool IsNoBall(int ballsBowled)
    {
        return Random.Range(0f, 100f) < 5f - PlayerManagement.Instance.currentBowler.BowlingRating * 0.04f;
    }

    public void SetCameraToRunout(float delay)
    {
        Invoke("RunoutCamera", delay);
    }

    void RunoutCamera()
    {
        CameraManager.Instance.SetCamStateTo(CameraStates.RunOut);
    }

    public void SetFielderCelebrationCamera()
    {
        CameraManager.Instance.SetCamStateTo(CameraStates.FielderCelebrationsCam);
    }

    // A new batsman shows his card before he faces.
    public void CheckForPlayerIntroState()
    {
        if (isShowPlayerIntro > 0)
        {
            HUD.Instance.EnableBatsmenOutIntroStats(true, isShowPlayerIntro);
            isShowPlayerIntro = 0;
        }
    }

    // The innings' scorecard: each batsman's runs, balls and how he was out; each bowler's overs,
    // runs and wickets.
    public void UpdateSessionBatsmanScreen(ListItem list)
    {
        list.SetItems(SingleTon<SessionManager>.Instance.GetPlayerSessions(SessionType.Batting).ConvertAll(p => new[] { p.name, p.IsOut ? p.WicketInfo : "not out", p.RunsScored.ToString(), p.BallsFaced.ToString() }));
    }

    public void UpdateSessionBowlerScreen(ListItem list)
    {
        list.SetItems(SingleTon<SessionManager>.Instance.GetPlayerSessions(SessionType.Bowling).ConvertAll(p => new[] { p.name, p.BallsBowled / 6 + "." + p.BallsBowled % 6, p.RunsGiven.ToString(), p.Wickets.ToString() }));
    }

    public void AddScreenToShow(UIEnums.UIScreenID id, bool val)
    {
        if (val)
        {
            _screensToShow.Add(id);
        }
        else
        {
            _screensToShow.Remove(id);
        }
    }

    public void ShowNextInGameScreen()
    {
        if (_screensToShow.Count == 0)
        {
            return;
        }
        UIEnums.UIScreenID id = _screensToShow[0];
        _screensToShow.RemoveAt(0);
        // The HUD is play: it resumes (super sixes' HUD after their challenge screen).
        SetStateTo(id == UIEnums.UIScreenID.HUD ? InGameStateType.IGS_GamePlay : InGameStateType.IGS_UI);
        UIScreenManager.Instance.GoToScreen(id);
    }

    /// <summary>
    /// A ball is done: the session takes it, then the next ball is set up, or the innings ends.
    /// </summary>
    public void OnBallComplete(BallData ball)
    {
        SessionManager session = SingleTon<SessionManager>.Instance;
        PlayerManagement players = PlayerManagement.Instance;
        session.AddBall(ball, players.currentBatsman.PlayerId, players.currentBowler.PlayerId);
        // The out batsman's card, with this ball in his figures, until the next ball.
        if (ball.WicketInfo != null)
        {
            HUD.Instance.EnableBatsmenOutStats(true);
        }
        IsFreeHit = !ball.IsLegal && GameMechanics.Instance.BallType == BallType.LegNoBall;
        GameMechanics.Instance.BallType = BallType.Valid;
        ParticleManager.Instance.EnableCelebrationParticles(false);
        SingleTon<TutorialManager>.Instance.OnBallComplete();
        if (SingleTon<ChallengeManager>.Instance.OnBallComplete(ball, session.IsSessionComplete()))
        {
            return;
        }
        if (session.IsSessionComplete())
        {
            EventManager.Instance.QueueEvent(new TeamSessionComplete());
            return;
        }
        bool overDone = ball.IsLegal && session.GetNumberOfBallsBowled() % 6 == 0;
        if (ball.Runs % 2 == 1 != overDone)
        {
            players.SwapStrike();
        }
        if (ball.WicketInfo != null)
        {
            List<int> batsmen = session.GetAvailablePlayers(SessionType.Batting);
            int notOut = ball.WicketInfo.BatsmanID == players.currentBatsman.PlayerId ? players.Runner.PlayerId : players.currentBatsman.PlayerId;
            int newBatsman = batsmen.Find(id => id != notOut);
            bool strikerOut = ball.WicketInfo.BatsmanID == players.currentBatsman.PlayerId;
            OnBatsmanSelected(strikerOut ? newBatsman : notOut, strikerOut ? notOut : newBatsman, 0, 0);
            isShowPlayerIntro = strikerOut ? 1 : 2;
        }
        if (overDone)
        {
            OnBowlerSelected(session.GetAvailablePlayers(SessionType.Bowling)[0]);
        }
        players.ResetForNextBall();
        if (CurrentState == InGameStateType.IGS_GamePlay)
        {
            CameraManager.Instance.SetCamStateTo(CameraStates.BattingBroadCast);
        }
        session.ActiveBatsmanID = players.currentBatsman.PlayerId;
        CheckForPlayerIntroState();
    }

    // An innings is over: the session-over screen shows it and starts the next or ends the match;
    // a contest task's match that is over ends on the task end screen.
    void OnSessionComplete(TeamSessionComplete e)
    {
        SingleTon<SessionManager>.Instance.ForceEndSession();
        if (SingleTon<ChallengeManager>.Instance.OnSessionComplete()) return;
        AddScreenToShow(IsContestMatchOver() ? UIEnums.UIScreenID.TaskEndScreen : UIEnums.UIScreenID.SessionOver, true);
        ShowNextInGameScreen();
    }

    // The match's innings are played: two, four in a test match, one against the champion
    // mode's clock (a chase that passes its target ends the last innings).
    public bool IsMatchOver()
    {
        GameMode mode = SingleTon<GameManager>.Instance.GameMode;
        return SingleTon<SessionManager>.Instance.SessionCount >= (mode == GameMode.TestMatch ? 4 : mode == GameMode.TimerMode ? 1 : 2);
    }

    bool IsContestMatchOver()
    {
        int innings = SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch ? 4 : 2;
        return SingleTon<IPLContestManager>.Instance.isPlayingContestTask && SingleTon<SessionManager>.Instance.SessionCount >= innings;
    }
}

/// <summary>
/// The score contest under the scene's screens, reached through InGameManager.Instance.ContestScores
/// also where no match runs (the menu's score contest screen).
/// </summary>
public static class InGameManagerContestScores
{
    extension(InGameManager game)
    {
        public CustomScores ContestScores
        {
            get { return Privador.UI.UIScreenManager.Instance.transform.GetComponentInChildren<CustomScores>(); }
        }
    }
}
