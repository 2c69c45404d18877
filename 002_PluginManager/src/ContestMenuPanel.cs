/*
 * Each time the panel is enabled, shows the enter button and hides the last-winners button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestMenuPanel : MonoBehaviour
{
    public GameObject enterButton;
    public GameObject lastContestWinnersButton;

    private void OnEnable()
    {
        enterButton.SetActive(true);
        lastContestWinnersButton.SetActive(false);
    }
}
