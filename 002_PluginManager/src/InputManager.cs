/*
 * Once per frame, reads the first touch, or the left mouse button when there are no touches, and
 * queues game events on EventManager. A press records the start point. While the press is held
 * with CanDrag set, each move queues a DragEvent in that frame's direction. On release it queues a
 * final DragEvent for the whole move when CanDrag is set, then a TAPEvent or a SwipeEvent chosen
 * by the move's length.
 */
using UnityEngine;
using Privador.GameEvents;
using Privador.GameConsts.Enums;

/// <summary>
/// Turns the touches (or the mouse) into taps, swipes and drags, queued on the EventManager.
/// </summary>
public class InputManager : SingleTon<InputManager>
{
    public class TAPEvent : GameEvent
    {
        public Vector2 position;
    }

    public class SwipeEvent : GameEvent
    {
        public SwipeDirection direction;
    }

    public class DragEvent : GameEvent
    {
        public SwipeDirection dragDirection;
        public bool dragEnd;
    }

    // A move shorter than this (in pixels) is a tap.
    const float MinSwipe = 30f;

    public bool CanDrag { get; set; }

    bool _down;
    Vector2 _start;
    Vector2 _last;

    void Update()
    {
        bool down, held, up;
        Vector2 pos;
        if (Input.touchCount > 0)
        {
            Touch t = Input.GetTouch(0);
            pos = t.position;
            down = t.phase == TouchPhase.Began;
            up = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
            // Moved and Stationary touches both count as held.
            held = !down && !up;
        }
        else
        {
            pos = Input.mousePosition;
            down = Input.GetMouseButtonDown(0);
            up = Input.GetMouseButtonUp(0);
            held = Input.GetMouseButton(0) && !down;
        }

        if (down)
        {
            _down = true;
            _start = _last = pos;
        }
        else if (held && _down && CanDrag && (pos - _last).magnitude > 0)
        {
            EventManager.Instance.QueueEvent(new DragEvent { dragDirection = GetDirection(pos - _last), dragEnd = false });
            _last = pos;
        }
        else if (up && _down)
        {
            // Because _down is required, a release whose press was not seen produces nothing, and
            // clearing it here makes one press yield a single tap or swipe.
            _down = false;
            Vector2 move = pos - _start;
            if (CanDrag)
            {
                EventManager.Instance.QueueEvent(new DragEvent { dragDirection = GetDirection(move), dragEnd = true });
            }
            // The length is measured from the press, not from the last drag step, so a drag that
            // returns near its start ends as a tap.
            if (move.magnitude < MinSwipe)
            {
                EventManager.Instance.QueueEvent(new TAPEvent { position = pos });
            }
            else
            {
                EventManager.Instance.QueueEvent(new SwipeEvent { direction = GetDirection(move) });
            }
        }
    }

    // Eight directions by the move's angle, 45 degrees each.
    public static SwipeDirection GetDirection(Vector2 move)
    {
        if (move.magnitude == 0)
        {
            return SwipeDirection.None;
        }
        float angle = Mathf.Atan2(move.y, move.x) * Mathf.Rad2Deg;
        // Adding 360 maps the angle into 0–360 before rounding to the nearest sector. For example,
        // 100° gives 2.2, which is Up; -170° becomes 190° and gives 4.2, which is Left; -10°
        // becomes 350°, gives 7.8, rounds to 8 and wraps to Right.
        int sector = Mathf.RoundToInt((angle + 360f) % 360f / 45f) % 8;
        SwipeDirection[] dirs = { SwipeDirection.Right, SwipeDirection.UpRight, SwipeDirection.Up, SwipeDirection.Upleft,
            SwipeDirection.Left, SwipeDirection.DownLeft, SwipeDirection.Down, SwipeDirection.DownRight };
        return dirs[sector];
    }
}
