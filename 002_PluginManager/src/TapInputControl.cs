using Privador.GameEvents;

/// <summary>
/// The tap batting scheme: a tap while the ball comes, on the direction control or anywhere, plays
/// the shot in the control's direction, timed as a swipe is.
/// </summary>
public class TapInputControl : BattingInputControl
{
    public TapDirectionControlGroup directionControl;

    public override void OnEnable()
    {
        EventManager.Instance.AddListener<InputManager.TAPEvent>(OnTap);
    }

    void OnDisable()
    {
        if (EventManager.Instance)
        {
            EventManager.Instance.RemoveListener<InputManager.TAPEvent>(OnTap);
        }
    }

    public override void OnTap(InputManager.TAPEvent eventInfo)
    {
        GameMechanics.Instance.PlayShot(directionControl.Direction);
    }
}
