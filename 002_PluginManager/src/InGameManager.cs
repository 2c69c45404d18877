using UnityEngine;

/// <summary>
/// The match scene's manager; Instance is the scene's one, null outside a match.
/// </summary>
public class InGameManager : MonoBehaviour
{
    public static InGameManager Instance { get; private set; }

    // The menu's difficulty choice for the next match (Easy, Normal or Legend).
    public static string GameDifficulty = string.Empty;

    // Set by the bot scoreboard: the player leads it.
    public bool isTopInLeaderboards;

    // The score contest under the scene's screens.
    public CustomScores ContestScores
    {
        get { return Privador.UI.UIScreenManager.Instance.transform.GetComponentInChildren<CustomScores>(); }
    }

    void Awake()
    {
        Instance = this;
    }
}
