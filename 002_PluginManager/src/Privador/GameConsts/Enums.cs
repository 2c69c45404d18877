namespace Privador.GameConsts.Enums
{
    /// <summary>
    /// The game's scenes. Values 3 and 4 are the indoor stadiums that callers pick by number.
    /// </summary>
    public enum Scenes
    {
        Logos = 0,
        MainMenu = 1,
        Demo = 2,
        IndoorsDay = 3,
        IndoorsNight = 4,
        KeeperMode = 5,
        DragRace = 6
    }

    public enum GameMode
    {
        None,
        MultiPlayer,
        MultiPlayerChallenge
    }

    public enum MultiplayerChallengeType
    {
        Batting,
        Bowling
    }
}
