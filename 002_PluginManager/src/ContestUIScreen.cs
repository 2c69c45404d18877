/*
 * Drives the contest screen, which has a challenges tab and a leaderboard tab. OnEnable resets the
 * view and shows a loading panel, then asks IPLContestManager for the player's contest info. The
 * callback fills in score and rank and builds the task list from the first block of tasks that
 * still holds a pending one. Clicking a task stores it as the manager's current task and then
 * sends the player to a screen, a game mode or a scene, depending on its type. Update times the
 * load and shows a poor-connection panel if the task list takes longer than counterLimit seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using MeldeLia;
using Privador.UI;
using Privador.GameConsts;
using d2;
using UnityEngine.SceneManagement;

public class ContestUIScreen : UIScreen
{
    public GameObject ChallengesBody;
    public GameObject LeaderBoardBody;
    public GameObject contestTasksParent;
    public GameObject contestTaskPrefab;

    public Toggle ChallengesToggle;
    public Toggle LeaderBoardToggle;
    public Image playerProfilePic;
    public Text playerScore;
    public Text playerRank;

    public List<Toggle> dayToggleList;
    public Slider fillImage;
    public GameObject claimButton;
    public GameObject claimedText;

    public GameObject FirstTimeVideoImage;

    public GameObject loadingPanel;
    public GameObject poorConnectionPanel;

    /// <summary>
    /// Seconds Update waits for the task list before showing the poor-connection panel; with 10, it
    /// fires after about 600 frames at 60 fps.
    /// </summary>
    public int counterLimit;

    private int currentDay;
    /// <summary>
    /// Size of each block of tasks that LoadTask scans and shows together.
    /// </summary>
    private int noOfTaskToShow = 10;

    private int playerPointsEarned;
    private float counter;
    private bool startCounter;

    /// <summary>
    /// Found by name in Awake and may be null if the child is absent, which OnEscape and OnEnable
    /// allow for.
    /// </summary>
    private GameObject askEmailPopup;

    public override void Awake()
    {
        onEscape += OnEscape;
       
        Debug.Log("Contest Task Awake");
        base.Awake();
        askEmailPopup = GlobalHelper.FindChildGameObject(transform, "AskEmailPopup", true);
    }

   

    /// <summary>
    /// Back closes the email popup first when it is open, so one press dismisses the popup and a
    /// second press leaves the screen.
    /// </summary>
    void OnEscape()
    {
        if(askEmailPopup != null && askEmailPopup.activeSelf)
        {
            askEmailPopup.SetActive(false);
        }
        else
        {
            UIScreenManager.Instance.GoBack();
        }
    }

    public override void OnValueChange(Toggle t, bool val)
    {
        // Switching tabs raises a change for the toggle turning off as well as the one turning on,
        // so only the one turning on is acted upon.
        if (!t.isOn)
            return;

        switch (t.name)
        {
            case "Challenges":
                EnableChallenges();
                break;
            case "LeaderBoardsORREwards":
                EnableLeaderBoard();
                break;
        }

    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Close":
            case "OkBtn":
                UIScreenManager.Instance.GoBack();
                break;
            case "LastWeeksWinners":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.LastWeeksWinnerScreen);
                break;
            case "Claim":
                // Claiming hides the button at once, pays dailyRewardValue coins and stores the
                // claimed day in PlayerPrefs under "IPLDailyReward".
                claimButton.SetActive(false);
                claimedText.SetActive(true);
                StoreManager.Instance.AddCoins(IPLContestManager.Instance.dailyRewardValue);
                PlayerPrefs.SetInt("IPLDailyReward", IPLContestManager.Instance.currentDay);
                break;
                
            case "EmailSubmit":
                    string email = askEmailPopup.GetComponentInChildren<InputField>().text;
                    if (email!=null && email.Contains(".") && email.Contains("@") && !email.EndsWith(".")&&!email.EndsWith("@"))
                    {
                        IPLContestManager.Instance.UpdateUserEmail(email);
                        askEmailPopup.SetActive(false);
                }else
                {
                    GlobalHelper.FindChildGameObject(askEmailPopup.transform, "ErrorNoEmail", true).gameObject.SetActive(true);
                }
                break;

            case "EmailClose":
                askEmailPopup.SetActive(false);
                break;
        }
    }

    void OnEnable()
    {
        // The loading panel stays up until LoadContestTasks calls StopLoadingCounter, or until
        // Update swaps it for the poor-connection panel.
        StartLoadingCounter();
        ChallengesToggle.isOn = true;
        LeaderBoardToggle.isOn = false;
        EnableChallenges();

        currentDay = IPLContestManager.Instance.currentDay;
        // currentDay is 1-based. With currentDay 3, only the toggle at index 2 is turned on. If
        // the day is past the end of the list, the toggles keep their old state; a day of 0 turns
        // every toggle off.
        if (dayToggleList.Count >= currentDay)
        {
            for (int i=1;i<=dayToggleList.Count;i++)
            {
                if (i == currentDay)
                {
                    dayToggleList[i-1].isOn = true;
                }else
                {
                    dayToggleList[i - 1].isOn = false;
                }
            }
        }

        IPLContestManager.Instance.GetPlayerContestInfo(OnPlayerContestInfoReceieved);
        StartCoroutine(LoadSprite(playerProfilePic, IPLContestManager.Instance.userData.imageUrl));

        if(!IPLContestManager.Instance.hasEmail && askEmailPopup != null)
        {
            askEmailPopup.SetActive(true);
        }
    }

    /// <summary>
    /// contestPointsEarned is summed into the score, so [5, 10, 0] shows "Score: 15". A negative
    /// rank shows as "NA".
    /// </summary>
    void OnPlayerContestInfoReceieved(List<int> tasksCompleted, List<int> contestPointsEarned, int rank)
    {
        IPLContestManager.Instance.completedTasks = tasksCompleted;
        playerPointsEarned = 0;
        foreach(int p in contestPointsEarned)
        {
            playerPointsEarned += p;
        }

        if (playerScore != null)
        {
            playerScore.text = "Score: "+playerPointsEarned;
        }
        if (playerRank != null)
        {
            playerRank.text = "Rank:  " + (rank < 0 ? "NA" : rank.ToString());
        }

        // If the task list is already known, pending tasks are refreshed and the list is built
        // here. Otherwise only the manager's own load is started and this screen builds nothing.
        if(IPLContestManager.Instance.totalTasks.Count > 0)
        {
            IPLContestManager.Instance.UpdatePendingTasks();
            LoadContestTasks();
        }else
        {
            IPLContestManager.Instance.LoadContestTasks();
        }        
    }

    void OnDisable()
    {
        // Leaves the leaderboard tab off whenever the screen is hidden.
        LeaderBoardToggle.isOn = false;
    }
    
    void EnableLeaderBoard()
    {
        ChallengesBody.SetActive(false);
        LeaderBoardBody.SetActive(true);
    }

    void EnableChallenges()
    {
        ChallengesBody.SetActive(true);
        LeaderBoardBody.SetActive(false);
    }

    public void OnContestTaskItemClick(ContestTaskItem item)
    {
        // When the network can't be reached, the click is ignored with no message.
        if (!OnlinedConnectivity.Instance.IsNetReachable())
        {
            return;
        }


        // currentTask must be set before the dispatch, because StartGame and the Start* helpers
        // read the challenge from IPLContestManager.Instance.currentTask, not from the item.
        IPLContestManager.Instance.currentTask = item.data;
        IPLContestManager.Instance.isPlayingContestTask = true;
        switch (item.data.type)
        {
            case IPLContestManager.ContestTaskType.ChallengeFriend:
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.ChallengeFriends);
                break;
            case IPLContestManager.ContestTaskType.FBInvite:
                StartCoroutine(MeldeLia.PrivadorFb.GetInstance().FBInvite(OnInviteFreind));
                break;
            case IPLContestManager.ContestTaskType.FBShare:
                StartGame(item.data.type);
                break;

            case IPLContestManager.ContestTaskType.Gameplay:
                StartGame(item.data.type);
                break;
           
            case IPLContestManager.ContestTaskType.Multiplayer:
                GameManager.Instance.GameMode = GameConsts.Enums.GameMode.MultiPlayer;
                WorldCup.currentTournament = WorldCup.TournamentType.WorldCup;
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.CustomTeam);

                break;
            case IPLContestManager.ContestTaskType.SendGift:
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.GiftScreen);
                break;

            case IPLContestManager.ContestTaskType.VideoShare:
                // A signed-in player gets the video popup at once; otherwise sign-in starts and
                // OnLoggedIntoGoggle shows the popup on success.
                if (PrivadorGPGS.GetInstance().isLoggedIn())
                {
                    Debug.Log("On Video popUp shown");
                    FirstTimeVideoImage.SetActive(true);
                    // Old listeners are cleared so that reopening the popup doesn't stack several
                    // game starts and recordings on one click.
                    FirstTimeVideoImage.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
                    FirstTimeVideoImage.GetComponentInChildren<Button>().onClick.AddListener(() => { Debug.Log("CLose Video popUp");
                        StartGame(item.data.type);
                        VideoRecordManager.Instance.StartRecording();
                        FirstTimeVideoImage.SetActive(false); });
                }
                else
                {
                    PrivadorGPGS.GetInstance().Activate(OnLoggedIntoGoggle, false);
                }
                break;

            case IPLContestManager.ContestTaskType.Trivia:
                // For trivia, the challenge's targetScore field is reused as the number of
                // questions.
                IPLContestManager.Instance.triviaQuestionCount = item.data.challenge.primaryConditions.targetScore;
                SceneManager.LoadScene("Trivia_scene");
                break;
            case IPLContestManager.ContestTaskType.ChampionMode:
            case IPLContestManager.ContestTaskType.DonimatorMode:
            case IPLContestManager.ContestTaskType.SuperSixesMode:
            case IPLContestManager.ContestTaskType.StoryMode:
            case IPLContestManager.ContestTaskType.TestMatch:
            case IPLContestManager.ContestTaskType.ODI:
                StartGame(item.data.type);
                break;
            default:
                break;
        }
    }

    void OnLoggedIntoGoggle(bool success)
    {
        if (success)
        {
            // The Google user id is kept in PlayerPrefs under "googleId" before the popup is
            // shown; on a failed sign-in nothing happens.
            PlayerPrefs.SetString("googleId", PrivadorGPGS.GetInstance().GetUserId());
            FirstTimeVideoImage.SetActive(true);
            FirstTimeVideoImage.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
            FirstTimeVideoImage.GetComponentInChildren<Button>().onClick.AddListener(() => {
                Debug.Log("CLose Video popUp");
                StartGame(IPLContestManager.ContestTaskType.VideoShare);
                VideoRecordManager.Instance.StartRecording();
                FirstTimeVideoImage.SetActive(false);
            });
        }
    }

    void OnInviteFreind(bool success)
    {
        // The task's result is reported whatever the outcome, but the task-end screen opens only
        // on success.
        SingleTon<IPLContestManager>.Instance.OnTaskComplete(success);
        if (success)
        {
            UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.TaskEndScreen);
        }
    }


    void StartGame(IPLContestManager.ContestTaskType type)
    {
        switch (type)
        {
            case IPLContestManager.ContestTaskType.ChampionMode:
                StartContestChampionMode();
                break;
            case IPLContestManager.ContestTaskType.DonimatorMode:
                StartContestDominatorMode();
                break;
            case IPLContestManager.ContestTaskType.SuperSixesMode:
                SuperSixesModeManager.Instance.StartSuperSixerModeAsAContestChallenge(IPLContestManager.Instance.currentTask.challenge);
                break;
            case IPLContestManager.ContestTaskType.StoryMode:
                StoryModeManager.Instance.StartStoryModeAsContestChallenge(IPLContestManager.Instance.currentTask.challenge.primaryConditions.targetScore);
                break;
            case IPLContestManager.ContestTaskType.TestMatch:
                StartContestTestMatch();
                break;
            case IPLContestManager.ContestTaskType.ODI:
                StartContestODIMatch();
                break;
            case IPLContestManager.ContestTaskType.FBShare:
            case IPLContestManager.ContestTaskType.VideoShare:
            case IPLContestManager.ContestTaskType.Gameplay:
                // These three types run as a series-mode match. The challenge is added to the
                // ContestTask series before that series is selected and started.
                GameManager.Instance.GameMode = GameConsts.Enums.GameMode.Series;
                SeriesModeManager.Instance.AddChallenge(SeriesModeConfig.SeriesName.ContestTask, IPLContestManager.Instance.currentTask.challenge);
                SeriesModeManager.Instance.SetSeriesMode(SeriesModeConfig.SeriesName.ContestTask);
                SeriesModeManager.Instance.StartSeriesMode(false);
                break;        
        }
    }

    void StartContestDominatorMode()
    {
        // Here targetScore holds a challenge ID, not a score. An ID of 0, a null list or no
        // matching challenge leaves ch null, and no mode starts.
        int targetChallengeID = IPLContestManager.Instance.currentTask.challenge.primaryConditions.targetScore;
        List<Challenge> dominatorChallenges = DominatorModeManager.Instance.GetDominatorChallenges();
        Challenge ch = null;
        if (dominatorChallenges != null && targetChallengeID != 0)
        {
            foreach (Challenge challenge in dominatorChallenges)
            {
                if (targetChallengeID.Equals(challenge.challengeID))
                {
                    ch = challenge;
                    break;
                }
            }
        }
        if (ch != null)
        {
            DominatorModeManager.Instance.StartDominatorMode(ch);
        }
    }

    void StartContestChampionMode()
    {
        // Champion mode keeps targetScore as the goal and plays under timer-mode rules at a random
        // stadium.
        IPLContestManager.Instance.championModeTargetScore = IPLContestManager.Instance.currentTask.challenge.primaryConditions.targetScore;
        SetTimerModeConditions();
        GameManager.Instance.LoadLevel(GameManager.Instance.GetRandomStadium());
    }

    void StartContestTestMatch()
    {
        // Test match and ODI setup differ only in the game mode set here; both take the nations
        // and overs limit from the current challenge.
        GameManager.Instance.GameMode = GameConsts.Enums.GameMode.TestMatch;
        GameManager.Instance.TeamA = GameManager.Instance.ConvertToNationEnums(IPLContestManager.Instance.currentTask.challenge.playerNation);
        GameManager.Instance.TeamB = GameManager.Instance.ConvertToNationEnums(IPLContestManager.Instance.currentTask.challenge.opponentNation);
        GameManager.Instance.numberOfOvers = IPLContestManager.Instance.currentTask.challenge.primaryConditions.oversLimit;
        GameManager.Instance.LoadLevel(GameManager.Instance.GetRandomStadium());
    }

    void StartContestODIMatch()
    {
        GameManager.Instance.GameMode = GameConsts.Enums.GameMode.Exibition;
        GameManager.Instance.TeamA = GameManager.Instance.ConvertToNationEnums(IPLContestManager.Instance.currentTask.challenge.playerNation);
        GameManager.Instance.TeamB = GameManager.Instance.ConvertToNationEnums(IPLContestManager.Instance.currentTask.challenge.opponentNation);
        GameManager.Instance.numberOfOvers = IPLContestManager.Instance.currentTask.challenge.primaryConditions.oversLimit;
        GameManager.Instance.LoadLevel(GameManager.Instance.GetRandomStadium());
    }

    void SetTimerModeConditions()
    {
        // Timer mode always uses swipe batting, a 100-over limit and India against Australia,
        // whatever the task says.
        GameManager.Instance.GameMode = GameConsts.Enums.GameMode.TimerMode;
        GameManager.Instance.ResetTimerModeTime();
        GameManager.Instance.BattingControlType = GameConsts.Enums.BattingControlsType.Swipe;
        GameManager.Instance.numberOfOvers = 100;
        GameManager.Instance.TeamA = GameConsts.Enums.Nation.India;
        GameManager.Instance.TeamB = GameConsts.Enums.Nation.Australia;
    }

    void LoadContestTasks()
    {
        // Old items are removed first so that a repeat callback doesn't duplicate the list.
        ClearContestTasks();
        if (contestTasksParent == null)
            return;

        LoadTask();
        StopLoadingCounter();
         
    }
    /// <summary>
    /// Walks totalTasks in blocks of noOfTaskToShow and builds items only for the first block that
    /// contains a pending task id. With 25 tasks, the blocks are 0–9, 10–19 and 20–24; if the first
    /// pending task is at index 13, items 10 to 19 are created. If no block holds a pending task,
    /// nothing is created.
    /// </summary>
    void LoadTask()
    {
        int total = IPLContestManager.Instance.totalTasks.Count;

        if (total < 1)
            return;

        int listLower =0, listUpper = (noOfTaskToShow - 1);//for split into 10 tasks per day
        bool end=false;
        List<int> processId= new List<int>();
        
        for (int j = 0; j < total; j++) //loop to take 10 tasks for each day.
        {
            // The last block is cut short at the final index, so 25 tasks give an upper bound of
            // 24, not 29.
            int upper = Mathf.Min(listUpper, total - 1);
            if(processId!=null)
            processId.Clear();
            for (int j1 = listLower; j1 <= upper; j1++)//to take total tasks.
            {
                processId.Add(IPLContestManager.Instance.totalTasks[j1].taskId);
            }

            for(int k = listLower; k <= upper; k++)//to check each task to process.
            {
                if (processId!=null&& processId.Count>0)
                {
                    if (IPLContestManager.Instance.pendingTasksList.Contains(IPLContestManager.Instance.totalTasks[k].taskId))
                    {
                        CreateTask(listLower, upper);//if any task matches with process , create task list.
                        end = true;
                        break;
                    }
                }
            }

            if (!end) {//if any pending task not found continue searching.
                // Moves to the next block: 0–9 becomes 10–19. Once listLower passes the last
                // index, the inner loops have no range and the remaining passes do nothing.
                listLower = listUpper + 1;
                listUpper = (listUpper + noOfTaskToShow);
            }
            else//if any pending task found, stop searching.
            {
                break;
            }
        }
        
       
    }
    

    /// <summary>
    /// Creates one item per index from lowerLimit to upperLimit, inclusive, from the shared
    /// totalTasks list, so both limits must be valid indices into it.
    /// </summary>
    void CreateTask(int lowerLimit,int upperLimit)
    {
        if (lowerLimit > upperLimit)
            return;
        GameObject go;
        for (int i=lowerLimit;i<=upperLimit;i++)
        {
            go = Instantiate(contestTaskPrefab, contestTasksParent.transform);
            // Items without a ContestTaskItem component are created without data and get no click
            // handler or completed state.
            ContestTaskItem contestTask = go.GetComponent<ContestTaskItem>();
            if (contestTask)
            {
                contestTask.UpdateData(IPLContestManager.Instance.totalTasks[i]);
            }

            Button button = go.GetComponent<Button>();

            if (button != null && contestTask != null)
            {
                // contestTask is declared inside the loop, so each lambda captures its own item
                // rather than the last one.
                button.onClick.AddListener(() => OnContestTaskItemClick(contestTask));

                // Tasks that are no longer pending are shown as completed and can't be clicked;
                // pending ones stay clickable with the marker hidden.
                if (!IPLContestManager.Instance.pendingTasksList.Contains(IPLContestManager.Instance.totalTasks[i].taskId))
                {
                    button.interactable = false;
                    GlobalHelper.FindChildGameObject(go.transform, "completed", true).SetActive(true);
                }
                else
                {
                    button.interactable = true;
                    GlobalHelper.FindChildGameObject(go.transform, "completed", true).SetActive(false);
                }
            }
        }

    }

    void ClearContestTasks()
    {
        if (contestTasksParent != null)
        {
            foreach (Transform child in contestTasksParent.transform)
            {
                if (child != null && child.gameObject != null)
                {
                    // Destroy takes effect at the end of the frame, so the old children still
                    // exist while CreateTask adds the new ones in this frame.
                    Destroy(child.gameObject);
                }
            }
        }
    }

    IEnumerator LoadSprite(Image image, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // A failed download leaves the picture as it was.
        if (!string.IsNullOrEmpty(www.error))
        {
            www.Dispose();
            yield break;
        }

        // Each read of www.texture makes a new texture, so it is read once and freed below.
        Texture2D downloaded = www.texture;
        // The copy matches the downloaded size and format but has no mipmaps; LoadImageIntoTexture
        // then fills it with the image data.
        Texture2D texture = new Texture2D(downloaded.width, downloaded.height, downloaded.format,false);
        www.LoadImageIntoTexture(texture);
        texture.Apply();

        // The sprite covers the whole image, with its pivot at the bottom-left corner.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, downloaded.width, downloaded.height), new Vector2(0, 0));
        Destroy(downloaded);
        www.Dispose();
        image.sprite = sprite;
        // The image is enabled only after a successful download, so it can stay hidden until a
        // picture arrives.
        image.enabled = true;
    }

    void StartLoadingCounter()
    {
        // The timer restarts from zero each time the screen is enabled, and any earlier
        // poor-connection panel is hidden.
        counter = 0f;
        startCounter = true;
        poorConnectionPanel.SetActive(false);
        loadingPanel.SetActive(true);
    }

    void StopLoadingCounter()
    {
        // Stopping the timer stops Update from showing the poor-connection panel later.
        startCounter = false;
        poorConnectionPanel.SetActive(false);
        loadingPanel.SetActive(false);
    }

    void ShowPoorConnectionPanel()
    {
        poorConnectionPanel.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        if (startCounter)
        {
            counter += Time.deltaTime;
            // startCounter is cleared when the limit is reached, so the panel is shown once and
            // the timer stays stopped until StartLoadingCounter runs again.
            if(counter >= counterLimit)
            {
                startCounter = false;
                ShowPoorConnectionPanel();
            }
        }
    }
}
