/*
 * Drives the two bowling meters each frame and exposes their readings.
 * ActivateSwingDirectionControl starts SwingValue bouncing between a min and a max until a tap.
 * ActivateSpeedControl either fills SpeedValue towards 1 or sets it at once, until
 * DeActivateSpeedControl runs. The PickRandom methods fill either reading without input. The
 * remaining methods only show, hide or enable UI objects, and the side buttons tell
 * PlayerManagement's current bowler which end to use.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.GameConsts.Enums;

/// <summary>
/// The bowler's meters: the swing meter sweeps between its limits and the speed meter fills; a
/// tap stops them (the bowler's states read SwingValue and SpeedValue). Side buttons pick the
/// bowler's end; tutorial hints point at the controls.
/// </summary>
public class BowlingControls : MonoBehaviour
{
    public GameObject swingControl;
    public GameObject speedControl;
    public GameObject sideSelection;
    public Button leftSide;
    public Button rightSide;
    public Text timingText;
    public Text tutorialMessage;
    public GameObject swipeTutorial;
    public GameObject speedSliderTutorial;

    public float SwingValue { get; private set; }
    public float SpeedValue { get; private set; }
    /// <summary>
    /// Starts true so that the speed meter does not fill before ActivateSpeedControl.
    /// </summary>
    public bool IsStateStopped { get; private set; } = true;

    /// <summary>
    /// _swingDir keeps its sign between activations, so a new swing starts in whichever direction
    /// the last one was heading.
    /// </summary>
    float _swingSpeed, _swingMin = -1f, _swingMax = 1f, _swingDir = 1f;
    bool _swinging;
    float _speedRate;

    void Awake()
    {
        leftSide.onClick.AddListener(() => OnSideSelected(true));
        rightSide.onClick.AddListener(() => OnSideSelected(false));
    }

    public void ActivateSwingDirectionControl(float speed, float min, float max)
    {
        _swingSpeed = speed;
        _swingMin = min;
        _swingMax = max;
        SwingValue = min;
        // A speed of zero or less leaves SwingValue fixed at min.
        _swinging = speed > 0;
    }

    // The meter fills at speed; a stop below 1 is where it is set at once (the AI's pick).
    public void ActivateSpeedControl(float speed, float stopMeter)
    {
        IsStateStopped = false;
        // For example, a stopMeter of 0.6 sets SpeedValue to 0.6 with a zero rate, so Update
        // leaves it there; a value of 1 or more starts the fill from 0.
        if (stopMeter < 1f)
        {
            SpeedValue = stopMeter;
            _speedRate = 0;
        }
        else
        {
            SpeedValue = 0;
            _speedRate = speed;
        }
    }

    public void DeActivateSpeedControl()
    {
        IsStateStopped = true;
        _speedRate = 0;
    }

    public void PickRandomSwing()
    {
        _swinging = false;
        SwingValue = Random.Range(_swingMin, _swingMax);
    }

    public void PickRandomSpeed()
    {
        SpeedValue = Random.Range(0.3f, 0.9f);
        DeActivateSpeedControl();
    }

    public void ShowControl(HUD.ControlType type, bool isVisible)
    {
        if (type == HUD.ControlType.SwingControl)
        {
            swingControl.SetActive(isVisible);
            // Hiding the swing meter also stops it. Showing it does not restart it, because &= can
            // only clear the flag.
            _swinging &= isVisible;
        }
        else
        {
            speedControl.SetActive(isVisible);
        }
    }

    public void ShowSideSelectionBtns(bool isVisible)
    {
        sideSelection.SetActive(isVisible);
    }

    public void EnableSideSelectionInteraction(bool isEnable)
    {
        leftSide.interactable = isEnable;
        rightSide.interactable = isEnable;
    }

    public void UpdateTimingText(string text)
    {
        timingText.text = text;
    }

    public void EnableBowlingSwipeTutorial(SwipeDirection direction, bool isEnable)
    {
        swipeTutorial.SetActive(isEnable);
    }

    public void EnableSpeedSliderTuorial(bool isEnable)
    {
        speedSliderTutorial.SetActive(isEnable);
    }

    public void EnableTutorialMessage(string text)
    {
        tutorialMessage.text = text;
    }

    void Update()
    {
        if (_swinging)
        {
            SwingValue += _swingDir * _swingSpeed * Time.deltaTime;
            // Overshoot is clamped and the direction flips. With min -1, max 1, speed 2 and a 0.1
            // s frame, 0.9 becomes 1.1, is clamped to 1 and then heads down.
            if (SwingValue > _swingMax || SwingValue < _swingMin)
            {
                SwingValue = Mathf.Clamp(SwingValue, _swingMin, _swingMax);
                _swingDir = -_swingDir;
            }
            // Only the swing meter reads taps here; the speed meter stops only through
            // DeActivateSpeedControl or PickRandomSpeed.
            if (Input.GetMouseButtonDown(0))
            {
                _swinging = false;
            }
        }
        if (!IsStateStopped && _speedRate > 0)
        {
            // Fills at _speedRate per second and caps at 1, so a rate of 0.5 starting from 0
            // reaches 1 after 2 seconds.
            SpeedValue = Mathf.Min(1f, SpeedValue + _speedRate * Time.deltaTime);
        }
    }

    // The side buttons move the bowler to that end of the crease.
    void OnSideSelected(bool left)
    {
        PlayerManagement.Instance.currentBowler.ChangeBowlerSide(left ? PlayerSide.Left : PlayerSide.Right);
    }
}
