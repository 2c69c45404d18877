/*
 * Shows the briefing screen for the current Super Sixes challenge and starts that challenge when
 * the player taps Start. Awake finds three child Text components by name and fills them with the
 * level counter and the current challenge's story title and gameplay text. It then routes every
 * child Button's click to OnClick. While the screen is enabled, the escape action toggles the exit
 * popup. Tapping StartBtn moves to the next in-game screen, turns on the timer-mode elements,
 * starts the timer and refreshes the HUD.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class HitSixerChallengeScreen : Privador.UI.UIScreen {

    private Text levelTxt;
    private Text descriptionText;
    private Text gameplayText;

    // Use this for initialization
    void Awake() {

        levelTxt = GlobalHelper.FindChildGameObject(this.transform, "levelTxt", true).GetComponent<Text>();
        // During a contest task the level line is left blank; otherwise it shows a 1-based
        // position, e.g. index 2 of 5 challenges reads "LEVEL : 3/5".
        if (SingleTon<IPLContestManager>.Instance.isPlayingContestTask == true)
        {
            levelTxt.text = string.Empty;
        }
        else
        {
            levelTxt.text = "LEVEL : " + (SingleTon<SuperSixesModeManager>.Instance.CurrentChallengeindex + 1).ToString() + "/" + SingleTon<SuperSixesModeManager>.Instance.superSixesChallenges.Count;
        }

        descriptionText = GlobalHelper.FindChildGameObject(this.transform, "InfoText", true).GetComponent<Text>();
        gameplayText = GlobalHelper.FindChildGameObject(this.transform, "challengeInfoText", true).GetComponent<Text>();

        descriptionText.text = SingleTon<SuperSixesModeManager>.Instance.currentChallenge.storyTitle;
        gameplayText.text = SingleTon<SuperSixesModeManager>.Instance.currentChallenge.storyGameplay;

        Button[] buttons = transform.GetComponentsInChildren<Button>();
        if (buttons.Length > 0)
        {
            // Each loop iteration's lambda captures that iteration's button, so OnClick receives
            // the button that was actually pressed.
            foreach (Button button in buttons)
                button.onClick.AddListener(() => { this.OnClick(button); }); 

        }
    }

    void OnEnable() {

        onEscape = () => {
            // Opens the exit popup if it is closed and closes it if it is open.
            DefaultUI.Instance.EnableExitPopUp(!DefaultUI.Instance.isExitPopupActive());
        };
    }

    void OnDisable()
    {
        // Clearing the action here keeps the escape handler set in OnEnable attached only while
        // this screen is enabled.
        onEscape = null;
    }

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        // The switch dispatches on the GameObject name; any button other than StartBtn gets only
        // the base class handling.
        switch (button.name)
        {
            case "StartBtn":
                InGameManager.Instance.ShowNextInGameScreen();
                GameMechanics.Instance.EnableTimerModeElements(true);
                InGameManager.Instance.StartTimer = true;
                HUD.Instance.RefreshSuperSixesHUD();
                break;
        }
    }

   
}
