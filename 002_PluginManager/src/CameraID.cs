/// <summary>
/// Which view a GameCamera gives; CameraManager looks cameras up by it.
/// </summary>
public enum CameraID
{
    Default,
    StadiumIntro,
    BattingBroadCast,
    BattingThirdPerson,
    Runout,
    KeeperView,
    Cheerleaders,
    FielderCelebrations,
    Replay,
    RunningOrtho
}
