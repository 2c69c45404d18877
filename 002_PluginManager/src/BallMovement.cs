using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ball's flight, worked out here (the engine runs no physics): gravity, swing before it
/// pitches, bounces that lose speed, rolling friction, throws. A delivery and a hit are predicted
/// ahead so the keeper and the fielders know where and when to meet the ball.
/// </summary>
public class BallMovement : MonoBehaviour
{
    public enum BallState
    {
        NONE,
        BOWLING,
        BAT_HIT,
        DEFLECTED,
        KEEPER_MISSED,
        DIRECT_TROW,
        FIELDER_TO_TARGET,
        WICKET_HIT,
        PAUSED
    }

    public struct PathPoint
    {
        public Vector3 pos;
        public float time;
        public bool bounced;
    }

    public const float Gravity = 9.81f;
    const float Radius = 0.036f;
    const float Bounce = 0.55f;
    const float BounceFriction = 0.8f;
    const float Rolling = 4f;
    const float Step = 0.02f;

    public BallState curBallState = BallState.NONE;
    public Vector3 velocityVector;
    public float TotalTimeElapsed;
    public bool PredictionDone;
    public bool IsFakeBoundary;
    // Whether the ball has touched the ground since it was bowled or hit.
    public bool HasBounced;

    Vector3 _swing;
    bool _resetPending;

    public void ChangeBallState(BallState state)
    {
        curBallState = state;
    }

    /// <summary>
    /// Bowls from the hand to pitch on the marker at speed (m/s), swinging sideways by swing
    /// (m/s²) until it pitches; the path to the keeper is put in GameMechanics.pointsArr.
    /// </summary>
    public void Bowl(Vector3 from, Vector3 pitch, float speed, float swing)
    {
        transform.SetParent(null);
        transform.position = from;
        Vector3 flat = pitch - from;
        flat.y = 0;
        float t = flat.magnitude / speed;
        _swing = new Vector3(0, 0, swing);
        velocityVector = flat / t;
        velocityVector.z -= 0.5f * swing * t;
        velocityVector.y = (pitch.y + Radius - from.y + 0.5f * Gravity * t * t) / t;
        Launch(BallState.BOWLING);
        _resetPending = false;

        GameMechanics mech = GameMechanics.Instance;
        List<PathPoint> path = Predict(3f);
        mech.pointsArr = path.ToArray();
        mech.arrayValToConsider = mech.pointsArr.Length;
        PredictionDone = true;
    }

    public void Hit(Vector3 velocity)
    {
        transform.SetParent(null);
        velocityVector = velocity;
        _swing = Vector3.zero;
        Launch(BallState.BAT_HIT);
    }

    // Returns the flight time to the target.
    public float FeilderThrow(Vector3 from, Vector3 to, BallState state)
    {
        transform.SetParent(null);
        transform.position = from;
        Vector3 flat = to - from;
        flat.y = 0;
        float t = Mathf.Max(0.2f, flat.magnitude / 25f);
        velocityVector = flat / t;
        velocityVector.y = (to.y - from.y + 0.5f * Gravity * t * t) / t;
        _swing = Vector3.zero;
        curBallState = state;
        TotalTimeElapsed = 0;
        return t;
    }

    void Launch(BallState state)
    {
        curBallState = state;
        TotalTimeElapsed = 0;
        HasBounced = false;
        IsFakeBoundary = false;
        PredictionDone = false;
    }

    // The ball in a player's hand travels with it.
    public void SetParent(Transform parent)
    {
        transform.SetParent(parent);
        transform.localPosition = Vector3.zero;
        velocityVector = Vector3.zero;
    }

    public void BallOnCollision(Vector3 point, Vector3 normal, float damping, BallState state)
    {
        transform.position = point;
        velocityVector = Vector3.Reflect(velocityVector, normal.normalized) * damping;
        curBallState = state;
    }

    public bool IsOutOfBoundary()
    {
        ScoreManager score = SingleTon<ScoreManager>.Instance;
        Vector3 d = transform.position - score.scoringCenter.position;
        d.y = 0;
        return d.magnitude > score.boundaryRadius;
    }

    /// <summary>
    /// The path from now on, a point every step, for up to seconds.
    /// </summary>
    public List<PathPoint> Predict(float seconds)
    {
        List<PathPoint> path = new List<PathPoint>();
        Vector3 p = transform.position, v = velocityVector;
        bool bounced = HasBounced;
        for (float t = Step; t <= seconds; t += Step)
        {
            Move(ref p, ref v, ref bounced, Step);
            path.Add(new PathPoint { pos = p, time = TotalTimeElapsed + t, bounced = bounced });
            if (v.sqrMagnitude < 0.01f)
            {
                break;
            }
        }
        return path;
    }

    void Move(ref Vector3 p, ref Vector3 v, ref bool bounced, float dt)
    {
        bool onGround = p.y <= Radius + 0.001f && Mathf.Abs(v.y) < 0.5f;
        if (onGround)
        {
            p.y = Radius;
            v.y = 0;
            float speed = v.magnitude;
            float slowed = Mathf.Max(0, speed - Rolling * dt);
            v = speed > 0 ? v * (slowed / speed) : Vector3.zero;
        }
        else
        {
            v.y -= Gravity * dt;
            if (!bounced)
            {
                v += _swing * dt;
            }
        }
        p += v * dt;
        if (p.y < Radius)
        {
            p.y = Radius;
            v.y = -v.y * Bounce;
            v.x *= BounceFriction;
            v.z *= BounceFriction;
            bounced = true;
        }
    }

    void Update()
    {
        if (transform.parent != null || curBallState == BallState.NONE || curBallState == BallState.PAUSED)
        {
            return;
        }
        Vector3 p = transform.position, v = velocityVector;
        bool bounced = HasBounced;
        float dt = Time.deltaTime;
        for (float done = 0; done < dt; done += Step)
        {
            Move(ref p, ref v, ref bounced, Mathf.Min(Step, dt - done));
        }
        transform.position = p;
        velocityVector = v;
        HasBounced = bounced;
        TotalTimeElapsed += dt;
        if (!IsFakeBoundary && curBallState == BallState.BAT_HIT && IsOutOfBoundary())
        {
            IsFakeBoundary = true;
            GameMechanics.Instance.OnBoundary(!HasBounced);
        }
    }

    // The delivery is over: the players go back for the next ball.
    public void BowlerBackToBowlingMark()
    {
        InvokeResetSequence(1f);
    }

    // Once a delivery: after a catch both the catcher and a fielder who missed it ask for it.
    public void InvokeResetSequence(float delay)
    {
        if (_resetPending)
        {
            return;
        }
        _resetPending = true;
        Invoke("ResetSequence", delay);
    }

    void ResetSequence()
    {
        curBallState = BallState.NONE;
        velocityVector = Vector3.zero;
        PredictionDone = false;
        GameMechanics.Instance.OnDeliveryComplete();
    }
}
