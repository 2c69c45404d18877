using UnityEngine;
using System.Linq;
using MoreMountains.NiceVibrations;
using Privador.GameConsts.Enums;

/// <summary>
/// Receives the direction plus the start and end screen points of a swipe.
/// </summary>
public delegate void SwipeEventHandler(SwipeDirection swipeDirection, Vector2 anchorPoint, Vector2 secondPoint);

/// <summary>
/// Detects one swipe per touch within screenArea. It follows the finger that started it and fires
/// at most once per touch.
/// </summary>
public sealed class PlayerSwipe : MonoBehaviour {

    //Unity Settings
    public float swipeThreshold = 30f;
    /// <summary>
    /// In screen pixels. Touches that begin outside this area are ignored.
    /// </summary>
    public Rect screenArea;
    private bool moving = false; //used to detect movement
    private Vector2 currentPosition; //where the mouse is position used for mouse controls
    private Vector2 startingPosition; //mouse click position starting m_Point
    public Vector2 anchorPoint { get; private set; }
    //property
    public bool isSwiping { get; private set; } //has the user started swiping

    //events
    public event SwipeEventHandler FingerSwiped;
    private int _fingerId;

    /// <summary>
    /// While idle, the first touch that begins inside screenArea becomes the tracked one. While
    /// swiping, only that finger is followed. If it is no longer present, the swipe is cancelled.
    /// </summary>
    void Update() {
        //check to make sure the user has at least 1 finger on the surface
        if (Input.touchCount == 0) {
            return;
        }
        bool touchScreen = false;
        for (int i = 0, len = Input.touchCount; i < len; ++i) {
            Touch t = Input.GetTouch(i);
            if (!isSwiping) { //has the user pressed down but not swiped yet?
                if (t.phase == TouchPhase.Began) {
                    if (screenArea.Contains(t.position)) {
                        CheckForTouchDown(t);
                        touchScreen = true;
                        break;
                    }
                }
            } else { //wait for the stop phase
                if (t.fingerId == _fingerId) {
                    //track swipping
                    TrackSwiping(t);
                    touchScreen = true;
                    break;
                }
            }
        }
        if (isSwiping && !touchScreen) {
            Cancel();
        }
    }

    void CheckForTouchDown(Touch touch) {
        isSwiping = true;
        _fingerId = touch.fingerId;
        anchorPoint = touch.position;
    }

    void CheckForSwipeDown(Vector2 swipe)
    {
        anchorPoint = swipe;
    }

    /// <summary>
    /// Mouse-based variant measured from startingPosition. Nothing in this class calls it or sets
    /// startingPosition.
    /// </summary>
    void TrackSwipe() {
        float dirChangeX = Input.mousePosition.x - startingPosition.x; //X direction change is the different between the starting mouse X and ending X
        float dirChangeY = Input.mousePosition.y - startingPosition.y; //Y direction chanes is the differnce between staring mouse Y and ending Y
        Vector2 swipeVector = new Vector2(Mathf.Abs(dirChangeX), Mathf.Abs(dirChangeY)); //VECTOR2 OF SWING BLENDING X AND Y

        //make sure the swipe is different by a distance
        if (swipeVector.x >= swipeThreshold || swipeVector.y >= swipeThreshold) //swipe distance check
        {
            //find which direction the user swipedd
            SwipeDirection swipe;
            if (swipeVector.x > swipeVector.y) {//different is due to hortonal swipe
                if (dirChangeX > 0) //if sweet was positive, swipe right
                {
                    swipe = SwipeDirection.Right;
                } else //if swipe change X was negative, swipe left
                {
                    swipe = SwipeDirection.Left;
                }
            } else //difference was due to vertical swipe
              {
                if (dirChangeY > 0) //if swipe change y was positive, swipe up
                {
                    swipe = SwipeDirection.Up;
                } else //if swipe change y was negative, swipe down
                {
                    swipe = SwipeDirection.Down;
                }
            }
            if (FingerSwiped != null) {
                FingerSwiped(swipe, anchorPoint, Input.mousePosition);
            }
        }
    }


    //stop swipe
    public void Cancel() {
        isSwiping = false;
    }

    //track the swipe
    void TrackSwiping(Touch touch) {
        // A Moved touch counts as a swipe once either axis reaches swipeThreshold from the anchor.
        // The larger axis decides the direction, and a tie goes vertical. For example, a delta of
        // (40, -10) gives Right.
        switch (touch.phase) {
            case TouchPhase.Moved:
                Vector2 deltaPos = touch.position - anchorPoint;
                Vector2 swipeVector = new Vector2(Mathf.Abs(deltaPos.x), Mathf.Abs(deltaPos.y)); //VECTOR2 OF SWING BLENDING X AND Y

                //make sure the swipe is different by a distance
                if (swipeVector.x >= swipeThreshold || swipeVector.y >= swipeThreshold) //swipe distance check
                {
                    //find which direction the user swipedd
                    SwipeDirection swipe;
                    if (swipeVector.x > swipeVector.y) {//different is due to hortonal swipe
                        if (deltaPos.x > 0) //if sweet was positive, swipe right
                        {
                            swipe = SwipeDirection.Right;
                        } else //if swipe change X was negative, swipe left
                        {
                            swipe = SwipeDirection.Left;
                        }
                    } else //difference was due to vertical swipe
                    {
                        if (deltaPos.y > 0) //if swipe change y was positive, swipe up
                        {
                            swipe = SwipeDirection.Up;
                        } else //if swipe change y was negative, swipe down
                        {
                            swipe = SwipeDirection.Down;
                        }
                    }
                    // Cancelling before the event is raised means further movement of the same
                    // finger produces no second swipe.
                    Cancel(); //control agains multiple swipes
                    if (FingerSwiped != null) {
                        FingerSwiped(swipe, anchorPoint, touch.position);
                    }
                }
                break;
            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                Cancel();
                break;
            default:
                break;
        }
    }

}
