/*
 * Spins the object by lowering its z angle 200 degrees per second, on unscaled time if
 * igNoreTimeScale is set.
 */
using UnityEngine;

public class RotateUI : MonoBehaviour
{
    public bool igNoreTimeScale;
    private Vector3 angle;

	void Start()
	{
		angle = transform.eulerAngles;
	}

	void Update()
	{
        angle.z -= (igNoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * 200;
		transform.eulerAngles = angle;
	}
}
