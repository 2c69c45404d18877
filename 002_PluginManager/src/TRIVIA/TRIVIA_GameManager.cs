/*
 * Runs a trivia round by coordinating the time, life, powerup, config and data components on this
 * GameObject with the UI manager. Start launches a coroutine that waits for the config and then
 * for the questions before the start panel appears, and StartGame starts the clock and lives and
 * shows the first question. Each answer goes through optionSelectedByUser. After answerShowTime,
 * optionSelectedTimer moves on, ends a contest as won, or offers a reward video or the game-over
 * screen. The gamePausedAtWatchVideo flag is shared between that coroutine and
 * VideoCompleteCallBack, which ends the video pause.
 */
using PluginManager;
using System.Collections;
using UnityEngine;

namespace TRIVIA
{
    /// <summary>
    /// These attributes make Unity add the five components to this GameObject, so the GetComponent
    /// calls in Awake find them.
    /// </summary>
    [RequireComponent(typeof(TRIVIA_LifeManager))]
    [RequireComponent(typeof(TRIVIA_TimeManager))]
    [RequireComponent(typeof(TRIVIA_PowerupManager))]
    [RequireComponent(typeof(TRIVIA_ConfigReader))]
    [RequireComponent(typeof(TRIVIA_DataReader))]
    public class TRIVIA_GameManager : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; the most recently woken instance wins.
        /// </summary>
        public static TRIVIA_GameManager Instance;

        [HideInInspector]
        public TRIVIA_ConfigReader configReader;
        [HideInInspector]
        public TRIVIA_DataReader dataReader;
        [HideInInspector]
        public TRIVIA_TimeManager timeManager;
        [HideInInspector]
        public TRIVIA_LifeManager lifeManager;
        [HideInInspector]
        public TRIVIA_PowerupManager powerupManager;
        /// <summary>
        /// True while the reward-video panel is up. optionSelectedTimer waits on it and
        /// VideoCompleteCallBack clears it.
        /// </summary>
        private bool gamePausedAtWatchVideo = false;

        /// <summary>
        /// Number of questions shown so far, reset to 0 by RestartGame.
        /// </summary>
        int questionCounter = 0;
        /// <summary>
        /// Only read here, as the denominator of the counter text.
        /// </summary>
        public int totalQuestions = 0;
        /// <summary>
        /// Passed to dataReader on the first read and on each restart. A contest task replaces it
        /// in Start before the fetch begins.
        /// </summary>
        public int questionsToFetch = 0;

        private void Awake()
        {
            Instance = this;
            timeManager = GetComponent<TRIVIA_TimeManager>();
            lifeManager = GetComponent<TRIVIA_LifeManager>();
            configReader = GetComponent<TRIVIA_ConfigReader>();
            dataReader = GetComponent<TRIVIA_DataReader>();
            powerupManager = GetComponent<TRIVIA_PowerupManager>();
        }

        private void Start()
        {
            if(IPLContestManager.Instance.isPlayingContestTask)
            {
                questionsToFetch = IPLContestManager.Instance.triviaQuestionCount;
            }
            StartCoroutine(FetchDataFromRemote());
        }

        public void StartGame()
        {
            // start time manager
            timeManager.StartGameTimer();
            // ResumeTimer clears the pause left by the previous game-over path, since RestartGame
            // does not resume the clock.
            timeManager.ResumeTimer();
            lifeManager.StartGame();

            // Shows 0/total only briefly, because ShowNextQuestion then raises the counter to 1
            // and rewrites the text.
            TRIVIA_UIManager.Instance.UpdateQuestionCounter(questionCounter, totalQuestions);
            ShowNextQuestion(true);
        }

        /// <summary>
        /// With updateCounter false, as after a reward video, the counter stays the same but a
        /// fresh question is still taken from dataReader.
        /// </summary>
        public void ShowNextQuestion(bool updateCounter = true)
        {
            if (updateCounter)
            {
                questionCounter++;
            }

            TRIVIA_UIManager.Instance.UpdateQuestionCounter(questionCounter, totalQuestions);
            // Clearing first resets every option's correct flag and colour, so nothing from the
            // previous question carries into FillQuestionPopup.
            TRIVIA_UIManager.Instance.RefreshQuestionPopup();
            //base on counter fetch the data
            QuestionData nextQuestion = dataReader.GetNextQuestionData();
            Debug.Log(nextQuestion);
            TRIVIA_UIManager.Instance.FillQuestionPopup(nextQuestion);
        }

        /// <summary>
        /// Streak, then time or lives, are updated at once, while input stays blocked until
        /// optionSelectedTimer decides what comes next. A wrong answer costs both time and lives.
        /// </summary>
        public void optionSelectedByUser(bool isCorrectAnswer)
        {
            powerupManager.userOptionSelected(isCorrectAnswer);
            //check if user selected correct option 
            if (isCorrectAnswer)
            {
                timeManager.CorrectAnswerTimerUpdate();
            }
            else
            {
                timeManager.WrongAnswerTimerUpdate();
                lifeManager.WrongAnswerSelected();
            }
            TRIVIA_UIManager.Instance.DisableInput();
            StartCoroutine(optionSelectedTimer());
        }

        /// <summary>
        /// Called by the time manager once the clock reaches 0. Both branches pause the timer,
        /// which stops that Update from calling here again each frame.
        /// </summary>
        public void ExcecuteTimeOver()
        {
            if (IsGameOver())
            {

                if (AdManager.Instance.IsVideoAdAvailable())
                {                  
                    TRIVIA_UIManager.Instance.EnableInput();
                    TRIVIA_UIManager.Instance.ShowWatchVideoPanel();
                    gamePausedAtWatchVideo = true;
                    timeManager.PasueTimer();
                }
                else
                {
                    timeManager.PasueTimer();
                    TRIVIA_UIManager.Instance.EnableInput();
                    // In a contest task the loss goes to the contest end screen with triviaWon
                    // false; otherwise the regular game-over panel opens.
                    if(IPLContestManager.Instance.isPlayingContestTask)
                    {
                        TRIVIA_UIManager.Instance.ContestEndScreen.triviaWon = false;
                        TRIVIA_UIManager.Instance.DisableEverything();
                        TRIVIA_UIManager.Instance.ContestEndScreen.gameObject.SetActive(true);
                    }
                    else
                    {
                        TRIVIA_UIManager.Instance.GameOverPanel.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// The round is over when the clock is at or below 0 or lives are at or below 0, whichever
        /// comes first.
        /// </summary>
        bool IsGameOver()
        {
            bool isGameOver = false;
            if(timeManager.IsGameOver() || lifeManager.IsGameOver())
            {
                isGameOver = true;
            }
            return isGameOver;
        }

        IEnumerator FetchDataFromRemote()
        {
            yield return null;
            Debug.Log("Fectching Data Started...");
            configReader.ReadConfig();
            // Polls the reader's flag once per frame. If readingDone never turns true, the start
            // panel is never shown.
            while (!configReader.readingDone)
                yield return null;

            Debug.Log("Config Reading Done");

            // The questions file link comes from the config, which is why config reading has to
            // finish first.
            dataReader.fileURL = configReader.questionsFileLink;
            dataReader.ReadData(questionsToFetch);
            
            while (!dataReader.readingDone)
                yield return null;

            Debug.Log("Question Reading Done");
            TRIVIA_UIManager.Instance.ShowGameStart();
            
        }

        IEnumerator optionSelectedTimer()
        {
            // The coloured answer stays on screen for answerShowTime seconds before the next step.
            yield return new WaitForSeconds(configReader.answerShowTime);
            if (!IsGameOver())
            {
                TRIVIA_UIManager.Instance.EnableInput();
                // A contest is won only once dataReader reports all questions done; outside a
                // contest, play continues with another question.
                if(dataReader.AreAllQuestionsCompleted() && IPLContestManager.Instance.isPlayingContestTask)
                {
                    TRIVIA_UIManager.Instance.ContestEndScreen.triviaWon = true;
                    TRIVIA_UIManager.Instance.DisableEverything();
                    TRIVIA_UIManager.Instance.ContestEndScreen.gameObject.SetActive(true);
                }
                else
                {
                    ShowNextQuestion(true);
                }         
                yield return null;
            }
            else
            {
                // Check if rewarded video available
                // if available show ui to play video and let user get reward
                // if not available just end game and show game over screen

                if (AdManager.Instance.IsVideoAdAvailable())
                {
                    TRIVIA_UIManager.Instance.EnableInput();
                    TRIVIA_UIManager.Instance.ShowWatchVideoPanel();
                    gamePausedAtWatchVideo = true;
                    timeManager.PasueTimer();
                    // Holds here until VideoCompleteCallBack clears the flag, then resumes the
                    // timer unless the game is still over (the video failed or was skipped).
                    while (gamePausedAtWatchVideo)
                    {
                        yield return null;
                    }
                    gamePausedAtWatchVideo = false;
                    if (!IsGameOver())
                        timeManager.ResumeTimer();
                }
                else
                {
                    TRIVIA_UIManager.Instance.EnableInput();
                    if (IPLContestManager.Instance.isPlayingContestTask)
                    {
                        TRIVIA_UIManager.Instance.ContestEndScreen.triviaWon = false;
                        TRIVIA_UIManager.Instance.DisableEverything();
                        TRIVIA_UIManager.Instance.ContestEndScreen.gameObject.SetActive(true);
                    }
                    else
                    {
                        TRIVIA_UIManager.Instance.GameOverPanel.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Invoked through AdManager's OnVideoComplete, which WatchVideoBtnClick sets to this
        /// method, and clearing the flag releases optionSelectedTimer if it is waiting. On success,
        /// time and lives are added, a new question is shown without raising the counter, and the
        /// continue panel is swapped for the question panel. Otherwise the timer is paused again
        /// and the loss screen opens.
        /// </summary>
        public void VideoCompleteCallBack(bool videoWatchStatus)
        {
            gamePausedAtWatchVideo = false;
            timeManager.ResumeTimer();
            if (videoWatchStatus)
            {
                timeManager.GiveReward();
                lifeManager.GiveReward();
                timeManager.ResumeTimer();
                ShowNextQuestion(false);
                TRIVIA_UIManager.Instance.QuestionPopup_panel.SetActive(true);
                TRIVIA_UIManager.Instance.Continue_panel.SetActive(false);
            }
            else
            {
                timeManager.PasueTimer();
                if (IPLContestManager.Instance.isPlayingContestTask)
                {
                    TRIVIA_UIManager.Instance.ContestEndScreen.triviaWon = false;
                    TRIVIA_UIManager.Instance.DisableEverything();
                    TRIVIA_UIManager.Instance.ContestEndScreen.gameObject.SetActive(true);
                }
                else
                {
                    TRIVIA_UIManager.Instance.GameOverPanel.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Resets the layout while keeping the last timer text, and clears the streak and its bars,
        /// the counter, lives and question data before showing the start panel. The clock restarts
        /// only when the start button calls StartGame.
        /// </summary>
        public void RestartGame()
        {
            TRIVIA_UIManager.Instance.SetDefaultLayout(false);
            powerupManager.correctStreak = 0;
            powerupManager.UpdatePowerups();
            questionCounter = 0;
            lifeManager.StartGame();
            dataReader.ResetData(questionsToFetch);
            TRIVIA_UIManager.Instance.ShowGameStart();
        }
    }
}
