using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Privador.GameConsts.Enums;

/// <summary>
/// The tap scheme's direction control: its toggles, named TAP_Dir_ and a shot direction, pick the
/// direction of the next tapped shot (straight while none is on).
/// </summary>
public class TapDirectionControlGroup : MonoBehaviour
{
    public SwipeDirection Direction
    {
        get
        {
            Toggle on = GetComponentsInChildren<Toggle>().FirstOrDefault(t => t.isOn);
            return on == null ? SwipeDirection.Up : (SwipeDirection)Enum.Parse(typeof(SwipeDirection), on.name.Substring("TAP_Dir_".Length));
        }
    }
}
