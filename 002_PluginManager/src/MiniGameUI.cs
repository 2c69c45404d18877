/*
 * Switches between the HUD, pause and game-over states by showing the matching screen and setting
 * Time.timeScale: 0 while paused and 1 otherwise. On game over it writes the score and the best
 * from Launcher, with localised labels. Awake wires every button under both screens, inactive ones
 * included, to OnClick, which acts by button name.
 */
using Privador;
using Privador.GameConsts.Enums;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The keeper mode's screens over its HUD: the pause screen, which stops the game's clock, and the
/// round's end with the score and the best. Their buttons resume, play again or go home.
/// </summary>
public class MiniGameUI : MonoBehaviour
{
    public enum UIState
    {
        HUD,
        PAUSE,
        GAMEOVER
    }

    public static MiniGameUI Instance { get; private set; }

    public GameObject pauseScreen;
    public GameObject gameOverScreen;

    void Awake()
    {
        Instance = this;
        foreach (GameObject screen in new[] { pauseScreen, gameOverScreen })
        {
            foreach (Button button in screen.GetComponentsInChildren<Button>(true))
            {
                button.onClick.AddListener(delegate { OnClick(button); });
            }
        }
    }

    public void GoToScreen(UIState state)
    {
        // The HUD state hides both screens.
        pauseScreen.SetActive(state == UIState.PAUSE);
        gameOverScreen.SetActive(state == UIState.GAMEOVER);
        Time.timeScale = state == UIState.PAUSE ? 0f : 1f;
        if (state == UIState.GAMEOVER)
        {
            GlobalHelper.FindChildGameObject(gameOverScreen.transform, "FinalScore", true).GetComponent<Text>().text = TextUtils.Get(Locale.SCORE) + " : " + Launcher.Instance.GetScore();
            GlobalHelper.FindChildGameObject(gameOverScreen.transform, "FinalBest", true).GetComponent<Text>().text = TextUtils.Get(Locale.BEST) + " : " + Launcher.Instance.BestScore;
        }
    }

    void OnClick(Button button)
    {
        // Buttons with any other name do nothing.
        switch (button.name)
        {
            case "Resume":
                GoToScreen(UIState.HUD);
                break;
            case "Restart":
                // Restart and Home reset the time scale first, so the loaded scene does not start
                // frozen when they are pressed from pause.
                Time.timeScale = 1f;
                SingleTon<GameManager>.Instance.LoadLevel(Scenes.KeeperMode);
                break;
            case "Home":
                Time.timeScale = 1f;
                SingleTon<GameManager>.Instance.LoadLevel(Scenes.MainMenu);
                break;
        }
    }
}
