/*
 * Browses daily challenges across three sub-views: series, tasks within a series and an optional
 * countries view. ShowView hides every view and shows one. For series and tasks it destroys the
 * old entries, then rebuilds the list from DailyTaskManager half a second later. Generated buttons
 * are named after the series or the challenge ID, and OnClick uses that name with the current
 * sub-view to find the series to open or the challenge to start. Escape and the DailyBack button
 * step back one level, leaving the screen through GoBack.
 */
using System;
using System.Collections.Generic;
using Privador.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DailyChallengeScreen : UIScreen
{

    enum SubState { Series, Tasks, Countries }

    /// <summary>
    /// Prefab instantiated once per series; it needs Caption, Desc and Notification children and a
    /// Button.
    /// </summary>
    public GameObject seriesPrefab;
    /// <summary>
    /// Prefab instantiated once per challenge; it needs Caption, Desc, Tick, Play, TaskPlay and
    /// lock children and a Button.
    /// </summary>
    public GameObject taskPrefab;

    private GameObject seriesView;
    private GameObject tasksView;
    /// <summary>
    /// Optional: may be null, in which case the Countries sub-view is skipped.
    /// </summary>
    private GameObject countriesView;

    SubState currentState;

    private string currentSelectedSeries;
    private List<string> currentSeries = new List<string>();
    private List<Challenge> currentChallenges;

    public DailyChallengeScreen() { }

    public override void Awake()
    {
        base.Awake();

        seriesView = GlobalHelper.FindChildGameObject(transform, "SeriesView");
        tasksView = GlobalHelper.FindChildGameObject(transform, "TasksView");
        countriesView = GlobalHelper.FindChildGameObject(transform, "CountriesView");

        // Starts in the series view, which also schedules the first series list build.
        ShowView(SubState.Series);
    }

    /// <summary>
    /// Steps back one level: Tasks goes to Series, Series goes to Countries when that view exists,
    /// otherwise the screen closes, and Countries closes the screen.
    /// </summary>
    void onClosePopUp()
    {
        switch (currentState)
        {
            case SubState.Countries:
                ClosePopoUp();
                break;

            case SubState.Series:
                if(countriesView != null)
                    ShowView(SubState.Countries);
                else
                    ClosePopoUp();
                break;

            case SubState.Tasks:
                ShowView(SubState.Series);
                break;
        }
    }

    private void OnEnable()
    {
        onEscape = () =>
        {
            onClosePopUp();
        };
    }

    private void OnDisable()
    {
        onEscape = null;
    }

    void ShowView(SubState state)
    {

        // Asking for a missing Countries view returns before anything is hidden, so the current
        // view and state stay unchanged.
        if (state == SubState.Countries && countriesView == null)
            return;

        seriesView.SetActive(false);
        tasksView.SetActive(false);
        if (countriesView != null)
            countriesView.SetActive(false);
        currentState = state;

        switch (state)
        {
            case SubState.Series:
                seriesView.SetActive(true);
                // Destroy takes effect at the end of the frame, so the old entries are gone before
                // the delayed rebuild adds new ones.
                ClearSeriesList();
                Invoke("RefreshSeriesList", 0.5f);
                break;

            case SubState.Tasks:
                tasksView.SetActive(true);
                ClearTasksList();
                Invoke("RefreshTasksList", 0.5f);
                break;
            case SubState.Countries:
                if (countriesView == null)
                    return;
                countriesView.SetActive(true);
                break;
                
        }
    }

    void ClearTasksList()
    {
        GameObject tasksHolder = GlobalHelper.FindChildGameObject(transform, "TasksHolder");

        if (tasksHolder == null)
            return;

        // Each child is destroyed, so the holder is empty once the frame ends; a missing holder
        // leaves nothing to clear.
        foreach (Transform tr in tasksHolder.transform)
        {
            Destroy(tr.gameObject);
        }
    }

    void ClearSeriesList()
    {
        GameObject seriesHolder = GlobalHelper.FindChildGameObject(transform, "SeriesHolder");

        if (seriesHolder == null)
            return;

        foreach (Transform tr in seriesHolder.transform)
        {
            Destroy(tr.gameObject);
        }
    }

    void RefreshSeriesList()
    {

        // Stored so OnClick can match a pressed button's name against these series names.
        currentSeries = SingleTon<DailyTaskManager>.Instance.GetSeriesList();

        GameObject seriesHolder = GlobalHelper.FindChildGameObject(transform, "SeriesHolder");

        if (seriesHolder == null)
            return;

        foreach (string series in currentSeries)
        {
            GameObject seriesButton = Instantiate(seriesPrefab);
            seriesButton.name = series;
            GlobalHelper.FindChildGameObject(seriesButton.transform, "Caption").GetComponent<Text>().text = series;

            List<Challenge> ch = SingleTon<DailyTaskManager>.Instance.GetChallengesBySeries(series);
            // The description of the first challenge in the series stands for the whole series; a
            // series with no challenges keeps the prefab's text.
            if (ch.Count > 0)
                GlobalHelper.FindChildGameObject(seriesButton.transform, "Desc").GetComponent<Text>().text = ch[0].description;

            seriesButton.transform.parent = seriesHolder.transform;
            seriesButton.transform.localScale = Vector3.one;
            Button btn = seriesButton.GetComponent<Button>();
            
            // The lambda captures this iteration's button, so each listener reports its own button
            // to OnClick.
            btn.onClick.AddListener(() => { OnClick(btn); });
            // Shows the notification marker only while the series has unlocked work left.
            GlobalHelper.FindChildGameObject(seriesButton.transform, "Notification").SetActive(IsAnyUnCompletedTasksPresent(series));
        }
    }

    /// <summary>
    /// Ignores locked challenges and returns true at the first unlocked one that is not complete.
    /// For example, a series holding one locked incomplete challenge and one unlocked completed one
    /// returns false.
    /// </summary>
    bool IsAnyUnCompletedTasksPresent(string seriesName)
    {
        bool isPresent = false;
        List<Challenge> chl = SingleTon<DailyTaskManager>.Instance.GetChallengesBySeries(seriesName);
        foreach (Challenge chItem in chl)
        {
            if (chItem.locked)
                continue;
            if (!SingleTon<DailyTaskManager>.Instance.IsChallengeComplete(chItem.challengeID))
            {
                isPresent = true;
                return isPresent;
            }
        }
        return isPresent;
    }

    void RefreshTasksList()
    {
        int index = -1;
        // Stored so OnClick can map a pressed task button back to its challenge.
        currentChallenges = SingleTon<DailyTaskManager>.Instance.GetChallengesBySeries(currentSelectedSeries);

        GameObject tasksHolder = GlobalHelper.FindChildGameObject(transform, "TasksHolder");

        foreach (Challenge challenge in currentChallenges)
        {
            GameObject taskButton = Instantiate(taskPrefab);
            taskButton.name = challenge.challengeID.ToString();
            Text caption = GlobalHelper.FindChildGameObject(taskButton.transform, "Caption").GetComponent<Text>();
            Button btn = taskButton.GetComponent<Button>();
            ColorBlock cb = taskButton.GetComponent<Button>().colors;
            taskButton.GetComponent<Button>().colors = cb;

            // Locked challenges get grey text, and all others white; the tick marker appears only
            // on completed ones.
            if (challenge.locked)
            {
                caption.color = Color.gray;

            }
            else if (SingleTon<DailyTaskManager>.Instance.IsChallengeComplete(challenge.challengeID))
            {
                caption.color = Color.white;
                GlobalHelper.FindChildGameObject(taskButton.transform, "Tick").SetActive(true);
            }
            else
            {
                caption.color = Color.white;
            }

            caption.text = challenge.GetStory() + "  -  " + challenge.challengeDate;
            GlobalHelper.FindChildGameObject(taskButton.transform, "Desc").GetComponent<Text>().text = challenge.GetStoryGameplay();
            GlobalHelper.FindChildGameObject(taskButton.transform, "Play").SetActive(false);
            // Locked challenges show the lock marker instead of TaskPlay and cannot be pressed.
            GlobalHelper.FindChildGameObject(taskButton.transform, "TaskPlay").SetActive(!challenge.locked);
            GlobalHelper.FindChildGameObject(taskButton.transform, "lock").SetActive(challenge.locked);
            taskButton.GetComponent<Button>().interactable = !challenge.locked;
            btn.onClick.AddListener(() => { OnClick(btn); });
            taskButton.transform.parent = tasksHolder.transform;
            taskButton.transform.localScale = Vector3.one;

            
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        // DailyBack is handled before the state switch so it works the same from every sub-view.
        if (button.name.Equals("DailyBack"))
        {
            onClosePopUp();
            return;
        }

        // Button names are series names in the Series view and challenge IDs in the Tasks view; no
        // buttons are handled in the Countries view.
        switch (currentState)
        {
            case SubState.Series:
                {
                    foreach (string item in currentSeries)
                    {
                        if (item.Equals(button.name))
                        {
                            currentSelectedSeries = item;
                            ShowView(SubState.Tasks);
                            // Only ends the search loop; the outer switch then breaks.
                            break;
                        }
                    }
                }
                break;

            case SubState.Tasks:
                {
                    foreach (Challenge item in currentChallenges)
                    {
                        // Button names hold the challenge ID as a string, so the ID is converted
                        // before comparing.
                        if (item.challengeID.ToString().Equals(button.name))
                        {
                            SingleTon<DailyTaskManager>.Instance.StartDailyChallenge(item);
                        }
                    }
                }
                break;
        }


    }

    void ClosePopoUp()
    {
        UIScreenManager.Instance.GoBack();
    }

    public override void Update() { base.Update(); }
}
