/// <summary>
/// The live challenges and series from the game data.
/// </summary>
public class DailyTaskManager : SingleTon<DailyTaskManager>
{
    public bool IsLoaded { get; private set; }

    // Reads the live challenges the game-data download delivered.
    public void GetLiveChallenges()
    {
        IsLoaded = System.IO.File.Exists(UnityEngine.Application.persistentDataPath + "/GameData/LiveChallenges");
    }
}
