using UnityEngine;

/// <summary>
/// The keeper mode's round; the menu shows its best score, kept under bestPrefKey.
/// </summary>
public class Launcher : MonoBehaviour
{
    public static string bestPrefKey = "KeeperBestScore";
}
