/*
 * Drives which scene camera is live through a state machine whose states each switch to one camera
 * when entered. CameraManager gathers every GameCamera under a parent. EnableCamera deactivates
 * the current camera, remembers it as prevCamera and activates the camera matching a CameraID.
 * Start builds the states and then runs Init. LateUpdate ticks the machine each frame and copies
 * the active state's ID into currentCameraState. The first three states step forward on the A key
 * from Default through StadiumIntro and BattingBroadCast to BattingTP, and other code can jump
 * with SetCamStateTo or GotoPrevState.
 */
using UnityEngine;
using System.Collections.Generic;
using Privador.GameConsts.Enums;
using Privador.ResourceMgr;

public class CameraStateImpl
{
    public class Default : FSMState
    {
        private CameraManager _camMgr;

        public Default(CameraManager camMgr)
        {
            _camMgr = camMgr;
            // The uint stored here is what SetCamStateTo passes to ChangeState, so it must equal
            // the CameraStates value used to reach this state.
            stateID = (uint)CameraStates.Default;
        }

        public override void DoBeforeEntering()
        {
            _camMgr.EnableCamera(CameraID.Default);
        }

        public override void UpdateState()
        {
            // GetKeyDown is true only in the frame the key goes down, so one press moves one step
            // along the chain rather than racing through every state.
            if (Input.GetKeyDown(KeyCode.A))
            {
                _camMgr.SetCamStateTo(CameraStates.StadiumIntro);
            }
        }
    }

    public class StadiumIntro : FSMState
    {
        private CameraManager _camMgr;
        public StadiumIntro(CameraManager camMgr)
        {
            _camMgr = camMgr;
            stateID = (uint)CameraStates.StadiumIntro;
        }

        public override void DoBeforeEntering()
        {
            _camMgr.EnableCamera(CameraID.StadiumIntro);
        }

        public override void UpdateState()
        {
            if(Input.GetKeyDown(KeyCode.A))
            {
                _camMgr.SetCamStateTo(CameraStates.BattingBroadCast);
            }
        }
    }

    public class BattingBroadcast : FSMState
    {
        private CameraManager _camMgr;
        public BattingBroadcast(CameraManager camMgr)
        {
            _camMgr = camMgr;
            stateID = (uint)CameraStates.BattingBroadCast;
        }

        public override void DoBeforeEntering()
        {
            _camMgr.EnableCamera(CameraID.BattingBroadCast);
        }

        public override void UpdateState()
        {
            if (Input.GetKeyDown(KeyCode.A))
            {
                _camMgr.SetCamStateTo(CameraStates.BattingTP);
            }
        }
    }

    public class BattingTPView : FSMState
    {
        private CameraManager _camMgr;
        public BattingTPView(CameraManager camMgr)
        {
            _camMgr = camMgr;
            stateID = (uint)CameraStates.BattingTP;
        }

        public override void DoBeforeEntering()
        {
            _camMgr.EnableCamera(CameraID.BattingThirdPerson);
        }

        /// <summary>
        /// No key or timer leaves this state; only a SetCamStateTo or GotoPrevState call made
        /// elsewhere does.
        /// </summary>
        public override void UpdateState()
        {
        }
    }

    public class RunoutView : FSMState
    {
        private CameraManager _camMgr;
        public RunoutView(CameraManager camMgr)
        {
            _camMgr = camMgr;
            stateID = (uint)CameraStates.RunOut;
        }

        public override void DoBeforeEntering()
        {
            _camMgr.EnableCamera(CameraID.Runout);
        }

        public override void UpdateState()
        {
        }
    }

    public class KeeperView : FSMState
    {
        private CameraManager _camMgr;
        public KeeperView(CameraManager camMgr)
        {
            _camMgr = camMgr;
            stateID = (uint)CameraStates.KeperView;
        }

        public override void DoBeforeEntering()
        {
            _camMgr.EnableCamera(CameraID.KeeperView);
        }

        public override void UpdateState()
        {
        }
    }

    public class FollowCam : FSMState
    {
        public override void DoBeforeEntering()
        {
        }

        public override void UpdateState()
        {
        }
    }

    public class CheerleadersCam : FSMState
    {
        private CameraManager _camMgr;
        public CheerleadersCam(CameraManager camMgr)
        {
            _camMgr = camMgr;
            stateID = (uint)CameraStates.CheerleadersCam;
        }
        public override void DoBeforeEntering()
        {
            _camMgr.EnableCamera(CameraID.Cheerleaders);
        }

        public override void UpdateState()
        {
        }
    }

    public class FielderCelebrationsCam : FSMState
    {
        private CameraManager _camMgr;
        public FielderCelebrationsCam(CameraManager camMgr)
        {
            _camMgr = camMgr;
            stateID = (uint)CameraStates.FielderCelebrationsCam;
        }
        public override void DoBeforeEntering()
        {
            _camMgr.EnableCamera(CameraID.FielderCelebrations);
        }

        public override void UpdateState()
        {
        }
    }


    public class ReplayCam : FSMState
    {
        private CameraManager _camMgr;

        public ReplayCam(CameraManager camMgr)
        {
            _camMgr = camMgr;
            stateID = (uint)CameraStates.ReplayCam;
        }

        public override void DoBeforeEntering()
        {
            _camMgr.EnableCamera(CameraID.Replay);
        }

        public override void UpdateState()
        {
        }
    }
}

public class CameraManager : MonoBehaviour {

    /// <summary>
    /// Set by Awake, so a later-awakened instance replaces an earlier one.
    /// </summary>
    static CameraManager _instance = null;
    public GameObject sceneCamerasParant;
    public List<GameCamera> sceneCameras;
    public GameCamera currentCamera;

    public GameCamera prevCamera;
    public Vector3 ballFollowOffset = Vector3.zero;

    public float followDist = 30.0f;
    public float FollowObjectHeight = 3.0f;
    public float fovInnerCircle = 15;
    public float fovOuterCircle = 12;
    public float followCamHeight = 10;
    public float eyeFreezeTimeScale = 0.0005f;
    public float eyeFreezeRotationSpeed = 10000.0f;
    public float eyeRotaionLimit = 90f;
    /// <summary>
    /// Written every LateUpdate from the state machine; assigning it elsewhere does not change the
    /// state.
    /// </summary>
    public Privador.GameConsts.Enums.CameraStates currentCameraState;
    /// <summary>
    /// The Unity Camera behind currentCamera; needs currentCamera set, which Init does only if at
    /// least one GameCamera was found or one was assigned.
    /// </summary>
    public Camera ActiveCamera
    {
        get
        {
            return currentCamera.assosiatedCamera;
        }
    }

    public static CameraManager Instance
    {
        get
        {
            return _instance;
        }
    }

    StateMachine _cameraStates = null;

    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start () {
        InitCameraStates();
        Init();
    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update in the frame, so state changes and camera switches
        // happen once all Update scripts have run.
        _cameraStates.Update();
        currentCameraState = (Privador.GameConsts.Enums.CameraStates)_cameraStates.CurrentState.StateID;
    }

    public void EnableCamera(CameraID camID)
    {
        GameCamera newcam = GetCamera(camID);
        if (newcam != null)
        {
            // The follow target is set on newcam, which becomes currentCamera below.
            if (SingleTon<Privador.GameManager>.Instance.GameMode == GameMode.HitSixer)
            {
                //Activate camera for follow mode
                newcam.FollowObject = GameMechanics.Instance.bowlingBallObj.transform;
            }
            else
            {
                newcam.FollowObject = null;
            }
            
            // Relies on currentCamera being non-null. If newcam is already current, it is
            // deactivated then reactivated and prevCamera ends up pointing at itself.
            this.currentCamera.Activate(false);
            this.prevCamera = this.currentCamera;
            this.currentCamera = newcam;
            this.currentCamera.Activate(true);
        }
        else
        {
            // An unknown ID leaves currentCamera and prevCamera unchanged.
            Debug.LogError("Could not found the camera : " + camID.ToString() + ", please re-check the Cam IDs set to each GameCamera");
        }
    }

    /// <summary>
    /// Turns a camera on or off alongside the current one without touching currentCamera or
    /// prevCamera; an unknown ID is ignored without logging.
    /// </summary>
    public void EnableAdditionalCamera(CameraID camID, bool val)
    {
        GameCamera newcam = GetCamera(camID);
        if (newcam != null)
        {
            newcam.Activate(val);
        }
    }

    public void SetCamStateTo(Privador.GameConsts.Enums.CameraStates state)
    {
        _cameraStates.ChangeState((uint)state);
    }

    /// <summary>
    /// Hands the machine's recorded PreviousState back to ChangeState, so the camera returns to
    /// whichever state that records.
    /// </summary>
    public void GotoPrevState()
    {
        _cameraStates.ChangeState(_cameraStates.PreviousState);
    }

    public Transform FollowBall
    {
        set
        {
            // In special modes every assigned target is swapped for null, so the current camera
            // stops following anything.
            if (SingleTon<Privador.GameManager>.Instance.IsSpecialMode()) { value = null; }
            // Unity's bool conversion is false for a missing or destroyed camera, so the
            // assignment is skipped then.
            if(this.currentCamera)
            {
                this.currentCamera.FollowObject = value;
            }
        }
    }
    public bool StartCameraFollow
    {
        set
        {
            if(this.currentCamera)
            {
                this.currentCamera.StartFollowing = value;
            }
        }
    }
    void Init()
    {
        // Without a configured parent, cameras are searched under this manager's own GameObject.
        if (sceneCamerasParant == null)
            sceneCamerasParant = gameObject;

		if(sceneCamerasParant != null)
		{
			// Passing true includes inactive children, so cameras that start disabled are still
			// found; a GameCamera on the parent itself is included too.
			sceneCameras = new List<GameCamera>(sceneCamerasParant.GetComponentsInChildren<GameCamera>(true));
			for(int i=0; i<sceneCameras.Count; i++)
			{
				GameCamera gCam = sceneCameras[i];
				gCam.Init();
			}
		}
        // An inspector-assigned currentCamera is kept; otherwise the first camera found becomes
        // current, and with none found it stays null.
        if (currentCamera == null)
        {
            if(sceneCameras.Count > 0)
                currentCamera = sceneCameras[0];
        }
    }

    void InitCameraStates()
    {
        // Nine states are registered; each constructor keeps this manager so its entry can call
        // EnableCamera.
        _cameraStates = new StateMachine();

        _cameraStates.AddState(new CameraStateImpl.Default(this));
        _cameraStates.AddState(new CameraStateImpl.StadiumIntro(this));
        _cameraStates.AddState(new CameraStateImpl.BattingBroadcast(this));
        _cameraStates.AddState(new CameraStateImpl.BattingTPView(this));
        _cameraStates.AddState(new CameraStateImpl.RunoutView(this));
        _cameraStates.AddState(new CameraStateImpl.KeeperView(this));
        _cameraStates.AddState(new CameraStateImpl.CheerleadersCam(this));
        _cameraStates.AddState(new CameraStateImpl.FielderCelebrationsCam(this));
        _cameraStates.AddState(new CameraStateImpl.ReplayCam(this));
    }

    /// <summary>
    /// Linear search returning the first match, so if two cameras share a camType the later one is
    /// never returned; null when none matches.
    /// </summary>
    GameCamera GetCamera(CameraID camID)
    {
        for (int i=0;i<sceneCameras.Count;i++)
        {
            GameCamera gCam = sceneCameras[i];
            if(gCam.camType == camID)
            {
                return gCam;
            }
        }
        return null;
    }
}
