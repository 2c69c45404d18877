/// <summary>
/// Serializable pair of an achievement ID and a step count.
/// </summary>
[System.Serializable]
public class IncremantalAchievement
{

    public string achievementID;
    public int steps;

    public IncremantalAchievement(string _achievementID, int _steps)
    {
        achievementID = _achievementID;
        steps = _steps;
    }
}
