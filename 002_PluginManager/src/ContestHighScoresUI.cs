/*
 * Shows a contest leaderboard of up to eleven rows with two tabs, daily and all-time. Opening the
 * screen or switching tabs first blanks the rows and records the active tab in scoreType. It then
 * asks ContestScores for that tab's scores with a callback. The callback fills the rows only if
 * the same tab is still active, so a late reply for the other tab is ignored. Closing the screen
 * resets the pending callbacks and the escape handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;

public class ContestHighScoresUI : UIScreen
{
    bool isProcess = false;
    private enum ScoresType
    {
        NONE,
        DAILY,
        ALLTIME
    }

    /// <summary>
    /// This is the tab whose data the rows should show. It is NONE only until OnEnable first sets
    /// it to DAILY.
    /// </summary>
    ScoresType scoreType = ScoresType.NONE;

    public override void Awake()
    {
        base.Awake();
    }

    public override void OnValueChange(Toggle t, bool val)
    {
        // Toggles are told apart by their GameObject names, so renaming a toggle in the scene
        // stops it from loading anything. Rows are blanked before the request so the other tab's
        // entries never show while the reply is pending.
        switch (t.name)
        {
            case "DAILY":
                FillDailyDetails(true);
                this.scoreType = ScoresType.DAILY;
                InGameManager.Instance.ContestScores.GetDailyTimeScore(OnReceiveDaily);
                break;
            case "AllTime":
                FillDetails(true);
                this.scoreType = ScoresType.ALLTIME;
                InGameManager.Instance.ContestScores.GetAllTimeScore(OnReceiveAllTime);
                break;
        }
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Back":
                UIScreenManager.Instance.GoBack();
                break;
        }
    }

    /// <summary>
    /// Writes DailyUsers into the row objects user0 to user10 by list index, so the list's order is
    /// the display order. With bClearValues true every row is blanked. Otherwise rows past the end
    /// of the list are blanked: with 3 daily users, rows 0 to 2 are filled and rows 3 to 10 are
    /// cleared.
    /// </summary>
    void FillDailyDetails(bool bClearValues)
    {
        for (int i = 0; i < 11; i++)
        {
            GameObject go = GlobalHelper.FindChildGameObject(transform, "user" + i, true);

            if (go != null)
            {
                // Each found row must have Item0, Item1 and RANK children carrying Text. A row
                // that is missing entirely is skipped.
                Text name = GlobalHelper.FindChildGameObject(go.transform, "Item0",true).GetComponent<Text>();
                Text score = GlobalHelper.FindChildGameObject(go.transform, "Item1",true).GetComponent<Text>();
                Text rank = GlobalHelper.FindChildGameObject(go.transform, "RANK", true).GetComponent<Text>();

                if (bClearValues || InGameManager.Instance.ContestScores.DailyUsers.Count <= i)
                {
                    name.text = string.Empty;
                    score.text = string.Empty;
                    rank.text = string.Empty;
                }
                else
                {
                    // The player's own entry is drawn in red. The else branch sets white again
                    // because the same rows are reused across refreshes and tab switches.
                    if (InGameManager.Instance.ContestScores.DailyUsers[i].username
                        .Equals(InGameManager.Instance.ContestScores.Username))
                    {
                        name.color = Color.red;
                        score.color = Color.red;
                    }
                    else
                    {
                        name.color = Color.white;
                        score.color = Color.white;
                    }

                    name.text = InGameManager.Instance.ContestScores.DailyUsers[i].username;

                    score.text = InGameManager.Instance.ContestScores.DailyUsers[i].score.ToString();

                    rank.text = InGameManager.Instance.ContestScores.DailyUsers[i].rank.ToString();
                }
            }
        }
    }
    /// <summary>
    /// Does the same as FillDailyDetails but reads the all-time Users list. Both methods must
    /// change together if the row layout changes.
    /// </summary>
    void FillDetails(bool bClearValues)
    {
        for (int i = 0; i < 11; i++)
        {
            GameObject go = GlobalHelper.FindChildGameObject(transform, "user" + i, true);

            if (go != null)
            {
                Text name = GlobalHelper.FindChildGameObject(go.transform, "Item0",true).GetComponent<Text>();
                Text score = GlobalHelper.FindChildGameObject(go.transform, "Item1",true).GetComponent<Text>();
                Text rank = GlobalHelper.FindChildGameObject(go.transform, "RANK", true).GetComponent<Text>();

                if (bClearValues || InGameManager.Instance.ContestScores.Users.Count <= i)
                {
                    name.text = string.Empty;
                    score.text = string.Empty;
                    rank.text = string.Empty;
                }
                else
                {
                    if (InGameManager.Instance.ContestScores.Users[i].username
                        .Equals(InGameManager.Instance.ContestScores.Username))
                    {
                        name.color = Color.red;
                        score.color = Color.red;
                    }
                    else
                    {
                        name.color = Color.white;
                        score.color = Color.white;
                    }

                    name.text = InGameManager.Instance.ContestScores.Users[i].username;
                    
                    score.text = InGameManager.Instance.ContestScores.Users[i].score.ToString();
                    
                    rank.text = InGameManager.Instance.ContestScores.Users[i].rank.ToString();
                }
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// On a failed request the rows stay blank from the earlier clear. A reply for a tab the user
    /// has since left is dropped.
    /// </summary>
    void OnReceiveAllTime(bool bSuccess)
    {
        if (bSuccess)
        {
            if (this.scoreType == ScoresType.ALLTIME)
            {
                FillDetails(false);
            }
        }
    }
    void OnReceiveDaily(bool bSuccess)
    {
        if (bSuccess)
        {
            if (this.scoreType == ScoresType.DAILY)
            {
                FillDailyDetails(false);
            }
        }
    }

    /// <summary>
    /// Every time the screen opens it starts on the daily tab, clearing old rows and requesting
    /// fresh daily scores.
    /// </summary>
    void OnEnable()
    {
        FillDailyDetails(true);
        this.scoreType = ScoresType.DAILY;
        InGameManager.Instance.ContestScores.GetDailyTimeScore(OnReceiveDaily);
            // While this screen is shown, escape toggles the exit popup on and off.
            onEscape = () =>
            {
                DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
            };
        
        // The toggle states are set to match the daily tab whose data was just requested.
        GlobalHelper.FindChildGameObject(transform, "DAILY", true).GetComponent<Toggle>().isOn = true;
        GlobalHelper.FindChildGameObject(transform, "AllTime", true).GetComponent<Toggle>().isOn = false;
    }
    void OnDisable()
    {
        // Undoes what OnEnable set up: the pending score callbacks and the escape handler.
        InGameManager.Instance.ContestScores.ResetCallbacks();
        onEscape = null;
    }
}
