using System.Collections.Generic;
using Privador.UI;
using UnityEngine.UI;

namespace Privador.Tournaments
{
    /// <summary>
    /// The tournament's match centre (screen Tournaments_MatchCenter): the user's next fixture and
    /// the table of the user's pool; "Play" loads that match. At the semi-final stage it opens the
    /// semi-finals first. Once the tournament is over it shows whether the user won it or went out,
    /// and the saved tournament is cleared.
    /// </summary>
    public class MatchCenter : UIScreen
    {
        static readonly string[] TournamentNames = { "World Cup", "IPL", "Big Bash", "World T20 Cup", "Asia Cup" };
        static readonly string[] StageNames = { string.Empty, "League match", "Play-off", "Semi-final", "Final" };

        void OnEnable()
        {
            WorldCup cup = WorldCup.Instance;
            GameManager game = SingleTon<GameManager>.Instance;
            string tournament = TournamentNames[(int)WorldCup.currentTournament];
            Text fixture = GlobalHelper.FindChildGameObject(transform, "FixtureTxt", true).GetComponent<Text>();
            ShowTable(cup);
            bool over = cup.CurrentState == WorldCup.Stage.None;
            GlobalHelper.FindChildGameObject(transform, "Play", true).SetActive(!over);
            if (over)
            {
                // After the final only the champion is left among the winning teams.
                bool won = cup.WinningTeams.Contains(cup.UserNation);
                fixture.text = game.GetTeamDisplayName(cup.UserNation) + (won ? " won the " + tournament + "!" : " are out of the " + tournament);
                cup.ClearTournamentData();
                cup.DeleteTournamentData();
                return;
            }
            cup.ContinueTournament();
            fixture.text = tournament + " " + StageNames[(int)cup.CurrentState] + ": " + game.GetTeamDisplayName(game.TeamA) + " v " + game.GetTeamDisplayName(game.TeamB)
                + ", " + game.numberOfOvers + " " + TextUtils.Get(Locale.OVERS);
            if (UIScreenManager.Instance.IsPrevScreenThis(UIEnums.UIScreenID.Tournaments_SemiFinal))
            {
                // Back from here goes where the semi-finals were opened from, not to them.
                UIScreenManager.Instance.SwapScreens();
            }
            else if (cup.CurrentState == WorldCup.Stage.SemiFinals)
            {
                Invoke("ShowSemiFinals", 0f);
            }
        }

        // The user's pool in its order: played, won, lost, tied, points and run rate a team.
        void ShowTable(WorldCup cup)
        {
            Dictionary<GameConsts.Enums.Nation, WorldCup.TeamStats> pool = cup.PoolBTable.ContainsKey(cup.UserNation) ? cup.PoolBTable : cup.PoolATable;
            List<string[]> rows = new List<string[]>();
            foreach (KeyValuePair<GameConsts.Enums.Nation, WorldCup.TeamStats> team in pool)
            {
                WorldCup.TeamStats s = team.Value;
                rows.Add(new[] { SingleTon<GameManager>.Instance.GetTeamDisplayName(team.Key),
                    "P " + s.matchesPlayed + "  W " + s.matchesWon + "  L " + s.matchesLost + "  T " + s.matchesTie + "  Pts " + s.points + "  NRR " + s.average.ToString("0.00") });
            }
            GlobalHelper.FindChildGameObject(transform, "PoolTable", true).GetComponent<ListItem>().SetItems(rows);
        }

        void ShowSemiFinals()
        {
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments_SemiFinal);
        }

        public override void OnClick(Button button)
        {
            base.OnClick(button);
            if (button.name == "Play")
            {
                SingleTon<GameManager>.Instance.GameMode = GameConsts.Enums.GameMode.Tournament;
                SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
            }
        }
    }
}
