using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;

/// <summary>
/// The in-game pause menu (screen PauseMenu); its windows are its children. Resume goes back to
/// play, Settings opens the in-game settings, and the HUD's quit button leaves for the menu.
/// </summary>
public class PauseUI : UIScreen
{
    public override void OnClick(Button button)
    {
        base.OnClick(button);
        switch (button.name)
        {
            case "Resume":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.HUD);
                SingleTon<AudioManager>.Instance.ResumeAudio();
                GameManager.Instance.Pause(false);
                break;
            case "Settings":
                UIScreenManager.Instance.GoToScreen(UIEnums.UIScreenID.Settings);
                break;
            case "menuDiscBtn":
                HUD.Instance.OnClick(button);
                break;
        }
    }

    // Back to the pause menu's first window, the others closed.
    public void ResetWindows()
    {
        foreach (Transform window in transform)
        {
            window.gameObject.SetActive(window.GetSiblingIndex() == 0);
        }
    }
}
