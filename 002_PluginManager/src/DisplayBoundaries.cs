using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// A challenge's targets on the HUD: sixes, fours, runs, wickets and boundaries, each against its
/// goal.
/// </summary>
public class DisplayBoundaries : MonoBehaviour
{
    public Text sixesText;
    public Text foursText;
    public Text scoreText;
    public Text wicketsText;
    public Text boundariesText;

    public void DisplayFoursAndSixes(int sixes, int maxSixes, int fours, int maxFours, int score, int targetScore, int wickets, int targetWickets, int boundaries, int totalBoundaries)
    {
        sixesText.text = sixes + "/" + maxSixes;
        foursText.text = fours + "/" + maxFours;
        scoreText.text = score + "/" + targetScore;
        wicketsText.text = wickets + "/" + targetWickets;
        boundariesText.text = boundaries + "/" + totalBoundaries;
    }
}
