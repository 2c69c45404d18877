/*
 * Spins the object about Y at 100 degrees per second, keeping its other starting angles.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {

    Vector3 angle;

    void Start()
    {
        angle = transform.eulerAngles;
    }

    void Update()
    {
        angle.y += Time.deltaTime * 100f;
        transform.eulerAngles = angle;
    }
}
