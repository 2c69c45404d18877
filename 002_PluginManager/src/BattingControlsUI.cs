using UnityEngine;
using Privador.GameConsts.Enums;

/// <summary>
/// The batting controls: the swipe area or the tap buttons, shown by the chosen scheme.
/// </summary>
public class BattingControlsUI : MonoBehaviour
{
    public GameObject SwipeControl;
    public GameObject TapControl;

    BattingControlsType _type;

    public BattingControlsType BattingControlsType
    {
        get { return _type; }
        set
        {
            _type = value;
            SwipeControl.SetActive(value == BattingControlsType.Swipe);
            TapControl.SetActive(value == BattingControlsType.Tap);
        }
    }
}
