using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skip-innings button: paid with coins, with a video ad, or not on offer.
/// </summary>
public class SkipInningsButton : MonoBehaviour
{
    public enum ButtonState
    {
        Coins,
        VideoAd,
        NotAvailable
    }

    public ButtonState currentState = ButtonState.NotAvailable;
    public GameObject coinsIcon;
    public GameObject videoIcon;

    public void SetButtonState(ButtonState state)
    {
        currentState = state;
        coinsIcon.SetActive(state == ButtonState.Coins);
        videoIcon.SetActive(state == ButtonState.VideoAd);
        GetComponent<Button>().interactable = state != ButtonState.NotAvailable;
    }
}
