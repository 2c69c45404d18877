using Privador.GameConsts.Enums;

/// <summary>
/// The super sixes mode: the challenge being played.
/// </summary>
public class SuperSixesModeManager : SingleTon<SuperSixesModeManager>
{
    public Challenge currentChallenge;

    void Awake()
    {
        DoNotDestroyOnLoad = true;
    }

    // A contest task plays its own challenge in this mode.
    public void StartSuperSixerModeAsAContestChallenge(Challenge challenge)
    {
        currentChallenge = challenge;
        challenge.Play(GameMode.HitSixer);
    }
}
