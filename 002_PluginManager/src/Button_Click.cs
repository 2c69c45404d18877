using Privador;

/// <summary>
/// The overs buttons' actions: set the match length, then go to the match.
/// </summary>
public class Button_Click : UnityEngine.MonoBehaviour
{
    public void NoOfOvers(int overs)
    {
        SingleTon<GameManager>.Instance.numberOfOvers = overs;
    }

    public void LoadScene()
    {
        SingleTon<GameManager>.Instance.LoadLevel(SingleTon<GameManager>.Instance.GetRandomStadium());
    }
}
