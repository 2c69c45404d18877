using UnityEngine;

/// <summary>
/// The commentary voice: one clip per CommentType (clips in the enum's order).
/// </summary>
public class Commentator : MonoBehaviour
{
    public enum CommentType
    {
        Ing_1,
        Ing_2,
        IDLE_1,
        IDLE_2,
        IDLE_3,
        IDLE_4,
        IDLE_5,
        IDLE_6,
        IDLE_7,
        CATCH_1,
        CATCH_2,
        CATCH_3,
        CATCH_4,
        FIELDING_DIVE_1,
        FIELDING_DIVE_2,
        FIELDING_DIVE_3,
        RUNOUT_NORMAL,
        bowler_CrowdNoice
    }

    public AudioClip[] clips = new AudioClip[0];
    public AudioSource voice;
    public AudioSource crowd;

    public void Play(CommentType type, bool interrupt = false)
    {
        PlayClip(voice, type, interrupt);
    }

    // One of the count lines that start at first, picked at random.
    public void Play(CommentType first, int count, bool interrupt)
    {
        Play((CommentType)((int)first + Random.Range(0, count)), interrupt);
    }

    public void PlayBowlerCrowdNoice(CommentType type)
    {
        PlayClip(crowd, type, true);
    }

    void PlayClip(AudioSource source, CommentType type, bool interrupt)
    {
        if (source == null || (source.isPlaying && !interrupt))
        {
            return;
        }
        source.clip = (int)type < clips.Length ? clips[(int)type] : null;
        source.Play();
    }
}
