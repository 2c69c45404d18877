/// <summary>
/// The live challenges and series from the game data.
/// </summary>
public class DailyTaskManager : SingleTon<DailyTaskManager>
{
    public bool IsLoaded { get; private set; }
}
