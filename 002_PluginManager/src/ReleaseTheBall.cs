/*
 * Public actions for a player that holds, releases and throws the ball. Start finds the player,
 * the dummy ball under the wrist, and the hip and left-hand bones. InitBall hands the real release
 * to GameMechanics. ThrowBall either throws straight at the nearer stumps, starting a countdown
 * whose expiry in Update breaks the wicket, or throws to the keeper or bowler at that end and sets
 * them to stumping.
 */
using UnityEngine;

using Privador.GameConsts.Enums;

public class ReleaseTheBall : MonoBehaviour
{
	public Transform wristPosTransfrom;
	public Transform leftWristPos;
	private Transform hipTransfrom;
	private MyPlayer _player;
	private GameObject _ball ;
	/// <summary>
	/// Seconds until a direct throw reaches the stumps, as returned by FeilderThrow; counted down
	/// in Update.
	/// </summary>
	private float timer ; 
	public bool StartTimer = false;

	public Transform HipTransfrom
	{
		get
		{
			return hipTransfrom;
		}
	}

	public float ThrowTimeLeft
	{
		get
		{
			return timer;
		}
	}

	public void Start()
	{
		_player = GetComponent<MyPlayer>();
		// The dummy ball is looked up under the right wrist; EnableFakeBall skips it if it was not
		// found.
		_ball = GlobalHelper.FindChildGameObject(wristPosTransfrom, "Ball");
		GameObject hip = GlobalHelper.FindChildGameObject(transform, "I_R_Spline_01");
		if(hip != null)
			hipTransfrom = hip.transform;
		// The inspector value of leftWristPos is kept unless a child "L_Extra_J" is found.
		GameObject leftWrist = GlobalHelper.FindChildGameObject(transform, "L_Extra_J");   // Left hand check
		if (leftWrist != null)
			leftWristPos = leftWrist.transform;
	}

    public void PlaceBallInLeftHand(bool enable)
    {
        if (enable)
        {
            // Reparenting with worldPositionStays false makes the offset local to the hand; moving
            // the ball back puts it at the wrist's origin.
            _ball.transform.SetParent(leftWristPos, false);
            _ball.transform.localPosition = new Vector3(0.043f, -0.032f, -0.118f);
        }
        else
        {
            _ball.transform.SetParent(wristPosTransfrom, false);
            _ball.transform.localPosition = new Vector3(0, 0, 0);
        }
    }
	public void EnableFakeBall(bool isEnable)
	{
		if (_ball)
		{
			_ball.SetActive(isEnable); 

		}

	}
	public void InitBall()
	{
		// Switches this player to the fielder type, then releases the ball from the wrist's world
		// position.
		_player.PlayerAnimationSys.SetPlayerType(MyPlayer.PlayerType.PT_Fielder);
		GameMechanics.Instance.ReleaseTheBall(wristPosTransfrom.position);
		GameMechanics.Instance.PlayAudio(Privador.ResourceMgr.Audio.BowlingMachineRelease);

	}

	public void DummyEvent()
	{
		// Clears the ball state to NONE and sends the keeper to keeping idle.
		GameMechanics.Instance._ballMovementScriptObj.curBallState = BallMovement.BallState.NONE;
        PlayerManagement.Instance.keeper.SetStateTo(MyPlayer.PlayerAction.PA_KeepingIdle);

    }
	public void StartStump()
	{
		GameMechanics.Instance.IsBatsmanGoingOut = true;
	}
	public void RunOutTime()
	{
		GameMechanics.Instance.IsBatsmanGoingOut = true;
		GameMechanics.Instance.batsmanWentOut = true ;
		// StopRunOut clears both flags 1.5 seconds later; Invoke finds it by name, so renaming
		// that method breaks this call.
		Invoke("StopRunOut", 1.5f);

	}
	public void StopRunOut()
	{
		GameMechanics.Instance.IsBatsmanGoingOut = false;
		GameMechanics.Instance.batsmanWentOut = false ;

	}

	public void LookTowards()
	{
		Vector3 stumpsPos;
		if (GameMechanics.Instance.IsBowlideSideStump)
		{
			stumpsPos = SceneData.Instance.BowlingStumpsPos;
		}
		else 
		{
			stumpsPos = SceneData.Instance.BattingStumpsPos ;
		}

		// Uses this player's own height so LookAt turns it only about the vertical axis.
		stumpsPos.y = transform.position.y;

		transform.LookAt(stumpsPos);
	}

	public void ThrowBall()
	{
		bool isdirect = false;
		bool bowlingSide = false;

		// && binds tighter than ||, so the throw is direct whenever the bowler is running, or when
		// the batsman runs and this player is within 0.4 of singleRadius of the batting stumps (8
		// units for a radius of 20).
		if (Vector3.Distance(transform.position, SceneData.Instance.BattingStumpsPos) < SingleTon<ScoreManager>.Instance.singleRadius * 0.4f && PlayerManagement.Instance.currentBatsman.RunState == RunState.Running || PlayerManagement.Instance.currentBowler.RunState == RunState.Running)
		{
			isdirect = true;
		}
		else
		{
			isdirect = false;
		}

		//To lookAt stumping

		Vector3 battingStumps = SceneData.Instance.BattingStumpsPos;
		float battingDistance = Vector3.Distance(transform.position ,battingStumps);

		Vector3 bowlingStumps = SceneData.Instance.BowlingStumpsPos;
		float bowlingDistance = Vector3.Distance(transform.position ,bowlingStumps);

		// The bowling end is chosen only when its stumps are strictly nearer; ties go to the
		// batting end.
		bowlingSide = battingDistance > bowlingDistance ;

		if(bowlingSide)
			GameMechanics.Instance.SetBowlingSideStumping();

		// The keeper and the bowler throw directly, as does any fielder when isdirect holds.
		if (isdirect || gameObject == PlayerManagement.Instance.keeper.gameObject || gameObject == PlayerManagement.Instance.currentBowler.gameObject)
		{
			LookTowards();

			Vector3 fielderTarget;

			if(bowlingSide)
			{
				fielderTarget = bowlingStumps;

			}
			else
			{
				fielderTarget = battingStumps;

			}

			fielderTarget.y = 0.3f;

			// The returned flight time is what Update counts down before breaking the wicket.
			timer = GameMechanics.Instance._ballMovementScriptObj.FeilderThrow(wristPosTransfrom.position, fielderTarget, BallMovement.BallState.DIRECT_TROW);
			StartTimer = true;
		}
		else
		{
			// Indirect throw: aimed at the receiver's FieldingTarget at the height of the
			// receiver's own wrist; the flight time becomes the receiver's TimeLeft before it
			// switches to stumping.
			Vector3 fielderTarget;

			if(bowlingSide)
			{
				fielderTarget = PlayerManagement.Instance.currentBowler.FieldingTarget;
				fielderTarget.y = PlayerManagement.Instance.currentBowler.GetComponent<ReleaseTheBall>().wristPosTransfrom.position.y;
				PlayerManagement.Instance.currentBowler.TimeLeft = GameMechanics.Instance._ballMovementScriptObj.FeilderThrow(wristPosTransfrom.position, fielderTarget, BallMovement.BallState.FIELDER_TO_TARGET);
				PlayerManagement.Instance.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_WicketStumping);
			}
			else
			{
				fielderTarget = PlayerManagement.Instance.keeper.FieldingTarget;
				fielderTarget.y = PlayerManagement.Instance.keeper.GetComponent<ReleaseTheBall>().wristPosTransfrom.position.y;
				PlayerManagement.Instance.keeper.TimeLeft = GameMechanics.Instance._ballMovementScriptObj.FeilderThrow(wristPosTransfrom.position, fielderTarget, BallMovement.BallState.FIELDER_TO_TARGET);
				PlayerManagement.Instance.keeper.SetStateTo(MyPlayer.PlayerAction.PA_WicketStumping);
			}
		}
	}

	public void AttachBall()
	{
		GameMechanics.Instance._ballMovementScriptObj.SetParent(wristPosTransfrom);
	}

	void Update()
	{
		if(StartTimer)
		{
			timer -= Time.deltaTime;
			// Fires once the countdown passes -0.05, e.g. a 1.2 second flight fires after about
			// 1.25 seconds.
			if(timer < -0.05f)
			{
				GameMechanics.Instance.PlayStumps(1);
				GameMechanics.Instance.PlayAudio(13);
				// The hit counts as a run out only if either batsman is running; otherwise
				// WicketType keeps its earlier value.
				if(PlayerManagement.Instance.Runner.RunState == RunState.Running || PlayerManagement.Instance.currentBatsman.RunState == RunState.Running)
				{
					GameMechanics.Instance.WicketType = WicketType.Runout;
				}
				GameMechanics.Instance._ballMovementScriptObj.BallOnCollision(GameMechanics.Instance._ballMovementScriptObj.transform.position, Vector3.one, 0.1f, BallMovement.BallState.WICKET_HIT);
				// Schedules the ball reset for 2 seconds later and stops the countdown so this
				// block runs once per throw.
				GameMechanics.Instance._ballMovementScriptObj.InvokeResetSequence(2.0f);
				timer = 0.0f;
				StartTimer = false;
			}
		}
	}
}
