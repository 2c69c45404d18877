/*
 * Tracks the run of consecutive correct answers, shows it as two progress bars, and makes a
 * powerup button clickable when the run reaches that button's threshold. Using a powerup makes its
 * button non-interactable again and asks the UI manager to mark two wrong answers or to click the
 * correct one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TRIVIA
{
    public class TRIVIA_PowerupManager : MonoBehaviour
    {
        public int correctStreak = 0;
        public int maxStreakforPowerup1 = 10;
        public int maxStreakforPowerup2 = 15;

        public Button powerUp1;
        public Button powerUp2;
        public Image power1Progress;
        public Image power2progress;

        private void Start()
        {
            power1Progress.fillAmount = 0;
            power2progress.fillAmount = 0;
        }

        public void userOptionSelected(bool isCorrectAnswer)
        {
            if (isCorrectAnswer)
            {
                correctStreak++;
                CheckforPower();
            }
            else
            {
                // A wrong answer empties both bars but leaves an already enabled button clickable.
                correctStreak = 0;
            }
            UpdatePowerups();
        }

        public void UpdatePowerups()
        {
            // Example with the defaults: a streak of 5 fills half of the first bar and a third of
            // the second.
            power1Progress.fillAmount = (float)correctStreak / (float)maxStreakforPowerup1;
            power2progress.fillAmount = (float)correctStreak / (float)maxStreakforPowerup2;
            //update the progressBar;
        }

        public void CheckforPower()
        {
            // The equality checks enable each button on the exact answer where the streak reaches
            // its threshold, 10 or 15 by default.
            if (correctStreak == maxStreakforPowerup1)
            {
                powerUp1.interactable = true;
            }
            if (correctStreak == maxStreakforPowerup2)
            {
                powerUp2.interactable = true;
            }
        }

        public void usePowerup(int powerUp)
        {
            // Only 1 and 2 are valid; anything else logs an error and does nothing.
            switch (powerUp)
            {
                case 1:
                    ActivatePowerup1();
                    break;
                case 2:
                    ActivatePowerup2();
                    break;
                default:
                    Debug.LogError(" invalid value in powerup");
                    break;
            }
        }

        public void ActivatePowerup1()
        {
            powerUp1.interactable = false;
            TRIVIA_UIManager.Instance.DisableTwoWrongAnswers();
        }

        public void ActivatePowerup2()
        {
            powerUp2.interactable = false;
            TRIVIA_UIManager.Instance.AutoClickOnCorrectAnswer();
        }
    }

}
