using UnityEngine;

/// <summary>
/// The match scene's manager; Instance is the scene's one, null outside a match.
/// </summary>
public class InGameManager : MonoBehaviour
{
    public static InGameManager Instance { get; private set; }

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
