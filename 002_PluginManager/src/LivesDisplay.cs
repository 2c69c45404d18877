using UnityEngine;

/// <summary>
/// Hit Sixer's chances left, one icon each.
/// </summary>
public class LivesDisplay : MonoBehaviour
{
    public GameObject[] lives = new GameObject[0];

    public void UpdateLives(int count)
    {
        for (int i = 0; i < lives.Length; i++)
        {
            lives[i].SetActive(i < count);
        }
    }
}
