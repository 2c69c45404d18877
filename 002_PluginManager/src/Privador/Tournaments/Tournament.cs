using System.Collections.Generic;
using Privador.GameConsts.Enums;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Privador.Tournaments
{
    /// <summary>
    /// The tournament screen: the menu's route picks the tournament (the IPL, else the World Cup);
    /// its team carousel picks the user's team among that tournament's teams, and "Play" starts it
    /// for that team. A saved tournament of that type is continued at its match centre instead.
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
            WorldCup.currentTournament = SingleTon<GameManager>.Instance.whatToShowOnTournamentScreen == "IPL" ? WorldCup.TournamentType.IPL : WorldCup.TournamentType.WorldCup;
            if (WorldCup.Instance.CurrentState != WorldCup.Stage.None)
            {
                WorldCup.Instance.ContinueTournament();
                Invoke("ShowMatchCenter", 0f);
                return;
            }
            // The carousel starts at its first page, one page a team of this tournament.
            ScrollViewCanvas carousel = GetComponentInChildren<ScrollViewCanvas>();
            carousel.i = 0;
            carousel.SwapScreen.localPosition = Vector3.zero;
            carousel.SwapScreen.sizeDelta = new Vector2(carousel.moveVal * GetTeams().Count, carousel.SwapScreen.sizeDelta.y);
            SetTournamentTeam(0);
        }

        void ShowMatchCenter()
        {
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments_MatchCenter);
        }

        public override void OnClick(Button button)
        {
            base.OnClick(button);
            if (button.name == "Play")
            {
                WorldCup.Instance.StartTournament(SingleTon<GameManager>.Instance.TeamA, SingleTon<GameManager>.Instance.numberOfOvers);
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Tournaments_MatchCenter);
            }
        }
    }
}
