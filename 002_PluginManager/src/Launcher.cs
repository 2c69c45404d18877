using UnityEngine;

/// <summary>
/// The keeper mode's round. After the HUD's countdown the bowling machine fires balls, each to
/// one of the keeper's ten spots; the player picks a spot for each ball, and a ball taken at its
/// spot is a catch. A ball not taken before it reaches the keeper is missed. The round ends when
/// its clock runs out (a story round after its balls); the best score is kept under bestPrefKey,
/// which the menu shows. The first round opens with three tutorial balls that wait for the lit spot.
/// </summary>
public class Launcher : MonoBehaviour
{
    public static string bestPrefKey = "KeeperBestScore";
    const string TutorialPrefKey = "KeeperTutorialDone";

    public enum TutorialState
    {
        NONE,
        STRAIGHT_BALL,
        IN_SWING,
        OUT_SWING
    }

    // The spot each tutorial ball goes to, the one the HUD lights for it.
    static readonly KeeperMechanincs.KeeperState[] TutorialSpots = { 0, KeeperMechanincs.KeeperState.SPOT_5, KeeperMechanincs.KeeperState.SPOT_2, KeeperMechanincs.KeeperState.SPOT_7 };
    static readonly string[] TutorialTexts = { null, Locale.KEEPER_TUT_STRAIGHT, Locale.KEEPER_TUT_IN_SWING, Locale.KEEPER_TUT_OUT_SWING };

    public static Launcher Instance { get; private set; }

    public KeeperHUD hud;
    public Bm_SoundKeeperMode machine;
    // Seconds of a round; the HUD's clock counts them down.
    public float roundTime = 60f;
    // Seconds a ball takes to reach the keeper, and the wait before the next ball.
    public float ballTime = 1.5f;
    public float nextBallDelay = 1f;
    // A story round: a number of balls and the catches it asks for.
    public bool IsStoryMode;
    public int NumBallsToBeBowled = 10;
    public int CatchesTarget = 6;

    public TutorialState TutState { get; private set; }
    public float TimeSpent { get; set; }

    public int BestScore
    {
        get { return PlayerPrefs.GetInt(bestPrefKey, 0); }
    }

    int _score;
    int _balls;
    KeeperMechanincs.KeeperState _ballSpot;
    float _ballTimeLeft;
    bool _ballInFlight;
    bool _roundStarted;
    bool _roundOver;
    TutorialState _shownTutorial;

    void Awake()
    {
        Instance = this;
        TutState = PlayerPrefs.GetInt(TutorialPrefKey, 0) == 0 ? TutorialState.STRAIGHT_BALL : TutorialState.NONE;
    }

    public int GetScore()
    {
        return _score;
    }

    public int GetBallCounts()
    {
        return _balls;
    }

    /// <summary>
    /// The machine fires the next ball: a tutorial ball to its lit spot, else one to a random spot.
    /// </summary>
    public void FireFakeBall()
    {
        if (_roundOver || (IsStoryMode && _balls >= NumBallsToBeBowled))
        {
            return;
        }
        _roundStarted = true;
        if (TutState != TutorialState.NONE)
        {
            _ballSpot = TutorialSpots[(int)TutState];
            if (_shownTutorial != TutState)
            {
                _shownTutorial = TutState;
                hud.ShowTutorialLayer(TutState);
                hud.SetGameInfo(TextUtils.Get(TutorialTexts[(int)TutState]));
            }
        }
        else
        {
            _ballSpot = (KeeperMechanincs.KeeperState)Random.Range(1, 11);
            _balls++;
        }
        _ballTimeLeft = ballTime;
        _ballInFlight = true;
        if (machine)
        {
            machine.PlayBowlingMachineAudio(1);
        }
        hud.EnableControls(true);
    }

    /// <summary>
    /// The keeper goes to the chosen spot: the ball in flight is caught there or missed.
    /// </summary>
    public void OnDirectionSelected(KeeperMechanincs.KeeperState state)
    {
        if (_ballInFlight)
        {
            BallDone(state == _ballSpot);
        }
    }

    void BallDone(bool caught)
    {
        _ballInFlight = false;
        hud.EnableControls(false);
        hud.SetMessageText(TextUtils.Get(caught ? Locale.CAUGHT : Locale.MISSED), caught ? Color.green : Color.red);
        if (TutState == TutorialState.NONE)
        {
            if (caught)
            {
                _score++;
            }
        }
        else if (caught)
        {
            NextTutorialStep();
        }
        Invoke("FireFakeBall", nextBallDelay);
    }

    // A missed tutorial ball comes again; the last one caught ends the tutorial and the round's
    // clock starts.
    void NextTutorialStep()
    {
        if (TutState != TutorialState.OUT_SWING)
        {
            TutState++;
            return;
        }
        TutState = TutorialState.NONE;
        PlayerPrefs.SetInt(TutorialPrefKey, 1);
        PlayerPrefs.Save();
        hud.ShowTutorialLayer(TutorialState.NONE);
        hud.TutorialModeDone();
    }

    void Update()
    {
        if (!_roundStarted || _roundOver)
        {
            return;
        }
        if (_ballInFlight && TutState == TutorialState.NONE)
        {
            _ballTimeLeft -= Time.deltaTime;
            if (_ballTimeLeft <= 0)
            {
                BallDone(false);
            }
        }
        if (IsStoryMode ? _balls >= NumBallsToBeBowled && !_ballInFlight : TutState == TutorialState.NONE && TimeSpent <= 0)
        {
            EndRound();
        }
    }

    void EndRound()
    {
        _roundOver = true;
        _ballInFlight = false;
        CancelInvoke();
        hud.gameObject.SetActive(false);
        if (!IsStoryMode && _score > BestScore)
        {
            PlayerPrefs.SetInt(bestPrefKey, _score);
            PlayerPrefs.Save();
        }
        MiniGameUI.Instance.GoToScreen(MiniGameUI.UIState.GAMEOVER);
    }
}
