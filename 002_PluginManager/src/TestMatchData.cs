using Privador;

/// <summary>
/// The test match being played: its result once decided.
/// </summary>
public class TestMatchData : SingleTon<TestMatchData>
{
    public enum WinningCondition
    {
        NONE,
        WON,
        LOST,
        DRAW
    }

    public WinningCondition Result;

    void Awake()
    {
        DoNotDestroyOnLoad = true;
    }

    // The match is over: nothing is left to continue.
    public void StopTestMatch()
    {
        Result = WinningCondition.NONE;
        SingleTon<GameManager>.Instance.IsTestMatchContinue = false;
    }
}
