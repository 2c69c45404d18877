using UnityEngine;

/// <summary>
/// The field's scoring rings around scoringCenter: a ball fielded inside singleRadius allows one
/// run, inside doubleRadius two; boundaryRadius is the rope.
/// </summary>
public class ScoreManager : SingleTon<ScoreManager>
{
    public float singleRadius = 25f;
    public float doubleRadius = 45f;
    public float boundaryRadius = 65f;
    public Transform scoringCenter;

    void Awake()
    {
        if (scoringCenter == null)
        {
            scoringCenter = transform;
        }
    }
}
