/*
 * Holds every panel and widget of the trivia scene and switches them as the round moves through
 * fetching, start, questions, the continue offer and game over. Button callbacks forward to the
 * game manager. The game manager and the time, life and powerup managers call back to update the
 * timer, counter, life icons and options. One CanvasGroup gates input on the whole canvas and is
 * off while an answer is being shown. Leaving goes to the Menu scene, after an interstitial ad
 * when one is available.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PluginManager;

namespace TRIVIA
{
    public class TRIVIA_UIManager : MonoBehaviour
    {
        public static TRIVIA_UIManager Instance;

        /// <summary>
        /// Multicast of every option's buttonUpdate, built in Awake and invoked after each click to
        /// reveal the correct answer.
        /// </summary>
        private delegate void updateButtonDelegate();
        private updateButtonDelegate UpdateButtonEvent;

        [Header("UI Panel References")]
        public GameObject QuestionPopup_panel;
        public GameObject StartBtn_panel;
        public GameObject Continue_panel;
        public GameObject BackButton;
        public GameObject MainMenuConfirmDialog;
        public GameObject FetchingDataPanel;
        public GameObject GameOverPanel;
        public TaskEndScreen ContestEndScreen;

        [Header("Start Panel Info")]
        public Text StartPanelInfo_Txt;

        [Header("Video Reward Info Text")]
        public Text videoRewardInfo_Txt;


        [Header("Option Button Colors")]
        public Color defaultColor;
        public Color CorrectAnswerColor;
        public Color WrongAnswerColor;

        [Header("Timer Ref")]
        public Text timerTxt;
        [Header("Animation Ref")]
        public Animator timerAnimator;
        public Image bonusTimeBG;
        public Text bonusTimeTxt;

        [Header("Question popup Ref")]
        public Text questionTxt;
        public Text questionCounter;
        public List<TRIVIA_OptionObject> options;

        [Header("Life UI")]
        public GameObject lifePrefab;
        public Sprite offImg;
        public GameObject lifePanel;

        [Header("BonsuPopup")]
        public GameObject bonusPopupPrefab;

        /// <summary>
        /// Taken from this GameObject in Awake. Its interactable flag blocks every selectable below
        /// it.
        /// </summary>
        CanvasGroup canvasGroup = null;

        private void Awake()
        {
            Instance = this;
            // All panels are hidden, then the fetching panel stays up until ShowGameStart replaces
            // it.
            SetDefaultLayout(true);
            FetchingDataPanel.SetActive(true);
            canvasGroup = GetComponent<CanvasGroup>();

            // Options are subscribed once, so only buttons in the list at Awake take part in the
            // reveal.
            foreach (TRIVIA_OptionObject optn in options)
            {
                UpdateButtonEvent += new updateButtonDelegate(optn.buttonUpdate);
            }
        }

        private void Update()
        {
            // A press while the game-over panel or the quit dialog is open leaves for the Menu
            // scene; any other press opens the dialog first.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if(GameOverPanel.activeSelf || MainMenuConfirmDialog.activeSelf)
                {
                    DisableEverything();
                    SceneManager.LoadScene("Menu");
                }
                else
                {
                    MainMenuConfirmDialog.SetActive(true);
                }
            }
        }

        public void ResetLifestoTotalLifes(int TotalLifes)
        {
            // clears the existing object and adds new lifes 
            int childCount = lifePanel.transform.childCount;

            // Destroys from the last child backwards so indices stay valid. Destroying immediately
            // means no old icon remains beside the new ones.
            for (int j = childCount - 1; j >= 0; j--)
            {
                DestroyImmediate(lifePanel.transform.GetChild(j).gameObject);
            }

            for (int i = 0; i < TotalLifes; i++)
            {
                Instantiate(lifePrefab, lifePanel.transform);
            }
        }

        public void AddLives(int lives)
        {
            for (int i = 0; i < lives; i++)
            {
                Instantiate(lifePrefab, lifePanel.transform);
            }
        }

        public void DeductLives(int lives)
        {
            //use last child to first and destroy that item
            int childCount = lifePanel.transform.childCount;

            // Removes up to lives icons from the end. With 2 icons and lives 3, only 2 go, as j
            // stops at 0.
            for (int j = childCount - 1, c = 0; j >= 0 && c < lives; j--, c++)
            {
                DestroyImmediate(lifePanel.transform.GetChild(j).gameObject);
            }
        }

        /// <summary>
        /// RestartGame passes false to keep the last timer text. Unlike DisableEverything, this
        /// leaves the contest end screen alone.
        /// </summary>
        public void SetDefaultLayout(bool resetTimerText)
        {
            if (resetTimerText)
            {
                timerTxt.text = "00";
            }
            
            StartBtn_panel.SetActive(false);
            QuestionPopup_panel.SetActive(false);
            Continue_panel.SetActive(false);
            BackButton.SetActive(false);
            MainMenuConfirmDialog.SetActive(false);
            FetchingDataPanel.SetActive(false);
            GameOverPanel.SetActive(false);
        }

        /// <summary>
        /// Works like SetDefaultLayout without the timer text but also hides the contest end
        /// screen. It runs before that screen is shown or the scene is left.
        /// </summary>
        public void DisableEverything()
        {
            StartBtn_panel.SetActive(false);
            QuestionPopup_panel.SetActive(false);
            Continue_panel.SetActive(false);
            BackButton.SetActive(false);
            MainMenuConfirmDialog.SetActive(false);
            FetchingDataPanel.SetActive(false);
            GameOverPanel.SetActive(false);
            ContestEndScreen.gameObject.SetActive(false);
        }

        public void ShowGameStart()
        {
            FetchingDataPanel.SetActive(false);
            StartBtn_panel.SetActive(true);
            StartPanelInfo_Txt.text = TRIVIA_ConfigReader.Instance.startPanelInfoText;
        }

        public void RefreshQuestionPopup()
        {
            questionTxt.text = string.Empty;
            foreach (TRIVIA_OptionObject optn in options)
            {
                optn.RefreshOption(defaultColor);
                optn.optionTxt.text = string.Empty; 
            }
        }

        public void UpdateTimer(int newTime)
        {
            if(newTime < 0)
            {
                newTime = 0;
            }
            timerTxt.text = newTime.ToString();
        }

        /// <summary>
        /// The correct answer must be questionData.options[0]. Buttons are drawn at random without
        /// repeats; the first drawn gets entry 0 flagged correct and the rest get entries 1, 2 and
        /// so on. With four buttons the data needs at least four options, or the indexing throws.
        /// </summary>
        public void FillQuestionPopup(QuestionData questionData)
        {
            //sent by gameManager
            questionTxt.text = questionData.question;

            int optionIndex = 0;
            List<TRIVIA_OptionObject> remainingOptions = new List<TRIVIA_OptionObject>();

            foreach(TRIVIA_OptionObject optn in options)
            {
                remainingOptions.Add(optn);
            }

            while (remainingOptions.Count > 0)
            {
                // The int overload excludes the upper bound, so the index always falls within
                // remainingOptions.
                int randomIndex = Random.Range(0, remainingOptions.Count);
                TRIVIA_OptionObject optn = remainingOptions[randomIndex];
                remainingOptions.Remove(optn);

                if (optionIndex == 0)
                    optn.FillOption(questionData.options[optionIndex++], true);
                else
                    optn.FillOption(questionData.options[optionIndex++], false);
            }
        }

        /// <summary>
        /// For example, question 3 of 10 reads 3/10.
        /// </summary>
        public void UpdateQuestionCounter(int currentQuestion, int totalQuestions)
        {
            questionCounter.text = currentQuestion +"/"+ totalQuestions;
        }

        public void DisableInput()
        {
            canvasGroup.interactable = false;
        }

        public void EnableInput()
        {
            canvasGroup.interactable = true;
        }

        public void ShowWatchVideoPanel()
        {
            QuestionPopup_panel.SetActive(false);
            Continue_panel.SetActive(true);
            // The contest text matches the life manager, which revives a contest with exactly one
            // life.
            if(IPLContestManager.Instance.isPlayingContestTask)
            {
                videoRewardInfo_Txt.text = "Click on Watch Video to get 1 life";
            }
            else
            {
                videoRewardInfo_Txt.text = "Click on Watch Video to get " + TRIVIA_ConfigReader.Instance.rewardVideoLives + " life & " + TRIVIA_ConfigReader.Instance.rewardVideoTime + " sec bonus time";
            }
           
        }

        // Button Callbacks

        public void OnStartBtnClick()
        {
            StartBtn_panel.SetActive(false);
            QuestionPopup_panel.SetActive(true);
            BackButton.SetActive(true);
            TRIVIA_GameManager.Instance.StartGame();
        }

        public void BackButtonClick()
        {
            MainMenuConfirmDialog.SetActive(true);  
        }

        /// <summary>
        /// True leaves for the Menu scene, after an interstitial when one is available; false just
        /// closes the dialog.
        /// </summary>
        public void QuitToMainMenuConfirm(bool confirmation)
        {
            if (confirmation)
            {
                DisableEverything();
                if (AdManager.Instance.IsInterstitialAvailable())
                {
                    AdManager.Instance.ShowInterstitial();
                }
                SceneManager.LoadScene("Menu");
            }
            else
            {
                MainMenuConfirmDialog.SetActive(false);
            }
        }

        public void WatchVideoBtnClick()
        {
            if (AdManager.Instance.IsVideoAdAvailable())
            {
                // Clearing first leaves the game manager's callback as the only listener, so
                // repeated clicks do not stack calls.
                AdManager.Instance.OnVideoComplete = null;
                AdManager.Instance.OnVideoComplete += TRIVIA_GameManager.Instance.VideoCompleteCallBack;
                AdManager.Instance.ShowVideoAd();
            }
            else
            {
                Debug.LogError("Video Ad Not Available.. ");
                GameOverPanel.SetActive(true); 
            }
        }

        public void CancelBtnClickFromContinue()
        {
            // A contest ends on the contest screen marked lost, as the game manager's end paths do.
            if (IPLContestManager.Instance.isPlayingContestTask)
            {
                ContestEndScreen.triviaWon = false;
                DisableEverything();
                ContestEndScreen.gameObject.SetActive(true);
                return;
            }
            //show save your score panel
            GameOverPanel.SetActive(true);
        }

        /// <summary>
        /// The popup and bonus text show at the clicked button, then the button is coloured. Next
        /// the game manager blocks input and updates time, lives and streak. Last, every correct
        /// option is coloured, so the right answer is visible after a wrong pick.
        /// </summary>
        public void OnOptionBtnClick(TRIVIA_OptionObject optionObject)
        {
            ShowBonusPopup(optionObject.isCorrectAnswer, optionObject.transform);
            if (optionObject.isCorrectAnswer)
            {
                bonusTimeTxt.text = "+" + TRIVIA_ConfigReader.Instance.correctAnsTime;
                bonusTimeBG.color = CorrectAnswerColor;
            }
            else
            {
                bonusTimeTxt.text = "-" + TRIVIA_ConfigReader.Instance.wrongAnsTime;
                bonusTimeBG.color = WrongAnswerColor;
            }

            optionObject.HandleClick();
            TRIVIA_GameManager.Instance.optionSelectedByUser(optionObject.isCorrectAnswer);
            if(UpdateButtonEvent != null)
                UpdateButtonEvent.Invoke();
        }

        void ShowBonusPopup(bool correctAnswer, Transform parentT)
        {
            // The popup is parented to the clicked button and receives answerShowTime with the
            // signed bonus text and colour.
            GameObject bonusPopup = Instantiate(bonusPopupPrefab, parentT);
            TRIVIA_BonusTimePopup popupScript = bonusPopup.GetComponent<TRIVIA_BonusTimePopup>();

            if (correctAnswer)
            {
                popupScript.Inintialize(TRIVIA_ConfigReader.Instance.answerShowTime, "+" + TRIVIA_ConfigReader.Instance.correctAnsTime, CorrectAnswerColor);
            }
            else
            {
                popupScript.Inintialize(TRIVIA_ConfigReader.Instance.answerShowTime, "-" + TRIVIA_ConfigReader.Instance.wrongAnsTime, WrongAnswerColor);
            }
        }

        /// <summary>
        /// Same exit as a confirmed quit: hide everything, show an interstitial if one is
        /// available, then load the Menu scene.
        /// </summary>
        public void MainMenuButtonClickFromGameOver()
        {
            DisableEverything();
            if (AdManager.Instance.IsInterstitialAvailable())
            {
                AdManager.Instance.ShowInterstitial();
            }
            SceneManager.LoadScene("Menu");
        }

        public void PlayAgainBtnClick()
        {
            TRIVIA_GameManager.Instance.RestartGame();
        }

        public void AutoClickOnCorrectAnswer()
        {
            // After FillQuestionPopup exactly one option is flagged correct, so this clicks one
            // button through the normal answer path, including time and streak updates.
            foreach (TRIVIA_OptionObject optn in options)
            {
                if (optn.isCorrectAnswer)
                    OnOptionBtnClick(optn);
            }
        }

        /// <summary>
        /// Draws buttons at random without repeats until two wrong ones are coloured, and the
        /// buttons stay clickable. At least two options must be flagged wrong; otherwise the list
        /// runs empty and indexing it throws.
        /// </summary>
        public void DisableTwoWrongAnswers()
        {
            List<TRIVIA_OptionObject> remainingOptions = new List<TRIVIA_OptionObject>();

            foreach (TRIVIA_OptionObject optn in options)
            {
                remainingOptions.Add(optn);
            }
            int buttonDisabled = 0;
            while (buttonDisabled < 2)
            {
                int randomIndex = Random.Range(0, remainingOptions.Count);
                TRIVIA_OptionObject optn = remainingOptions[randomIndex];
                remainingOptions.Remove(optn);

                if (optn.MarkButtonWrong())
                    buttonDisabled++;
            }
        }
    }

}
