using System.Collections.Generic;
using Privador;
using Privador.GameConsts.Enums;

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
    }

    public int challengeID;
    public ChallengeType challengeType;
    public ChallengeStatus challengeStatus;
    public string story;
    public string storyTitle;
    public string storyGameplay;
    public string description;
    // The teams by name, as the data gives them; GameManager.ConvertToNationEnums reads them.
    public string playerNation;
    public string opponentNation;
    public List<int> playerOrderList;
    // Null when the challenge starts from a new match.
    public MatchData matchData;
    public Conditions primaryConditions = new Conditions();

    // The callers' flags; only the contest's task loader sets one (the third). What they switch is
    // not known from the files.
    public Challenge(bool first = false, bool second = false, bool third = false, bool fourth = false)
    {
    }

    public void SetChallengeType(string type)
    {
        System.Enum.TryParse(type, out challengeType);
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
    }
}
