///This will handle the keeper option of input
///This will show the scores and message as well

using UnityEngine;
using UnityEngine.UI;

public class KeeperHUD : MonoBehaviour {

    Text scoreText;
    Text ballsText;
    Text timingText;
    Text levelText;

    public GameObject inputPanel;
    GameObject tutuorialLayer;
    GameObject infoPanel;
    GameObject pause;

    ///TUT mode more for infowindow
    Text CountDownTimer;
    Text infoMsg; 
    /// <summary>
    /// The Animator parameter is hashed once, so SetMessageText and HideTextObject can set it
    /// without a string lookup.
    /// </summary>
    int ShowScore_AnimID = Animator.StringToHash("ShowScore");

    /// <summary>
    /// Countdown seconds left before the first ball; ResetTimer puts it back to 4.
    /// </summary>
    float Counttimer = 4; // Sec to wait

    /// <summary>
    /// False while the countdown runs; Update fires the first ball and sets this when the countdown
    /// ends, and pause handling waits on it.
    /// </summary>
    bool timerDone=false;
    void Awake() {
        scoreText = GlobalHelper.FindChildGameObject(transform, "ScoreTxt", true).GetComponent<Text>();
        ballsText = GlobalHelper.FindChildGameObject(transform, "ballsTxt", true).GetComponent<Text>();
        timingText = GlobalHelper.FindChildGameObject(transform, "timingText", true).GetComponent<Text>();
        levelText = GlobalHelper.FindChildGameObject(transform, "levelText", true).GetComponent<Text>();
        CountDownTimer = GlobalHelper.FindChildGameObject(transform, "CountDownTimer", true).GetComponent<Text>();
        infoMsg = GlobalHelper.FindChildGameObject(transform, "Infomessage", true).GetComponent<Text>();
        tutuorialLayer = GlobalHelper.FindChildGameObject(transform, "TutorialPanel", true);
        pause= GlobalHelper.FindChildGameObject(transform, "Pause", true);

        // The countdown shows from the start; Update hides it once it has run out.
        CountDownTimer.gameObject.SetActive(true);
       


        // Runs after timingText has been found, and lowers ShowScore so the message panel starts
        // hidden.
        HideTextObject();

        foreach (Button button in GetComponentsInChildren<Button>(true))
        {
            // Each listener passes its own button to OnClick, which acts on the button's name.
            Button clickedButton = button;
            button.onClick.AddListener
            (
                delegate
            {
                OnClick(clickedButton);

            }
            );
        }
    }
    public void EnableControls(bool isEnable)
    {

        if (inputPanel)
        {
            inputPanel.SetActive( isEnable);
        }

       
    }
    public void SetGameInfo(string text)
    {
        infoMsg.text = text;
        
    }
    /// <summary>
    /// Shows the message through the parent Animator, then lowers it 0.6 s later; Invoke finds
    /// HideTextObject by name, so renaming that method stops the hide.
    /// </summary>
    public void SetMessageText(string text, Color color)
    {
        if (timingText)
        {
            timingText.transform.parent.GetComponent<Animator>().SetBool(ShowScore_AnimID, true);
            timingText.text = text;
            timingText.color = color;
            Invoke("HideTextObject", 0.6f);
        }
    }
    //TEST
    public void HighLight()
    {
        for (var i = 1; i < 11; i++)
        {
        }
    }
    void HideTextObject()
    {
        timingText.transform.parent.GetComponent<Animator>().SetBool(ShowScore_AnimID, false);
    }
    /// <summary>
    /// Reuses the countdown text for the completion message, which HideCounter clears 2 s later
    /// through an Invoke by name.
    /// </summary>
    public void TutorialModeDone()
    {
        CountDownTimer.gameObject.SetActive(true);
        TextUtils.Set(CountDownTimer, Locale.TUT_COMPLETE_WELL_DONE);
        Invoke("HideCounter", 2);
    }
    public void HideCounter()
    {
        CountDownTimer.text = string.Empty;
        CountDownTimer.gameObject.SetActive(false);

    }


    //To Deterime which button enabled in the matrix
    public void OnClick(Button button)
    {


        // Buttons named "1" to "10" are direction buttons; the number is cast straight to
        // KeeperState, so those enum values must match the button names.
        for (var i = 1; i < 11; i++)
        {
            if (button.name == i.ToString())
            {
                Launcher.Instance.OnDirectionSelected((KeeperMechanincs.KeeperState)i);
                 return;
            }
            
        }
        // A button that is neither a direction nor "Pause" does nothing.
        switch (button.name)
        {
            case "Pause":
                OnPausePressed();

                break;

        }


    }

    private void OnPausePressed()
    {
        MiniGameUI.Instance.GoToScreen(MiniGameUI.UIState.PAUSE);
    }

    /// <summary>
    /// Each tutorial step shows the info panel and tutorial layer and moves one direction button
    /// (5, 2 or 7) out of the input panel into the layer at 60% opacity; NONE sends back every
    /// button in the layer.
    /// </summary>
    public void ShowTutorialLayer(Launcher.TutorialState state)
    {

        switch (state)
        {
            case Launcher.TutorialState.STRAIGHT_BALL:
                infoMsg.transform.parent.gameObject.SetActive(true);
                tutuorialLayer.SetActive(true);
                GameObject FiveGO = (GlobalHelper.FindChildGameObject(inputPanel.transform, "5", true));
                Color fiveColor = FiveGO.GetComponent<Image>().color;
                fiveColor.a = 0.6f;
                FiveGO.GetComponent<Image>().color = fiveColor;
                // Assigning transform.parent keeps the button at its world position while it
                // changes parent.
                FiveGO.transform.parent = tutuorialLayer.transform;
                break;
            case Launcher.TutorialState.IN_SWING:
                infoMsg.transform.parent.gameObject.SetActive(true);
                tutuorialLayer.SetActive(true);
                GameObject TwoGO = GlobalHelper.FindChildGameObject(inputPanel.transform, "2", true);
                Color twoColor = TwoGO.GetComponent<Image>().color;
                twoColor.a = 0.6f;
                TwoGO.GetComponent<Image>().color = twoColor;
                TwoGO.transform.parent = tutuorialLayer.transform;

                break;
            case Launcher.TutorialState.OUT_SWING:
                infoMsg.transform.parent.gameObject.SetActive(true);
                tutuorialLayer.SetActive(true);
                GameObject SevenGO = GlobalHelper.FindChildGameObject(inputPanel.transform, "7", true);
                Color sevenColor = SevenGO.GetComponent<Image>().color;
                sevenColor.a = 0.6f;
                SevenGO.GetComponent<Image>().color = sevenColor;
                SevenGO.transform.parent = tutuorialLayer.transform;
                break;             
            // Buttons go back to the input panel fully transparent with their Image turned off
            // before the layer is hidden.
            case Launcher.TutorialState.NONE:
                infoMsg.transform.parent.gameObject.SetActive(false);
                Button[] buttons = tutuorialLayer.transform.GetComponentsInChildren<Button>();
                foreach (Button x in buttons)
                {
                    Color color = x.GetComponent<Image>().color;
                    color.a = 0f;
                    x.GetComponent<Image>().color = color;
                    x.GetComponent<Image>().enabled = false;
                    x.transform.parent = inputPanel.transform;
                }
                tutuorialLayer.SetActive(false);
                break;

               
        }
    }
    /// <summary>
    /// Restarts the 4 s countdown; the next Update frames count it down again and fire a ball when
    /// it expires.
    /// </summary>
    public void ResetTimer()
    {
        timerDone = false;
        Counttimer = 4f;
        CountDownTimer.gameObject.SetActive(true);

    }
    //If the user hits the home button
     public void OnApplicationPause(bool pause)
    {
        if(timerDone && Launcher.Instance.TutState == Launcher.TutorialState.NONE)
        {
            OnPausePressed();
        }
    }


    void Update() {
		
        //Android - back button
     if (timerDone && Input.GetKeyDown(KeyCode.Escape) && Launcher.Instance.TutState == Launcher.TutorialState.NONE)
        {
            OnPausePressed();
            
        }
 
        // In story mode the bot scoreboard is looked up and switched off on every frame.
        if (Launcher.Instance.IsStoryMode)
             GlobalHelper.FindChildGameObject(transform,   "BotScoreboard", true).SetActive(false);

        scoreText.text = TextUtils.Get(Locale.SCORE) + " : " + Launcher.Instance.GetScore();

        if (Launcher.Instance.IsStoryMode)
            ballsText.text = TextUtils.Get(Locale.BALLS) + " : " + Launcher.Instance.GetBallCounts() + "/" + Launcher.Instance.NumBallsToBeBowled;
        else
            ballsText.text = TextUtils.Get(Locale.BEST) + " : " + Launcher.Instance.BestScore;

        // TimeSpent counts down and can drop below zero before anything stops it, so the shown
        // value is clamped to 0.
        int roundTimer = ((int)Launcher.Instance.TimeSpent);
        if (roundTimer < 0)
            roundTimer = 0;
		
        if (Launcher.Instance.IsStoryMode)
        {
            levelText.text = string.Empty + Launcher.Instance.GetScore() +"/"+ Launcher.Instance.CatchesTarget ;
        }
        else
            levelText.text = string.Empty + roundTimer;



        // Example: the first frame leaves about 3.98 s, shown as 3; from 0.99 to 0 the text is the
        // GO message; below 0 the first ball fires.
        if (timerDone == false)
        {
            Counttimer -= Time.deltaTime;
            int wholeSeconds = (int)Counttimer;
            if (wholeSeconds > 0)
            {
                CountDownTimer.text = string.Empty + wholeSeconds;
            }
            else
            {
                TextUtils.Set(CountDownTimer,Locale.GO_);
            }

            if (Counttimer < 0)
            {
                Launcher.Instance.FireFakeBall();
                CountDownTimer.gameObject.SetActive(false);
                // From here TimeSpent holds the round time left, which the else branch lowers each
                // frame.
                Launcher.Instance.TimeSpent = Launcher.Instance.roundTime;
                timerDone = true;
            }
            // The pause button stays hidden during the countdown and during tutorials.
            pause.SetActive(false);

        }
        else
        {
            // The round clock only runs outside tutorial steps.
            if(Launcher.Instance.TutState ==Launcher.TutorialState.NONE)
            {
                Launcher.Instance.TimeSpent -= Time.deltaTime;
                pause.SetActive(true);
            }
            else
            {
                pause.SetActive(false);
            }
        }
    }
}
