using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Privador;
using Privador.GameEvents;
using Privador.GameConsts.Enums;
using Sessions;

/// <summary>
/// The match's innings (sessions): who bats and bowls, the score, wickets and balls, each
/// player's figures, the current over, and the target for the last innings. An innings ends
/// after its overs, when the batting side is all out, or when the target is passed.
/// </summary>
public class SessionManager : SingleTon<SessionManager>
{
    class Session
    {
        public Nation battingTeam;
        public Nation bowlingTeam;
        public List<int> batting;
        public List<int> bowling;
        public int score;
        public int wickets;
        public int balls;
        public int boundaries;
        public bool complete;
        public Dictionary<int, PlayerSession> players = new Dictionary<int, PlayerSession>();
    }

    public int ActiveBatsmanID { get; set; }
    public bool IsInningsDeclared { get; set; }
    public bool IsSessionCompletedByWatchingVideo { get; private set; }
    public List<string> currentOverInfo = new List<string>();

    List<Session> _sessions = new List<Session>();
    // Before the toss there is no innings: the HUD reads an empty one.
    readonly Session _none = new Session { batting = new List<int>(), bowling = new List<int>() };

    Session Current
    {
        get { return _sessions.Count > 0 ? _sessions[_sessions.Count - 1] : _none; }
    }

    /// <summary>
    /// A new innings: the first eleven of each side, taken from the team data.
    /// </summary>
    public void StartSession(Nation battingTeam, Nation bowlingTeam)
    {
        DataManager data = SingleTon<DataManager>.Instance;
        GameManager game = SingleTon<GameManager>.Instance;
        // A test match goes on in a stadium loaded again: its finished innings come back first.
        if (_sessions.Count == 0 && game.GameMode == GameMode.TestMatch && game.IsTestMatchContinue)
        {
            foreach (TestMatchData.Innings i in SingleTon<TestMatchData>.Instance.innings)
            {
                _sessions.Add(new Session { battingTeam = i.team, score = i.score, wickets = i.wickets, balls = i.balls, complete = true, batting = new List<int>(), bowling = new List<int>() });
            }
        }
        Session s = new Session
        {
            battingTeam = battingTeam,
            bowlingTeam = bowlingTeam,
            batting = data.GetPlayerIDsInTeam(battingTeam, true),
            bowling = data.GetPlayerIDsInTeam(bowlingTeam, true)
        };
        foreach (KeyValuePair<int, DataManager.PlayerData> p in data.GetPlayersData(s.batting.Concat(s.bowling).ToList()))
        {
            s.players[p.Key] = new PlayerSession { id = p.Key, name = p.Value.GetName() };
        }
        _sessions.Add(s);
        IsInningsDeclared = false;
        IsSessionCompletedByWatchingVideo = false;
        ResetCurrentOverData();
        RefreshHUD();
    }

    public int SessionCount
    {
        get { return _sessions.Count; }
    }

    public Nation GetCurrentBattingTeam()
    {
        return Current.battingTeam;
    }

    public Nation GetCurrentBowlingTeam()
    {
        return Current.bowlingTeam;
    }

    public int GetCurrentBattingTeamScore()
    {
        return Current.score;
    }

    public List<int> GetBallsPerInnings()
    {
        return _sessions.Select(x => x.balls).ToList();
    }

    public int GetBoundariesScored()
    {
        return Current.boundaries;
    }

    // The innings this team batted, in order.
    public List<int> GetTeamScores(Nation team)
    {
        return _sessions.Where(x => x.battingTeam == team).Select(x => x.score).ToList();
    }

    public int GetNumberOfBallsBowled()
    {
        return Current.balls;
    }

    public string GetNumberOfOvers()
    {
        return SingleTon<GameManager>.Instance.numberOfOvers.ToString();
    }

    // Overs as "overs.balls".
    public string GetTotalOversBowled()
    {
        return (Current.balls / 6) + "." + (Current.balls % 6);
    }

    // In the second innings, one more than the first innings' score; before it, 0. In a test only
    // the fourth innings has one: one more than the other side leads by over the first three.
    public int GetTargetScore()
    {
        if (SingleTon<GameManager>.Instance.GameMode == GameMode.TestMatch)
        {
            return _sessions.Count == 4 ? _sessions.Take(3).Sum(x => x.battingTeam == Current.battingTeam ? -x.score : x.score) + 1 : 0;
        }
        return _sessions.Count > 1 ? _sessions[0].score + 1 : 0;
    }

    /// <summary>
    /// The players who can come in: batsmen not out, or the bowlers (all but the wicket-keeper,
    /// who is the side's fifth player, each taking an over in turn from the last).
    /// </summary>
    public List<int> GetAvailablePlayers(SessionType type)
    {
        if (type == SessionType.Batting)
        {
            return Current.batting.FindAll(id => !GetPlayerSession(id).IsOut);
        }
        List<int> bowlers = Current.bowling.FindAll(id => Current.bowling.IndexOf(id) != 4);
        bowlers.Reverse();
        int over = Current.balls / 6;
        List<int> order = new List<int>();
        for (int i = 0; i < bowlers.Count; i++)
        {
            order.Add(bowlers[(over + i) % bowlers.Count]);
        }
        return order;
    }

    public PlayerSession GetPlayerSession(int id)
    {
        PlayerSession s;
        if (!Current.players.TryGetValue(id, out s))
        {
            s = new PlayerSession { id = id };
            Current.players[id] = s;
        }
        return s;
    }

    /// <summary>
    /// Adds a delivery to the innings; the innings is complete when its overs are bowled, its
    /// batsmen are out or the target is passed.
    /// </summary>
    public void AddBall(BallData ball, int strikerId, int bowlerId)
    {
        Session s = Current;
        int runs = ball.Runs + ball.Extras;
        s.score += runs;
        PlayerSession bowler = GetPlayerSession(bowlerId);
        bowler.RunsGiven += runs;
        PlayerSession striker = GetPlayerSession(strikerId);
        striker.RunsScored += ball.Runs;
        if (ball.IsBoundary)
        {
            s.boundaries++;
        }
        if (ball.IsLegal)
        {
            s.balls++;
            striker.BallsFaced++;
            bowler.BallsBowled++;
        }
        string info = ball.IsLegal ? runs.ToString() : (ball.Extras + ball.Runs) + "NB";
        if (ball.WicketInfo != null)
        {
            s.wickets++;
            PlayerSession outBatsman = GetPlayerSession(ball.WicketInfo.BatsmanID);
            outBatsman.IsOut = true;
            outBatsman.WicketInfo = ball.WicketInfo.Type.ToString();
            if (ball.WicketInfo.Type != WicketType.Runout)
            {
                bowler.Wickets++;
            }
            info = "W";
        }
        if (s.balls % 6 == 1 && ball.IsLegal)
        {
            ResetCurrentOverData();
        }
        currentOverInfo.Add(info);
        if (CurrentOverInfoUI.Instance)
        {
            CurrentOverInfoUI.Instance.ShowBallData(info);
        }
        int target = GetTargetScore();
        if (s.balls >= SingleTon<GameManager>.Instance.numberOfOvers * 6 || s.wickets >= s.batting.Count - 1 || (target > 0 && s.score >= target))
        {
            s.complete = true;
        }
        RefreshHUD();
    }

    // The over's ball chips start again.
    public void ResetCurrentOverData()
    {
        currentOverInfo.Clear();
        if (CurrentOverInfoUI.Instance)
        {
            CurrentOverInfoUI.Instance.Reset();
        }
    }

    // The scorecard: the batsmen who came in, or the bowlers who bowled.
    public List<PlayerSession> GetPlayerSessions(SessionType type)
    {
        List<int> ids = type == SessionType.Batting ? Current.batting : Current.bowling;
        return ids.Select(GetPlayerSession).Where(p => type == SessionType.Batting ? p.BallsFaced > 0 || p.IsOut : p.BallsBowled > 0).ToList();
    }

    // A test's innings that is over goes to the match's record, kept for the next stadium.
    public void ClearLastSession()
    {
        SingleTon<TestMatchData>.Instance.SetInnings(_sessions.Where(x => x.complete).Select(x => new TestMatchData.Innings { team = x.battingTeam, score = x.score, wickets = x.wickets, balls = x.balls }).ToList());
    }

    // The user's side has finished batting, or bowling, in this innings.
    public bool IsBattingSessionDone()
    {
        return Current.complete && Current.battingTeam == SingleTon<GameManager>.Instance.TeamA;
    }

    public bool IsBowlingSessionDone()
    {
        return Current.complete && Current.bowlingTeam == SingleTon<GameManager>.Instance.TeamA;
    }

    // A challenge's innings starts from its match data: the score and the overs already bowled.
    public void StartFrom(int score, int overs)
    {
        Current.score = score;
        Current.balls = overs * 6;
        RefreshHUD();
    }

    public bool IsSessionComplete()
    {
        return Current.complete;
    }

    public void RefreshHUD()
    {
        if (HUD.Instance == null || _sessions.Count == 0)
        {
            return;
        }
        HUD.Instance.UpdateOversInfo(GetTotalOversBowled());
        HUD.Instance.UpdateScoreInfo(Current.battingTeam, Current.score + "/" + Current.wickets);
    }

    public void ForceEndSession()
    {
        Current.complete = true;
        if (IsBattingSessionDone())
        {
            SingleTon<LeaderboardTracker>.Instance.TrackLeaderBoard("Highest Score", Current.score);
        }
    }

    // The innings is ended at once (skipped with coins or a video).
    public void CompleteCurrentSession(bool byVideo = false)
    {
        ForceEndSession();
        IsSessionCompletedByWatchingVideo = byVideo;
        EventManager.Instance.QueueEvent(new TeamSessionComplete());
    }

    // The match result once both sides have batted: the side with more runs in all its innings,
    // or a tie.
    public string GetWinningTeamName()
    {
        if (_sessions.Count < 2)
        {
            return string.Empty;
        }
        int first = GetTeamScores(_sessions[0].battingTeam).Sum(), second = GetTeamScores(_sessions[1].battingTeam).Sum();
        if (first == second)
        {
            return string.Empty;
        }
        return SingleTon<GameManager>.Instance.GetTeamDisplayName(_sessions[first > second ? 0 : 1].battingTeam);
    }

    // The match's result for its tournament: the side with more runs won (level scores are a tie);
    // the side batting second was chasing.
    public WorldCup.MatchResult GetMatchResult()
    {
        Session first = _sessions[0], second = _sessions[1];
        Session won = second.score > first.score ? second : first;
        Session lost = won == first ? second : first;
        WorldCup.MatchResult result = new WorldCup.MatchResult();
        result.SetWinnerDetails(won.battingTeam, won.score, won.wickets, won.balls, won == second);
        result.SetLooserDetails(lost.battingTeam, lost.score, lost.wickets, lost.balls, lost == second);
        return result;
    }
}

namespace Sessions
{
    // A player's figures in one innings: batting, and bowling for the fielding side.
    public class PlayerSession
    {
        public int id;
        public string name;
        public int RunsScored;
        public int BallsFaced;
        public string WicketInfo = string.Empty;
        public bool IsOut;
        public int BallsBowled;
        public int RunsGiven;
        public int Wickets;
    }
}
