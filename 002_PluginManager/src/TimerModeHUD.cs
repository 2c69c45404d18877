using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Timer mode's clock and score: the time left, the countdown before play, added seconds, and a
/// blink when time runs short.
/// </summary>
public class TimerModeHUD : MonoBehaviour
{
    public Text timerText;
    public Text countDownText;
    public Text addedTimeText;
    public Text scoreText;

    public int Score { get; set; }

    public void UpdateTimer(float secs)
    {
        int s = Mathf.Max(0, Mathf.CeilToInt(secs));
        timerText.text = (s / 60) + ":" + (s % 60).ToString("00");
        scoreText.text = Score.ToString();
    }

    public void DisplayCountDownTime(string text)
    {
        countDownText.text = text;
    }

    public void BlinkTimer()
    {
        timerText.enabled = !timerText.enabled;
    }

    public void ShowAddedTime(float secs)
    {
        addedTimeText.text = "+" + Mathf.RoundToInt(secs);
    }
}
