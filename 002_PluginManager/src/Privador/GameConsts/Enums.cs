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

    public enum MultiplayerChallengeType
    {
        Batting,
        Bowling
    }
}

namespace Privador.GameConsts.Enums
{
    /// <summary>
    /// The store's item kinds; StoreData rows carry one.
    /// </summary>
    public enum StoreITemType
    {
        BAT,
        BALL,
        PACKS,
        COINS
    }

    /// <summary>
    /// A player's rating as a zero-based count of lit stars.
    /// </summary>
    public enum StarType
    {
        OneStar = 0,
        TwoStar = 1,
        ThreeStar = 2
    }

    public enum PlayerType
    {
        Batsman,
        WicketKeeper,
        AllRounder,
        Bowler
    }

    /// <summary>
    /// The teams. Values 1 to 11 are the nations the world cups are drawn from, 20 to 27 the Big
    /// Bash sides; team flags are indexed by value - 1.
    /// </summary>
    public enum Nation
    {
        Team_Unknown = 0,
        India = 1,
        Australia = 2,
        England = 3,
        Pakistan = 4,
        SouthAfrica = 5,
        NewZealand = 6,
        SriLanka = 7,
        WestIndies = 8,
        Bangladesh = 9,
        Nepal = 10,
        Kenya = 11,
        Afghanisthan = 12,
        Zimbabwe = 13,
        HongKong = 14,
        Oman = 15,
        UnitedArabEmirates = 16,
        BigBash1 = 20,
        BigBash2 = 21,
        BigBash3 = 22,
        BigBash4 = 23,
        BigBash5 = 24,
        BigBash6 = 25,
        BigBash7 = 26,
        BigBash8 = 27,
        ChennaiKings = 28,
        RoyalRajasthan = 29,
        BangaloreChallengers = 30,
        KolkataRiders = 31,
        MumbaiBlasters = 32,
        PunjabXIKings = 33,
        HyderabadSunrisers = 34,
        DelhiLions = 35,
        Custom = 36
    }

    /// <summary>
    /// The main menu's mode panels, in the order of MainMenu.modesPanels; Story is the home panel.
    /// </summary>
    public enum MMMode
    {
        Story = 0,
        Cricket,
        Keeping,
        BikeMode
    }

    /// <summary>
    /// Batting controls; the Options toggle shows Swipe as 0 and Tap as 1, one below these values.
    /// </summary>
    public enum BattingControlsType
    {
        None = 0,
        Swipe = 1,
        Tap = 2
    }

    public enum GameDiffulty
    {
        Easy,
        Hard
    }

    public enum CameraView
    {
        Front,
        Back
    }

    /// <summary>
    /// Commentary languages; the Options toggle uses the value as its position.
    /// </summary>
    public enum Language
    {
        English,
        Hindi
    }
}

namespace Privador.GameConsts.Enums
{
    public enum GameMode
    {
        QuickPlay,
        Exibition,
        Tournament,
        Challenge,
        DailyChallenge,
        Dominator,
        HitSixer,
        MultiPlayer,
        MultiPlayerChallenge,
        Series,
        Story,
        TestMatch,
        TimerMode,
        WicketKeeping,
        DragRace
    }
}
