using UnityEngine;

/// <summary>
/// The rewards earned and not yet claimed, kept as a count under UnClaimedRewards.
/// </summary>
public class RewardSystem : SingleTon<RewardSystem>
{
    const string UnClaimedKey = "UnClaimedRewards";

    int _unClaimCount;

    public int GetUnClaimCount
    {
        get { return _unClaimCount; }
    }

    private void Awake()
    {
        RefreshContents();
    }

    public void RefreshContents()
    {
        _unClaimCount = SaveManager.GetInt(UnClaimedKey, 0);
    }
}
