using Privador;
using Privador.GameConsts.Enums;
using Privador.UI;

/// <summary>
/// The exhibition match screen: its team carousels pick the user's team and the opponent, by page.
/// </summary>
public class ExhibitionModeUI : UIScreen
{
    // Opening the screen sets the teams of the carousels' current pages.
    protected virtual void OnEnable()
    {
        foreach (ScrollViewCanvas carousel in GetComponentsInChildren<ScrollViewCanvas>(true))
        {
            SetTeam(carousel.i, carousel.Playerswipe);
        }
    }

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
