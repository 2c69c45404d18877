using UnityEngine;
using Privador;
using Privador.GameEvents;
using Privador.GameConsts.Enums;

/// <summary>
/// One delivery: the bowler's meters, the release toward the marker with the chosen speed and
/// swing, the batsman's shot (direction from the swipe, power from the timing), bowled and wide
/// calls, boundaries and the stumps, and at the end the ball's result handed to the session.
/// </summary>
public class GameMechanics : MonoBehaviour
{
    public enum ShotType
    {
        GROUNDED,
        LOFT,
        DEFENSIVE
    }

    public enum ShotTiming
    {
        MISS,
        EARLY,
        PERFECT,
        LATE
    }

    public static GameMechanics Instance { get; private set; }

    public GameObject bowlingBallObj;
    public BallMovement _ballMovementScriptObj;
    public GameObject timerModeBallInitialPos;
    public AudioClip[] audioClips = new AudioClip[0];
    public AudioSource audioSource;
    // Delivery speeds in m/s for an empty and a full speed meter.
    public float minBowlingSpeed = 22f;
    public float maxBowlingSpeed = 40f;
    public float maxSwing = 2.5f;

    public BallType BallType;
    public WicketType WicketType;
    public bool IsCatch;
    public bool IsStumped;
    public bool IsBatsmanGoingOut;
    public bool batsmanWentOut;
    public bool IsBowlideSideStump;
    public bool FielderDive;
    public bool StartbowlingAudio;
    public bool StopbowlingAudio;
    public bool IsSkipInnings;
    public int batsmanIDRunnigToWickets;
    public int RunsScoredForTheBall;
    public int arrayValToConsider;
    public BallMovement.PathPoint[] pointsArr = new BallMovement.PathPoint[0];
    public ShotType SelectedShotType;
    public SwipeDirection UserSwipeInput;
    public BallLength CurrentBallLengthType;
    public BallDirection CurBallDir;
    public BallData _ballData;

    ShotTiming _timing;
    bool _decided;
    bool _shotPlayed;
    bool _isWide;
    int _boundaryRuns;
    float _swing;
    float _speed = 0.5f;
    float _arrivalTime;
    float _timeReachedStumps;
    BallData _pendingBall;

    void Awake()
    {
        Instance = this;
        if (_ballMovementScriptObj == null)
        {
            _ballMovementScriptObj = bowlingBallObj.GetComponent<BallMovement>();
        }
    }

    void OnEnable()
    {
        EventManager.Instance.AddListener<InputManager.SwipeEvent>(OnSwipe);
        EventManager.Instance.AddListener<RunButtonClickedEvent>(OnRunButton);
    }

    void OnDisable()
    {
        if (EventManager.Instance)
        {
            EventManager.Instance.RemoveListener<InputManager.SwipeEvent>(OnSwipe);
            EventManager.Instance.RemoveListener<RunButtonClickedEvent>(OnRunButton);
        }
    }

    // Where the batsman stands to meet the ball: on the crease, a step out to a full ball.
    public float GetTheXOffset()
    {
        float x = SceneData.Instance.GetBattingSidePos(PlayerSide.None).x;
        return CurrentBallLengthType == BallLength.FULL ? x + 0.4f : x;
    }

    public void AnimateDirectionSelection(bool isEnable, float speed)
    {
        HUD.Instance.ActivateSwingDirectionControl(isEnable ? speed : 0f, -1f, 1f);
    }

    public void AnimateBallSpeedSelection(bool isEnable, float speed, float stopMeter)
    {
        if (isEnable)
        {
            HUD.Instance.ActivateSpeedControl(speed, stopMeter);
        }
        else
        {
            HUD.Instance.StopBowlingControl();
        }
    }

    public void EnableBowlingControls(HUD.ControlType type, bool isEnable)
    {
        HUD.Instance.ShowControl(type, isEnable);
    }

    // The swing meter's value, plus extra.
    public void SetSwing(float extra)
    {
        _swing = HUD.Instance.SwingValue + extra;
    }

    public void SetBowlingSpeed()
    {
        _speed = HUD.Instance.SpeedValue;
    }

    // The batting side of a multiplayer match bowls at the speed the bowling side released at.
    public void SetBowlingSpeedMultiplayer()
    {
        _speed = SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.speed;
    }

    public float GetBowlingSpeed()
    {
        return HUD.Instance.SpeedValue;
    }

    // The bowling machine bowls a fixed style: spin turns more and comes slower.
    public void SetBowlingParameters(BowlingStyle style)
    {
        bool spin = style.ToString().Contains("Spin");
        _speed = spin ? 0.1f : 0.6f;
        _swing = Random.Range(-1f, 1f) * (spin ? 1f : 0.5f);
    }

    public void ShowFakeBall(bool isEnable)
    {
        PlayerManagement.Instance.currentBowler.GetComponent<ReleaseTheBall>().EnableFakeBall(isEnable);
    }

    public void AnimateBowlingMachine()
    {
        PlayAudio(0);
    }

    public void EnableTimerModeElements(bool isEnable)
    {
        timerModeBallInitialPos.SetActive(isEnable);
    }

    /// <summary>
    /// The ball leaves the hand at from: toward the marker, at the meter's speed, with the
    /// meter's swing (an AI bowler picks its own, but not in multiplayer, where the batting side
    /// bowls at the speed received). The batsman gets ready and the keeper watches it come.
    /// </summary>
    public void ReleaseTheBall(Vector3 from)
    {
        MyPlayer bowler = PlayerManagement.Instance.currentBowler;
        if (from == Vector3.zero)
        {
            from = bowler.GetComponent<ReleaseTheBall>().wristPosTransfrom.position;
        }
        if (bowler.IsAIPlayer() && !SingleTon<GameManager>.Instance.IsSpecialMode() && SingleTon<GameManager>.Instance.GameMode != GameMode.MultiPlayer)
        {
            _speed = Random.Range(0.3f, 0.3f + bowler.BowlingRating * 0.007f);
            _swing = Random.Range(-1f, 1f);
        }
        ShowFakeBall(false);
        HUD.Instance.EnableBatsmenOutStats(false);
        Vector3 pitch = BowlingMarker.Instance.transform.position;
        pitch.y = 0;
        SetBallLengthAndLine(pitch);
        WicketType = WicketType.none;
        IsCatch = IsStumped = IsBatsmanGoingOut = batsmanWentOut = false;
        _decided = _shotPlayed = _isWide = false;
        _boundaryRuns = 0;
        RunsScoredForTheBall = 0;
        _ballMovementScriptObj.Bowl(from, pitch, Mathf.Lerp(minBowlingSpeed, maxBowlingSpeed, _speed), _swing * maxSwing);
        _arrivalTime = ArrivalTime(GetTheXOffset());
        PlayerManagement.Instance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_ReadyToBat);
    }

    void SetBallLengthAndLine(Vector3 pitch)
    {
        float fromStumps = pitch.x - SceneData.Instance.BattingStumpsPos.x;
        CurrentBallLengthType = fromStumps < 1.5f ? BallLength.FULL : BallLength.GOOD;
        float line = pitch.z - SceneData.Instance.BattingStumpsPos.z;
        CurBallDir = line > 0.15f ? BallDirection.OFF : line < -0.15f ? BallDirection.LEG : BallDirection.STUMPS;
    }

    // When the bowled ball reaches x, from its predicted path.
    float ArrivalTime(float x)
    {
        for (int i = 0; i < arrayValToConsider; i++)
        {
            if (pointsArr[i].pos.x <= x)
            {
                return pointsArr[i].time;
            }
        }
        return float.MaxValue;
    }

    /// <summary>
    /// The batsman's choice for this ball: the swipe's direction and how it is timed.
    /// </summary>
    public void BattingDecision(BatsmanSwipeEvent swipe, ShotTiming timing)
    {
        UserSwipeInput = swipe.Direction;
        _timing = timing;
        _decided = true;
    }

    void OnSwipe(InputManager.SwipeEvent e)
    {
        PlayShot(e.direction);
    }

    // A human batsman's shot (a swipe, or a tap in its direction), timed against when the ball will
    // reach the bat.
    public void PlayShot(SwipeDirection direction)
    {
        MyPlayer batsman = PlayerManagement.Instance.currentBatsman;
        if (_decided || batsman.IsAIPlayer() || batsman.CurrentPlayerAction != MyPlayer.PlayerAction.PA_ReadyToBat
            || _ballMovementScriptObj.curBallState != BallMovement.BallState.BOWLING)
        {
            return;
        }
        float early = _arrivalTime - _ballMovementScriptObj.TotalTimeElapsed - PlayerActionImp.FrameTimeToPlayBattingAnim;
        ShotTiming timing = Mathf.Abs(early) < 0.1f ? ShotTiming.PERFECT : early > 0 && early < 0.4f ? ShotTiming.EARLY
            : early < 0 && early > -0.2f ? ShotTiming.LATE : ShotTiming.MISS;
        if (direction == SwipeDirection.Down)
        {
            SelectedShotType = ShotType.DEFENSIVE;
        }
        BattingDecision(new BatsmanSwipeEvent(direction), timing);
    }

    // The first tap of the run button after a hit sends both batsmen running.
    void OnRunButton(RunButtonClickedEvent e)
    {
        if (!e.IsRunCancel && _shotPlayed && PlayerManagement.Instance.currentBatsman.CurrentPlayerAction != MyPlayer.PlayerAction.PA_BatsmanRunning)
        {
            StartRunning();
        }
    }

    void StartRunning()
    {
        PlayerManagement.Instance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanRunning);
        PlayerManagement.Instance.Runner.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanRunning);
    }

    void Update()
    {
        if (_ballMovementScriptObj.curBallState != BallMovement.BallState.BOWLING)
        {
            return;
        }
        MyPlayer batsman = PlayerManagement.Instance.currentBatsman;
        if (_decided && !_shotPlayed && batsman.CurrentPlayerAction == MyPlayer.PlayerAction.PA_ReadyToBat
            && _ballMovementScriptObj.TotalTimeElapsed >= _arrivalTime - PlayerActionImp.FrameTimeToPlayBattingAnim)
        {
            // A missed shot is swung too, and misses.
            batsman.SetStateTo(MyPlayer.PlayerAction.PA_Batting);
            batsman.SetBattingAnimParams();
        }
        Vector3 stumps = SceneData.Instance.BattingStumpsPos;
        Vector3 ball = bowlingBallObj.transform.position;
        bool swinging = batsman.CurrentPlayerAction == MyPlayer.PlayerAction.PA_Batting && _timing != ShotTiming.MISS;
        // Off a no-ball or a free hit the ball that hits the stumps is not out.
        if (!_shotPlayed && !swinging && ball.x <= stumps.x && WicketType == WicketType.none && BallType != BallType.LegNoBall && !InGameManager.Instance.IsFreeHit)
        {
            if (Mathf.Abs(ball.z - stumps.z) < 0.12f && ball.y < 0.72f)
            {
                WicketType = WicketType.Bowled;
                PlayStumps(2);
                PlayAudio(13);
                _ballMovementScriptObj.BallOnCollision(ball, Vector3.right, 0.3f, BallMovement.BallState.WICKET_HIT);
                _ballMovementScriptObj.InvokeResetSequence(2f);
            }
        }
    }

    /// <summary>
    /// The bat meets the ball: the swipe gives the direction (Up straight back past the bowler),
    /// the timing turns it and takes power off, the shot type lifts it.
    /// </summary>
    public void EnableBattingBall()
    {
        if (_timing == ShotTiming.MISS || _ballMovementScriptObj.curBallState != BallMovement.BallState.BOWLING)
        {
            return;
        }
        _shotPlayed = true;
        // The bat meets the ball in front of the stumps, however late.
        Vector3 at = bowlingBallObj.transform.position;
        at.x = Mathf.Max(at.x, SceneData.Instance.BattingStumpsPos.x + 0.3f);
        bowlingBallObj.transform.position = at;
        float angle = SwipeAngle(UserSwipeInput);
        float power = Random.Range(24f, 34f) * (0.6f + PlayerManagement.Instance.currentBatsman.BattingSkill * 0.004f);
        if (_timing == ShotTiming.EARLY)
        {
            angle -= 20f;
            power *= 0.75f;
        }
        else if (_timing == ShotTiming.LATE)
        {
            angle += 20f;
            power *= 0.75f;
        }
        float lift = 4f;
        if (SelectedShotType == ShotType.LOFT)
        {
            lift = 35f;
        }
        else if (SelectedShotType == ShotType.DEFENSIVE || UserSwipeInput == SwipeDirection.Down)
        {
            // A block drops the ball in front of the bat.
            angle = 0f;
            power = 4f;
            lift = 0f;
        }
        float rad = angle * Mathf.Deg2Rad, up = lift * Mathf.Deg2Rad;
        Vector3 dir = new Vector3(Mathf.Cos(rad) * Mathf.Cos(up), Mathf.Sin(up), Mathf.Sin(rad) * Mathf.Cos(up));
        _ballMovementScriptObj.Hit(dir * power);
        PlayAudio(1);
        IsCatch = PlayerManagement.Instance.SendFielderToBall();
        // The AI runs when the fielder cannot meet the ball and throw it in before a run is made.
        MyPlayer fielder = PlayerManagement.Instance.SelectedPlayer;
        SceneData scene = SceneData.Instance;
        float runTime = Vector3.Distance(scene.GetBattingSidePos(PlayerSide.None), scene.GetRunnerPos(PlayerSide.None)) / SingleTon<GameManager>.Instance.ProjectSettings.BatsmanRunningSpeed;
        float fieldTime = fielder.TimeLeft + Vector3.Distance(fielder.FieldingTarget, scene.BattingStumpsPos) / 25f;
        if (PlayerManagement.Instance.currentBatsman.IsAIPlayer() && !IsCatch && fieldTime > runTime)
        {
            StartRunning();
        }
    }

    // Degrees from straight down the pitch toward the bowler; positive is toward +z.
    static float SwipeAngle(SwipeDirection dir)
    {
        switch (dir)
        {
            case SwipeDirection.UpRight: return 40f;
            case SwipeDirection.Right: return 90f;
            case SwipeDirection.DownRight: return 135f;
            case SwipeDirection.DownLeft: return -135f;
            case SwipeDirection.Left: return -90f;
            case SwipeDirection.Upleft: return -40f;
            default: return 0f;
        }
    }

    // The ball left the field: four if it bounced first, six if not.
    public void OnBoundary(bool isSix)
    {
        _boundaryRuns = isSix ? 6 : 4;
        EventManager.Instance.QueueEvent(new ScoredRunEvent { Runs = _boundaryRuns, IsBoundary = true });
        ParticleManager.Instance.EnableCelebrationParticles(true);
        if (Text3D.Instance)
        {
            if (isSix)
            {
                Text3D.Instance.ShowRandomSix();
            }
            else
            {
                Text3D.Instance.ShowRandomFourMessage();
            }
        }
        PlayerManagement.Instance.StopActivePlayers();
        _ballMovementScriptObj.InvokeResetSequence(2f);
    }

    // A ball the keeper takes wide of the leg stump, with no shot, is a wide.
    public void CheckForLegSideWide()
    {
        float line = bowlingBallObj.transform.position.z - SceneData.Instance.BattingStumpsPos.z;
        _isWide = !_shotPlayed && Mathf.Abs(line) > 0.9f;
    }

    // 1: the stumps a throw is aimed at; 2: the batsman's stumps.
    public void PlayStumps(int type)
    {
        string name = type == 1 && IsBowlideSideStump ? "BowlingStumps" : "BattingStumps";
        Animator stumps = SceneData.Instance.GetTransform(name).GetComponent<Animator>();
        stumps.SetTrigger("Break");
    }

    public void PlayAudio(int index, float volume = 1f)
    {
        if (audioSource != null && index < audioClips.Length)
        {
            audioSource.PlayOneShot(audioClips[index], volume);
        }
    }

    public void RecordTimeWhenPlayerReachedStumps(float time)
    {
        _timeReachedStumps = time;
    }

    public void SetBowlingSideStumping()
    {
        IsBowlideSideStump = true;
    }

    public void InitiateDeviceVibration()
    {
        if (SingleTon<GameManager>.Instance.DeviceVibration)
            Handheld.Vibrate();
    }

    /// <summary>
    /// The ball is dead: the batsmen stop, the ball's result is made up and handed on.
    /// </summary>
    public void OnDeliveryComplete()
    {
        PlayerManagement.Instance.StopRunning();
        ReplaySystem.StopRecording();
        _ballData = new BallData();
        _ballData.Runs = _boundaryRuns > 0 ? _boundaryRuns : RunsScoredForTheBall;
        _ballData.IsBoundary = _boundaryRuns > 0;
        if (BallType == BallType.LegNoBall || (_isWide && !_shotPlayed))
        {
            _ballData.Extras = 1;
            _ballData.IsLegal = false;
        }
        if (WicketType != WicketType.none)
        {
            _ballData.WicketInfo = new BallData.Wicket
            {
                Type = WicketType,
                BatsmanID = WicketType == WicketType.Runout ? batsmanIDRunnigToWickets : PlayerManagement.Instance.currentBatsman.PlayerId,
                BowlerID = PlayerManagement.Instance.currentBowler.PlayerId
            };
        }
        _pendingBall = _ballData;
        // A wicket or a boundary is replayed first; the replay's end or its skip goes on.
        if ((_ballData.WicketInfo != null || _ballData.IsBoundary) && !SingleTon<GameManager>.Instance.IsTutorialActive && SingleTon<GameManager>.Instance.GameMode != GameMode.MultiPlayer)
        {
            InGameManager.Instance.SetStateTo(InGameManager.InGameStateType.IGS_Replay);
            return;
        }
        OnReplayComplete();
    }

    public void OnReplayComplete()
    {
        // The user's batsman is out: the HUD offers a revive first, and hands the ball on when it
        // closes.
        if (_ballData.WicketInfo != null && !PlayerManagement.Instance.currentBatsman.IsAIPlayer() && !SingleTon<GameManager>.Instance.IsTutorialActive && !SingleTon<GameManager>.Instance.IsSpecialMode())
        {
            HUD.Instance.EnableReviveWindow(true);
            return;
        }
        // Dominator offers its own revive; DominatorModeManager hands the ball on or ends the challenge.
        if (_ballData.WicketInfo != null && !PlayerManagement.Instance.currentBatsman.IsAIPlayer() && SingleTon<GameManager>.Instance.GameMode == GameMode.Dominator)
        {
            HUD.Instance.EnableDominatorReviveWindow(true);
            return;
        }
        RaiseBallData();
    }

    // The wicket is taken back (a revive).
    public void OverrideWicket()
    {
        WicketType = WicketType.none;
        if (_ballData != null)
        {
            _ballData.WicketInfo = null;
        }
    }

    public void RaiseBallData()
    {
        if (_pendingBall == null)
        {
            return;
        }
        BallData data = _pendingBall;
        _pendingBall = null;
        SingleTon<NetworkEventManager>.Instance.OnBallComplete(data);
    }
}
