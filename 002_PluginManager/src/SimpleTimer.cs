/*
 * Counts a duration down by the frame time while the timer runs. StartTimer rewinds it, and Update
 * must be called every frame to advance it.
 */
using UnityEngine;

/// <summary>
/// A countdown tied to an object; UIHelper updates it each frame.
/// </summary>
public class SimpleTimer
{
    float _duration;
    float _timeLeft;
    bool _running;

    public Object AssosiatedObj { get; private set; }

    public SimpleTimer(float duration, Object obj)
    {
        _duration = duration;
        _timeLeft = duration;
        AssosiatedObj = obj;
    }

    public void StartTimer()
    {
        _timeLeft = _duration;
        _running = true;
    }

    public void Update()
    {
        if (_running)
        {
            // The value is clamped at zero, so with 0.5 left and a 0.7 frame the time left becomes
            // 0 and the timer stops.
            _timeLeft = Mathf.Max(0f, _timeLeft - Time.deltaTime);
            if (_timeLeft <= 0f)
            {
                _running = false;
            }
        }
    }

    public bool IsStopped()
    {
        // Only reaching zero clears _running, so this is true only between construction and
        // StartTimer, and never for a zero duration.
        return !_running && _timeLeft > 0f;
    }

    public bool IsFinished()
    {
        return _timeLeft <= 0f;
    }

    public float GetTimeLeft()
    {
        return _timeLeft;
    }
}
