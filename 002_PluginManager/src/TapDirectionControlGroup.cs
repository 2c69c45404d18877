using UnityEngine;

/// <summary>
/// Empty component; it has no behaviour.
/// </summary>
public class TapDirectionControlGroup : MonoBehaviour
{
   
}
