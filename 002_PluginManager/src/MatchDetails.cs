/*
 * Holds one match. CricAPIManager creates it from the match list with id, date, team names and the
 * started flag, then fills it in place with scores, description and per-team batting and bowling
 * cards from the score and summary callbacks. The nested classes each hold one batsman's or
 * bowler's line. Card lists stay null until a summary card for that team is parsed.
 */
using System.Collections.Generic;

[System.Serializable]
public class MatchDetails
{
    public int unique_id;
    public string date;
    public string teamA = string.Empty;
    public string teamB = string.Empty;
    public bool matchStarted;

    public string winnerTeam;
    public string teamAScore;
    public string teamBScore;
    public string description;

    public List<BatsmanAttributeDetails> teamABattingCard;
    public List<BatsmanAttributeDetails> teamBBattingCard;

    public List<BowlerAttributeDetails> teamABowlingCard;
    public List<BowlerAttributeDetails> teamBBowlingCard;

    public MatchDetails(int _unique_id, string _date, string _teamA, string _teamB, bool _matchStarted)
    {
        unique_id = _unique_id;
        date = _date;
        teamA = _teamA;
        teamB = _teamB;
        matchStarted = _matchStarted;
    }

    [System.Serializable]
    public class BowlerAttributeDetails
    {
        public float over;
        public int maidan;
        public int run;
        public int wickets;
        public int playerID;
        public string name;
        public float economy;
    }

    public class BatsmanAttributeDetails
    {
        public int playerID;
        public string name;
        public string dismissalInfo;
        public int runs;
        public int balls;
        public int fours;
        public int sixs;
        public float strikRate;
    }
}
