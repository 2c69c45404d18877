using UnityEngine;

/// <summary>
/// The project's settings asset (Resources/ProjectConfiguration): which game of the family this
/// build is.
/// </summary>
public class ProjectConfiguration : ScriptableObject
{
    public enum GameType
    {
        CricketNormetix,
        Dhoni,
        Jadeja,
        Ralvozo,
        Srilanka,
        VirtualT20
    }

    public GameType gameType;

    // Coins a watched reward video gives.
    public int WatchVideoRewardCoins;

    // The match: how fast batsmen run and turn between the creases, whether the camera shows idle
    // shots between balls, and the player id that plays his own bowling action.
    public float BatsmanRunningSpeed = 6f;
    public float BatsmanTurningSpeed = 8f;
    public bool allowIdleCamera = true;
    public int specificPlayerId = -1;
}
