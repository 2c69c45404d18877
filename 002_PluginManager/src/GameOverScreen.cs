/*
 * Fills the result and score texts each time the screen is enabled, reading from SessionManager
 * and GameManager. In a timer-mode contest it sends the batting side's score once through
 * InGameManager's ContestScores. Button names choose either the contest high-score screen or a
 * return to the main menu.
 */
using Privador;
using Privador.UI;
using UnityEngine.UI;
using GameMode = Privador.GameConsts.Enums.GameMode;

/// <summary>
/// The match's end: its result from the session and each side's runs, the score contest's lists,
/// and the way back to the menu. A score contest participant's champion-mode score is sent here.
/// </summary>
public class GameOverScreen : UIScreen
{
    bool _scoreSent;

    void OnEnable()
    {
        SessionManager session = SessionManager.Instance;
        GameManager game = GameManager.Instance;
        string winner = session.GetWinningTeamName();
        // A non-empty winner name means a win. Otherwise, more than one session means a tie, and a
        // single session shows the batting side's name and score.
        string result = winner.Length > 0 ? winner + " won" : session.SessionCount > 1 ? "Match tied" : game.GetTeamDisplayName(session.GetCurrentBattingTeam()) + " scored " + session.GetCurrentBattingTeamScore();
        GlobalHelper.FindChildGameObject(transform, "ResultTxt").GetComponent<Text>().text = result;
        string scores = string.Empty;
        foreach (GameConsts.Enums.Nation team in new[] { game.TeamA, game.TeamB })
        {
            if (session.GetTeamScores(team).Count > 0)
            {
                // Teams with no innings are left out. Two innings of 120 and 85 read as the team's
                // name followed by 120 & 85.
                scores += game.GetTeamDisplayName(team) + " " + string.Join(" & ", session.GetTeamScores(team)) + "\n";
            }
        }
        GlobalHelper.FindChildGameObject(transform, "ScoresTxt").GetComponent<Text>().text = scores.TrimEnd();

        if (game.GameMode == GameMode.TimerMode && game.isInContest && !_scoreSent)
        {
            // Set before sending so that re-enabling the screen never sends the score twice.
            _scoreSent = true;
            InGameManager.Instance.ContestScores.SendScore(session.GetCurrentBattingTeamScore());
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "ContestHighScores":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ContestHighScores, true);
                break;
            case "MAIN_MENU":
                GameManager.Instance.LoadLevel(GameConsts.Enums.Scenes.MainMenu);
                break;
        }
    }
}
