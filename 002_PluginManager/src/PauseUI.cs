using UnityEngine;

/// <summary>
/// The in-game pause menu; its windows (settings and the like) are its children.
/// </summary>
public class PauseUI : MonoBehaviour
{
    // Back to the pause menu's first window, the others closed.
    public void ResetWindows()
    {
        foreach (Transform window in transform)
        {
            window.gameObject.SetActive(window.GetSiblingIndex() == 0);
        }
    }
}
