using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's message box on the batting HUD.
/// </summary>
public class HudControllerTutorial : MonoBehaviour
{
    public GameObject panel;
    public Text message;

    public void ShowText(bool isEnable, string text)
    {
        panel.SetActive(isEnable);
        message.text = text;
    }
}
