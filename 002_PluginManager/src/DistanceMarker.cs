using UnityEngine;

/// <summary>
/// The marker on the field of the farthest hit (Hit Sixer), placed in the scene.
/// </summary>
public class DistanceMarker : MonoBehaviour
{
}
