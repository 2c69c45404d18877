using UnityEngine;

/// <summary>
/// One item of a CircularScroll.
/// </summary>
public class CircularItem : MonoBehaviour
{
}
