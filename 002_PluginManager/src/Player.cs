// `MyPlayer` is the class in this file.
global using MyPlayer = Player;
using UnityEngine;
using Privador;
using Privador.GameEvents;
using Privador.GameConsts.Enums;
using static DataManager;

public class Player : MonoBehaviour
{
	public StateMachine PlayersFSMObject { get { return _playerFSM; } }
	public GameObject[] Faces;
	public GameObject cap;
	public GameObject gloves;
	public GameObject helmet;
	public GameObject keeperGloves;
	public GameObject batsmanPads;
	public GameObject keeperPads;
	public GameObject body;
	public GameObject[] bats;
	public GameObject dhoniPlate;

	public GameObject otherHelmet;
	public GameObject otherCap;

	/// <summary>
	/// Each member's integer value is used as an index into Faces, so this order must match the
	/// Faces array: entry 0 is shown for the first member and entry 1 for Other.
	/// </summary>
	public enum FaceType {
		Sushanth,
		Other
	}
	public GameObject shadowPlane;
	GameObject shadowObject;

	ReleaseTheBall rball;

	public enum BowlingAIBallType {
		NO_BALL,
		WIDE,
		VALID
	}

	/// <summary>
	/// Values are cast to uint and passed to the StateMachine as state ids, and ids read back from
	/// it are cast to this enum. Members therefore match states by position, and inserting or
	/// reordering a member shifts every id after it.
	/// </summary>
	public enum PlayerAction
	{
		PA_Spawned = 0,
		PA_BowlingSideSelection,
		PA_MarkerPlacement,
		PA_DirectionSelection,
		PA_BowlingMeter,
		PA_BowlingIdle,
		PA_BowlingRun,
		PA_ReleaseBall,
		PA_FieldingIdle,
		PA_FieldingRun,
		PA_FieldingCatch,
		PA_FieldingThrow,
		PA_FielderWaitForBall,
		PA_FielderGratification,
		PA_Running,
		PA_BattingIdle,
		PA_ReadyToBat,
		PA_Batting,
		PA_BatsmanRunning,
		PA_KeepingIdle,
		PA_KeepingCatch,
		PA_BatsmanSideKeeping,
		PA_BowlingSideKeeping,
		PA_BatsmanMovement,
		PA_Bowling,
		PA_WicketStumping,
		PA_FielderAppealing,
		PA_SwipeBowling,
		PA_DirectCatch,
		PA_RunStop,
		PA_BowlingMachine,
		PA_BatsmanCelebration,
		PA_PlayerTaunt,
		PA_MAX
	};

	public enum PlayerType
	{
		PT_Default = 0,
		PT_Bowler,
		PT_Batsman,
		PT_Fielder,
		PT_Keeper,
		PT_Runner
	}

	/// <summary>
	/// Starts at PA_MAX, so the first SetStateTo call differs from it and goes through. Update then
	/// refreshes it from the state machine on each unpaused frame.
	/// </summary>
	public PlayerAction currentPlayerAction = PlayerAction.PA_MAX;

	StateMachine _playerFSM;
	PlayerType _player;
	Animator playerAnimator;

	/// <summary>
	/// The role that decides which gear is shown, which bat logic the Properties setter runs, and
	/// which state SetPlayerType starts in.
	/// </summary>
	[SerializeField] PlayerType _playerType;

	[SerializeField] private float playerScale = 0.01f;

	AIController _aiController;

	GameObject _movementDirIndication;

	/// <summary>
	/// The side last applied by ChangeBowlerSide; ResetBowlerPosition reuses it to place the bowler
	/// again.
	/// </summary>
	[SerializeField] PlayerSide bowlerCurrentSide = PlayerSide.Left;

	Vector3 directionToBatsmanPosition;

	Vector3 fieldingTargetPos;

	PlayerAnimation _playerAnimationSys;

	/// <summary>
	/// Built from this object's Animator on first access and reused after that.
	/// </summary>
	public PlayerAnimation PlayerAnimationSys {
		get {
			if (_playerAnimationSys == null) {
				_playerAnimationSys = new PlayerAnimation (GetComponent<Animator> ());
			}

			return _playerAnimationSys;
		}
	}

	GameObject numPlate1;
	GameObject numPlate2;

	PlayerPosition _playerPosition;

	// Flags to detect movement..
	bool _movedLeft;
	bool _movedRight;

	bool _DivePickUp;

	bool _isCatch;

	bool _isBoundary;

	Vector3 _ParkingSpot;

	bool _isSix;

	public Vector3 ParkingSpot{
		get{ return _ParkingSpot; }
		set{ _ParkingSpot = value; }
	}

	public bool IsBoundary{
		get{ return _isBoundary; }
		set{ _isBoundary = value; }
	}

	public bool IsSix{
		get{ return _isSix; }
		set{ _isSix = value; }
	}

	public bool IsCatch {
		get { return _isCatch; }
		set{ _isCatch = value; }
	}

	public bool DivePickUp
	{
		get { return _DivePickUp; }
		set { _DivePickUp = value; }
	}

	public PlayerPosition PlayerPosition
	{
		get { return _playerPosition; }
		set { _playerPosition = value; }
	}



	RunState _runState;

	public RunState RunState {
		get { return _runState; }
		set { _runState = value; }
	}
	int _playerId;

	public int PlayerId
	{
		get
		{
			return _playerId;
		}
		set
		{
			_playerId = value;
		}
	}
	[SerializeField] PlayerData _playerData;
	public PlayerData Properties
	{
		get
		{
			return _playerData;
		}
		set
		{
			_playerData = value;

			// Formats with at least two digits, so jersey 7 becomes "07": plate 1 gets texture 0
			// and plate 2 gets texture 7. A number like 123 gives "123", and only its first two
			// digits, 1 and 2, are used.
			string strJerseyNo = Properties.jersyNo.ToString("00");
			if (numPlate1 != null && strJerseyNo.Length > 0)
			{
				string numString = strJerseyNo.Substring(0, 1);
				int val = int.Parse(numString);
				// A digit is applied only when numTextures has an entry at that index; for
				// example, digit 9 needs at least ten textures. Otherwise the plate keeps its
				// current texture.
				if (SceneData.Instance.numTextures.Length > val) {
					numPlate1.GetComponent<Renderer> ().material.mainTexture 
					= SceneData.Instance.numTextures [val];
				}
			}
			else
			{
				numPlate1.GetComponent<Renderer> ().material.mainTexture 
				= SceneData.Instance.numTextures [0];
			}
			if (numPlate2 != null && strJerseyNo.Length > 1)
			{
				string numString = strJerseyNo.Substring(1, 1);
				int val = int.Parse(numString	);
				if (SceneData.Instance.numTextures.Length > val) {
					numPlate2.GetComponent<Renderer> ().material.mainTexture 
					= SceneData.Instance.numTextures [val];
				}
			}
			else
			{
				numPlate2.GetComponent<Renderer> ().material.mainTexture 
				= SceneData.Instance.numTextures [0];
			}	

			// Skill stats are rebuilt from the second batting and bowling parameters each time
			// data is assigned. This uses the AIController cached in Awake, so the setter must run
			// after Awake.
			_aiController.battingSkill.BuildStats (_playerData.battingParam2);

			_aiController.bowlingSkill.BuildStats (_playerData.bowlingParam2);

			// Reads _playerType, so call SetPlayerType before assigning Properties if the bat here
			// and the gear in SetFace should match the role. AI batsmen get bat 0; human batsmen
			// get the equipped bat.
			if (_playerType == PlayerType.PT_Batsman || _playerType == PlayerType.PT_Runner) {
				if (IsAIPlayer ()) {
					EnableEquippedBatForAI ();
				} else {
					EnableEquippedBat ();
				}
			}

			// Player id 7 gets the first face type, and a batsman also gets the animation call
			// with 1f. Every other id gets Other and 0f.
			if (_playerId == 7) {
				SetFace (FaceType.Sushanth);
				if (_playerType == PlayerType.PT_Batsman)
					PlayerAnimationSys.SetAsDhoni (1f);
			} else {
				SetFace (FaceType.Other);
				if (_playerType == PlayerType.PT_Batsman)
					PlayerAnimationSys.SetAsDhoni (0f);
			}
		}	
	}

	public PlayerSide BowlerCurrentSide
	{
		get
		{
			return bowlerCurrentSide;
		}
	}

	public bool FakeFileder {
		get;
		set;
	}

	/// <summary>
	/// Re-applies the digit textures to suit the model's current mirroring, using the same digit
	/// rules as the Properties setter.
	/// </summary>
	public void SetNumPlateUV(){

		string strJerseyNo = Properties.jersyNo.ToString("00");

		// A negative x scale mirrors the model, so the texture is flipped with a u scale of -1 and
		// the two digits swap plates: jersey 45 shows 5 on plate 1 and 4 on plate 2.
		if (gameObject.transform.localScale.x < 0)
		{
			numPlate1.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(-1f, 1f));
			numPlate2.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(-1f, 1f));	

			if (numPlate1 != null && strJerseyNo.Length > 1)
			{
				string numString = strJerseyNo.Substring(1, 1);
				int val = int.Parse(numString);
				if (SceneData.Instance.numTextures.Length > val) {
					numPlate1.GetComponent<Renderer> ().material.mainTexture 
					= SceneData.Instance.numTextures [val];
				}
			}
			else
			{
				numPlate1.GetComponent<Renderer> ().material.mainTexture 
				= SceneData.Instance.numTextures [0];
			}
			if (numPlate2 != null && strJerseyNo.Length > 0)
			{
				string numString = strJerseyNo.Substring(0, 1);
				int val = int.Parse(numString);
				if (SceneData.Instance.numTextures.Length > val) {
					numPlate2.GetComponent<Renderer> ().material.mainTexture 
					= SceneData.Instance.numTextures [val];
				}
			}
			else
			{
				numPlate2.GetComponent<Renderer> ().material.mainTexture 
				= SceneData.Instance.numTextures [0];
			}
		}
		else
		{
			// When the model is not mirrored, the u scale is 1 and the digits go in order, with
			// the first digit on plate 1.
			numPlate2.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1f, 1f));
			numPlate1.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1f, 1f));

			if (numPlate1 != null && strJerseyNo.Length > 0)
			{
				string numString = strJerseyNo.Substring(0, 1);
				int val = int.Parse(numString);
				if (SceneData.Instance.numTextures.Length > val) {
					numPlate1.GetComponent<Renderer> ().material.mainTexture 
					= SceneData.Instance.numTextures [val];
				}
			}
			else
			{
				numPlate1.GetComponent<Renderer> ().material.mainTexture 
				= SceneData.Instance.numTextures [0];
			}

			if (numPlate2 != null && strJerseyNo.Length > 1)
			{
				string numString = strJerseyNo.Substring(1, 1);
				int val = int.Parse(numString);
				if (SceneData.Instance.numTextures.Length > val) {
					numPlate2.GetComponent<Renderer> ().material.mainTexture 
					= SceneData.Instance.numTextures [val];
				}
			}
			else
			{
				numPlate2.GetComponent<Renderer> ().material.mainTexture 
				= SceneData.Instance.numTextures [0];
			}
		}
	}

	/// <summary>
	/// Does nothing when no child named HardShadowProjector is found.
	/// </summary>
	public void EnableShadow(bool isEnable){
		GameObject go = GlobalHelper.FindChildGameObject(transform, "HardShadowProjector", true);
		if(go){
			go.SetActive(isEnable);
		}
	}

	void SetFace(FaceType type)
	{
		int iType = (int)type;
		// Only the Faces entry whose index equals the face type's value is active; all other
		// entries are hidden.
		if(Faces != null){
			for (int i = 0; i < Faces.Length; ++i) {
				Faces [i].SetActive (iType == i);		
			}
		}
		// The Other face uses the otherCap and otherHelmet pair and hides the regular cap and
		// helmet; the other face type does the reverse. Gear by role is the same in both branches:
		// batsman, runner and keeper wear a helmet, a fielder wears a cap, and a bowler wears
		// neither.
		if (type == FaceType.Other) {

			helmet.SetActive(false);
			cap.SetActive(false);

			switch (_playerType) {
			case PlayerType.PT_Batsman:
			case PlayerType.PT_Runner:
				otherCap.SetActive (false);
				otherHelmet.SetActive (true);
				break;
			case PlayerType.PT_Bowler:
				otherCap.SetActive (false);
				otherHelmet.SetActive (false);
				break;
			case PlayerType.PT_Fielder:
				otherCap.SetActive (true);
				otherHelmet.SetActive (false);
				break;
			case PlayerType.PT_Keeper:
				otherCap.SetActive (false);
				otherHelmet.SetActive (true);
				break;
			}

			dhoniPlate.SetActive(false);

			// The face texture is chosen by nation group and by whether PlayerId is even. For
			// example, an India player with id 6 uses faceTextures[0] and one with id 5 uses
			// faceTextures[1]. Nations not listed keep the current texture.
			switch(_playerData.nation){
			case Nation.India:
			case Nation.Pakistan:
			case Nation.Bangladesh:
			case Nation.SriLanka:
			case Nation.Afghanisthan:
				Faces[iType].GetComponent<Renderer>().material.mainTexture = SceneData.Instance.faceTextures[PlayerId%2 == 0?0:1];
				break;
			case Nation.SouthAfrica:
			case Nation.Australia:
			case Nation.NewZealand:
			case Nation.England:
				Faces[iType].GetComponent<Renderer>().material.mainTexture = SceneData.Instance.faceTextures[PlayerId%2 == 0?2:3];
				break;
			case Nation.WestIndies:
				Faces[iType].GetComponent<Renderer>().material.mainTexture = SceneData.Instance.faceTextures[PlayerId%2 == 0?4:1];
				break;
			}
		} else {
			otherCap.SetActive(false);
			otherHelmet.SetActive(false);
			switch(_playerType)
			{
			case PlayerType.PT_Batsman:
			case PlayerType.PT_Runner:
				cap.SetActive (false);
				helmet.SetActive (true);
				break;
			case PlayerType.PT_Bowler:
				cap.SetActive (false);
				helmet.SetActive (false);
				break;
			case PlayerType.PT_Fielder:
				cap.SetActive (true);
				helmet.SetActive (false);
				break;
			case PlayerType.PT_Keeper:
				cap.SetActive (false);
				helmet.SetActive (true);
				break;
			}

			dhoniPlate.SetActive(true);
		}
	}
	/// <summary>
	/// Story team values below 11 are cast to Nation and use the standard team materials. Higher
	/// values pick an entry from specialJerseyData and show both number plates.
	/// </summary>
	public void SetMaterial(StoryModeNations nation){
		if((int)nation < 11){
			SetMaterial((Nation)nation);
		}else{
			numPlate1.SetActive(true);
			numPlate2.SetActive(true);
			SceneData.StoryTeamJerseyData data = null;
			switch(nation){
			case  StoryModeNations.Pune:
				data = SceneData.Instance.specialJerseyData[1];
				break;
			case  StoryModeNations.Chennai:
				data = SceneData.Instance.specialJerseyData[5];
				break;
			case  StoryModeNations.Bangaluru:
				data = SceneData.Instance.specialJerseyData[4];
				break;
			case  StoryModeNations.Punjab:
				data = SceneData.Instance.specialJerseyData[3];
				break;
			case  StoryModeNations.Hyderabad:
				data = SceneData.Instance.specialJerseyData[2];
				break;
			// Any story team not listed uses entry 0 and hides both number plates.
			default:
				data = SceneData.Instance.specialJerseyData[0];
				numPlate1.SetActive(false);
				numPlate2.SetActive(false);
				break;
			}


			if(data == null) {
				return;
			}

			// Each gear part changes only when both the object and its matching material exist;
			// otherwise it keeps its current material.
			if(body != null)
			{
				Renderer rendererComponent = body.GetComponent<Renderer>();

				if (data != null && data.jerseyMat != null)
					rendererComponent.material = data.jerseyMat;
			}
			if(helmet != null)
			{
				Renderer rendererComponent = helmet.GetComponent<Renderer> ();

				if (data != null && data.helmetMat != null)
					rendererComponent.material = data.helmetMat;
			}

			if(otherHelmet != null)
			{
				Renderer rendererComponent = otherHelmet.GetComponent<Renderer> ();

				if (data != null && data.helmetMat != null)
					rendererComponent.material = data.helmetMat;
			}

			if(batsmanPads != null)
			{
				Renderer rendererComponent = batsmanPads.GetComponent<Renderer> ();

				if (data != null && data.padsMat != null)
					rendererComponent.material = data.padsMat;
			}
			if(keeperPads != null)
			{
				Renderer rendererComponent = keeperPads.GetComponent<Renderer> ();

				if (data != null && data.padsMat != null)
					rendererComponent.material = data.shoeMat;
			}

			if(cap != null)
			{
				Renderer rendererComponent = cap.GetComponent<Renderer> ();

				if (data != null && data.jerseyMat != null)
					rendererComponent.material = data.jerseyMat;
			}

			if(otherCap != null)
			{
				Renderer rendererComponent = otherCap.GetComponent<Renderer> ();

				if (data != null && data.jerseyMat != null)
					rendererComponent.material = data.jerseyMat;
			}
		}
	}
	/// <summary>
	/// Applies the team materials from SceneData to each gear object that exists. The jersey
	/// material also goes on cap, otherCap and gloves. When no data comes back, nothing changes.
	/// </summary>
	public void SetMaterial(Nation nation){
		SceneData.TeamJerseyData data = SceneData.Instance.GetTeamMaterials (nation);

		if(body != null)
		{
			Renderer rendererComponent = body.GetComponent<Renderer>();

			if (data != null && data.jerseyMat != null)
				rendererComponent.material = data.jerseyMat;
		}
		if(helmet != null)
		{
			Renderer rendererComponent = helmet.GetComponent<Renderer> ();

			if (data != null && data.helmetMat != null)
				rendererComponent.material = data.helmetMat;
		}

		if(otherHelmet != null)
		{
			Renderer rendererComponent = otherHelmet.GetComponent<Renderer> ();

			if (data != null && data.helmetMat != null)
				rendererComponent.material = data.helmetMat;
		}

		if(batsmanPads != null)
		{
			Renderer rendererComponent = batsmanPads.GetComponent<Renderer> ();

			if (data != null && data.padsMat != null)
				rendererComponent.material = data.padsMat;
		}
		if(keeperPads != null)
		{
			Renderer rendererComponent = keeperPads.GetComponent<Renderer> ();

			if (data != null && data.padsMat != null)
				rendererComponent.material = data.shoeMat;
		}

		if(cap != null)
		{
			Renderer rendererComponent = cap.GetComponent<Renderer> ();

			if (data != null && data.jerseyMat != null)
				rendererComponent.material = data.jerseyMat;
		}

		if(otherCap != null)
		{
			Renderer rendererComponent = otherCap.GetComponent<Renderer> ();

			if (data != null && data.jerseyMat != null)
				rendererComponent.material = data.jerseyMat;
		}


		if(gloves != null)
		{
			Renderer rendererComponent = gloves.GetComponent<Renderer> ();

			if (data != null && data.jerseyMat != null)
				rendererComponent.material = data.jerseyMat;
		}
	}

	//! Transition this player to a specific state.
	/*!
	 *  \param state PlayerAction that needs to be applied to this player.
	 */
	public void SetStateTo(PlayerAction state)
	{
		// Without a state machine the request is ignored.
		if (_playerFSM == null)
			return;

		// A request for the state already cached is ignored, so that state is not entered again.
		// This relies on currentPlayerAction matching the machine, which Update keeps in step.
		if (currentPlayerAction != state)
		{
			_playerFSM.ChangeState((uint)state);
			currentPlayerAction = state;

			// Slip fielders log each state change to the console.
			if (IsSlipFielder)
				Debug.Log (state.ToString ());
		}
	}

	public bool IsSlipFielder {
		get;
		set;
	}

	public PlayerAction GetPreviousState()
	{
		return (PlayerAction)_playerFSM.PreviousState;
	}

	//! Get the current player's action
	public PlayerAction CurrentPlayerAction
	{
		get
		{
			// Read directly from the state machine, unlike the currentPlayerAction field, which
			// can lag until the next unpaused Update.
			return (PlayerAction)_playerFSM.CurrentState.StateID;
		}
	}

	/// <summary>
	/// Delegates to the AIController, which picks a value for the property type, optionally
	/// narrowed by ball length and direction; both default to NONE.
	/// </summary>
	public float GetRandomValue(AIController.PropertyType type, BallLength len = BallLength.NONE, BallDirection dir = BallDirection.NONE){
		return _aiController.PickValue (type, len, dir);
	}

	/// <summary>
	/// Changes state on the machine directly rather than through SetStateTo, so currentPlayerAction
	/// catches up only on the next unpaused Update.
	/// </summary>
	public void GotoPrevState()
	{
		_playerFSM.ChangeState (_playerFSM.PreviousState);
	}

	//! Get this player's type.
	public PlayerType playerType
	{
		get
		{
			return _playerType;
		}
	}

	//! Give this gameObject a player type.
	public void SetPlayerType(PlayerType type)
	{
		_playerType = type;

		// Each role shows its own gear, hides the bats for non-batting roles and moves the state
		// machine to its starting state. Gear objects that are missing are skipped.
		switch (type)
		{
		case PlayerType.PT_Batsman:
		case PlayerType.PT_Runner:
			{
				if(cap != null){cap.SetActive(false);}
				if (helmet != null) { helmet.SetActive (true); }
				if(keeperGloves != null) { keeperGloves.SetActive (false); }
				if(batsmanPads != null) { batsmanPads.SetActive (true); }
				if(keeperPads != null) { keeperPads.SetActive (false); }
				if(gloves != null){gloves.SetActive(true);}
				// Batsman and runner both show the equipped bat. The animation batsman id is 1 for
				// a runner and 0 otherwise.
				EnableEquippedBat ();
				SetStateTo(PlayerAction.PA_Spawned);
				if(type == PlayerType.PT_Runner)
					PlayerAnimationSys.SetBatsmanID (1);
				else
					PlayerAnimationSys.SetBatsmanID (0);
			}
			break;

		case PlayerType.PT_Bowler:
			{
				if(cap != null){cap.SetActive(false);}
				if(gloves != null){gloves.SetActive(false);}
				if (helmet != null) { helmet.SetActive (false); }
				if(keeperGloves != null) { keeperGloves.SetActive (false); }
				if(batsmanPads != null) { batsmanPads.SetActive (false); }
				if(keeperPads != null) { keeperPads.SetActive (false); }
				if(bats.Length > 0) {
					for(int i = 0; i < bats.Length; ++i)
					{
						bats [i].SetActive (false);
					}
				}
				SetStateTo(PlayerAction.PA_Spawned);
				// A newly assigned bowler is always placed on the left side, which also moves the
				// runner.
				ChangeBowlerSide(PlayerSide.Left);
			}
			break;

		case PlayerType.PT_Fielder:
			{
				if(cap != null){cap.SetActive(true);}
				if(gloves != null){gloves.SetActive(false);}
				if (helmet != null) { helmet.SetActive (false); }
				if(keeperGloves != null) { keeperGloves.SetActive (false); }
				if(batsmanPads != null) { batsmanPads.SetActive (false); }
				if(keeperPads != null) { keeperPads.SetActive (false); }
				if(bats.Length > 0) {
					for(int i = 0; i < bats.Length; ++i)
					{
						bats [i].SetActive (false);
					}
				}
				SetStateTo(PlayerAction.PA_Spawned);
			}
			break;

		case PlayerType.PT_Keeper:
			{
				if(cap != null){cap.SetActive(false);}
				if(gloves != null){gloves.SetActive(false);}
				if (helmet != null) { helmet.SetActive (true); }
				if(keeperGloves != null) { keeperGloves.SetActive (true); }
				if(batsmanPads != null) { batsmanPads.SetActive (false); }
				if(keeperPads != null) { keeperPads.SetActive (true); }
				if(bats.Length > 0) {
					for(int i = 0; i < bats.Length; ++i)
					{
						bats [i].SetActive (false);
					}
				}
				// A keeper starts in KeepingIdle rather than Spawned.
				SetStateTo(PlayerAction.PA_KeepingIdle);
			}
			break;

		case PlayerType.PT_Default:
		default:
			break;
		}

	}

	//! Enable the required bat
	public void EnableEquippedBat()
	{
		// Special mode always uses bat 0. An id outside the array leaves every bat hidden. With
		// EquippedBatId 2 and four bats, only bats[2] is shown.
		int batId = StoreManager.Instance.EquippedBatId;

		if(GameManager.Instance.IsSpecialMode()){
			batId = 0;
		}
		if(bats != null)
		{
			for(int i = 0; i < bats.Length; ++i)
			{
				bats[i].SetActive(i == batId);
			}
		}
	}

	/// <summary>
	/// AI batsmen get bat 0 unless another index is passed.
	/// </summary>
	public void EnableEquippedBatForAI(int equippedBat = 0)
	{
		for(int i = 0; i < bats.Length; ++i)
		{
			bats[i].SetActive(i == equippedBat);
		}
	}

	public void SetAsAIPlayer(bool isAI){
		if(_aiController != null){
			_aiController.isAIPlayer = isAI;
		}
	}

	/// <summary>
	/// A player without an AIController counts as human.
	/// </summary>
	public bool IsAIPlayer(){
		if(_aiController != null){
			return _aiController.isAIPlayer;
		}
		return false;
	}

	public GameMechanics.ShotTiming GetBatsmanTiming(){
		// During the bowling tutorial the AI batsman's timing is always MISS; otherwise the
		// batting skill picks the timing.
		if (GameManager.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.activeTutorial == TutorialType.Bowling) {
			return GameMechanics.ShotTiming.MISS;
		}
		return _aiController.battingSkill.PickTiming ();
	}

	public BatsmanSwipeEvent GetBatsmanSwipe(){
		// During the bowling tutorial the swipe is always Up; otherwise the batting skill picks a
		// direction using the AIController.
		if (GameManager.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.activeTutorial == TutorialType.Bowling) {
			return new BatsmanSwipeEvent (SwipeDirection.Up);
		}
		return new BatsmanSwipeEvent (_aiController.battingSkill.PickDirection (_aiController));
	}

	public float GetRunningSpeed(){
		return _aiController.fielderSpeed;
	}

	public float GetFeilderRange(){
		return _aiController.fielderRange;
	}

	public void SetBattingPercentage(float percentile){
		_aiController.battingSkill.BuildStats (percentile);
	}

	public void SetBowlingPercentage(float percentile){
		_aiController.bowlingSkill.BuildStats (percentile);
	}

	public BowlingAIBallType GetBowlingAIBallType(){
		return _aiController.bowlingSkill.BallType ();
	}

	public float GetBowlingControlSpeed(){
		
		// In the bowling tutorial the speed is fixed: 2 while in BOWLING_WAIT and 0.4 in any other
		// tutorial state. Otherwise the bowling skill's speed is used.
		if(SingleTon<TutorialManager>.Instance.activeTutorial == TutorialType.Bowling){
			if(SingleTon<TutorialManager> .Instance.IsBowlingState(
				TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.BOWLING_WAIT)) {
				return 2f;
			}
			return 0.4f;
		}
		return _aiController.bowlingSkill.Speed;
	}

	public float GetSwingControlSpeed(){
		return _aiController.bowlingSkill.Swing;
	}

	public Vector3 FielderDirection {
		get {
			return directionToBatsmanPosition;
		}

		set {
			directionToBatsmanPosition = value;
		}
	}

	public float TimeLeft {
		get {
			return timeLeft;
		}

		set {
			timeLeft = value;
		}
	}

	public Vector3 FieldingTarget {
		get {
			return fieldingTargetPos;
		}

		set {
			fieldingTargetPos = value;
		}
	}

	public float BattingSkill{
		get{
			return _aiController.battingSkill.Rating;
		}
	}

	public float BowlingRating{
		get{
			return _aiController.bowlingSkill.Rating;
		}
	}
	
	public void Move(float direction)
	{
		float deltaTime;
		// The movement tutorial uses unscaled time, so the batsman still moves when the time scale
		// is slowed or stopped.
		if(SingleTon<TutorialManager>.Instance.currentState == TutorialStates.BatsManMovementTutorial){
			deltaTime = Time.unscaledDeltaTime;
		}else{
			deltaTime = Time.deltaTime;
		}
		// The step is direction × deltaTime × 1.5, so a direction of 1 over a 0.02 s frame moves
		// 0.03 units.
		transform.Translate (transform.right * direction * deltaTime * 1.5f);

		float xPos = transform.position.x;
		// x is clamped between the FullLength marker's x + 0.5 and the ShortLength marker's x −
		// 0.2; y and z keep their values.
		xPos = Mathf.Clamp(xPos, SceneData.Instance.GetTransform("FullLength").position.x + 0.5f, 
			SceneData.Instance.GetTransform("ShortLength").position.x - 0.2f);
		transform.position = new Vector3(xPos, transform.position.y, transform.position.z);
	}
	float timeLeft;

	/// <summary>
	/// Feeds the animator the user's swipe, the ball's length type and direction, and a random shot
	/// pick, so the batting animation follows the delivery.
	/// </summary>
	public void SetBattingAnimParams()
	{
		PlayerAnimationSys.SetPlayerState (PlayerAction.PA_Batting);
		PlayerAnimationSys.SetDirection ((int)GameMechanics.Instance.UserSwipeInput);
		PlayerAnimationSys.SetHeight ((int)GameMechanics.Instance.CurrentBallLengthType);
		PlayerAnimationSys.SetAngle ((int)GameMechanics.Instance.CurBallDir);
		PlayerAnimationSys.SetRandomShot ();
	}

	public void InvokeBattingBall()
	{		
		// Invoke calls by method name after FrameTimeToPlayBattingAnim seconds, so renaming
		// EnableBattingBall breaks this without a compile error.
		this.Invoke ("EnableBattingBall", PlayerActionImp.FrameTimeToPlayBattingAnim);
	}

	public void EnableBattingBall()
	{
		GameMechanics.Instance.EnableBattingBall();
	}

	public void EnableMovementIndication(bool val) 
	{

		// On the first call the indicator is created from the BatsmanMoveIndication resource and
		// parented to this player at local offset (0.2, 0.5, 0). Later calls only toggle the same
		// object.
		if(_movementDirIndication == null)
		{
			_movementDirIndication = Instantiate(Resources.Load("BatsmanMoveIndication") as GameObject, transform.position, Quaternion.identity) as GameObject;
			// Add the Indication as a child of this player
			if(_movementDirIndication != null)
			{
				_movementDirIndication.transform.SetParent(transform);
				_movementDirIndication.GetComponent<RectTransform>().localPosition = new Vector3(0.2f, 0.5f, 0.0f);
				// Enable or disable based on user require
				_movementDirIndication.SetActive(val);
			}
			else
			{
				Debug.Log("Could not instantiate movementIndication...Please check");
			}
		}
		else
		{
			_movementDirIndication.SetActive(val);
		}
	}

	//! Update the bowling side
	/*!
	\param Side that the bowler is to bowl from.
	*/
	public void ChangeBowlerSide(PlayerSide sideToChange)
	{
		// Only a bowler is moved. The position comes from SceneData by bowling style, side and
		// whether the bowler is AI, and the rotation is reset to zero.
		if (_playerType == PlayerType.PT_Bowler)
		{
			transform.position = SceneData.Instance.GetBowlerPos(Properties.bowlingStyle, sideToChange, IsAIPlayer());
			transform.eulerAngles = new Vector3 (0, 0, 0);
	
			// The new side is stored before the runner is repositioned, so the stored side and the
			// runner position stay consistent.
			bowlerCurrentSide = sideToChange;

			// Update the runner pos..
			PlayerManagement.Instance.UpdateRunnerPos();
		}
	}

	//! Reset the player position based on the bowling side.
	/*!
	\param None.
	*/
	public void ResetBowlerPosition()
	{
		// Places the bowler again at the position for the stored side.
		transform.position = SceneData.Instance.GetBowlerPos(Properties.bowlingStyle, bowlerCurrentSide, IsAIPlayer());
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.y); 
	}

	//! Stop the bowling meter
	public void ResetTimer()
	{
		// Stops the timer on this object's ReleaseTheBall component.
		GetComponent<ReleaseTheBall>().StartTimer = false;
	}

	//! Register all the player actions with the FSM
	void RegisterStates()
	{
		// Each state object receives this player as its owner. The machine looks states up by the
		// ids that SetStateTo passes.
		_playerFSM.AddState(new PlayerActionImp.Spawned(this));
		_playerFSM.AddState(new PlayerActionImp.BowlingSideSelection(this));
		_playerFSM.AddState(new PlayerActionImp.MarkerPlacement(this));
		_playerFSM.AddState(new PlayerActionImp.DirectionSelection(this));
		_playerFSM.AddState(new PlayerActionImp.BattingIdle(this));
		_playerFSM.AddState(new PlayerActionImp.BowlingIdle(this));
		_playerFSM.AddState(new PlayerActionImp.BowlingMeter(this));
		_playerFSM.AddState(new PlayerActionImp.BowlingRun(this));
		_playerFSM.AddState(new PlayerActionImp.ReleaseBall(this));
		_playerFSM.AddState(new PlayerActionImp.FieldingIdle(this));
		_playerFSM.AddState(new PlayerActionImp.FieldingRun(this));
		_playerFSM.AddState(new PlayerActionImp.FielderWaitForBall(this));
		_playerFSM.AddState(new PlayerActionImp.FieldingThrow(this));
		_playerFSM.AddState(new PlayerActionImp.ReadyToBat(this));
		_playerFSM.AddState(new PlayerActionImp.Batting(this));
		_playerFSM.AddState(new PlayerActionImp.BatsmanRunning(this));
		_playerFSM.AddState(new PlayerActionImp.KeepingIdle(this));
		_playerFSM.AddState(new PlayerActionImp.KeepingCatch(this));
		_playerFSM.AddState(new PlayerActionImp.FieldingCatch(this));
		_playerFSM.AddState(new PlayerActionImp.BatsmanSideKeeping(this));
		_playerFSM.AddState(new PlayerActionImp.BowlingSideKeeping(this));
		_playerFSM.AddState(new PlayerActionImp.BatsmanMovement(this));
		_playerFSM.AddState (new PlayerActionImp.Bowling (this));
		_playerFSM.AddState (new PlayerActionImp.SwipeBowling (this));
		_playerFSM.AddState(new PlayerActionImp.FielderGratification(this));
		_playerFSM.AddState(new PlayerActionImp.WicketStumping(this));
		_playerFSM.AddState(new PlayerActionImp.FielderAppealing(this));
		_playerFSM.AddState(new PlayerActionImp.FielderStopRun(this));
		_playerFSM.AddState(new PlayerActionImp.BowlingMachine(this));

		// Entering Spawned here takes effect only when the cached action differs, for example
		// while it still holds PA_MAX.
		SetStateTo(PlayerAction.PA_Spawned);
	}

	void Awake()
	{
		// Builds the state machine and caches components here; states are added later in Start.
		// The Properties setter and the AI getters depend on _aiController being cached here.
		_playerFSM = new StateMachine();
		playerAnimator = GetComponent<Animator>();
		_aiController = GetComponent<AIController>();

		// The shadow is a separate scene object rather than a child, so OnEnable, OnDisable and
		// Update manage its visibility and position by hand.
		shadowObject = GameObject.Instantiate(shadowPlane) as GameObject;
		rball = GetComponent<ReleaseTheBall>();


		// The number plate children are found by name, so these names must match the model
		// hierarchy.
		numPlate1 = GlobalHelper.FindChildGameObject(transform, "Numbe_L_geo",true);
		numPlate2 = GlobalHelper.FindChildGameObject(transform, "Numbe_R_geo",true);
	}

	void Start()
	{
		RegisterStates();
		// Starts with the Other face until assigning Properties picks a face.
		SetFace (FaceType.Other);
	}

	void OnEnable()
	{
		if(shadowObject){
			shadowObject.SetActive(true);
		}	
	}

	void OnDisable()
	{
		if(shadowObject){
			shadowObject.SetActive(false);
		}
	}

	void Update()
	{
		
		if(shadowObject)
		{
			// The shadow follows the hip, which the animation moves away from the root, and sits
			// at y 0.01, just above the ground.
			Vector3 shadowPosition = rball.HipTransfrom.transform.position;
			shadowPosition.y = 0.01f;
			shadowObject.transform.position = shadowPosition;	
		}

		// While the ball is paused, the state machine is not updated and the cached action is not
		// refreshed, but the shadow keeps following.
		if (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.PAUSED)
			return;

		if (_playerFSM != null)
		{
            _playerFSM.Update();
        }
		// Keeps the cached action in step with transitions made inside states or by GotoPrevState.
		currentPlayerAction = CurrentPlayerAction;

	}

	/// <summary>
	/// Returns the first batting parameter; the second one feeds the skill stats in the Properties
	/// setter.
	/// </summary>
	public float GetBattingParam()
	{
		return Properties.battingParam1;
	}

	public float GetBowlingParam()
	{
		return Properties.bowlingParam1;
	}

	// Where the model is seen: the hip, which the animation moves away from the root.
	public Vector3 GetVisualPosition()
	{
		return rball.HipTransfrom.transform.position;
	}

	void ThrowBall()
	{
		// Returns the fielder to FieldingIdle through SetStateTo.
		SetStateTo (PlayerAction.PA_FieldingIdle);
	}

	void OnDrawGizmos()
	{
		// Editor-only gizmo: a line from the player to a fixed world point.
		Gizmos.DrawLine(transform.position, new Vector3(-9.039f, 0.03f, 7.592f));

		if (_playerFSM == null)
			return;

		
		Gizmos.color = Color.blue;

		// During FieldingRun, a blue sphere of radius 1 marks the fielding target.
		if (_playerFSM.StateID == (uint)PlayerAction.PA_FieldingRun)
		{
			Gizmos.DrawSphere(FieldingTarget, 1f);		
		}
	}
}
