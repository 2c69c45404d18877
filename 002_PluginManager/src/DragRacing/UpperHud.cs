/*
 * Drives the race's top HUD. Awake finds the progress bars, background, status text and the
 * sibling pause and race-complete panels by name, and wires every child button to OnClick. Each
 * frame fills the player and AI bars from their z position over the track length. Pause toggles
 * the global play state and opens the pause panel; it is reached through the Pause button, Escape
 * or an application pause event. ShowStatus shows a message that hides itself after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DragRacing
{
    public class UpperHud : MonoBehaviour
    {
        /// <summary>
        /// Set on every Awake, so the last instance to wake wins.
        /// </summary>
        private static UpperHud _instance = null;

        private Image _playerFiller;
        private Image _aiFiller;
        private GameObject _pauseMenu;
        private GameObject _raceComplete;
        private GameObject _bg;
        private Text _raceStatus;

        public static UpperHud Instance
        {
            get { return UpperHud._instance; }
        }

        private void Awake()
        {
            _instance = this;
            this._playerFiller = GlobalHelper.FindChildGameObject(this.transform, "PlayerProgress", true)
                .GetComponent<Image>();
            this._aiFiller = GlobalHelper.FindChildGameObject(this.transform, "AIProgress", true).GetComponent<Image>();
            this._bg = GlobalHelper.FindChildGameObject(this.transform, "BG", true);
            // The pause and race-complete panels are searched under the parent, so the HUD must
            // sit alongside them.
            this._pauseMenu = GlobalHelper.FindChildGameObject(this.transform.parent, "PauseUI", true);
            this._raceComplete = GlobalHelper.FindChildGameObject(this.transform.parent.transform, "RaceComplete", true);
            this._raceStatus = GlobalHelper.FindChildGameObject(this.transform, "StatusTxt", true).GetComponent<Text>();
            // Includes inactive children; each listener passes its own button to OnClick.
            foreach (Button button in this.GetComponentsInChildren<Button>(true))
            {
                Button b = button;
                button.onClick.AddListener(() => this.OnClick(b));
            }

            // The analytics event is logged once per Awake, and only when an analytics instance
            // exists.
            if (!PrivadorAnalytics.GetInstance())
                return;
            PrivadorAnalytics.GetInstance().LogEvent("PRIVADOR CONTEST: RACING");
        }

        public void OnClick(Button b)
        {
            // Matches by GameObject name; only a button named Pause does anything.
            switch (b.name)
            {
                case "Pause":
                    this.Pause();
                    break;
            }
        }

        public void OnApplicationPause(bool pause)
        {
            // Both true and false calls reach Pause() unless the pause or race-complete panel is
            // already showing.
            if (this._pauseMenu.activeSelf || this._raceComplete.activeSelf)
                return;
            this.Pause();
        }

        public void ShowStatus(string status)
        {
            if (!this._raceStatus)
                return;
            this._raceStatus.text = status;
            this._raceStatus.gameObject.SetActive(true);
            // A pending hide is dropped, so each status shows its full 1.5 s.
            this.CancelInvoke("DisableRaceStatus");
            this.Invoke("DisableRaceStatus", 1.5f);
        }

        private void DisableRaceStatus()
        {
            if (!this._raceStatus)
                return;
            this._raceStatus.gameObject.SetActive(false);
        }

        private void Pause()
        {
            // The panel is activated on every call, while the play state toggles between RUNNING
            // and PAUSE; any other play state is left unchanged.
            if (this._pauseMenu)
                this._pauseMenu.SetActive(true);
            switch (IGameManager.igameManager._gamePlayState)
            {
                case IGameManager.GAMEPLAYSTATE.RUNNING:
                    IGameManager.igameManager._gamePlayState = IGameManager.GAMEPLAYSTATE.PAUSE;
                    break;
                case IGameManager.GAMEPLAYSTATE.PAUSE:
                    IGameManager.igameManager._gamePlayState = IGameManager.GAMEPLAYSTATE.RUNNING;
                    break;
            }
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && !(_pauseMenu.activeSelf) &&
                !(_raceComplete.activeSelf))
                Pause();

            // During FADEOUT the background is hidden and the bars stop updating; in any other
            // state the background is shown again and both bars are filled.
            if (IGameManager.igameManager._gameState == IGameManager.GAMESTATES.FADEOUT)
            {
                if (!this._bg || !this._bg.activeSelf)
                    return;
                this._bg.SetActive(false);
            }
            else
            {
                if (this._bg && !this._bg.activeSelf)
                    this._bg.SetActive(true);
                if (this._playerFiller)
                    this._playerFiller.fillAmount =
                        this.track(JohnPlayer.johnPlayer.transform.position.z,
                            IGameManager.igameManager._trackLength);
                if (!this._aiFiller)
                    return;
                this._aiFiller.fillAmount =
                    this.track(AiPlayer.aiPlayer.transform.position.z, IGameManager.igameManager._trackLength);
            }
        }

        /// <summary>
        /// Fraction of the track covered, capped at 1: z 150 on a 400 track gives 0.375, and z 450
        /// gives 1.
        /// </summary>
        private float track(float pos, float length)
        {
            float f = pos / length;
            if (f <= 1.0)
                return f;
            return 1f;
        }
    }
}
