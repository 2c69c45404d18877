namespace Privador.GameConsts.Enums
{
    /// <summary>
    /// Story teams: values below 11 are the Nation of the same value.
    /// </summary>
    public enum StoryModeNations
    {
        Team_Unknown = 0,
        Pune = 11,
        Chennai,
        Bangaluru,
        Punjab,
        Hyderabad
    }

    /// <summary>
    /// CameraManager's states, one per camera view.
    /// </summary>
    public enum CameraStates
    {
        Default,
        StadiumIntro,
        BattingBroadCast,
        BattingTP,
        RunOut,
        KeperView,
        CheerleadersCam,
        FielderCelebrationsCam,
        ReplayCam
    }

    public enum TutorialStates
    {
        Default,
        BatsManMovementTutorial,
        BowlingTutorial,
        PlayShot,
        ShotTypeTutorial,
        Stumping,
        TrailABall,
        TutorialComplete
    }

    public enum TutorialType
    {
        Bowling,
        BattingSwipe,
        BattingTap
    }

    public enum BattingHUDArrangement
    {
        TwoHanded,
        LeftHanded,
        RightHanded
    }

    public enum PlayerSide
    {
        None,
        Left,
        Right
    }

    public enum PlayerPosition
    {
        Batting,
        BattingLeft,
        BattingRight,
        RunnerLeft,
        RunnerRight
    }

    public enum RunState
    {
        None,
        Running,
        Reached
    }

    /// <summary>
    /// Where the ball pitches; the batting animation takes it as the shot's height.
    /// </summary>
    public enum BallLength
    {
        NONE,
        FULL,
        GOOD
    }

    public enum BallDirection
    {
        NONE,
        OFF,
        STUMPS,
        LEG
    }

    public enum BallType
    {
        Valid,
        LegNoBall
    }

    public enum WicketType
    {
        none,
        Bowled,
        Caught,
        Runout,
        Stumped
    }

    /// <summary>
    /// The batsman's swipe; the batting animation takes it as the shot's direction.
    /// </summary>
    public enum SwipeDirection
    {
        None,
        Up,
        Down,
        Left,
        Right,
        UpRight,
        Upleft,
        DownLeft,
        DownRight
    }

    public enum BattingStyle
    {
        RightHand,
        LeftHand
    }

    /// <summary>
    /// Callers read "Spin" and "Left" in the name.
    /// </summary>
    public enum BowlingStyle
    {
        RightArmFast,
        RightArmMediumPace,
        RightArmOffSpin,
        RightArmLegSpin,
        LeftArmFast,
        LeftArmMediumPace,
        LeftArmSpin
    }

    public enum SessionType
    {
        Batting,
        Bowling
    }
}
