using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's help line (what to do next, "tap to continue") and its waiting message.
/// </summary>
public class HelpText : MonoBehaviour
{
    public static HelpText Instance { get; private set; }

    public Text helpText;
    public GameObject waitingText;
    public bool blinking;

    void Awake()
    {
        Instance = this;
    }

    public void ShowText(string text, bool blink = false)
    {
        helpText.text = text;
        helpText.gameObject.SetActive(!string.IsNullOrEmpty(text));
        blinking = blink;
    }

    public void EnableWaitingText(bool val)
    {
        waitingText.SetActive(val);
    }
}
