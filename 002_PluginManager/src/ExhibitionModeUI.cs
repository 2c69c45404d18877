using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;

/// <summary>
/// The exhibition match screen: its team carousels pick the user's team and the opponent, by page.
/// </summary>
public class ExhibitionModeUI : UIScreen
{
    public void SetTeam(int index, bool isPlayerTeam)
    {
        Nation team = SingleTon<DataManager>.Instance.GetAvailableTeams(true)[index];
        if (isPlayerTeam)
        {
            SingleTon<GameManager>.Instance.TeamA = team;
        }
        else
        {
            SingleTon<GameManager>.Instance.TeamB = team;
        }
    }
}
