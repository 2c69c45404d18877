using UnityEngine;
using Privador.GameConsts.Enums;
using System.Linq;
using System.Collections.Generic;
using Privador;

/// <summary>
/// The test match being played: its finished innings (kept while the stadium is loaded again for
/// the next one), the follow-on, and its result once decided.
/// </summary>
public class TestMatchData : SingleTon<TestMatchData>
{
    public enum WinningCondition
    {
        NONE,
        WON,
        LOST,
        DRAW
    }

    public WinningCondition Result;

    public enum DayType
    {
        First,
        Second,
        Third,
        Fourth,
        Fifth
    }

    public class Innings
    {
        public Nation team;
        public int score;
        public int wickets;
        public int balls;
    }

    public List<Innings> innings = new List<Innings>();
    public bool IsFollowON { get; private set; }
    bool _followOn;

    // The day of the test: 90 overs a day.
    public DayType Day
    {
        get
        {
            int overs = 0;
            foreach (int balls in SingleTon<SessionManager>.Instance.GetBallsPerInnings())
            {
                overs += balls / 6;
            }
            return (DayType)Mathf.Min(overs / 90, (int)DayType.Fifth);
        }
    }

    // A test has four innings.
    public bool isLastInnings()
    {
        return SingleTon<SessionManager>.Instance.SessionCount >= 4;
    }

    // The user may declare while batting with a lead.
    public bool isUserEligibleForDeclare()
    {
        SessionManager session = SingleTon<SessionManager>.Instance;
        return session.GetCurrentBattingTeam() == SingleTon<GameManager>.Instance.TeamA && Lead() > 0;
    }

    int Lead()
    {
        GameManager game = SingleTon<GameManager>.Instance;
        SessionManager session = SingleTon<SessionManager>.Instance;
        return session.GetTeamScores(game.TeamA).Sum() - session.GetTeamScores(game.TeamB).Sum();
    }

    // A team's innings: "India 250 & 120".
    public string PrepareScoreText(bool isUser)
    {
        GameManager game = SingleTon<GameManager>.Instance;
        Nation team = isUser ? game.TeamA : game.TeamB;
        return game.GetTeamDisplayName(team) + " " + string.Join(" & ", SingleTon<SessionManager>.Instance.GetTeamScores(team));
    }

    public string GetLeadText()
    {
        int lead = Lead();
        return lead >= 0 ? "Lead by " + lead : "Trail by " + (-lead);
    }

    /// <summary>
    /// The innings finished so far. After the second, a side that trails by 200 or more may
    /// follow on; after the fourth the match is decided.
    /// </summary>
    public void SetInnings(List<Innings> done)
    {
        innings = done;
        _followOn = _followOn && done.Count == 2;
        IsFollowON = done.Count == 2 && done[1].team == SingleTon<GameManager>.Instance.TeamA && Lead() <= -200;
        if (done.Count == 4)
        {
            int lead = Lead();
            Result = lead > 0 ? WinningCondition.WON : lead < 0 ? WinningCondition.LOST : WinningCondition.DRAW;
        }
    }

    // The user's side bats again.
    public void SetFollowOn()
    {
        _followOn = true;
    }

    // Who bats in the next innings: the side that did not bat last, unless it follows on.
    public bool IsUserBattingNext()
    {
        bool userBattedLast = innings[innings.Count - 1].team == SingleTon<GameManager>.Instance.TeamA;
        return _followOn ? userBattedLast : !userBattedLast;
    }

    // The start of a day's play or the next innings.
    public void PlayTestMatchCommentry(DayType day, bool isNextSession)
    {
        if (InGameManager.Instance != null)
        {
            InGameManager.Instance.CommentatorVO.Play(isNextSession ? Commentator.CommentType.Ing_2 : Commentator.CommentType.Ing_1, true);
        }
    }

    void Awake()
    {
        DoNotDestroyOnLoad = true;
    }

    // The match is over: nothing is left to continue.
    public void StopTestMatch()
    {
        Result = WinningCondition.NONE;
        SingleTon<GameManager>.Instance.IsTestMatchContinue = false;
    }
}
