using UnityEngine;
using UnityEngine.UI;
using Privador.GameEvents;

/// <summary>
/// The HUD's batting side: the run button, the shot-type buttons of the swipe controls, the ground
/// strip, the field-preset and stumping-preview panels, and its tutorial line.
/// </summary>
public class HUDController : MonoBehaviour
{
    public GameObject battingHUD;
    public Button runButton;
    public GameObject ground;
    public GameObject fieldPresets;
    public GameObject stumpingPreview;
    public GameObject powerShotDescription;
    public GameObject battingControlImages;
    public RectTransform runButtonHolder;

    public SwipeControlSetup SwipeControlSetup;
    public HudControllerTutorial HudControllerTutorial;

    void Awake()
    {
        runButton.onClick.AddListener(() => EventManager.Instance.QueueEvent(new RunButtonClickedEvent(true)));
    }

    public void EnableBattingHUD(bool isEnable)
    {
        battingHUD.SetActive(isEnable);
    }

    public void EnableRunButton(bool isEnable)
    {
        runButton.gameObject.SetActive(isEnable);
    }

    public void ShowGround(bool isEnable)
    {
        ground.SetActive(isEnable);
    }

    public void EnableFieldPresetModification(bool isEnable)
    {
        fieldPresets.SetActive(isEnable);
    }

    public void EnableStumpingPreview(bool isEnable)
    {
        stumpingPreview.SetActive(isEnable);
    }

    public bool IsStumpingPreviewEnabled()
    {
        return stumpingPreview.activeSelf;
    }

    public bool IsPwerShotDescriptionEnabled()
    {
        return powerShotDescription.activeSelf;
    }

    public void ToggleBattingControlImages(bool isEnable)
    {
        battingControlImages.SetActive(isEnable);
    }

    // The run button moves to the side of the hand that is free: left when right-handed.
    public void OnHUDReArranged(bool isLeft)
    {
        runButtonHolder.anchoredPosition = new Vector2(Mathf.Abs(runButtonHolder.anchoredPosition.x) * (isLeft ? -1 : 1), runButtonHolder.anchoredPosition.y);
    }
}
