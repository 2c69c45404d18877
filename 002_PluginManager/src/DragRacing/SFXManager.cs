/*
 * Clones the sound-effect templates in sfx into child AudioSources at start, picks the engine and
 * burnout clips by the player's bike type, and starts the engine when sound effects are ON. Each
 * frame it watches the global play state. On entering pause it pauses the engine and the source
 * matching current, and on returning to RUNNING it resumes them; pausestate makes each of these
 * transitions happen once. Other code triggers effects through soundHandler, which also records
 * the latest state in current.
 */
using System;
using UnityEngine;
namespace DragRacing
{
    public class SFXManager : MonoBehaviour
    {
        public static SFXManager _sfxManager;
        public SFXManager.SOUNDSTATES _soundState;
        /// <summary>
        /// Last state recorded by soundHandler; Update uses it to pick which extra source to pause
        /// and resume along with the engine.
        /// </summary>
        public SFXManager.SOUNDSTATES current;
        /// <summary>
        /// Templates by position: 0 and 7 are engine clips, 8 and 9 are burnout clips, and 1 to 5
        /// are gear, nitro, tree, brake and winning, so Start needs at least ten entries.
        /// </summary>
        public System.Collections.Generic.List<AudioSource> sfx=new System.Collections.Generic.List<AudioSource>();
        public AudioSource Engine;
        private AudioSource Gear;
        private AudioSource Nitro;
        private AudioSource Break;
        private AudioSource RacingTree;
        private AudioSource Winning;
        public AudioSource burnout;
        public float Enginestartpitch;
        public float Enginerunningpitch;
        /// <summary>
        /// True from the frame a pause is applied until sound resumes, so neither branch of Update
        /// repeats every frame.
        /// </summary>
        private bool pausestate;

        private void Awake()
        {
            if (SFXManager._sfxManager == null)
                SFXManager._sfxManager = this;
        }

        private void Start()
        {
            // Each clone is parented to this object, so it follows this object and is destroyed
            // along with it.
            this.Gear = UnityEngine.Object.Instantiate<AudioSource>(this.sfx[1]);
            this.Gear.transform.parent = this.transform;
            this.Nitro = UnityEngine.Object.Instantiate<AudioSource>(this.sfx[2]);
            this.Nitro.transform.parent = this.transform;
            this.RacingTree = UnityEngine.Object.Instantiate<AudioSource>(this.sfx[3]);
            this.RacingTree.transform.parent = this.transform;
            this.Break = UnityEngine.Object.Instantiate<AudioSource>(this.sfx[4]);
            this.Break.transform.parent = this.transform;
            this.Winning = UnityEngine.Object.Instantiate<AudioSource>(this.sfx[5]);
            this.Winning.transform.parent = this.transform;
            // Only these two type strings assign Engine and burnout; any other value leaves the
            // inspector-assigned sources in place.
            switch (JohnPlayer.johnPlayer.jp._basictype)
            {
                case "RAJPUTANA":
                    this.Engine = UnityEngine.Object.Instantiate<AudioSource>(this.sfx[7]);
                    this.Engine.transform.parent = this.transform;
                    this.burnout = UnityEngine.Object.Instantiate<AudioSource>(this.sfx[8]);
                    this.burnout.transform.parent = this.transform;
                    break;
                case "SPORT":
                    this.Engine = UnityEngine.Object.Instantiate<AudioSource>(this.sfx[0]);
                    this.Engine.transform.parent = this.transform;
                    this.burnout = UnityEngine.Object.Instantiate<AudioSource>(this.sfx[9]);
                    this.burnout.transform.parent = this.transform;
                    break;
            }
            this.Engine.pitch = 1f;
            // The engine starts only when the sound-effect setting is ON; otherwise it stays
            // silent at start.
            if (IGameInfo.igameInfo._sfx != IGameInfo.SFX.ON)
                return;
            this.Engine.Play();
        }

        private void Update()
        {
            // Pause branch, run once per pause: it pauses the engine and only the source matching
            // current, and ENGINESTART and RUNNINGENGINE add no extra source.
            if (IGameManager.igameManager._gamePlayState == IGameManager.GAMEPLAYSTATE.PAUSE && !this.pausestate)
            {
                this.Engine.Pause();
                switch (this.current)
                {
                    case SFXManager.SOUNDSTATES.BURNOUT:
                        this.burnout.Pause();
                        break;
                    case SFXManager.SOUNDSTATES.BREAK:
                        this.Break.Pause();
                        break;
                    case SFXManager.SOUNDSTATES.WINNING:
                        this.Winning.Pause();
                        break;
                    case SFXManager.SOUNDSTATES.TREE:
                        this.RacingTree.Pause();
                        break;
                    case SFXManager.SOUNDSTATES.NITRO:
                        this.Nitro.Pause();
                        break;
                    case SFXManager.SOUNDSTATES.GEAR:
                        this.Gear.Pause();
                        break;
                }
                this.pausestate = true;
            }
            // Resuming needs effects ON, a pause already applied and play back in RUNNING; with
            // effects OFF, pausestate stays true and the sources stay paused.
            if (IGameInfo.igameInfo._sfx != IGameInfo.SFX.ON || !this.pausestate || IGameManager.igameManager._gamePlayState != IGameManager.GAMEPLAYSTATE.RUNNING)
                return;
            this.Engine.Play();
            switch (this.current)
            {
                case SFXManager.SOUNDSTATES.BURNOUT:
                    this.burnout.Play();
                    break;
                case SFXManager.SOUNDSTATES.BREAK:
                    this.Break.Play();
                    break;
                case SFXManager.SOUNDSTATES.WINNING:
                    this.Winning.Play();
                    break;
                case SFXManager.SOUNDSTATES.TREE:
                    this.RacingTree.Play();
                    break;
                case SFXManager.SOUNDSTATES.NITRO:
                    this.Nitro.Play();
                    break;
                case SFXManager.SOUNDSTATES.GEAR:
                    this.Gear.Play();
                    break;
            }
            this.pausestate = false;
        }

        /// <summary>
        /// Returns early while effects are muted or when state equals current. Burnout and engine
        /// start only record the state; brake, winning and nitro play and record; tree and gear
        /// play without recording, so they can repeat back to back and are not resumed after a
        /// pause.
        /// </summary>
        public void soundHandler(SFXManager.SOUNDSTATES state)
        {
            if (SingleTon<AudioManager>.Instance.MuteSFX || this.current == state)
                return;
            switch (state)
            {
                case SFXManager.SOUNDSTATES.ENGINESTART:
                    this.current = state;
                    break;
                case SFXManager.SOUNDSTATES.BURNOUT:
                    this.current = state;
                    break;
                case SFXManager.SOUNDSTATES.RUNNINGENGINE:
                    break;
                case SFXManager.SOUNDSTATES.BREAK:
                    this.Break.Play();
                    this.current = state;
                    break;
                case SFXManager.SOUNDSTATES.WINNING:
                    this.Winning.Play();
                    this.current = state;
                    break;
                case SFXManager.SOUNDSTATES.TREE:
                    this.RacingTree.Play();
                    break;
                case SFXManager.SOUNDSTATES.NITRO:
                    this.Nitro.Play();
                    this.current = state;
                    break;
                case SFXManager.SOUNDSTATES.GEAR:
                    this.Gear.Play();
                    break;
            }
        }

        /// <summary>
        /// Member order sets the int values, so current starts as ENGINESTART (0) and a first
        /// soundHandler(ENGINESTART) call returns early.
        /// </summary>
        public enum SOUNDSTATES
        {
            ENGINESTART,
            BURNOUT,
            RUNNINGENGINE,
            GEAR,
            NITRO,
            BREAK,
            WINNING,
            TREE,
        }
    }
}
