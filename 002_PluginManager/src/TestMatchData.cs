using UnityEngine;
using Privador.GameConsts.Enums;
using System.Linq;
using Privador;

/// <summary>
/// The test match being played: its result once decided.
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
        Day1,
        Day2,
        Day3,
        Day4,
        Day5
    }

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
            return (DayType)Mathf.Min(overs / 90, (int)DayType.Day5);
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
