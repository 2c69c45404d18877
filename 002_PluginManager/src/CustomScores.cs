using UnityEngine;

/// <summary>
/// The score contest, under the menu's screens: whether it runs now.
/// </summary>
public class CustomScores : MonoBehaviour
{
    public enum ContestStatus
    {
        UNINITIALIZED,
        NONE,
        COMINGSOON,
        CLOSED,
        AVAILABLE
    }

    public ContestStatus CurrentStatus { get; private set; }
}
