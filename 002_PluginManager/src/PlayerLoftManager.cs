using UnityEngine;

/// <summary>
/// Each batsman's loft level (0 to 10), kept between matches: it grows as he plays lofted shots.
/// </summary>
public class PlayerLoftManager : SingleTon<PlayerLoftManager>
{
    public int GetLoftLevelForPlayerId(int playerId)
    {
        return PlayerPrefs.GetInt("LoftLevel_" + playerId, 0);
    }
}
