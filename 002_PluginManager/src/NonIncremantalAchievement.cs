/// <summary>
/// Serializable pair of an achievement ID and a progress value as a double.
/// </summary>
[System.Serializable]
public class NonIncremantalAchievement
{

    public string achievementID;
    public double progress;

    public NonIncremantalAchievement(string _achievementID, double _progress)
    {
        achievementID = _achievementID;
        progress = _progress;
    }
}
