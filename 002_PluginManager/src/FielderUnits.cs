/*
 * Slides a fielder forward while a catch animation state plays. On entering the state it picks a
 * speed and a time window from the catch type, scaling the speed from the player's running speed.
 * Each update then moves the object along its forward axis until that window has passed.
 */
using UnityEngine;

public class FielderUnits : StateMachineBehaviour
{
    public PlayerActionImp.CatchType type;

    private float unitsToMove;

    private float totalTimeElapsed;

    private float duration = 100f;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        totalTimeElapsed = 0f;

        switch (type)
        {
            // Both dive types move at half running speed for 0.66 seconds; e.g. a running speed of
            // 6 gives 3 units per second, about 2 units in all.
            case PlayerActionImp.CatchType.Low_Dive:
            case PlayerActionImp.CatchType.Mid_Dive:
                unitsToMove = animator.GetComponent<MyPlayer>().GetRunningSpeed() * 0.5f;
                duration = 0.66f;
                break;
            case PlayerActionImp.CatchType.Low_Run_PickUp:
                unitsToMove = animator.GetComponent<MyPlayer>().GetRunningSpeed() * 0.5f;
                duration = 0.1f;
                break;
            case PlayerActionImp.CatchType.Low_Run_Slide:
                unitsToMove = animator.GetComponent<MyPlayer>().GetRunningSpeed() * 0.3f;
                duration = 1.2f;
                break;
            case PlayerActionImp.CatchType.Low_Crouch:
                unitsToMove = animator.GetComponent<MyPlayer>().GetRunningSpeed() * 0.5f;
                duration = 1f;
                break;
            default:
                // Other catch types get zero speed, so the update adds nothing each frame however
                // long the 100-second window lasts.
                unitsToMove = 0f;
                duration = 100f;
                break;
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        totalTimeElapsed += Time.deltaTime;

        if(totalTimeElapsed < duration)
        {
            animator.gameObject.transform.position += animator.gameObject.transform.forward * Time.deltaTime * unitsToMove;
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Only the running pick-up clears the catch type (to -1) when its state exits.
        if(type == PlayerActionImp.CatchType.Low_Run_PickUp)
        {
            animator.GetComponent<MyPlayer>().PlayerAnimationSys.SetCatchType(-1);
        }
    }
}
