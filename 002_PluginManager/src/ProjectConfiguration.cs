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
}
