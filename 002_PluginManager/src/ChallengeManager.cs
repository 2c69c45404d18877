/// <summary>
/// The challenge being played, whichever mode started it; the match and its end screens read it.
/// </summary>
public class ChallengeManager : SingleTon<ChallengeManager>
{
    public Challenge currentChallenge;

    void Awake()
    {
        DoNotDestroyOnLoad = true;
    }
}
