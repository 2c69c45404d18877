/*
 * After a 3-second wait, shows a popup that offers the newest open, uncompleted challenge of the
 * IPLChallenge series, once for each new entry at the end of the list. Awake caches the panel and
 * text, records the last list entry as latestChallenge, wires the buttons and starts the wait.
 * WaitAndPopUP loads saved progress and picks a challenge whose 48-hour window is open. It shows
 * the popup only if the saved latest id is below latestChallenge's id, then saves that id. Yes
 * starts series mode at the chosen challenge's list index; No hides the panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IPLChallengePopUp : MonoBehaviour
{
    GameObject popUpPanel;
    public bool showPopup = false;
    Text gameplayTxt;
    Challenge latestChallenge;
    Challenge currentChallenge;
    /// <summary>
    /// Example: a challenge that started 10 hours before the shifted server time has 48 - 10 = 38
    /// hours left.
    /// </summary>
    float lifeSpan = 48f;
    float offSetHour = 10.5f;


    void Awake()
    {
        popUpPanel = GlobalHelper.FindChildGameObject(this.transform, "IPLChallengePopup");
        gameplayTxt = GlobalHelper.FindChildGameObject(popUpPanel.transform, "gameplay").GetComponent<Text>();
        // This takes the last list entry, so the list must have at least one challenge when Awake
        // runs.
        latestChallenge = SingleTon<SeriesModeManager>.Instance.GetSeriesChallengeList(SeriesModeConfig.SeriesName.IPLChallenge)[SingleTon<SeriesModeManager>.Instance.GetSeriesChallengeList(SeriesModeConfig.SeriesName.IPLChallenge).Count - 1];
        Button[] buttons = popUpPanel.transform.GetComponentsInChildren<Button>(true);
        if (buttons != null && buttons.Length > 0)
        {
            foreach (Button button in buttons)
            {
                // A foreach loop gives each pass its own button variable, so each listener passes
                // its own button.
                button.onClick.AddListener(() => OnClick(button));
            }
        }
        StartCoroutine(WaitAndPopUP());
    }

    private void OnClick(Button button)
    {
        switch (button.name)
        {
            case "yesBtn":
                SingleTon<SeriesModeManager>.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.IPLChallenge);
                // The series index is the challenge's list position, as IPLChallengeScreen sets it.
                SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex = SingleTon<SeriesModeManager>.Instance.GetSeriesChallengeList(SeriesModeConfig.SeriesName.IPLChallenge).IndexOf(currentChallenge);
                SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);

                break;

            case "noBtn":
                popUpPanel.SetActive(false);
                break;
        }
    }

    private TimeSpan GetRemainingHoursForChallenge(DateTime startingDate)
    {
        // Zero is returned when the start is at or after the shifted server time. Otherwise the
        // result is the start plus lifeSpan minus that time, which goes negative once the
        // challenge has expired, for example -2 hours for a start 50 hours ago.
        TimeSpan remainingTime = TimeSpan.Zero;
        ServerTimerGetter serverTime = FindObjectOfType<ServerTimerGetter>();
        if (serverTime != null)
        {
            // A refresh is asked for, but the time used below is whatever ServerTimerInfo holds at
            // this moment.
            serverTime.RefreshServerTime();
        }
        DateTime dateTimeInIndia ;
        dateTimeInIndia = ServerTimerInfo.Instance.ServerDateTimeAtLaunch.Value.AddHours(offSetHour);
        if (startingDate < dateTimeInIndia)
        {
            var estimatedTime = startingDate.AddHours(lifeSpan);
            remainingTime = (estimatedTime - dateTimeInIndia);
            Debug.Log("Challenge started-" + remainingTime.TotalHours);
        }
        else
        {
            Debug.Log("Challenge not started-" + remainingTime.TotalHours);
        }
        return remainingTime;
    }

    private Challenge GetAvailablechallenge()
    {
        List<Challenge> challenges = new List<Challenge>(SingleTon<SeriesModeManager>.Instance.GetSeriesChallengeList(SeriesModeConfig.SeriesName.IPLChallenge));
        // The loop runs from newest to oldest and stops at the first match, so the newest open,
        // uncompleted challenge is returned.
        challenges.Reverse();
        Challenge custChallenge = null;

        for (int i = 0; i < challenges.Count; i++)
        {
            // challengeDate must hold six slash-separated integers in DateTime constructor order:
            // year, month, day, hour, minute, second.
            string[] dateParts = challenges[i].challengeDate.Split('/');
            if (dateParts.Length != 6)
            {
                // A single malformed date ends the search with null, so no popup is shown.
                return null;
            }
            var startingDate = new DateTime(int.Parse(dateParts[0]), int.Parse(dateParts[1]), int.Parse(dateParts[2]), int.Parse(dateParts[3]), int.Parse(dateParts[4]), int.Parse(dateParts[5]));
            TimeSpan remainingTime = GetRemainingHoursForChallenge(startingDate);

            // Zero is a challenge not started yet, so only one with hours left is open.
            if (remainingTime.TotalHours > 0 && !CustomChallengeSaveSystem.Instance.GetIPLChallengeIndex().Contains(challenges[i].challengeID))
            {
                custChallenge = challenges[i];
                break;
            }
        }
        return custChallenge;

    }

    IEnumerator WaitAndPopUP()
    {
        yield return new WaitForSeconds(3f);
        CustomChallengeSaveSystem.Instance.LoadDominatorMode();
        currentChallenge = GetAvailablechallenge();
        // Saving latestChallenge's id stops the popup until a challenge with a higher id becomes
        // the last list entry.
        if (showPopup && CustomChallengeSaveSystem.Instance.GetIPLLatestChallengeID() < latestChallenge.challengeID && currentChallenge != null)
        {
            if (gameplayTxt != null)
            {
                gameplayTxt.text = currentChallenge.storyGameplay;
            }
            popUpPanel.SetActive(true);
            CustomChallengeSaveSystem.Instance.SetIPLLatestChallengeID(latestChallenge.challengeID);
        }
    }
}
