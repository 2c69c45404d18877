/*
 * Keeps the remaining lives as a count and mirrors each change in the UI's life icons. A contest
 * task starts and revives with one life; otherwise the amounts come from the config.
 */
using UnityEngine;

namespace TRIVIA
{
    public class TRIVIA_LifeManager : MonoBehaviour
    {
        public static TRIVIA_LifeManager Instance;

        int totalLifes = 0;

        private void Awake()
        {
            Instance = this;
        }

        public void StartGame()
        {
            //empty lives and refelct totobelives
            if (IPLContestManager.Instance.isPlayingContestTask)
            {
                totalLifes = 1;
            }
            else
            {
                totalLifes = TRIVIA_ConfigReader.Instance.totalLives;
            }
            TRIVIA_UIManager.Instance.ResetLifestoTotalLifes(totalLifes);
        }

        public void WrongAnswerSelected()
        {
            // Example: 3 lives and wrongAnsLife 1 leave 2 and remove one icon. The count can go
            // below 0, which IsGameOver treats as over.
            totalLifes -= TRIVIA_ConfigReader.Instance.wrongAnsLife;

            TRIVIA_UIManager.Instance.DeductLives(TRIVIA_ConfigReader.Instance.wrongAnsLife);
        }

        public bool IsGameOver()
        {
            if(totalLifes <= 0)
            {
                return true;
            }

            return false;
        }

        public void GiveReward()
        {
            if (IPLContestManager.Instance.isPlayingContestTask)
            {
                // Sets rather than adds, so a contest revive leaves exactly one life.
                totalLifes = 1;
                TRIVIA_UIManager.Instance.AddLives(1);
            }
            else
            {
                totalLifes += TRIVIA_ConfigReader.Instance.rewardVideoLives;
                TRIVIA_UIManager.Instance.AddLives(TRIVIA_ConfigReader.Instance.rewardVideoLives);
            }
        }

    }
}
