using UnityEngine;

/// <summary>
/// The HUD's joystick for moving the batsman; the HUD finds it, the batsman's drag moves him.
/// </summary>
public class JoystickControl : MonoBehaviour
{
}
