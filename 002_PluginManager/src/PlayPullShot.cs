/*
 * Holds an initial transform reference; its InitFromBat method does nothing.
 */
using UnityEngine;

public class PlayPullShot : MonoBehaviour
{
    public Transform initTransForm;

    public void InitFromBat()
    {
    }
}
