/*
 * Wraps one camera that CameraManager switches on by camType. Init must run before the animation
 * methods, because it is the only place that fetches the Animator they set parameters on. While
 * StartFollowing is set and FollowObject exists, LateUpdate keeps the camera within
 * CameraManager's followDist of the target on the ground plane and turns it to face the target.
 */
using UnityEngine;
using Privador.GameConsts.Enums;

/// <summary>
/// One scene camera: CameraManager switches them on by camType. Its animator takes the bowling and
/// idle shots; while following, it keeps the followed object in view.
/// </summary>
public class GameCamera : MonoBehaviour
{
    public CameraID camType;
    public Camera assosiatedCamera;

    Animator _animator;

    public Transform FollowObject { get; set; }

    public bool StartFollowing { get; set; }

    public void Init()
    {
        if (assosiatedCamera == null)
        {
            assosiatedCamera = GetComponent<Camera>();
        }
        _animator = GetComponent<Animator>();
    }

    public void Activate(bool val)
    {
        gameObject.SetActive(val);
        // Every switch turns following off, so following has to be set again after activating.
        StartFollowing = false;
    }

    public void StartBowlingAnim(bool val)
    {
        _animator.SetBool("Bowling", val);
    }

    public void StartBowlingIdleAnim(int mode, PlayerSide side)
    {
        _animator.SetBool("Bowling", false);
        _animator.SetInteger("IdleMode", mode);
        _animator.SetInteger("Side", (int)side);
    }

    public void UpdateBowlingMode(int mode)
    {
        _animator.SetInteger("BowlingMode", mode);
    }

    public void OnTapToContinue()
    {
        _animator.SetTrigger("TapToContinue");
    }

    void LateUpdate()
    {
        if (!StartFollowing || FollowObject == null)
        {
            return;
        }
        CameraManager mgr = CameraManager.Instance;
        Vector3 target = FollowObject.position + mgr.ballFollowOffset;
        Vector3 away = transform.position - target;
        away.y = 0;
        // Only distance on the ground plane counts. With followDist 5, a camera 8 units away is
        // pulled to 5 units and set FollowObjectHeight above the target; within 5 units it only
        // turns.
        if (away.magnitude > mgr.followDist)
        {
            transform.position = target + away.normalized * mgr.followDist + Vector3.up * mgr.FollowObjectHeight;
        }
        transform.LookAt(target);
    }
}
