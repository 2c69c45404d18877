/*
 * At start, puts the nation texture of team A or team B, chosen at even odds, on the "flag" child;
 * team values are one-based, hence the minus one before indexing.
 */
using UnityEngine;

public class FlagAnimation : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GameObject child = GlobalHelper.FindChildGameObject(this.transform, "flag", false);

        int teamIndex = 0;

        if (Random.Range(0, 100) % 2 == 0)
        {
            teamIndex = (int)SingleTon<Privador.GameManager>.Instance.TeamA - 1;
        }
        else
        {
            teamIndex = (int)SingleTon<Privador.GameManager>.Instance.TeamB - 1;
        }

        child.GetComponent<Renderer>().material.mainTexture = InGameManager.Instance.nationTextures[teamIndex];
    }
}
