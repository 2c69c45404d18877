/*
 * Counts game time down in seconds while the game is started and not paused, and adds or removes
 * config amounts for answers and reward videos. On reaching 0 it clamps the time and tells the
 * game manager. Each frame it pushes the whole seconds to the UI.
 */
using UnityEngine;
namespace TRIVIA
{
    public class TRIVIA_TimeManager : MonoBehaviour
    {
        public float remainingTime = 0;
        public bool gameStarted = false;
        public bool pauseTimer = false;


        private void Update()
        {
            if (gameStarted && !pauseTimer)
            {
                remainingTime -= Time.deltaTime;

                // A wrong-answer deduction can push the time below 0; this check clamps it on the
                // next unpaused frame.
                if (remainingTime <= 0)
                {
                    remainingTime = 0;
                    TRIVIA_GameManager.Instance.ExcecuteTimeOver();
                }
                //update on ui
                TRIVIA_UIManager.Instance.UpdateTimer((int)remainingTime);

            }
        }

        public void StartGameTimer()
        {
            remainingTime = TRIVIA_ConfigReader.Instance.totalTime;
            gameStarted = true;
        }

        public void CorrectAnswerTimerUpdate()
        {
            remainingTime += TRIVIA_ConfigReader.Instance.correctAnsTime;
        }
        public void WrongAnswerTimerUpdate()
        {
            remainingTime -= TRIVIA_ConfigReader.Instance.wrongAnsTime;
        }

        public int GetRemainingTime()
        {
            // Casting truncates, so 9.7 seconds reads as 9.
            return (int)remainingTime;
        }

        public void GiveReward()
        {
            remainingTime += TRIVIA_ConfigReader.Instance.rewardVideoTime;
        }

        public bool IsGameOver()
        {
            if (remainingTime <= 0f)
            {
                return true;
            }
            return false;
        }

        public void PasueTimer()
        {
            pauseTimer = true;
        }
        public void ResumeTimer()
        {
            pauseTimer = false;
        }
    }

}
