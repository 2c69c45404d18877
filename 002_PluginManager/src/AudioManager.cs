/*
 * Holds three AudioSources that Awake adds to its own object: looping music, effects and
 * commentary. The mute flag is read from SaveManager at start and applied by ChangeMusicVolume,
 * which silences the whole AudioListener. The flag is written back only when SaveInstance runs.
 */
using UnityEngine;

/// <summary>
/// The game's sound: music, effects and commentary sources; mute is saved.
/// </summary>
public class AudioManager : SingleTon<AudioManager>
{
    const string MuteKey = "MuteSFX";

    AudioSource _music;
    AudioSource _effects;
    AudioSource _commentary;

    public bool MuteSFX { get; set; }

    private void Awake()
    {
        _music = gameObject.AddComponent<AudioSource>();
        _music.loop = true;
        _effects = gameObject.AddComponent<AudioSource>();
        _commentary = gameObject.AddComponent<AudioSource>();
        // Read before ChangeMusicVolume so that the saved mute applies from the start.
        MuteSFX = SaveManager.GetBool(MuteKey);
        ChangeMusicVolume();
    }

    public void ChangeMusicVolume()
    {
        AudioListener.volume = MuteSFX ? 0f : 1f;
        _music.mute = MuteSFX;
    }

    public void SaveInstance()
    {
        SaveManager.SetBool(MuteKey, MuteSFX);
    }

    public void Play(AudioClip clip, Transform at)
    {
        if (!MuteSFX)
        {
            _effects.clip = clip;
            _effects.Play();
        }
    }

    public void StopAudioClip(AudioClip clip, Transform at)
    {
        // The effect is stopped only when this clip is the one last given to Play; if a later Play
        // replaced it, nothing stops.
        if (_effects.clip == clip)
        {
            _effects.Stop();
        }
    }

    public void StopCommentary()
    {
        _commentary.Stop();
    }

    public void PauseAudio()
    {
        _music.Pause();
        _commentary.Pause();
    }

    public void ResumeAudio()
    {
        _music.UnPause();
        _commentary.UnPause();
    }
}
