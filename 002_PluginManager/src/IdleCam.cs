/*
 * Drives the idle and intro camera sequence before a delivery from animator states, where each
 * state's type number selects what happens on entry, update and exit. Entry shows or clears the
 * batsman, bowler and runner intro labels with star ratings, and types 1 and 2 may start idle
 * commentary. Exit clears both labels, then either sets random animator floats that choose the
 * next idle variant, or places players in their idle poses and advances the in-game state. Type 6
 * also corrects the batsman's and runner's yaw each frame in one game type.
 */
using UnityEngine;
using Privador.GameConsts.Enums;

public class IdleCam : StateMachineBehaviour
{
    /// <summary>
    /// Set per animator state; values 0-3, 5-9 and 11 have handling, and any other value only
    /// clears both intro labels on exit.
    /// </summary>
    public int type;

    /// <summary>
    /// Hashed once so the SetFloat calls on exit need no string lookup.
    /// </summary>
    private int RFac_AnimID = Animator.StringToHash("RFac");

    private int RFactor1_AnimID = Animator.StringToHash("RFactor1");

    private int RFactor2_AnimID = Animator.StringToHash("RFactor2");

    private int RFactor3_AnimID = Animator.StringToHash("RFactor3");

    /// <summary>
    /// Static, so one value is shared by every IdleCam instance; set when a type 6 state exits.
    /// </summary>
    static bool IsNextTime = false;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

        switch (type)
        {
            // Batsman intro: shows the current batsman's name and stars and clears the runner
            // label, so only one label is visible.
            case 0:
                {
                    int StarCount = (int)SingleTon<Privador.GameManager>.Instance.GetStarsByRating( PlayerManagement.Instance.currentBatsman.GetBattingParam());
                    HUD.Instance.EnablePlayerIntroLabel(PlayerManagement.Instance.currentBatsman.Properties.GetName(), StarCount);
                    HUD.Instance.EnableRunnerIntroLabel(string.Empty, 0);
                    break;
                }

            // Bowler intro: the label is shown outside Story and Series modes, and in Story mode
            // only when the current challenge is not a batting one; Series mode never shows it.
            case 1:
                {
                    int StarCount = (int)SingleTon<Privador.GameManager>.Instance.GetStarsByRating(PlayerManagement.Instance.currentBowler.GetBowlingParam());
                    if (SingleTon<Privador.GameManager>.Instance.GameMode != GameMode.Story && SingleTon<Privador.GameManager>.Instance.GameMode != GameMode.Series) 
                    {
                        HUD.Instance.EnablePlayerIntroLabel(PlayerManagement.Instance.currentBowler.Properties.GetName(), StarCount);
                    } 
                    else if(SingleTon<Privador.GameManager>.Instance.GameMode == GameMode.Story && !SingleTon<StoryModeManager>.Instance.currentStoryChallenge.IsBattingChallenge())
                    {
                        HUD.Instance.EnablePlayerIntroLabel(PlayerManagement.Instance.currentBowler.Properties.GetName(), StarCount);
                    }

                    HUD.Instance.EnableRunnerIntroLabel(string.Empty, 0);
                    // Overs arrive as strings and are parsed and rounded; e.g. 20 overs with
                    // "19.2" bowled gives 20 - 19 = 1, which takes the last-over branch.
                    int numOfOvers = Mathf.RoundToInt(float.Parse(SingleTon<SessionManager>.Instance.GetNumberOfOvers()));
                    int totalOversBowled = Mathf.RoundToInt(float.Parse(SingleTon<SessionManager>.Instance.GetTotalOversBowled()));

                    // In the last over, half the time (even roll of 0-99) plays the IDLE_7
                    // comment, otherwise the generic idle comment.
                    if (numOfOvers - totalOversBowled == 1)
                    {
                        int rnd = UnityEngine.Random.Range(0, 100);
                        if(rnd % 2 == 0)
                        {
                            InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.IDLE_7);
                        }
                        else { playIdleAudio(); }
                    }    
                    else
                    {
                        // Outside the last over, idle commentary plays only once the batting side
                        // has scored at least one run.
                        int score = SingleTon<SessionManager>.Instance.GetCurrentBattingTeamScore();
                        if (score >= 1)
                        {
                            playIdleAudio();
                        }
                    }
                   
                    break;
                }

            // Same entry as type 1; the two types differ only in the RFactor2 value they set for
            // spin bowlers on exit.
            case 2:
                {
                    int StarCount = (int)SingleTon<Privador.GameManager>.Instance.GetStarsByRating(PlayerManagement.Instance.currentBowler.GetBowlingParam());

                    if (SingleTon<Privador.GameManager>.Instance.GameMode != GameMode.Story && SingleTon<Privador.GameManager>.Instance.GameMode != GameMode.Series)
                    {
                        HUD.Instance.EnablePlayerIntroLabel(PlayerManagement.Instance.currentBowler.Properties.GetName(), StarCount);
                    }
                    else if (SingleTon<Privador.GameManager>.Instance.GameMode == GameMode.Story && !SingleTon<StoryModeManager>.Instance.currentStoryChallenge.IsBattingChallenge())
                    {
                        HUD.Instance.EnablePlayerIntroLabel(PlayerManagement.Instance.currentBowler.Properties.GetName(), StarCount);
                    }

                    HUD.Instance.EnableRunnerIntroLabel(string.Empty, 0);
                    int numOfOvers = Mathf.RoundToInt(float.Parse(SingleTon<SessionManager>.Instance.GetNumberOfOvers()));
                    int totalOversBowled = Mathf.RoundToInt(float.Parse(SingleTon<SessionManager>.Instance.GetTotalOversBowled()));

                    if (numOfOvers - totalOversBowled == 1)
                    {
                        int rnd = UnityEngine.Random.Range(0, 100);
                        if (rnd % 2 == 0)
                        {
                            InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.IDLE_7);
                        }
                        else { playIdleAudio(); }
                    }
                    else
                    {
                        int score = SingleTon<SessionManager>.Instance.GetCurrentBattingTeamScore();
                        if (score >= 1)
                        {
                            playIdleAudio();
                        }
                    }
                    break;
                }
            // Nothing on entry; this type's work happens on exit.
            case 3:
                {
                    break;
                }
            // Runner intro, mirroring type 0 with the labels swapped; types 7 and 8 match on entry
            // and have no exit step beyond clearing labels.
            case 7:
                {
                    int StarCount = (int)SingleTon<Privador.GameManager>.Instance.GetStarsByRating(PlayerManagement.Instance.Runner.GetBattingParam());
                    HUD.Instance.EnableRunnerIntroLabel(PlayerManagement.Instance.Runner.Properties.GetName(), StarCount);
                    HUD.Instance.EnablePlayerIntroLabel(string.Empty, 0);
                    break;
                }
            case 8:
                {
                    int StarCount = (int)SingleTon<Privador.GameManager>.Instance.GetStarsByRating(PlayerManagement.Instance.Runner.GetBattingParam());
                    HUD.Instance.EnableRunnerIntroLabel(PlayerManagement.Instance.Runner.Properties.GetName(), StarCount);
                    HUD.Instance.EnablePlayerIntroLabel(string.Empty, 0);
                    break;
                }

            // Clears both labels and starts the camera's bowling idle animation for the side the
            // bowler is on.
            case 6:
                {
                    HUD.Instance.EnableRunnerIntroLabel(string.Empty, 0);
                    HUD.Instance.EnablePlayerIntroLabel(string.Empty, 0);
                    CameraManager.Instance.currentCamera.StartBowlingIdleAnim(2, PlayerManagement.Instance.currentBowler.BowlerCurrentSide);
                    break;
                }

            // Same entry as type 6; the two differ on update and exit.
            case 9:
                {
                    HUD.Instance.EnableRunnerIntroLabel(string.Empty, 0);
                    HUD.Instance.EnablePlayerIntroLabel(string.Empty, 0);
                    CameraManager.Instance.currentCamera.StartBowlingIdleAnim(2, PlayerManagement.Instance.currentBowler.BowlerCurrentSide);
                    break;
                }
		}
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (type == 6)
        {
            // In the VirtualT20 game type the batsman's local yaw is set to minus the local yaw of
            // its "Transform_J" child, e.g. a child at 30 degrees sets the root to -30; the child
            // is looked up every frame either way.
            Transform transform  =  GlobalHelper.FindChildGameObject(PlayerManagement.Instance.currentBatsman.transform, "Transform_J").transform;
            Vector3 rotation;
            if(SingleTon<Privador.GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.VirtualT20)
            {
                rotation = new Vector3(0f, -transform.localEulerAngles.y, 0f);
                PlayerManagement.Instance.currentBatsman.transform.localEulerAngles = rotation;
            }
            // The runner gets the same correction, but only while its intro animation is playing.
            transform = GlobalHelper.FindChildGameObject(PlayerManagement.Instance.Runner.transform, "Transform_J").transform;
            if (PlayerManagement.Instance.Runner.PlayerAnimationSys.isIntroPlaying())
            {
                if (SingleTon<Privador.GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.VirtualT20)
                {
                    rotation = new Vector3(0f, -transform.localEulerAngles.y, 0f);
                    PlayerManagement.Instance.Runner.transform.localEulerAngles = rotation;
                }
            }
        }
    }

    /// <summary>
    /// Shared by types 1 and 2 to play the generic IDLE_1 comment.
    /// </summary>
    public void playIdleAudio()
    {
        InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.IDLE_1, 7, true);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Labels are cleared for every type before the type-specific step, so no intro label
        // outlives its state.
        HUD.Instance.EnablePlayerIntroLabel(string.Empty, 0);
        HUD.Instance.EnableRunnerIntroLabel(string.Empty, 0);
        switch (type)
        {
            // Picks the next batsman idle variant: integer Random.Range excludes its upper bound,
            // so RFactor1 gets 0-4 and RFac gets 0 or 1.
            case 0:
                animator.SetFloat(RFactor1_AnimID, UnityEngine.Random.Range(0, 5));
                animator.SetFloat(RFac_AnimID, UnityEngine.Random.Range(0, 100) % 2);
                break;

            // A bowler counts as spin when its bowling style name contains "Spin"; for type 1 spin
            // bowlers get variant 6 and others 0-4.
            case 1:
                {
                    if(PlayerManagement.Instance.currentBowler.Properties.bowlingStyle.ToString().Contains("Spin"))
                    {
                        animator.SetFloat(RFactor2_AnimID, 6);
                    }
                    else
                        animator.SetFloat(RFactor2_AnimID, UnityEngine.Random.Range(0, 5));
                    break;
                }

            // Here spin bowlers get 5 or 6 instead of a fixed 6; others get 0-4 as in type 1.
            case 2:
                {
                    if (PlayerManagement.Instance.currentBowler.Properties.bowlingStyle.ToString().Contains("Spin"))
                    {
                        animator.SetFloat(RFactor2_AnimID, UnityEngine.Random.Range(5, 7));
                    }
                    else
                        animator.SetFloat(RFactor2_AnimID, UnityEngine.Random.Range(0, 5));
                    break;
                }
            // Sets RFactor3 to 0-4, then has InGameManager check whether the player intro state
            // comes next.
            case 3:
                {
                    animator.SetFloat(RFactor3_AnimID, UnityEngine.Random.Range(0, 5));
                    InGameManager.Instance.CheckForPlayerIntroState();
                    break;
                }

            // Turns off the whole Animator, so none of its states run until something enables it
            // again.
            case 5:
                {
                    animator.enabled = false;
					break;
                }
            // Ends the intro: chooses intro clips for both batsmen, repositions them, returns the
            // bowler to bowling idle and lets InGameManager recheck the intro state.
            case 6:
                {
                    IsNextTime = true;
                    // The batsman intro index is 0-2 and the runner takes the next index, e.g. 1
                    // gives the runner 2.
                    int iRndBatsmanIntro = Random.Range(0, 3);
                    int runnerintro = iRndBatsmanIntro + 1;
                    if(runnerintro > 3)
                           runnerintro = 0;
                    // The Ralvozo game type fixes the pair at 0 and 1 instead of the random
                    // choice.
                    if(SingleTon<Privador.GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
                    {
                        iRndBatsmanIntro = 0;
                        runnerintro = 1;
                    }
                   
                    // Each intro is replayed with the chosen index only if that player's intro is
                    // still playing.
                    if (PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.isIntroPlaying()) {
                        PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.PlayIntro(iRndBatsmanIntro);
                    }
                    if(PlayerManagement.Instance.Runner.PlayerAnimationSys.isIntroPlaying())
                    {
                        PlayerManagement.Instance.Runner.PlayerAnimationSys.PlayIntro(runnerintro);
                    }
                    // Test matches bring back the bottom bar and the ground view at this point.
                    if (SingleTon<Privador.GameManager>.Instance.GameMode == GameMode.TestMatch)
                    {
                        HUD.Instance.SetBottomBarActive(true);
                        HUD.Instance.HudController.ShowGround(true);
                    }
                    // Runner and batsman are positioned before the bowler enters bowling idle and
                    // the intro state is rechecked.
                    PlayerManagement.Instance.UpdateRunnerPos();
                    PlayerManagement.Instance.SetBatsmanPosition();
					PlayerManagement.Instance.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
					InGameManager.Instance.CheckForPlayerIntroState();
                    break;
                }

            // Returns to play: repositions both batsmen, hides the batsman score and celebration
            // particles, and resets batsman, runner and bowler to batting idle, spawned and
            // bowling idle.
            case 9:
                {
                
                    PlayerManagement.Instance.UpdateRunnerPos();
                    PlayerManagement.Instance.SetBatsmanPosition();
                    HUD.Instance.EnableBatsmanScore(false);
					ParticleManager.Instance.EnableCelebrationParticles(false);
					PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BattingIdle);
					PlayerManagement.Instance.Runner.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_Spawned);
                    PlayerManagement.Instance.currentBowler.SetStateTo(MyPlayer.PlayerAction.PA_BowlingIdle);
                    break;
                }
			// Sets the batsman to batting idle and moves the game into the cheerleaders state.
			case 11:
			{
					PlayerManagement.Instance.currentBatsman.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BattingIdle);
					InGameManager.Instance.SetStateTo(InGameManager.InGameStateType.IGS_Cheerleaders);
					break;
			}
        default:
                break;
        }
    }
}
