using Privador;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The exit popup that Escape toggles on screens with no way back; Yes leaves the game.
/// </summary>
public class DefaultUI : MonoBehaviour
{
    public static DefaultUI Instance { get; private set; }

    GameObject _exitPopup;

    private void Awake()
    {
        Instance = this;
        _exitPopup = GlobalHelper.FindChildGameObject(transform, "ExitPopup");
        GlobalHelper.FindChildGameObject(_exitPopup.transform, "Yes").GetComponent<Button>().onClick.AddListener(() => SingleTon<GameManager>.Instance.QuitApplication());
        GlobalHelper.FindChildGameObject(_exitPopup.transform, "No").GetComponent<Button>().onClick.AddListener(() => EnableExitPopUp(false));
        _exitPopup.SetActive(false);
    }

    public void EnableExitPopUp(bool enable)
    {
        _exitPopup.SetActive(enable);
    }

    public bool isExitPopupActive()
    {
        return _exitPopup.activeSelf;
    }
}
