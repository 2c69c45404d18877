using UnityEngine.UI;

/// <summary>
/// Dominator mode's HUD: the timer mode clock plus the fours and sixes against their targets.
/// </summary>
public class DominatorModeHUD : TimerModeHUD
{
    public Text foursText;
    public Text sixesText;

    public void DisplayFoursAndSixes(int sixes, int maxSixes, int fours, int maxFours)
    {
        sixesText.text = sixes + "/" + maxSixes;
        foursText.text = fours + "/" + maxFours;
    }
}
