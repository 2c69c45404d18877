using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A word on the screen after the ball ("OUT", "FOUR"): shown after a delay, for a time.
/// </summary>
public class ScoreDisplay : MonoBehaviour
{
    public static ScoreDisplay Instance { get; private set; }

    public Text popUpText;

    void Awake()
    {
        Instance = this;
    }

    public void ShowScorePopUp(string text, float delay, float duration)
    {
        StartCoroutine(PopUp(text, delay, duration));
    }

    IEnumerator PopUp(string text, float delay, float duration)
    {
        yield return new WaitForSeconds(delay);
        popUpText.text = text;
        popUpText.gameObject.SetActive(true);
        yield return new WaitForSeconds(duration);
        popUpText.gameObject.SetActive(false);
    }
}
