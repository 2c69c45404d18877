/*
 * Lists every challenge of the IPLChallenge series as a row under TasksHolder, with title,
 * gameplay, reward and a time state, and starts series mode at a row's list index when it is
 * clicked. OnEnable loads saved progress, asks for a server time refresh and builds the rows.
 * Update rebuilds them whenever ServerTimerInfo's time differs from listedAt, so the rows are
 * redrawn once the refreshed time arrives. Completed rows show a tick; rows not yet started show
 * COMING SOON with a lock; expired, uncompleted rows show a notification. Only open, uncompleted
 * rows stay clickable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;

public class IPLChallengeScreen : UIScreen
{
    public GameObject taskPrefab;
    GameObject tasksHolder;
    List<Challenge> challenges;
    ServerTimerGetter serverTime;
    float lifeSpan = 48f;
    float offSetHour = 10.5f;
    // The server time the rows were made with.
    DateTime? listedAt;

    public override void Awake()
    {
        base.Awake();
        tasksHolder = GlobalHelper.FindChildGameObject(this.transform, "TasksHolder");
        // A ServerTimerGetter is created if the scene has none, so the refresh in OnEnable always
        // has a target.
        serverTime = FindObjectOfType<ServerTimerGetter>();
        if (serverTime == null)
        {
            GameObject timerObj = new GameObject("serverTimerGetter");
            serverTime = timerObj.AddComponent<ServerTimerGetter>();
        }
    }

    public override void Update()
    {
        base.Update();
        // The time asked for in OnEnable comes after the rows were made; they are made again with it.
        if (listedAt != ServerTimerInfo.Instance.ServerDateTimeAtLaunch)
        {
            RefreshChallengeList();
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        if (button.name.Equals("DailyBack"))
        {
            onClosePopUp();
            return;
        }
        // A row's name is its challengeID as a string, and the challenge's position in the list
        // becomes the series index.
        foreach (Challenge challenge in this.challenges)
        {
            if (challenge.challengeID.ToString().Equals(button.name))
            {
                SingleTon<SeriesModeManager>.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.IPLChallenge);
                SingleTon<SeriesModeManager>.Instance.SeriesModeCurrentIndex = this.challenges.IndexOf(challenge);
                SingleTon<SeriesModeManager>.Instance.StartSeriesMode(false);
            }

        }
    }

    void onClosePopUp()
    {
        UIScreenManager.Instance.GoBack();
    }

    void OnEnable()
    {
        // The handler is assigned rather than added, replacing any earlier one; OnDisable clears
        // it.
        onEscape = () => { onClosePopUp(); };
        CustomChallengeSaveSystem.Instance.LoadDominatorMode();
        serverTime.RefreshServerTime();
        RefreshChallengeList();
    }

    void OnDisable()
    {
        onEscape = null;
    }

    void RefreshChallengeList()
    {
        // Set first so that Update sees a match even if the method returns early below.
        listedAt = ServerTimerInfo.Instance.ServerDateTimeAtLaunch;
        this.challenges = SingleTon<SeriesModeManager>.Instance.GetSeriesChallengeList(SeriesModeConfig.SeriesName.IPLChallenge);
        List<int> completedChallenges = CustomChallengeSaveSystem.Instance.GetIPLChallengeIndex();
        if (tasksHolder == null)
        {
            return;
        }
        foreach (Transform child in tasksHolder.transform)
        {
            Destroy(child.gameObject);
        }
        if (this.challenges != null && this.challenges.Count > 0)
        {
            foreach (Challenge challenge in this.challenges)
            {
                GameObject taskRow = Instantiate(taskPrefab, tasksHolder.transform);
                taskRow.name = challenge.challengeID.ToString();
                GlobalHelper.FindChildGameObject(taskRow.transform, "Title").GetComponent<Text>().text = challenge.storyTitle;
                GlobalHelper.FindChildGameObject(taskRow.transform, "Desc").GetComponent<Text>().text = challenge.storyGameplay;
                GlobalHelper.FindChildGameObject(taskRow.transform, "Reward").GetComponent<Text>().text = "REWARD : " + challenge.rewardItem;
                GlobalHelper.FindChildGameObject(taskRow.transform, "Tick").SetActive(false);
                GlobalHelper.FindChildGameObject(taskRow.transform, "lock").SetActive(false);
                GlobalHelper.FindChildGameObject(taskRow.transform, "Notification").SetActive(false);
                Button btn = taskRow.GetComponent<Button>();
                // The Button sits on the row's root, so this is the same GameObject name set
                // above, the one OnClick compares against.
                btn.name = challenge.challengeID.ToString();

                // The completion state is set first. The time checks below can only disable a row,
                // never enable it, so a completed row stays disabled.
                if (completedChallenges.Contains(challenge.challengeID))
                {
                    GlobalHelper.FindChildGameObject(taskRow.transform, "Tick").SetActive(true);
                    btn.interactable = false;
                }
                else
                {
                    GlobalHelper.FindChildGameObject(taskRow.transform, "Tick").SetActive(false);
                    btn.interactable = true;
                }

                btn.onClick.AddListener(() => OnClick(btn));

                if (!String.IsNullOrEmpty(challenge.challengeDate))
                {
                    // The part count is not checked here; six integers are read as year, month,
                    // day, hour, minute, second.
                    string[] dateParts = challenge.challengeDate.Split('/');
                    Debug.Log(dateParts.Length + "----" + challenge.challengeDate);
                    var startingDate = new DateTime(int.Parse(dateParts[0]), int.Parse(dateParts[1]), int.Parse(dateParts[2]), int.Parse(dateParts[3]), int.Parse(dateParts[4]), int.Parse(dateParts[5]));
                    TimeSpan remainingTime = GetRemainingHoursForChallenge(startingDate);
                    // Zero comes back for a challenge whose start is not yet reached, so the row
                    // is locked.
                    if (remainingTime == TimeSpan.Zero)
                    {
                        GlobalHelper.FindChildGameObject(taskRow.transform, "Time").GetComponent<Text>().text = "COMING SOON";
                        GlobalHelper.FindChildGameObject(taskRow.transform, "lock").SetActive(true);
                        btn.interactable = false;
                    }
                    else if (remainingTime.TotalHours >= 0)
                    {
                        // The hours are cut to two decimals without rounding: 37.4567 shows
                        // "37.45", and 38 shows "38". If the culture's separator is not '.', the
                        // full string is shown.
                        string time = remainingTime.TotalHours.ToString();
                        int idx = time.IndexOf('.');
                        string shownTime = idx < 0 ? time : time.Substring(0, Math.Min(idx + 3, time.Length));
                        GlobalHelper.FindChildGameObject(taskRow.transform, "Time").GetComponent<Text>().text = "END'S : " + shownTime + " hours";
                    }
                    else if (remainingTime.TotalHours < 0)
                    {
                        GlobalHelper.FindChildGameObject(taskRow.transform, "Time").GetComponent<Text>().text = "CHALLENGE EXPIRED";
                        // The notification flags only expired challenges that were never
                        // completed.
                        if (!completedChallenges.Contains(challenge.challengeID))
                        {
                            GlobalHelper.FindChildGameObject(taskRow.transform, "Notification").SetActive(true);
                        }
                        btn.interactable = false;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Same calculation as in IPLChallengePopUp but without a refresh; the last server time read
    /// plus 10.5 hours is "now".
    /// </summary>
    private TimeSpan GetRemainingHoursForChallenge(DateTime startingDate)
    {
        TimeSpan remainingTime = TimeSpan.Zero;
        // Unlike the popup's version, no refresh is requested here; Update redraws the rows when a
        // new time lands.
        DateTime dateTimeInIndia = ServerTimerInfo.Instance.ServerDateTimeAtLaunch.Value.AddHours(offSetHour);
        if (startingDate < dateTimeInIndia)
        {
            var estimatedTime = startingDate.AddHours(lifeSpan);
            // Example: a start 10 hours before the shifted time gives 48 - 10 = 38 hours left.
            remainingTime = (estimatedTime - dateTimeInIndia);
            Debug.Log("Challenge started-" + remainingTime.TotalHours);
        }
        else
        {
            Debug.Log("Challenge not started-" + remainingTime.TotalHours);
        }
        return remainingTime;
    }
}
