/*
 * Shows or hides the pitching marker and moves it through a small state machine, shared through
 * the static Instance. AnimateMarker sets a target and MS_ANIMATE, in which Update glides the
 * marker towards that target. A tap freezes it where it is, and arriving sets MS_ANIMATE_STOP.
 * PlaceMarker jumps straight to MS_FREEZE.
 */
using UnityEngine;

/// <summary>
/// The spot the ball will pitch on. For a human bowler it glides from spot to spot until a tap
/// freezes it; an AI bowler places it at once.
/// </summary>
public class BowlingMarker : MonoBehaviour
{
    public enum MarkerState
    {
        MS_HIDDEN,
        MS_ANIMATE,
        MS_ANIMATE_STOP,
        MS_FREEZE
    }

    public static BowlingMarker Instance { get; private set; }

    public MarkerState markerState = MarkerState.MS_HIDDEN;
    public float glideSpeed = 1.5f;

    Vector3 _target;
    bool _blink;

    void Awake()
    {
        // The last marker to wake becomes Instance.
        Instance = this;
    }

    public void ShowMarker(bool val)
    {
        gameObject.SetActive(val);
        // Showing leaves the marker visible but still until AnimateMarker or PlaceMarker is
        // called.
        markerState = val ? MarkerState.MS_ANIMATE_STOP : MarkerState.MS_HIDDEN;
    }

    public void PlayBlinkAnim(bool val)
    {
        _blink = val;
    }

    public void PlaceMarker(Vector3 pos)
    {
        transform.position = pos;
        markerState = MarkerState.MS_FREEZE;
    }

    public void AnimateMarker(Vector3 pos)
    {
        _target = pos;
        markerState = MarkerState.MS_ANIMATE;
    }

    public void SetScaling(float scale)
    {
        transform.localScale = Vector3.one * scale;
    }

    public void SwitchState(MarkerState state)
    {
        markerState = state;
    }

    public void PlaySqueezeAnim()
    {
        _blink = false;
    }

    public void StopTutorialAnimate()
    {
        _blink = false;
    }

    void Update()
    {
        if (markerState != MarkerState.MS_ANIMATE)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            markerState = MarkerState.MS_FREEZE;
            return;
        }
        // Moves at most glideSpeed units per second, so at 1.5 a target 3 units away is reached
        // after 2 seconds.
        transform.position = Vector3.MoveTowards(transform.position, _target, glideSpeed * Time.deltaTime);
        if (transform.position == _target)
        {
            markerState = MarkerState.MS_ANIMATE_STOP;
        }
    }
}
