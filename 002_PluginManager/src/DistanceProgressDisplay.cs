/*
 * Drives a distance panel: a bar and label compare a hit's distance with a target, a separate text
 * shows a reached distance, and a tick marks achievement.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hit Sixer's distance bar: the last hit's distance against the target, and whether it got
/// there.
/// </summary>
public class DistanceProgressDisplay : MonoBehaviour
{
    public GameObject panel;
    public Image progress;
    public Text distanceText;
    public Text reachedText;
    public GameObject achievedTick;

    public void DistanceTrackingSetVisibility(bool isVisible)
    {
        panel.SetActive(isVisible);
    }

    public void SetDistanceToDisplay(float distance, float targetDistance)
    {
        // Fill is distance over target, clamped to 0..1, so 45 of 90 gives 0.5; a target of zero
        // or less leaves the bar empty.
        progress.fillAmount = targetDistance > 0 ? Mathf.Clamp01(distance / targetDistance) : 0;
        distanceText.text = Mathf.RoundToInt(distance) + "m / " + Mathf.RoundToInt(targetDistance) + "m";
    }

    public void SetDistanceReachedStatus(int distance)
    {
        reachedText.text = distance + "m";
    }

    public void SetDistanceAchieved(bool achieved)
    {
        achievedTick.SetActive(achieved);
    }
}
