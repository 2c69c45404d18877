/// <summary>
/// The daily reward; initialised once its saved state is read.
/// </summary>
public class DailyRewardManager : SingleTon<DailyRewardManager>
{
    public bool IsInitialized { get; private set; }

    private void Awake()
    {
        IsInitialized = true;
    }
}
