/*
 * Drives a particle emitter from the bike speed, so particles move forward faster and live longer
 * as speed rises.
 */
using UnityEngine;
namespace DragRacing
{
    public class SpeedEffectParticles : MonoBehaviour
    {
        private Transform mytransform;
        private ParticleEmitter myemitter;
        private ParticleAnimator myanimator;

        private void Start()
        {
            mytransform = this.transform;
            myemitter =mytransform.GetComponent<ParticleEmitter>();
            myanimator = this.gameObject.GetComponent<ParticleAnimator>();
        }

        private void Update()
        {
            // Emission is switched on once speed is positive; this code never switches it off
            // again.
            if (JohnPlayer._BikeSpeed > 0.0)
                myemitter.emit = true;
            myemitter.worldVelocity = Vector3.forward * JohnPlayer._BikeSpeed;
            myemitter.maxEnergy = JohnPlayer._BikeSpeed;
        }
    }
}
