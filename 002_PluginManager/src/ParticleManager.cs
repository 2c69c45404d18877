using UnityEngine;

/// <summary>
/// The stadium's celebration effects (fireworks, confetti), on after a boundary or a wicket.
/// </summary>
public class ParticleManager : MonoBehaviour
{
    public static ParticleManager Instance { get; private set; }

    public GameObject celebrationParticles;

    void Awake()
    {
        Instance = this;
    }

    public void EnableCelebrationParticles(bool val)
    {
        celebrationParticles.SetActive(val);
    }
}
