using System.Collections.Generic;
using Privador.GameConsts.Enums;
using Privador.UI;
using UnityEngine.UI;

namespace Privador.Tournaments
{
    /// <summary>
    /// The tournament screen: its team carousel picks the user's team among the teams of the
    /// current tournament type, and "Play" starts that tournament for it.
    /// </summary>
    public class Tournament : UIScreen
    {
        public void SetTournamentTeam(int index)
        {
            SingleTon<GameManager>.Instance.TeamA = GetTeams()[index];
        }

        static List<Nation> GetTeams()
        {
            switch (WorldCup.currentTournament)
            {
                case WorldCup.TournamentType.IPL:
                    return SingleTon<DataManager>.Instance.GetIPLTeams();
                case WorldCup.TournamentType.BigBash:
                    return SingleTon<DataManager>.Instance.GetBigBashTeams();
                default:
                    return SingleTon<DataManager>.Instance.GetAvailableTeams(true);
            }
        }

        void OnEnable()
        {
            SetTournamentTeam(0);
        }

        public override void OnClick(Button button)
        {
            base.OnClick(button);
            if (button.name == "Play")
            {
                WorldCup.Instance.StartTournament(SingleTon<GameManager>.Instance.TeamA, SingleTon<GameManager>.Instance.numberOfOvers);
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments_MatchCenter, true);
            }
        }
    }
}
