using UnityEngine;

/// <summary>
/// Tells whether the press that ends now was a drag rather than a tap, so a button under a
/// scrolled list does not act on it.
/// </summary>
public class ScrollCheck : MonoBehaviour
{
    public float dragDistance = 20f;

    Vector3 _pressPosition;

    public bool ButonPressDisabled { get; private set; }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            _pressPosition = Input.mousePosition;
            ButonPressDisabled = false;
        }
        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            if ((Input.mousePosition - _pressPosition).magnitude > dragDistance)
            {
                ButonPressDisabled = true;
            }
        }
    }
}
