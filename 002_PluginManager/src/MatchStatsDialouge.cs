/*
 * Shows or hides one panel. When showing it, the code reads the batting score, balls, overs and
 * target from SessionManager and displays one of three facts picked at random.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;

/// <summary>
/// A panel between deliveries with a match fact: the score, the run rate or what is needed.
/// </summary>
public class MatchStatsDialouge : MonoBehaviour
{
    public static MatchStatsDialouge Instance { get; private set; }

    public GameObject panel;
    public Text infoText;

    void Awake()
    {
        Instance = this;
    }

    public void ShowRandomMatchInfo(bool val)
    {
        panel.SetActive(val);
        if (!val)
        {
            return;
        }
        SessionManager session = SingleTon<SessionManager>.Instance;
        int score = session.GetCurrentBattingTeamScore();
        int balls = session.GetNumberOfBallsBowled();
        int target = session.GetTargetScore();
        // The run rate is runs per six balls, so 45 runs from 30 balls gives 9.00, and with no
        // balls bowled it shows 0.00. When a target is set, the third fact is the runs still
        // needed, never below 0.
        string[] facts =
        {
            "SCORE " + score + " IN " + session.GetTotalOversBowled() + " OVERS",
            "RUN RATE " + (balls > 0 ? (score * 6f / balls).ToString("0.00") : "0.00"),
            target > 0 ? "NEED " + Mathf.Max(0, target - score) + " RUNS" : "OVERS " + session.GetNumberOfOvers()
        };
        infoText.text = facts[Random.Range(0, facts.Length)];
    }
}
