/*
 * A thin wrapper over one Animator: each setter writes one named parameter, with enums written as
 * ints. SetPlayerState also starts timed coroutines that, after a fixed delay, send a named
 * message to the animator's GameObject. For InitBall, the bowler is first moved to the bowling
 * stumps. The class also tracks whether the intro is playing.
 */
using System.Collections;
using UnityEngine;
using Privador.GameConsts.Enums;

/// <summary>
/// Sets the player animator's parameters that the player states drive.
/// </summary>
public class PlayerAnimation
{
    Animator _animator;
    bool _introPlaying = true;

    public PlayerAnimation(Animator animator)
    {
        _animator = animator;
    }

    public void SetPlayerType(MyPlayer.PlayerType type)
    {
        // The enum is cast, so the animator's integer conditions follow the enum's numeric values.
        _animator.SetInteger("PlayerType", (int)type);
    }

    public void SetActualPlayerType(int type)
    {
        _animator.SetInteger("ActualPlayerType", type);
    }

    public void SetPlayerState(MyPlayer.PlayerAction state)
    {
        _animator.SetInteger("PlayerState", (int)state);
        // The clips' animation events, sent when the clip would reach them.
        if (state == MyPlayer.PlayerAction.PA_Bowling)
        {
            // After 1 s, the bowler is placed at the stumps and InitBall is sent.
            SendEvent("InitBall", 1.0f);
        }
        else if (state == MyPlayer.PlayerAction.PA_FieldingThrow)
        {
            SendEvent("ThrowBall", 0.5f);
        }
        else if (state == MyPlayer.PlayerAction.PA_Batting && GameMechanics.Instance.UserSwipeInput == SwipeDirection.Down)
        {
            // The forward stride takes the batsman out of his crease, and back 1.5 s later.
            SendEvent("StartStump", 0f);
            SendEvent("RunOutTime", 0.2f);
        }
        // Only BattingIdle and Spawned keep the intro flag; any other state clears it until
        // PlayIntro sets it again.
        if (state != MyPlayer.PlayerAction.PA_BattingIdle && state != MyPlayer.PlayerAction.PA_Spawned)
        {
            _introPlaying = false;
        }
    }

    public void SetDirection(float direction)
    {
        _animator.SetFloat("Direction", direction);
    }

    public void SetHeight(int height)
    {
        _animator.SetInteger("Height", height);
    }

    public void SetAngle(int angle)
    {
        _animator.SetInteger("Angle", angle);
    }

    public void SetRandomShot()
    {
        // The integer Random.Range excludes its maximum, so this is always 0 or 1.
        _animator.SetInteger("RandomShot", Random.Range(0, 2));
    }

    public void SetBatsmanID(int id)
    {
        _animator.SetInteger("BatsmanID", id);
    }

    public void SetAsDhoni(float val)
    {
        _animator.SetFloat("AsDhoni", val);
    }

    public void SetAsPelriren(float val)
    {
        _animator.SetFloat("AsPelriren", val);
    }

    public void SetBowlerType(int type, int randomFac)
    {
        _animator.SetInteger("BowlerType", type);
        _animator.SetInteger("BowlerRandom", randomFac);
    }

    public void SetAsSlipFielder(bool val)
    {
        _animator.SetBool("SlipFielder", val);
    }

    // -1 clears the catch.
    public void SetCatchType(int type)
    {
        _animator.SetInteger("CatchType", type);
    }

    public void SetRun(bool val)
    {
        _animator.SetBool("Run", val);
    }

    public void SetBatDragging(bool val)
    {
        _animator.SetBool("BatDragging", val);
    }

    public void PlayTrigger()
    {
        _animator.SetTrigger("Play");
    }

    public void ResetTrigger(string name)
    {
        _animator.ResetTrigger(name);
    }

    // The intro plays until the player is given another state.
    public void PlayIntro(int intro)
    {
        _animator.SetInteger("Intro", intro);
        _introPlaying = true;
    }

    public bool isIntroPlaying()
    {
        return _introPlaying;
    }

    void SendEvent(string name, float delay)
    {
        // The coroutine runs on the MyPlayer component of the animator's object, so that component
        // must exist. Deactivating the object stops any pending events.
        _animator.GetComponent<MyPlayer>().StartCoroutine(Event(name, delay));
    }

    IEnumerator Event(string name, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (name == "InitBall")
        {
            // The run-up clip has carried the bowler to the crease.
            Transform t = _animator.transform;
            // Only x changes, set 0.5 units past BowlingStumpsPos.x; height and depth are kept.
            t.position = new Vector3(SceneData.Instance.BowlingStumpsPos.x + 0.5f, t.position.y, t.position.z);
        }
        // With DontRequireReceiver, an object without a matching method raises no error.
        _animator.gameObject.SendMessage(name, SendMessageOptions.DontRequireReceiver);
    }
}
