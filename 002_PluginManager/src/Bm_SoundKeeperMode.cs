/*
 * Plays the machine sound clip at this object's transform through the shared AudioManager,
 * stopping that clip there first.
 */
using UnityEngine;

public class Bm_SoundKeeperMode : MonoBehaviour
{

    public AudioClip machineSound;

    void Start()
    {
        
    }

    public void PlayBowlingMachineAudio(int i)
    {
        SingleTon<AudioManager>.Instance.StopAudioClip(machineSound,this.transform);
        SingleTon<AudioManager>.Instance.Play(machineSound,this.transform);
    }


    // Update is called once per frame
    void Update()
    {
        
    }
}
