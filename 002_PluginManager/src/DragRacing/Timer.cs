/*
 * Counts race time by adding each frame's deltaTime to seconds while the game state is RACESTART
 * and play is not paused. The count is never reset here, and the first instance to wake becomes
 * the static one.
 */
using UnityEngine;
using UnityEngine.Serialization;
namespace DragRacing
{
    public class Timer:MonoBehaviour
    {
        public static Timer _timer;
        public float seconds;
        private void Awake()
        {
            if (_timer ==null)
                _timer = this;
        }

        private void Start()
        {
        }
       
        private void Update()
        {
            if (IGameManager.igameManager._gamePlayState == IGameManager.GAMEPLAYSTATE.PAUSE)
                return;
            switch (IGameManager.igameManager._gameState)
            {
                case IGameManager.GAMESTATES.RACESTART:
                    this.seconds += Time.deltaTime;
                    break;
                case IGameManager.GAMESTATES.RACEEND:
                    break;
            }
        }
    }
}
