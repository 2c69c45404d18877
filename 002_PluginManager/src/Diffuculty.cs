/*
 * Difficulty menu: Easy, Medium, Legend and Overs_Block set InGameManager.GameDifficulty to a
 * level name and open the exhibition screen, while Settings opens the options screen.
 */
using Privador.UI;
using static Privador.UI.UIEnums;
using UnityEngine.UI;

public class Diffuculty : UIScreen
{
    public Diffuculty() { }

    public override void Awake()
    {

        base.Awake();
    }

    public override void Update() { base.Update(); }

    public override void OnClick(Button button)
    {
        base.OnClick(button);

        switch (button.name)
        {
            case "Easy":
                UIScreenManager.Instance.GoToScreen(UIScreenID.Exibition);
                // Difficulty is stored as the enum member's name string, for example "Easy".
                InGameManager.GameDifficulty = DifficultyLevel.Easy.ToString();
                break;
            case "Medium":
                UIScreenManager.Instance.GoToScreen(UIScreenID.Exibition);
                InGameManager.GameDifficulty = DifficultyLevel.Normal.ToString();
                break;
            case "Legend":
                UIScreenManager.Instance.GoToScreen(UIScreenID.Exibition);
                InGameManager.GameDifficulty = DifficultyLevel.Legend.ToString();
                break;
            case "Settings":
                UIScreenManager.Instance.GoToScreen(UIScreenID.Options);
                break;
            // Behaves the same as Medium: it opens the exhibition screen with Normal difficulty.
            case "Overs_Block":
                UIScreenManager.Instance.GoToScreen(UIScreenID.Exibition);
                InGameManager.GameDifficulty = DifficultyLevel.Normal.ToString();
                break;

        }
    }
}
