/*
 * Base class for batting input schemes. It gives empty virtual hooks for tap, swipe, shot, input
 * readiness and toggle changes, and subclasses override the ones they need. Awake connects every
 * child Toggle, inactive ones included, to OnValueChanged and passes along the toggle that
 * changed.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.GameConsts;

public class BattingInputControl : MonoBehaviour
{
    public Enums.BattingControlsType controlType;

    public virtual void Awake()
    {
        Toggle[] toggles = GetComponentsInChildren<Toggle>(true);
        foreach(Toggle toggle in toggles)
        {
            // The copy gives each lambda its own toggle to capture, so every listener reports the
            // toggle it was added to.
            Toggle toggleRef = toggle;
            toggle.onValueChanged.AddListener((val) =>
            {
                OnValueChanged(toggleRef, val);
            });
        }
    }

    public virtual void OnEnable()
    {

    }

    public virtual void OnReadyToTakeInput(bool val)
    {
    }

    public virtual void PlayShot()
    {
    }

    public virtual void OnTap(InputManager.TAPEvent eventInfo)
    {
    }

    public virtual void OnSwipe(InputManager.SwipeEvent eventInfo)
    {
    }

    public virtual void OnValueChanged(Toggle t, bool val)
    {
    }
}
