using UnityEngine;

/// <summary>
/// Shakes the camera it is on for a moment (the glass-break effect), then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public float duration = 0.4f;
    public float amount = 0.2f;

    float _left;
    Vector3 _origin;

    public void Shake()
    {
        if (_left <= 0)
        {
            _origin = transform.localPosition;
        }
        _left = duration;
    }

    void Update()
    {
        if (_left <= 0)
        {
            return;
        }
        _left -= Time.deltaTime;
        transform.localPosition = _left > 0 ? _origin + Random.insideUnitSphere * amount : _origin;
    }
}
