using UnityEngine;

/// <summary>
/// Blocks interstitial ads while the frame rate is too low to show them.
/// </summary>
public class AdsFPSChecker : MonoBehaviour
{
    public static bool IsAdsBlocked;
    public float minFps = 20f;

    void Update()
    {
        IsAdsBlocked = Time.unscaledDeltaTime > 0 && 1f / Time.unscaledDeltaTime < minFps;
    }
}
