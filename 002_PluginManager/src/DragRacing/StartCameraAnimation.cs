/*
 * Runs the pre-race camera sequence as a state machine that advances once per frame. It holds at a
 * start node and switches to a burnout view half a second later, then waits for the player's idle
 * animation. It next orbits the player's face while the shared fade runs, and finally eases toward
 * a face node until the start-idle animation moves it to DYNAMICCAMERA. Progress depends on the
 * player's animation state, which other code sets.
 */
using UnityEngine;

namespace DragRacing
{
    public class StartCameraAnimation : MonoBehaviour
    {
        public static StartCameraAnimation startcam;
        private Transform mytransform;
        public Transform startnode;
        public Transform startnode1;
        public Transform johnface;
        public Transform johnfacenode;
        private Vector3 pos;
        public StartCameraAnimation.CAMERASTATES _cameraStates;
        public bool wear_helmet;
        /// <summary>
        /// Orbit angle in radians; it runs from -1.4 to past 7.7, about 9.1 radians or one and a
        /// half turns.
        /// </summary>
        public float rotation = -1.4f;
        public float radius;
        /// <summary>
        /// Orbit centre: the player's x and z, with y set 2 units below the camera's starting
        /// height.
        /// </summary>
        public Vector3 center;

        private void Awake()
        {
            if (StartCameraAnimation.startcam == null)
                StartCameraAnimation.startcam = this;
        }

        private void Start()
        {
            this.mytransform = this.transform;
            // Captured once at Start, so the orbit does not follow later player movement.
            this.center =new Vector3(JohnPlayer.johnPlayer.transform.position.x,mytransform.position.y -2f, JohnPlayer.johnPlayer.transform.position.z);
            this._cameraStates = StartCameraAnimation.CAMERASTATES.ZOOMOUTFROMTYRES;
        }

        private void Update()
        {
            this.camerastates();
        }

        /// <summary>
        /// Returns a point on a horizontal circle around center at the given angle, keeping
        /// center's height.
        /// </summary>
        private Vector3 circle(Vector3 center, float rotation, float radius)
        {
            return new Vector3(center.x + radius * Mathf.Cos(rotation), center.y, center.z + radius * Mathf.Sin(rotation));
        }

        private void camerastates()
        {
            Debug.Log(this._cameraStates);
            switch (this._cameraStates)
            {
                case StartCameraAnimation.CAMERASTATES.ZOOMOUTFROMTYRES:
                    this.mytransform.position = this.startnode.position;
                    // This runs every frame in this state; only one switch to BURNOUT 0.5 s later
                    // is queued, so none fires after the state has moved on.
                    if (!this.IsInvoking("invokeburnout"))
                        this.Invoke("invokeburnout", 0.5f);
                    break;
                case StartCameraAnimation.CAMERASTATES.BURNOUT:
                    if (!FadeIn._fadein.fadeout)
                    {
                        // While the fade is not fading out, dust and stone particles are kept off;
                        // the stone emitter is looked up by name on every such frame.
                        JohnPlayer.johnPlayer._dustparticles.GetComponent<ParticleEmitter>().emit = false;
                        GameObject.Find("Stone_01").GetComponent<ParticleEmitter>().emit = false;
                    }
                    if (JohnPlayer.johnPlayer._animationState != JohnPlayer.ANIMATIONSTATES.IDLE1)
                        break;
                    this._cameraStates = StartCameraAnimation.CAMERASTATES.FADEOUT1;
                    break;
                case StartCameraAnimation.CAMERASTATES.FADEOUT1:
                    // One-frame state: jumps to the orbit start, aims at the face, starts the
                    // fade-in and moves on.
                    this.pos = this.circle(center, rotation, this.radius);
                    this.mytransform.position = this.pos;
                    mytransform.LookAt(this.johnface.position);
                    FadeIn._fadein._fadestate = FadeIn.FADESTATE.FADEIN;
                    this._cameraStates = StartCameraAnimation.CAMERASTATES.STARTCIRCLE;
                    break;
                case StartCameraAnimation.CAMERASTATES.STARTCIRCLE:
                    // At 1.2 radians per second the orbit from -1.4 to 7.7 takes about 7.6
                    // seconds.
                    rotation+= Time.deltaTime * 1.2f;
                    
                    mytransform.position = circle(center, rotation, radius);
                    mytransform.LookAt(this.johnface.position);
                    FadeIn._fadein.fadeinspeed = 1.5f;
                    if (rotation > 7.7f)
                    {
                        _cameraStates = CAMERASTATES.ZOOMIN;
                    }
                    break;
                case StartCameraAnimation.CAMERASTATES.ZOOMIN:
                    // Lerping by deltaTime closes a fraction of the remaining gap each frame, so
                    // the camera slows as it nears the node.
                    this.mytransform.position = Vector3.Lerp(this.mytransform.position, this.johnfacenode.position, Time.deltaTime);
                    this.mytransform.LookAt(this.johnface.position);
                    this.wear_helmet = true;
                    if (JohnPlayer.johnPlayer._animationState != JohnPlayer.ANIMATIONSTATES.STARTIDLE)
                        break;
                    // DYNAMICCAMERA has no case in this switch, so once it is reached this
                    // component stops moving the camera.
                    this._cameraStates = StartCameraAnimation.CAMERASTATES.DYNAMICCAMERA;
                    break;
            }
        }

        private void invokeburnout()
        {
            this._cameraStates = StartCameraAnimation.CAMERASTATES.BURNOUT;
        }

        public enum CAMERASTATES
        {
            ZOOMOUTFROMTYRES,
            BURNOUT,
            FADEOUT1,
            STARTCIRCLE,
            WEARHELMET,
            CONTINUECIRCLE,
            FADEOUT2,
            DYNAMICCAMERA,
            ZOOMIN,
        }
    }
}
