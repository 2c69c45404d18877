/*
 * Writes a contest countdown into a UI Text every frame, reading the IPLContestManager singleton.
 * While a contest runs it shows either the whole contest's remaining time or the current day's,
 * picked by isWeeklyTime. Otherwise it shows "No Contest Running" when secondsLeft is -1, or a
 * countdown to the next contest when secondsLeft is zero or more.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.Network;
using Privador.UI;

public class IPLContestTimerTextHandler : MonoBehaviour {


    public Text timerText;

    public bool isWeeklyTime = false;

    bool updateTimer = false;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
        if(SingleTon<IPLContestManager>.Instance.isContestRunning)
        {
            if (isWeeklyTime)
            {
                timerText.text = "Contest ends in: \n" + FormatTime(SingleTon<IPLContestManager>.Instance.secondsLeftLocal);
            }
            else
            {
                timerText.text = FormatTime(SingleTon<IPLContestManager>.Instance.currentDaySecondsLeftLocal);
            }

        }
        else if(SingleTon<IPLContestManager>.Instance.secondsLeft == -1)
        {
            timerText.text = "No Contest Running";
            updateTimer = false;
        }
        else if (SingleTon<IPLContestManager>.Instance.secondsLeft >= 0)
        {
            timerText.text = " New contest starts in:\n" + FormatTime(SingleTon<IPLContestManager>.Instance.secondsLeftLocal);
        }
    }

    /// <summary>
    /// Splits the seconds into days, hours and minutes by repeated division with remainders;
    /// seconds are computed but not shown. For example, 93784 seconds is 1 day, 2 hours and 3
    /// minutes, giving "1 D : 02 H : 03 M". 7380 seconds has no whole day and gives "02H:03M".
    /// </summary>
    private string FormatTime(float timeInSeconds)
    {
        string time = string.Empty;

        int seconds = ((int)(timeInSeconds % 60));
        timeInSeconds = timeInSeconds / 60;

        int minutes = ((int)(timeInSeconds % 60));
        timeInSeconds = timeInSeconds / 60;

        int hours = (int)(timeInSeconds % 24);
        timeInSeconds = timeInSeconds / 24;

        int days = (int)timeInSeconds;

        if (days > 0)
        {
            time = string.Format("{0:D1} D : {1:D2} H : {2:D2} M", days, hours, minutes); 
        }
        else
        {
            time = string.Format("{0:D2}H:{1:D2}M", hours, minutes);
        }

        return time;
    }
}
