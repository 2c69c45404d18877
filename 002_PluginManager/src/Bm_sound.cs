/*
 * Plays the bowling machine release sound only when passed the value 1.
 */
using UnityEngine;

public class Bm_sound : MonoBehaviour {

    public void PlayBowlingMachineAudio(int i)
    {
 if (i == 1) {
            GameMechanics.Instance.PlayAudio(Privador.ResourceMgr.Audio.BowlingMachineRelease);
        }

    }
}
