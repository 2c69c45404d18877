using System;
using System.Collections.Generic;
using Privador;
using Privador.GameConsts.Enums;
using SimpleJSON;

/// <summary>
/// One challenge of a mode, a series or the contest: its story texts, the teams, the match state it
/// starts from and the conditions that win it; its status is set when the match ends.
/// </summary>
public class Challenge
{
    public class MatchData
    {
        public int teamScore;
        public int oversBowled;
    }

    public class Conditions
    {
        public int targetScore;
        public int oversLimit;
        public int playerScore;
        public int fours;
        public int sixes;
        public int boundaries;
        public int keeperCatches;
        public int wickets;

        // The boundaries to hit: those of any kind, or the fours and sixes asked for.
        public int GetTotalBoundariesRequired()
        {
            return boundaries + fours + sixes;
        }
    }

    // The bat the challenge recommends, a store item id.
    public int recommendedBatID;

    public int challengeID;
    public ChallengeType challengeType;
    public ChallengeStatus challengeStatus;
    // Its date: an IPL challenge's start, "year/month/day/hour/minute/second"; a live challenge's
    // day, as shown.
    public string challengeDate;
    public bool locked;
    public string rewardItem;
    public string description;
    public string story;
    public string storyTitle;
    public string storyGameplay;
    // The teams by name, as the data gives them; GameManager.ConvertToNationEnums reads them.
    public string playerNation;
    public string opponentNation;
    public List<int> playerOrderList;
    // Null when the challenge starts from a new match.
    public MatchData matchData;
    public Conditions primaryConditions = new Conditions();
    // The fours and sixes hit in its match so far.
    public int fours;
    public int sixes;

    // The callers' flags; only the contest's task loader sets one (the third). What they switch is
    // not known from the files.
    public Challenge(bool first = false, bool second = false, bool third = false, bool fourth = false)
    {
    }

    // A type the data does not name stays ScoreRuns.
    public void SetChallengeType(string type)
    {
        Enum.TryParse(type, out challengeType);
    }

    public int GetCurrentBoundaries()
    {
        return SingleTon<SessionManager>.Instance.GetBoundariesScored();
    }

    // A challenge the player meets with the bat: a score or boundaries to reach.
    public bool IsBattingChallenge()
    {
        return challengeType != ChallengeType.ConcedeScore;
    }

    // The challenge is given up (a revive refused): it is failed, and its match ends.
    public void StopCurrentChallenge()
    {
        challengeStatus = ChallengeStatus.Failed;
        if (InGameManager.Instance != null)
        {
            SingleTon<ChallengeManager>.Instance.EndMatch();
        }
    }

    /// <summary>
    /// A ball of its match: the fours and sixes are counted and the challenge is decided once the
    /// innings' score, boundaries or end settle it. The user bats to reach the target score and
    /// the boundaries asked for; bowls to concede no more than the target (ConcedeScore); or bats
    /// out the overs (CompleteOvers). True once decided.
    /// </summary>
    public bool Decide(BallData ball, bool inningsOver)
    {
        SessionManager session = SingleTon<SessionManager>.Instance;
        if (ball.IsBoundary)
        {
            if (ball.Runs == 6) sixes++; else fours++;
        }
        int score = session.GetCurrentBattingTeamScore();
        bool reached = primaryConditions.targetScore > 0 && score >= primaryConditions.targetScore;
        if (challengeType == ChallengeType.ConcedeScore)
        {
            challengeStatus = score > primaryConditions.targetScore ? ChallengeStatus.Failed : inningsOver ? ChallengeStatus.Completed : challengeStatus;
        }
        else if (challengeType == ChallengeType.CompleteOvers)
        {
            bool oversDone = session.GetNumberOfBallsBowled() >= primaryConditions.oversLimit * 6;
            challengeStatus = inningsOver ? (oversDone ? ChallengeStatus.Completed : ChallengeStatus.Failed) : challengeStatus;
        }
        else if ((reached || primaryConditions.targetScore == 0) && GetCurrentBoundaries() >= primaryConditions.boundaries
            && fours >= primaryConditions.fours && sixes >= primaryConditions.sixes)
        {
            challengeStatus = ChallengeStatus.Completed;
        }
        else if (inningsOver)
        {
            challengeStatus = ChallengeStatus.Failed;
        }
        return challengeStatus != ChallengeStatus.InProgress;
    }

    public string GetStory()
    {
        return story;
    }

    public string GetStoryGameplay()
    {
        return storyGameplay;
    }

    public void SetStoryModeTeams(string team1, string team2)
    {
        playerNation = team1;
        opponentNation = team2;
    }

    /// <summary>
    /// Reads "TS-120, PS-0, RS-0, W-2, O-10": the team's score (TS) and the overs bowled (O) that
    /// the match starts from. An empty text or "null" is a new match.
    /// </summary>
    public void InitMatchData(string text)
    {
        matchData = null;
        if (string.IsNullOrEmpty(text) || text == "null")
        {
            return;
        }
        matchData = new MatchData();
        foreach (string part in text.Split(','))
        {
            string[] kv = part.Trim().Split('-');
            int value;
            if (kv.Length != 2 || !int.TryParse(kv[1], out value))
            {
                continue;
            }
            if (kv[0] == "TS")
            {
                matchData.teamScore = value;
            }
            else if (kv[0] == "O")
            {
                matchData.oversBowled = value;
            }
        }
    }

    // Plays the challenge in the given mode: its teams and overs, at one of the stadiums.
    public void Play(GameMode mode)
    {
        Init();
        SingleTon<ChallengeManager>.Instance.currentChallenge = this;
        GameManager game = SingleTon<GameManager>.Instance;
        game.GameMode = mode;
        game.TeamA = game.ConvertToNationEnums(playerNation);
        game.TeamB = game.ConvertToNationEnums(opponentNation);
        if (primaryConditions.oversLimit > 0)
        {
            game.numberOfOvers = primaryConditions.oversLimit;
        }
        game.LoadLevel(game.GetRandomStadium());
    }

    // Ready to be played: the conditions are filled and nothing is decided yet.
    public void Init()
    {
        challengeStatus = ChallengeStatus.InProgress;
        fours = 0;
        sixes = 0;
    }

    /// <summary>
    /// A challenge as the game data gives it: the contest's fields (ID, ChallengeType, Title,
    /// Gameplay, M_DATA, TS, OL, PS, F, SX, B, KC, W, Team1, Team2, BattingOrder) with its Story,
    /// Description, Date, Locked and Reward.
    /// </summary>
    public static Challenge Read(JSONNode node)
    {
        Challenge c = new Challenge();
        c.challengeID = node["ID"].AsInt;
        c.SetChallengeType((string)node["ChallengeType"]);
        c.storyTitle = (string)node["Title"];
        c.story = (string)node["Story"];
        c.storyGameplay = (string)node["Gameplay"];
        c.description = (string)node["Description"];
        c.challengeDate = (string)node["Date"];
        c.locked = node["Locked"].AsBool;
        c.rewardItem = (string)node["Reward"];
        c.InitMatchData((string)node["M_DATA"]);
        c.primaryConditions.targetScore = node["TS"].AsInt;
        c.primaryConditions.oversLimit = node["OL"].AsInt;
        // The overs and a target count on from the match data, as the contest's tasks do.
        if (c.matchData != null)
        {
            c.primaryConditions.oversLimit += c.matchData.oversBowled;
            c.primaryConditions.targetScore += c.primaryConditions.targetScore > 0 ? c.matchData.teamScore : 0;
        }
        c.primaryConditions.playerScore = node["PS"].AsInt;
        c.primaryConditions.fours = node["F"].AsInt;
        c.primaryConditions.sixes = node["SX"].AsInt;
        c.primaryConditions.boundaries = node["B"].AsInt;
        c.primaryConditions.keeperCatches = node["KC"].AsInt;
        c.primaryConditions.wickets = node["W"].AsInt;
        c.SetStoryModeTeams((string)node["Team1"], (string)node["Team2"]);
        string order = (string)node["BattingOrder"];
        if (!string.IsNullOrEmpty(order) && order != "null")
        {
            c.playerOrderList = new List<int>(Array.ConvertAll(order.Split('_'), int.Parse));
        }
        return c;
    }

    /// <summary>
    /// A game-data file (persistentDataPath/GameData) as JSON; null when it is absent.
    /// </summary>
    public static JSONNode ReadGameData(string file)
    {
        string path = UnityEngine.Application.persistentDataPath + "/GameData/" + file;
        return System.IO.File.Exists(path) ? JSON.Parse(System.IO.File.ReadAllText(path)) : null;
    }

    // The challenges of a list of the game data; none when the list is absent.
    public static List<Challenge> ReadList(JSONNode list)
    {
        List<Challenge> challenges = new List<Challenge>();
        for (int i = 0; list != null && i < list.Count; i++)
        {
            challenges.Add(Read(list[i]));
        }
        return challenges;
    }
}
