/*
 * Rotates the object about its up axis by minus each slider change, e.g. 10 to 40 turns -30
 * degrees.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateAround : MonoBehaviour
{
	private float prevAngle;

	public Slider slider;

	void OnEnable()
	{
		slider.onValueChanged.AddListener(ChangeValue);
		ChangeValue(slider.value);
	}	

	void ChangeValue(float value)
	{
		    transform.Rotate(Vector3.up, prevAngle - value);
			prevAngle = value;
	}
}
