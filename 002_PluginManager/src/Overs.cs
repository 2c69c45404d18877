/*
 * Chooses a match length for exhibition play: each overs button passes an over count to the
 * Button_Click component on the same object and then loads the scene, while two other buttons open
 * the settings or exhibition screens.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;
using MoreMountains.NiceVibrations;
using MeldeLia;
using Privador.InternetConnectivity;

public class Overs : ExhibitionModeUI {

    public override void Awake() {
        base.Awake();
    }

    public override void Update() {
        base.Update();
    }

    public override void OnClick(Button button) {
        base.OnClick(button);
        switch (button.name) {
            case "One_Over":
                // Every overs case sets the count first and loads second; both calls need a
                // Button_Click component on this GameObject.
                GetComponent<Button_Click>().NoOfOvers(3);
                GetComponent<Button_Click>().LoadScene();
                break;
            case "Three_Overs":
                GetComponent<Button_Click>().NoOfOvers(10);
                GetComponent<Button_Click>().LoadScene();
                break;
            case "Five_Overs":
                GetComponent<Button_Click>().NoOfOvers(20);
                GetComponent<Button_Click>().LoadScene();
                break;
            case "Settings":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Options, true);
                break;
            case "Difficulty_Block":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.EX_Exibition, true);
                // Difficulty is stored as the text of the Easy enum name, not as an enum value.
                InGameManager.GameDifficulty = UIEnums.DifficultyLevel.Easy.ToString();
                break;
        }
    }
}
