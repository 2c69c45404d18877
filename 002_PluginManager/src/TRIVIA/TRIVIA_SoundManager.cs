/*
 * Chooses each frame which tick sound the AudioSource plays, using the time manager's public
 * fields. It is silent while paused, before the start or above 10 seconds, plays a slow tick from
 * 10 down to 5 seconds and a fast tick below 5.
 */
using UnityEngine;

namespace TRIVIA
{
    public class TRIVIA_SoundManager : MonoBehaviour
    {
        public static TRIVIA_SoundManager Instance;
        public AudioClip slowTick;
        public AudioClip fastTick;
        public AudioSource audioSource;
        public TRIVIA_TimeManager timeManager;

        private void Awake()
        {
            Instance = this;
            // Overwrites any Inspector value with the AudioSource on this GameObject.
            audioSource = GetComponent<AudioSource>();
        }
        void Start()
        {

        }
        void Update()
        {
            if (timeManager.pauseTimer || !timeManager.gameStarted)
            {
                StopSound();
            }
            else
            {
                if (timeManager.remainingTime > 10f)
                {
                    StopSound();
                }
                else if (timeManager.remainingTime <= 10f && timeManager.remainingTime >= 5f)
                {
                    PlaySlowSound();
                }
                else
                {
                    PlayFastSound();
                }
            }


        }

        public void StopSound()
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
        }

        /// <summary>
        /// Switching clips starts the new one, while the same clip is only restarted if it has
        /// stopped, so calling this every frame does not rewind it. At 7 seconds the slow tick
        /// plays; at 4.9 this switches to the fast one.
        /// </summary>
        public void PlayFastSound()
        {
            if (audioSource.clip == fastTick)
            {
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
            else
            {
                audioSource.clip = fastTick;
                audioSource.Play();
            }
        }
        public void PlaySlowSound()
        {
            if (audioSource.clip == slowTick)
            {
                if (!audioSource.isPlaying)
                {
                    audioSource.Play();
                }
            }
            else
            {
                audioSource.clip = slowTick;
                audioSource.Play();
            }
        }
    }
}
