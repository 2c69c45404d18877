using UnityEngine;

/// <summary>
/// A challenge's objectives on the HUD, each ticked when met.
/// </summary>
public class ChallengeInfoHUD : MonoBehaviour
{
    public GameObject[] ticks = new GameObject[0];

    public void EnableTick(int index)
    {
        ticks[index].SetActive(true);
    }
}
