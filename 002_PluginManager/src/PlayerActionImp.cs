/*
 * Implements the per-player action states of a cricket match as nested FSMState classes, each
 * tagged with a PlayerAction stateID and driven through DoBeforeEntering on entry, UpdateState
 * each frame and DoBeforeLeaving on exit. States move play forward by calling SetStateTo on their
 * own player or on another one. A delivery runs from BowlingIdle through DirectionSelection,
 * MarkerPlacement and BowlingMeter into Bowling, and BowlingMeter also sends the batsman into
 * BatsmanMovement. After the hit, fielders pass through FieldingRun, FielderWaitForBall and
 * FieldingCatch, while the keeper uses KeepingIdle, KeepingCatch and WicketStumping. Shared match
 * state lives in singletons such as GameMechanics, PlayerManagement, HUD and NetworkEventManager,
 * and several states read the static height margins and frame-time constants declared at the top.
 */
using UnityEngine;
using System;
using Privador.GameEvents;
using Privador.GameConsts.Enums;
using Privador;

/// <summary>
/// Holds the player states as nested FSMState classes together with the height margins and
/// frame-time constants several of them share; each state is built with the MyPlayer it drives and
/// keeps that reference for its lifetime.
/// </summary>
public class PlayerActionImp
{
    /// <summary>
    /// Declaration order matters: FieldingCatch and WicketStumping cast a CatchType to int and pass
    /// it to SetCatchType, so Mid_Catch, for example, reaches the animator as 7; inserting or
    /// reordering members changes which catch animation plays.
    /// </summary>
    [System.Serializable]
    public enum CatchType
    {
        LeftDive,
        Low_Left_PickUp,
        Low_Right_PickUp,
        Low_Run_PickUp,
        Low_Run_Roll,
        Low_Dive,
        Mid_Dive,
        Mid_Catch,
        High_Catch,
        Right_Dive,
        Low_Crouch,
        Low_Run_Slide
    }

    /// <summary>
    /// Target height above which a ball counts as a high catch: Decide and DecideState map a y
    /// above 1.5 to height -1, and IsDiveActionNeeded refuses a dive for such a target.
    /// </summary>
    private static float CatchHighMargin = 1.5f;
    /// <summary>
    /// Target height below which a ball counts as low (height 1); heights from 0.6 up to 1.5
    /// inclusive form the middle band, height 0, so y 0.4 is low and y 1.0 is mid.
    /// </summary>
    private static float CatchMidMargin  = 0.6f;
    /// <summary>
    /// About 0.367 seconds. States use it as the lead time before the ball arrives at which a catch
    /// animation must start, and FieldingRun multiplies it by running speed to get the distance a
    /// diving fielder covers in the dive itself.
    /// </summary>
    public static float FrameTimeToGrab = (11f / 30f);           //11 Frame at 30 FPS
    public static float FrameTimeToPlayBattingAnim = (5f / 30f); //5 frame at 30 FPS

    #region (Spawned) Startup state
    /// <summary>
    /// Startup state with no behaviour of its own: entry and update do nothing and leaving only
    /// runs the base class.
    /// </summary>
    public class Spawned : FSMState
    {
        private MyPlayer _player;

        /// <summary>
        /// The stateID must be the PlayerAction value the player's state machine uses for this
        /// state, since SetStateTo calls elsewhere name states by that enum; every constructor
        /// below follows the same pattern.
        /// </summary>
        public Spawned(MyPlayer player)
        {
            _player     = player;
            stateID     = (uint)MyPlayer.PlayerAction.PA_Spawned;
        }

        public override void DoBeforeEntering()
        {
        }

        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
        }

        public override void UpdateState()
        {

        }
    }
    #endregion

    /// <summary>
    /// Batting stance at rest: entry prepares the animator and the state then idles until something
    /// else moves the batsman on.
    /// </summary>
    public class BattingIdle : FSMState
    {
        public BattingIdle(MyPlayer player)
        {
            stateID = (uint)MyPlayer.PlayerAction.PA_BattingIdle;
            _player = player;
        }

        public override void DoBeforeEntering()
        {
            // AlwaysAnimate keeps the animator running even when the batsman is off-screen;
            // BowlingIdle switches its own player back to CullUpdateTransforms when it leaves.
            _player.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
            _player.PlayerAnimationSys.SetPlayerType(_player.playerType);
            // PlayTrigger calls elsewhere fire the animator trigger; clearing "Play" here stops a
            // trigger left over from the last delivery from firing the moment the idle stance is
            // set.
            _player.PlayerAnimationSys.ResetTrigger("Play");
        }

        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
        }

        public override void UpdateState()
        {

        }


        private MyPlayer _player;
    }

    /// <summary>
    /// Slides the batsman sideways to the x offset GameMechanics chooses, and in the Ralvozo game
    /// type lets a human batsman drag left or right instead. BowlingMeter.StopMeter and
    /// BowlingMachine send the current batsman here; auto-move runs in UpdateState until a drag or
    /// the multiplayer rule turns it off.
    /// </summary>
    public class BatsmanMovement : FSMState
    {
        public BatsmanMovement(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_BatsmanMovement;
        }

        public override void DoBeforeEntering()
        {
            base.DoBeforeEntering();

            // Only x changes, so the target keeps the batsman's current height and depth and
            // MoveTowards later moves him purely sideways.
            requiredBatmansPos.x = GameMechanics.Instance.GetTheXOffset();
            requiredBatmansPos.y = _player.transform.position.y;
            requiredBatmansPos.z = _player.transform.position.z;

            // In special modes the idle animation is used and UpdateState returns at once, so the
            // batsman does not slide at all there.
            if (SingleTon<GameManager>.Instance.IsSpecialMode())
            {
                _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BattingIdle);
            }
            else
            {
                _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BatsmanMovement);
            }
            direction = requiredBatmansPos.x - _player.transform.position.x;

            // The drag listener exists only in the Ralvozo game type and is removed under the
            // same test, so the two must change together.
            if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
            {
                EventManager.Instance.AddListener<InputManager.DragEvent>(OnDrag);
            }

            // Both flags are reset on every entry. AI batsmen keep _canMove false, so OnDrag
            // rejects them on two counts.
            _canMove    = false;
            isAutoMove  = true;
            if (!_player.IsAIPlayer())
            {
                // A human may drag when no tutorial is active, or when the batting tutorial is
                // running and has reached the point where batsman movement can be shown; any other
                // tutorial keeps him fixed.
                if ((SingleTon<GameManager>.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.IsBattingTutorial() &&
                        SingleTon<TutorialManager>.Instance.CanShowBatsmanMovement) || !SingleTon<GameManager>.Instance.IsTutorialActive)
                {
                    _canMove = true;
                    // The movement tutorial step is entered only the first time; IsStateVisited
                    // keeps later deliveries from repeating it.
                    if (!SingleTon<TutorialManager>.Instance.IsStateVisited(TutorialStates.BatsManMovementTutorial) && SingleTon<GameManager>.Instance.IsTutorialActive)
                    {
                        SingleTon<TutorialManager>.Instance.SetStateTo(TutorialStates.BatsManMovementTutorial);
                    }
                }
                else
                {
                    _canMove = false;
                }
            }

            // moveSpeed is the MoveTowards step per second: at 1, an x gap of 0.5 closes in half a
            // second.
            if (SingleTon<GameManager>.Instance.IsSpecialMode())
            {
                moveSpeed = 4f;
            }
            else
            {
                moveSpeed = 1f;
            }
        }

        public override void UpdateState()
        {
            if (SingleTon<GameManager>.Instance.IsSpecialMode())
            {
                return;
            }

            // Until a drag clears isAutoMove the batsman is pulled toward requiredBatmansPos every
            // frame.
            if (isAutoMove) 
            {
                _player.transform.position = Vector3.MoveTowards(_player.transform.position, requiredBatmansPos, Time.deltaTime * moveSpeed);
                // The exact float test works because Vector3.MoveTowards returns the target itself
                // once the remaining distance is within one step. The currentPlayerAction check
                // keeps the idle animation from being set again on every frame after arrival.
                if (_player.transform.position.x.Equals(requiredBatmansPos.x) && _player.currentPlayerAction != MyPlayer.PlayerAction.PA_BattingIdle)
                {
                    _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BattingIdle);
                    // On a multiplayer device whose isBatting flag is false, auto-move stops after
                    // the first arrival, so this state no longer moves the local batsman.
                    if (!_player.IsAIPlayer() && SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && !SingleTon<NetworkEventManager>.Instance.isBatting)
                    {
                        isAutoMove = false;
                    }
                }
            }
        }

        /// <summary>
        /// Handles drags, which arrive only in the Ralvozo game type where the listener is added.
        /// The early returns reject a drag while a UI object is selected, an AI batsman, the
        /// multiplayer device that is not batting, and a batsman not allowed to move.
        /// </summary>
        private void OnDrag(InputManager.DragEvent dragEventInfo)
        {
            if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
            {
                return;
            }

            if (_player.IsAIPlayer())
            {
                return;
            }

            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && !SingleTon<NetworkEventManager>.Instance.isBatting)
            {
                return;
            }

            if (!_canMove)
            {
                return;
            }

            // Any accepted drag ends auto-move for the rest of this entry, so the batsman stays
            // where the drags leave him rather than being pulled back to requiredBatmansPos.
            isAutoMove = false;
            // The final event of a drag only returns the animation to idle; it moves nothing.
            if (dragEventInfo.dragEnd)
            {
                _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BattingIdle);
                return;
            }

            // A rightward swipe moves by 0.5 and a leftward one by -0.8 per event, with animation
            // direction -1 or 1 to match. Straight Up or Down swipes match no case and move
            // nothing, though auto-move has already been turned off above.
            switch (dragEventInfo.dragDirection)
            {
                case SwipeDirection.DownRight:
                case SwipeDirection.Right:
                case SwipeDirection.UpRight:
                    {
                        _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BatsmanMovement);
                        _player.PlayerAnimationSys.SetDirection(-1f);

                        _player.Move(0.5f);
                    }
                    break;

                case SwipeDirection.DownLeft:
                case SwipeDirection.Left:
                case SwipeDirection.Upleft:
                    {
                        _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BatsmanMovement);
                        _player.PlayerAnimationSys.SetDirection(1f);

                        _player.Move(-0.8f);
                    }
                    break;
            }
        }

        /// <summary>
        /// Leaving restores the idle animation, removes the drag listener under the same game-type
        /// test used to add it, picks a shot type for an AI batsman and ends the HUD direction
        /// selection.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BattingIdle);

            if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
            {
                EventManager.Instance.RemoveListener<InputManager.DragEvent>(OnDrag);
            }

            if (_player.IsAIPlayer())
            {
                // Range with ints excludes the upper bound, giving 0 to 199; an even value (100 of
                // the 200) picks a grounded shot unless this is a free hit, which always gets a
                // lofted one.
                int ran = UnityEngine.Random.Range(0, 200);
                if ((ran % 2) == 0 && !InGameManager.Instance.IsFreeHit)
                {
                    GameMechanics.Instance.SelectedShotType = GameMechanics.ShotType.GROUNDED;
                }
                else
                {
                    GameMechanics.Instance.SelectedShotType = GameMechanics.ShotType.LOFT;
                }
            }

            HUD.Instance.StopDirectionSelection();
        }

        private MyPlayer _player;

        /// <summary>
        /// Gate for OnDrag, decided on entry from AI status and tutorial progress.
        /// </summary>
        private bool _canMove;
        /// <summary>
        /// Destination for auto-move: the GameMechanics x offset at the batsman's own y and z.
        /// </summary>
        private Vector3 requiredBatmansPos;
        private float direction;
        private float moveSpeed = 1f;
        /// <summary>
        /// True while UpdateState should keep sliding the batsman; cleared by a drag or by the
        /// multiplayer rule after arrival.
        /// </summary>
        private bool isAutoMove = true;
    }

    #region (ReadyToBat) Once the bowler is in tap to contine screen
    // User selects the Bowling type ... after this state is selected the Bowler bowls the ball
    public class ReadyToBat : FSMState
    {
        public ReadyToBat(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_ReadyToBat;
        }

        /// <summary>
        /// Entered once the batsman is ready to face the ball. An AI batsman commits its swipe and
        /// timing at once, and in the stumping step of the batting tutorial a human is given a
        /// forced miss. BatsmanReadyToBatEvent is queued true here and false on leaving, bracketing
        /// this state.
        /// </summary>
        public override void DoBeforeEntering()
        {
            // Reset for every delivery so the 0.2-second check in UpdateState runs again.
            isCheckedDelay = false;
            multiplayerDelayTimer = 0;
            WaitBatBall = false;
            
            if (_player.IsAIPlayer())
            {
                GameMechanics.Instance.BattingDecision(_player.GetBatsmanSwipe(), _player.GetBatsmanTiming());
            }
            else
            {
                if (SingleTon<TutorialManager>.Instance.IsTutorialActive() && SingleTon<TutorialManager>.Instance.IsBattingTutorial() &&
                 SingleTon<TutorialManager>.Instance.currentState == TutorialStates.Stumping)
                {
                    // A downward swipe timed as MISS lets the ball pass the bat for the stumping
                    // lesson; moving the tutorial to Default afterwards stops the forced miss from
                    // recurring.
                    GameMechanics.Instance.BattingDecision(new BatsmanSwipeEvent(SwipeDirection.Down), GameMechanics.ShotTiming.MISS);

                    SingleTon<TutorialManager>.Instance.SetStateTo(TutorialStates.Default);
                }
            }

            EventManager.Instance.QueueEvent(new BatsmanReadyToBatEvent(true));
        }

        /// <summary>
        /// Runs once per entry. Only a multiplayer device whose isBatting flag is false, and which
        /// has not yet received ready batting attributes, starts waiting and shows the loading UI;
        /// every other case just marks the check done.
        /// </summary>
        void CheckForBatAttributes()
        {
            isCheckedDelay = true;
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && !SingleTon<NetworkEventManager>.Instance.isBatting && 
                !SingleTon<NetworkEventManager>.Instance.BattingAttribs.isReady)
            {
                //Wait for batsman attributes.
                WaitBatBall = true;
                HUD.Instance.EnableMultiplayerLoadingUI(WaitBatBall);
                return;
            }
        }

        public override void UpdateState()
        {
            // The first check happens once more than 0.2 seconds have passed; at 60 frames per
            // second that is the 13th update (13 × 0.0167 ≈ 0.217).
            multiplayerDelayTimer += Time.deltaTime;
            if (!isCheckedDelay && multiplayerDelayTimer > 0.2f)
            {
                CheckForBatAttributes();
            }

            // Clears the wait as soon as the batting attributes report ready, hiding the loading
            // UI; clearing WaitBatBall makes this happen only once.
            if (WaitBatBall && SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && !SingleTon<NetworkEventManager>.Instance.isBatting && SingleTon<NetworkEventManager>.Instance.BattingAttribs.isReady)
            {
                WaitBatBall = false;
                HUD.Instance.EnableMultiplayerLoadingUI(WaitBatBall);
                Debug.Log("BATING BALL UPDATE.................");
            }
        }

        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            EventManager.Instance.QueueEvent(new BatsmanReadyToBatEvent(false));
        }

        #region Animation State
        private MyPlayer _player;
        private bool WaitBatBall;
        private bool isCheckedDelay;
        private float multiplayerDelayTimer;
        #endregion
    }
    #endregion

    #region (Batting) Once the batsman is ready to bat
    // User selects the Batting type ... after this state is selected the Batsman plays the ball
    public class Batting : FSMState
    {
        /// <summary>
        /// Entered when the batsman plays the ball: entry fires the batting animation, calls the
        /// player's batting-ball routine, shows the run button where a local human bats, and marks
        /// the shot for replay. UpdateState does nothing.
        /// </summary>
        public Batting(MyPlayer player)
        {
            _player             = player;
            stateID             = (uint)MyPlayer.PlayerAction.PA_Batting;
            isBattingDataReceived = false;
        }

        public override void DoBeforeEntering()
        {
            _player.PlayerAnimationSys.PlayTrigger();
            _player.InvokeBattingBall();

            bool isRemoteBatsman = false;
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
            {
                // isRemoteBatsman is true only for the multiplayer side that is not batting. It
                // keeps the run button off there.
                isRemoteBatsman = !SingleTon<NetworkEventManager>.Instance.isBatting;
            }

            // Only a human batsman on a device that is batting gets the run button; AI batsmen and
            // the remote side never do.
            if (!isRemoteBatsman && !_player.IsAIPlayer())
            {
                HUD.Instance.EnableRunButton(true);
            }

            // Marks this moment as the shot in the replay record so a replay can find it.
            ReplaySystem.RecordCriticalPoint(ReplaySystem.ReplayType.Shot);

            isCheckDelay    = false;
            delayTime       = 0;
        }

        public override void UpdateState()
        {
        }
        private bool isBattingDataReceived;
        private MyPlayer _player;

        private bool isCheckDelay;
        private float delayTime;
    }
    #endregion

    #region (BatsmanRunning) After the ball is hit
    /// <summary>
    /// Runs the batsman between the creases after the ball is hit. Each trip goes from the current
    /// logical PlayerPosition to the opposite end, and reaching it counts a run unless the trip was
    /// cancelled or a wicket fell. RunButtonClickedEvent starts another trip or reverses the
    /// current one, and on leaving the total is written to GameMechanics unless the ball is out of
    /// the boundary.
    /// </summary>
    public class BatsmanRunning : FSMState
    {
        public BatsmanRunning(MyPlayer player)
        {
            _player         = player;
            stateID         = (uint)MyPlayer.PlayerAction.PA_BatsmanRunning;
        }

        public override void DoBeforeEntering()
        {
            // Start world point and logical position are kept so CancelRun can send the batsman
            // back to where this trip began.
            _startPos       = _player.transform.position;
            _initialPos     = _player.PlayerPosition;

            // Half the distance between the left batting point and the left runner point; with the
            // two 20 units apart it is 10. UpdateState uses it to decide when the run button goes
            // away.
            _halfPitchDis   = Vector3.Distance(SceneData.Instance.GetBattingSidePos(PlayerSide.Left), SceneData.Instance.GetRunnerPos(PlayerSide.Left)) * 0.5f;

            StartNewRun();

            CameraManager.Instance.EnableAdditionalCamera(CameraID.RunningOrtho, true);
            // Both listeners are removed in DoBeforeLeaving; the two must stay paired or a stale
            // handler would keep reacting after this state ends.
            EventManager.Instance.AddListener<RunButtonClickedEvent>(OnRunButtonClicked);
            EventManager.Instance.AddListener<ScoredRunEvent>(OnScoredRun);
        }

        /// <summary>
        /// Straight-line distance to the current destination, which after a cancel is the point the
        /// batsman started from.
        /// </summary>
        public float GetPlayerDistFromStumpes()
        {
            return Vector3.Distance(_player.transform.position, _destPos);
        }

        public override void UpdateState()
        {
            // Hides the random match info panel on every frame the batsman is running.
            if (MatchStatsDialouge.Instance)
            {
                MatchStatsDialouge.Instance.ShowRandomMatchInfo(false);
            }

            float dist = Vector3.Distance(_player.transform.position, _destPos);
            // Once the batsman is within half the pitch less 0.15 of his destination the human's
            // run button is hidden: with a half-distance of 10 that happens 9.85 units out. It
            // stays hidden until the arrival code below may show it again.
            if (dist <= (_halfPitchDis - 0.15f) && !_player.IsAIPlayer() && _player.RunState != RunState.Reached)
            {
                HUD.Instance.EnableRunButton(false);
            }

            // More than 0.2 units out the batsman keeps running. Bat dragging starts once he is
            // within 4 units, and RunState switches to Reached within 1.5 units, so other code
            // sees Reached during the last stretch before he actually stops.
            if (dist > 0.2)
            {
                if (!_enableBatDragging && dist<4f)
                {
                    _enableBatDragging = true;
                    _player.PlayerAnimationSys.SetBatDragging(_enableBatDragging);
                }
                // Moves at BatsmanRunningSpeed units per second and turns toward the destination
                // at a rate set by BatsmanTurningSpeed, so the turn eases in rather than snapping.
                _player.transform.position = Vector3.MoveTowards(_player.transform.position, _destPos, Time.deltaTime * SingleTon<GameManager>.Instance.ProjectSettings.BatsmanRunningSpeed);
                Quaternion lookRotation = Quaternion.LookRotation(_destPos - _player.transform.position);
                _player.transform.rotation = Quaternion.Slerp(_player.transform.rotation, lookRotation, Time.deltaTime * SingleTon<GameManager>.Instance.ProjectSettings.BatsmanTurningSpeed);

                _player.RunState = RunState.Running;

                if (dist < 1.5)
                {
                    _player.RunState = RunState.Reached;
                }
            }
            else if (!_isReached)
            {
                // Arrival handling; _isReached keeps it to a single frame per trip until
                // StartNewRun clears the flag.
                _player.PlayerAnimationSys.SetRun(false);
                _player.PlayerAnimationSys.SetBatDragging(false);
                // After a completed trip GetDestPos, still reading the old PlayerPosition, returns
                // the end just reached, which becomes the new start; the logical position then
                // advances to _targetPos. A cancelled trip ends back at the start, so nothing
                // advances.
                if (!_isCancelled)
                {
                    _startPos = GetDestPos();
                    _player.PlayerPosition = _targetPos;
                    _initialPos = _player.PlayerPosition;
                }
                _player.RunState = RunState.Reached;

                // A run counts once per trip and only if the trip was not cancelled and no wicket
                // is set; two completed trips give _runsScored 2.
                if (!_isRunAdded && !_isCancelled && GameMechanics.Instance.WicketType == WicketType.none)
                {
                    _runsScored++;
                    _isRunAdded = true;
                }

                // In multiplayer only the device whose isBatting flag is true is treated as human
                // here; on the other device a bot opponent gets the AI run decision.
                bool isHuman = true;
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
                {
                    isHuman = SingleTon<NetworkEventManager>.Instance.isBatting;
                    if (!isHuman && MatchMaker.Instance.IsBot())
                    {
                        StartAIRun();
                    }
                }

                // The run button reappears only for a human batsman when running is allowed, no
                // wicket has fallen and no tutorial is active; an AI batsman decides through
                // StartAIRun instead.
                if (!PlayerManagement.Instance.currentBatsman.IsAIPlayer())
                {
                    if (isHuman && PlayerManagement.Instance.EnableRunButton && (GameMechanics.Instance.WicketType == WicketType.none) 
                            && !SingleTon<TutorialManager>.Instance.IsBattingTutorial() && !SingleTon<GameManager>.Instance.IsTutorialActive)
                    {
                        HUD.Instance.EnableRunButton(true);
                    }
                }
                else
                {
                    StartAIRun();
                }

                // Time.time is the seconds since the game started; GameMechanics keeps this
                // arrival moment.
                _timeWhenReachedStumps = Time.time;

                //Multiplayer sync
                GameMechanics.Instance.RecordTimeWhenPlayerReachedStumps(_timeWhenReachedStumps);
                _isReached = true;
            }
        }

        /// <summary>
        /// Decides for an AI batsman after arrival: when a selected fielder's target is at least
        /// the radius from the scoring centre and that fielder is throwing or running, or the
        /// keeper is about to stump, it queues a RunButtonClickedEvent for OnRunButtonClicked; in
        /// every other case it does nothing.
        /// </summary>
        private void StartAIRun()
        {
            if (PlayerManagement.Instance.SelectedPlayer != null)
            {
                float radius = SingleTon<ScoreManager>.Instance.singleRadius;
                if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
                {
                    radius = SingleTon<ScoreManager>.Instance.doubleRadius;
                }
                // A selected fielder whose target is inside the radius sits close in, despite the
                // variable's name. The AI only cancels when the ball went farther out. The
                // Ralvozo game type uses the double radius.
                bool isSelectedPlayerInDeepArea = Vector3.Distance(SingleTon<ScoreManager>.Instance.scoringCenter.position, PlayerManagement.Instance.SelectedPlayer.FieldingTarget) < radius;
                if (!isSelectedPlayerInDeepArea)
                {
                    bool IsKeeperAboutToTriggerStumping = false;
                    // The keeper counts as about to stump only while in the stumping state with
                    // more than one second of TimeLeft.
                    if ((PlayerManagement.Instance.keeper.CurrentPlayerAction == MyPlayer.PlayerAction.PA_WicketStumping) && (PlayerManagement.Instance.keeper.TimeLeft > 1.0f))
                    {
                        IsKeeperAboutToTriggerStumping = true;
                    }

                    if (PlayerManagement.Instance.SelectedPlayer.currentPlayerAction == MyPlayer.PlayerAction.PA_FieldingThrow || PlayerManagement.Instance.SelectedPlayer.currentPlayerAction == MyPlayer.PlayerAction.PA_FieldingRun
                        || IsKeeperAboutToTriggerStumping)
                    {
                        EventManager.Instance.QueueEvent(new RunButtonClickedEvent(false));
                    }
                }
            }
        }

        /// <summary>
        /// Maps the batsman's logical position to the world point of the opposite end and stores
        /// the matching logical position in _targetPos for arrival. Any position not listed returns
        /// Vector3.zero and leaves _targetPos as it was.
        /// </summary>
        private Vector3 GetDestPos()
        {
            Vector3 destPos = Vector3.zero;

            switch (_player.PlayerPosition)
            {
                // From the batting crease the destination is the runner end on the bowler's
                // current side.
                case PlayerPosition.Batting:
                    {
                        destPos         = SceneData.Instance.GetRunnerPos(PlayerManagement.Instance.currentBowler.BowlerCurrentSide);
                        _targetPos      = PlayerManagement.Instance.currentBowler.BowlerCurrentSide == PlayerSide.Right ? PlayerPosition.RunnerRight : PlayerPosition.RunnerLeft;
                    }
                    break;

                case PlayerPosition.BattingLeft:
                    {
                        destPos         = SceneData.Instance.GetRunnerPos(PlayerSide.Left);
                        _targetPos      = PlayerPosition.RunnerLeft;
                    }
                    break;

                case PlayerPosition.BattingRight:
                    {
                        destPos         = SceneData.Instance.GetRunnerPos(PlayerSide.Right);
                        _targetPos      = PlayerPosition.RunnerRight;
                    }
                    break;

                // Running back from a runner end records this player as the one heading to the
                // wickets; CancelRun hands that record to the other batsman if the trip is
                // reversed.
                case PlayerPosition.RunnerLeft:
                    {
                        _targetPos      = PlayerPosition.BattingLeft;
                        destPos         = SceneData.Instance.GetBattingSidePos(PlayerSide.Left);

                        GameMechanics.Instance.batsmanIDRunnigToWickets = _player.PlayerId;
                    }
                    break;

                case PlayerPosition.RunnerRight:
                    {
                        _targetPos      = PlayerPosition.BattingRight;
                        destPos         = SceneData.Instance.GetBattingSidePos(PlayerSide.Right);

                        GameMechanics.Instance.batsmanIDRunnigToWickets = _player.PlayerId;
                    }
                    break;
            }
            return destPos;
        }

        /// <summary>
        /// Starts a trip toward the opposite end and clears the per-trip flags so the arrival code
        /// in UpdateState runs again. _runsScored is not reset here, so runs add up across trips
        /// within one stay in this state.
        /// </summary>
        private void StartNewRun()
        {
            _destPos = GetDestPos();

            _player.PlayerAnimationSys.SetRun(true);
            _enableBatDragging = false;
            _isRunAdded = false;
            _isCancelled = false;
            _isReached = false;

            _timeWhenReachedStumps = 0;
        }

        /// <summary>
        /// Reverses the current trip: destination and target go back to where it began, and
        /// _isCancelled stops the arrival code from counting a run or moving the logical position.
        /// </summary>
        private void CancelRun()
        {
            // If this player was recorded as running to the wickets, the record passes to the
            // other batsman: a runner hands it to the current batsman, anyone else to the runner.
            if (GameMechanics.Instance.batsmanIDRunnigToWickets == _player.PlayerId)
            {
                if (_player.playerType == MyPlayer.PlayerType.PT_Runner)
                    GameMechanics.Instance.batsmanIDRunnigToWickets = PlayerManagement.Instance.currentBatsman.PlayerId;
                else
                    GameMechanics.Instance.batsmanIDRunnigToWickets = PlayerManagement.Instance.Runner.PlayerId;
            }

            _destPos        = _startPos;
            _targetPos      = _initialPos;
            _isCancelled    = true;
        }

        /// <summary>
        /// The event's IsRunCancel flag selects between reversing the current trip and starting a
        /// new one.
        /// </summary>
        private void OnRunButtonClicked(RunButtonClickedEvent eventInfo)
        {
            if (eventInfo.IsRunCancel)
            {
                CancelRun();
            }
            else
            {
                StartNewRun();
            }
        }

        /// <summary>
        /// Keeps the boundary flag reported by ScoredRunEvent; it is reset when the state is left.
        /// </summary>
        private void OnScoredRun(ScoredRunEvent eventInfo)
        {
            _isBoundary = eventInfo.IsBoundary;
        }

        /// <summary>
        /// Switches off the running camera and animation, removes the two listeners and, unless the
        /// ball is out of the boundary, writes this delivery's runs to GameMechanics before
        /// resetting the counters for the next delivery.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            CameraManager.Instance.EnableAdditionalCamera(CameraID.RunningOrtho, false);
            _player.PlayerAnimationSys.SetRun(false);

            EventManager.Instance.RemoveListener<RunButtonClickedEvent>(OnRunButtonClicked);
            EventManager.Instance.RemoveListener<ScoredRunEvent>(OnScoredRun);

            // A catch cancels completed runs: two trips completed before the catch still write 0
            // to RunsScoredForTheBall.
            if (!GameMechanics.Instance._ballMovementScriptObj.IsOutOfBoundary())
            {
                if (GameMechanics.Instance.WicketType == WicketType.Caught)
                    _runsScored = 0;
                GameMechanics.Instance.RunsScoredForTheBall = _runsScored;
            }
            
            _player.RunState        = RunState.None;
            _runsScored             = 0;
            _isBoundary             = false;
            _isRunAdded             = false;
        }

        #region Animation State

        private MyPlayer _player;

        /// <summary>
        /// Logical position the current trip ends at, set by GetDestPos or restored by CancelRun.
        /// </summary>
        private PlayerPosition _targetPos;
        /// <summary>
        /// Logical position the current trip started from; CancelRun restores it.
        /// </summary>
        private PlayerPosition _initialPos;

        private Vector3 _destPos = Vector3.zero;
        private Vector3 _startPos = Vector3.zero;

        /// <summary>
        /// Half the left-side pitch length, computed on entry.
        /// </summary>
        float _halfPitchDis;

        private bool _isBoundary;
        /// <summary>
        /// Completed runs for this delivery; counted on arrival and cleared on leaving.
        /// </summary>
        private int _runsScored;
        /// <summary>
        /// Guards against counting the same trip twice.
        /// </summary>
        private bool _isRunAdded;
        /// <summary>
        /// Set by CancelRun for the current trip; cleared by StartNewRun.
        /// </summary>
        private bool _isCancelled;
        private bool _enableBatDragging;

        /// <summary>
        /// Makes the arrival code run once per trip.
        /// </summary>
        private bool _isReached;
        private float _timeWhenReachedStumps;
        #endregion
    }
    #endregion

    #region (Bowling) After the bowler is ready to bowl
    // This is the state in which the bowler [player] sets his property for bowling
    // 1. Angle in which he wants to bowl the ball
    // 2. Bowling type
    // 3. Metter for fast or sloe bowling
    // 4. Whether he has to Bowl Valid Ball or No Ball
    public class BowlingSideSelection : FSMState
    {
        /// <summary>
        /// Chooses the bowler's side and then hands straight on within its own entry, so
        /// UpdateState and DoBeforeLeaving have nothing to do.
        /// </summary>
        public BowlingSideSelection(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_BowlingSideSelection;
        }

        public override void DoBeforeEntering()
        {
            // A human bowler sees the side buttons, interactive only where isHuman is true, which
            // in multiplayer is the device whose isBatting flag is false.
            if (!_player.IsAIPlayer())
            {
                bool isHuman = true;
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
                {
                    isHuman = false;
                }
                HUD.Instance.ShowSideSelectionBtns(isHuman);
                HUD.Instance.EnableSideSelectionInteraction(true);
            }
            else
            {
                //Only change the side at the beginning of the over. But for AI force the bowler to alternate ends for fairness.
                int battingIndex = SingleTon<SessionManager>.Instance.GetNumberOfBallsBowled() % 6;
                // Sides change only at the start of an over: 12 balls bowled gives 12 % 6 = 0, so
                // a side is drawn; 13 gives 1 and the side is kept.
                if (battingIndex <= 0)
                {
                    // Range(0, 2) with ints gives 0 or 1, each picking one end; in a tutorial the
                    // bowler is then forced to the left side.
                    int randomIndex = UnityEngine.Random.Range(0, 2);
                    PlayerManagement.Instance.currentBowler.ChangeBowlerSide(randomIndex == 0 ? PlayerSide.Left : PlayerSide.Right);
                    if (SingleTon<GameManager>.Instance.IsTutorialActive)
                    {
                        PlayerManagement.Instance.currentBowler.ChangeBowlerSide(PlayerSide.Left);
                    }
                }
                
                HUD.Instance.ShowSideSelectionBtns(false);
            }

            // The next state depends on the current bowler: an AI bowler goes straight to
            // direction selection, a human one to marker placement.
            if (PlayerManagement.Instance.currentBowler.IsAIPlayer())
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_DirectionSelection);
            }
            else
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_MarkerPlacement);
            }
            _timer = 0.0f;
        }

        public override void UpdateState()
        {

        }

        public override void DoBeforeLeaving()
        {
        }

        #region Animation State
        private MyPlayer _player;

        private float _timer;
        #endregion
    }
    #endregion

    #region (DirectionSelection) Once the bowler is selected the bowling Direction is to be selected
    // Here the bowling direction is selected 
    public class DirectionSelection : FSMState
    {
        public DirectionSelection(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_DirectionSelection;
        }

        /// <summary>
        /// Starts the swing-direction indicator and sets up the bowling and batting HUD for this
        /// delivery. UpdateState ends the choice on a tap, after a 0.1-second delay for an AI
        /// bowler, or when the multiplayer batting device learns the bowler's swing is ready;
        /// SetSwing then moves on to marker placement.
        /// </summary>
        public override void DoBeforeEntering()
        {
            timer = 0;
            delay = 0.1f;

            // The batting device shows its waiting text while the network reports it is waiting
            // for its turn.
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting &&
                SingleTon<NetworkEventManager>.Instance.CurentEvent == NetworkEventManager.NetEvent.WAIT_FOR_TURN)
            {
                HelpText.Instance.EnableWaitingText(true);
            }

            // The indicator animates at the player's swing control speed until DoBeforeLeaving
            // stops it.
            GameMechanics.Instance.AnimateDirectionSelection(true, _player.GetSwingControlSpeed());

            bool isHuman = true;
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
            {
                isHuman = false;
            }

            // Only the swing control is enabled here, and only where isHuman is true; the speed
            // control stays off until BowlingMeter.
            GameMechanics.Instance.EnableBowlingControls(HUD.ControlType.SwingControl, isHuman);
            GameMechanics.Instance.EnableBowlingControls(HUD.ControlType.SpeedControl, false);

            // isBowling is false only for the batting multiplayer side. It decides bowling help
            // text and batting controls.
            bool isBowling = true;
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
            {
                isBowling = false;
            }

            if (!_player.IsAIPlayer())
            {
                if (isBowling)
                {
                    HelpText.Instance.ShowText(TextUtils.Get(Locale.BOWLING_HELP_ONE));
                }
            }
            else
            {
                // With an AI bowler the batting UI is enabled, except on a multiplayer device
                // whose isBatting flag is false.
                bool isActive = true;
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && !SingleTon<NetworkEventManager>.Instance.isBatting)
                {
                    isActive = false;
                }
                HUD.Instance.EnableBattingUI(isActive);
            }

            // In multiplayer the batting controls appear only on the batting device; offline they
            // appear whenever the batsman is human.
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
            {
                HUD.Instance.ShowControl(HUD.ControlType.BattingControls, !isBowling);
            }
            else
            {
                HUD.Instance.ShowControl(HUD.ControlType.BattingControls, !PlayerManagement.Instance.currentBatsman.IsAIPlayer());
            }

            // Field presets can be changed only by a human bowler and never on the multiplayer
            // batting device, which also loses the side buttons.
            bool enableBLock = !_player.IsAIPlayer();
            bool enableSide = true;
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
            {
                enableBLock = false;
                enableSide = false;
            }
            HUD.Instance.HudController.EnableFieldPresetModification(enableBLock);
            if (!_player.IsAIPlayer())
            {
                HUD.Instance.ShowSideSelectionBtns(enableSide);
                HUD.Instance.EnableSideSelectionInteraction(enableSide);
            }
        }

        /// <summary>
        /// Shared finish for every branch: applies swing 0 through GameMechanics and moves the
        /// bowler to marker placement.
        /// </summary>
        private void SetSwing()
        {
            GameMechanics.Instance.SetSwing(0f);
            _player.SetStateTo(MyPlayer.PlayerAction.PA_MarkerPlacement);
        }

        public override void UpdateState()
        {
            timer += Time.deltaTime;
            // The multiplayer batting device never reads local input here; it waits for the
            // bowler's swing to be reported ready.
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
            {
                if (SingleTon<NetworkEventManager>.Instance.IsSwingReady())
                {
                    //Set the Preset
                    if (SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.preset != -1)
                    {
                        // A preset of -1 means none was sent; any other value is cast to a preset
                        // type and applied so both devices field the same way.
                        PlayerManagement.Instance.ApplyFieldingPreset((Presets.PresetType)SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.preset);
                    }
                    SetSwing();
                }
            }
            else
            {
                // && binds tighter than ||, so this passes on a click with no UI object selected,
                // or for an AI bowler once the timer passes the delay; at 60 frames per second the
                // AI passes on its 7th update (7 × 0.0167 ≈ 0.117).
                if (Input.GetMouseButtonDown(0) && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null || (_player.IsAIPlayer() && timer > delay) )
                {
                    if (_player.IsAIPlayer())
                    {
                        HUD.Instance.BowlingCtrls.PickRandomSwing();
                    }

                    // In multiplayer the bowling device reports its swing as ready together with
                    // its current fielding preset, which the batting device applies above.
                    if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer) SingleTon<NetworkEventManager>.Instance.SetSwingReady((int)PlayerManagement.Instance.fieldingPreset);
                    SetSwing();
                }
            }
        }

        /// <summary>
        /// Clears the waiting and help text, stops the indicator and hides the side buttons
        /// whichever way the state ends.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            HelpText.Instance.EnableWaitingText(false);
            HelpText.Instance.ShowText(string.Empty);
            GameMechanics.Instance.AnimateDirectionSelection(false, 1f);

            HUD.Instance.ShowSideSelectionBtns(false);
            HUD.Instance.EnableSideSelectionInteraction(false);
        }

        #region Animation State
        private MyPlayer _player;
        private float timer;
        private float delay;
        #endregion
    }
    #endregion

    #region (BowlingMeter) After the Bowling direction is ckecked
    // The state at which the bowler has to set his bowling acceleration
    public class BowlingMeter : FSMState
    {
        public BowlingMeter(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_BowlingMeter;
        }

        /// <summary>
        /// Runs the bowling speed meter. Entry starts the bowler's run-up animation, enables the
        /// speed slider where this device bowls and starts the meter animation; UpdateState handles
        /// tutorial steps and stops the meter through StopMeter, which moves the bowler to Bowling
        /// and the batsman to BatsmanMovement.
        /// </summary>
        public override void DoBeforeEntering()
        {
            // The tutorial's swipe steps stop the meter on the user's swipe.
            inputSwipe = SwipeDirection.None;
            EventManager.Instance.AddListener<InputManager.SwipeEvent>(OnSwipe);
            // The random delay is passed to the meter animation only for an AI bowler; a human
            // bowler's meter is given 1 instead.
            float initialDelay = 0;
            MyPlayer.BowlingAIBallType type = MyPlayer.BowlingAIBallType.NO_BALL;

            if(type != default(MyPlayer.BowlingAIBallType))
            {
                initialDelay = UnityEngine.Random.Range(0.10f, 0.65f);
            }
            else
            {
                initialDelay = UnityEngine.Random.Range(.75f, 1.0f);
            }
            // The run-up animation starts here on every device except a multiplayer one whose
            // isBatting flag is false; there Bowling.UpdateState starts it when the network signal
            // arrives.
            bool isHuman = true;
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && !SingleTon<NetworkEventManager>.Instance.isBatting)
            {
                isHuman = false;
            }

            if (isHuman)
            {
                // An even PlayerId gives angle 1, an odd one angle 0; Bowling uses the same rule.
                _player.PlayerAnimationSys.SetAngle(_player.PlayerId % 2 == 0 ? 1 : 0);
                _player.PlayerAnimationSys.PlayTrigger();
            }

            // The speed slider is disabled on the multiplayer batting device, which takes the
            // speed from the network instead.
            bool enableSlider = true;
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
            {
                enableSlider = false;
            }

            GameMechanics.Instance.EnableBowlingControls(HUD.ControlType.SpeedControl, enableSlider);
            GameMechanics.Instance.AnimateBallSpeedSelection(true, _player.GetBowlingControlSpeed(), _player.IsAIPlayer()? initialDelay : 1f);

            _isFirstUpdate = false;

            // Reaching the meter during the marker or meter steps of the bowling tutorial advances
            // the tutorial.
            if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.MARKER) ||
                SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.BOWLING_METER))
            {
                SingleTon<TutorialManager>.Instance.SetStateTo(TutorialStates.BowlingTutorial);
            }

            bPaused = false;
        }

        /// <summary>
        /// Ends the meter and moves the bowler to Bowling. Speed comes from the network on the
        /// multiplayer batting device and from the slider for a human bowler, which in multiplayer
        /// also publishes it; an AI bowler sets neither here.
        /// </summary>
        private void StopMeter()
        {
            HelpText.Instance.ShowText(string.Empty);
            HUD.Instance.BowlingCtrls.EnableBowlingSwipeTutorial(SwipeDirection.None, false);
            GameMechanics.Instance.AnimateBallSpeedSelection(false, 1f, 0f);

            _player.SetStateTo(MyPlayer.PlayerAction.PA_Bowling);

            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
            {
                GameMechanics.Instance.SetBowlingSpeedMultiplayer();
            }
            else if(!_player.IsAIPlayer())
            {
                GameMechanics.Instance.SetBowlingSpeed();
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer) SingleTon<NetworkEventManager>.Instance.BowlingAtrribs.speed = GameMechanics.Instance.GetBowlingSpeed();
            }

            // A leg no-ball moves the bowler 0.4 units forward along z.
            if (GameMechanics.Instance.BallType == BallType.LegNoBall)
            {
                Vector3 pos = _player.transform.position;
                pos.z += 0.4f;
                _player.transform.position = pos;
            }

            // The batsman starts lining up only once the meter stops.
            PlayerManagement.Instance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanMovement);
        }

        /// <summary>
        /// Each frame: tutorial steps first, then the help text once, then the stop test. An AI
        /// bowler stops the meter on the first update that gets this far; a human stops it by
        /// reaching full speed, by the expected tutorial swipe, by the network in multiplayer, or
        /// by holding the mouse button.
        /// </summary>
        public override void UpdateState()
        {
            // Pausing freezes the meter, except during a tutorial, which pauses the game itself
            // below and must still see the click that resumes it.
            if (SingleTon<GameManager>.Instance.gameState == GameManager.GameState.Paused && !SingleTon<GameManager>.Instance.IsTutorialActive)
            {
                return;
            }

            if (_startTimer)
            {
                _timer += Time.deltaTime;
                if (_timer > 1f && _startTimer)
                {
                    SingleTon<TutorialManager>.Instance.SetStateTo(TutorialStates.BowlingTutorial);
                    _startTimer = false;
                }
            }

            // In the wait step the game pauses once the slider reaches 0.8 and the tutorial
            // advances.
            if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.BOWLING_WAIT))
            {
                if (HUD.Instance.BowlingCtrls.SpeedValue >= 0.8f)
                {
                    SingleTon<GameManager>.Instance.Pause(true);
                    SingleTon<TutorialManager>.Instance.SetStateTo(TutorialStates.BowlingTutorial);
                    return;
                }
            }

            else if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.BOWLING_METER))
            {
                // In the meter step nothing else runs until a click; the click restores the
                // ground, hides the fake ball and the slider, unpauses and returns the game to its
                // UI state.
                if(Input.GetMouseButtonDown(0))
                {
                    HUD.Instance.HudController.ShowGround(true);
                    GameMechanics.Instance.ShowFakeBall(false);
                    HUD.Instance.BowlingCtrls.EnableSpeedSliderTuorial(false);
                    HUD.Instance.BowlingCtrls.ShowControl(HUD.ControlType.SpeedControl, false);
                    SingleTon<GameManager>.Instance.Pause(false);
                    InGameManager.Instance.SetStateTo(InGameManager.InGameStateType.IGS_UI);
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Done once per entry: shows the second bowling help text to a human bowler and
                // lets input drags work.
                if (_isFirstUpdate == false)
                {
                    if (!PlayerManagement.Instance.currentBowler.IsAIPlayer())
                    {
                        HelpText.Instance.ShowText(TextUtils.Get(Locale.BOWLING_HELP_TWO));
                    }
                    _isFirstUpdate = true;
                    SingleTon<InputManager>.Instance.CanDrag = true;
                    _isFirstUpdate = true;
                }
            }

            if (_player.IsAIPlayer())
            {
                StopMeter();
            }
            else
            {
                // From 0.6 on the slider, each tutorial swipe step freezes the speed control and
                // shows the swipe it expects; the matching swipe is tested below.
                if(HUD.Instance.BowlingCtrls.SpeedValue >= 0.6f)
                {
                    if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.FULL_LENGTH))
                    {
                        HUD.Instance.BowlingCtrls.DeActivateSpeedControl();
                        HUD.Instance.BowlingCtrls.EnableBowlingSwipeTutorial(SwipeDirection.Up,true);
                    }

                    else if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.INSWINGER))
                    {
                        HUD.Instance.BowlingCtrls.DeActivateSpeedControl();
                        HUD.Instance.BowlingCtrls.EnableBowlingSwipeTutorial(SwipeDirection.Right,true);
                    }

                    else if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.LEGSPIN))
                    {
                        HUD.Instance.BowlingCtrls.DeActivateSpeedControl();
                        HUD.Instance.BowlingCtrls.EnableBowlingSwipeTutorial(SwipeDirection.Left,true);
                    }
                }
                // A speed equal to 1 stops the meter before any tutorial or input test is made.
                if (GameMechanics.Instance.GetBowlingSpeed().Equals(1))
                {
                    StopMeter();
                }
               else if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.FULL_LENGTH))
                {
                    if (inputSwipe == SwipeDirection.Up)
                    {
                        StopMeter();
                    }
                }
                else if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.INSWINGER))
                {
                    if (inputSwipe == SwipeDirection.Right)
                    {
                        StopMeter();
                    }
                }

                else if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.LEGSPIN))
                {
                    if (inputSwipe == SwipeDirection.Left)
                    {
                        // The leg-spin swipe is the last tutorial step, so matching it marks the
                        // tutorial complete before stopping.
                        SingleTon<TutorialManager>.Instance.SetStateTo(TutorialStates.TutorialComplete);
                        StopMeter();
                    }
                }
                else if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
                {
                    if (SingleTon<NetworkEventManager>.Instance.IsSpeedReady())
                    {
                        StopMeter();
                    }
                }
                else
                {
                    // GetMouseButton is true on every frame the button is held, so a press still
                    // held from earlier also stops the meter.
                    if (Input.GetMouseButton(0))
                    {
                        StopMeter();
                    }
                }
            }
        }

        public override void DoBeforeLeaving()
        {
            EventManager.Instance.RemoveListener<InputManager.SwipeEvent>(OnSwipe);
        }

        /// <summary>
        /// Keeps only the latest swipe direction; the tutorial steps compare it with the swipe they
        /// expect.
        /// </summary>
        void OnSwipe(InputManager.SwipeEvent e)
        {
            inputSwipe = e.direction;
        }

        #region Animation State
        private MyPlayer _player;
        private bool _isFirstUpdate;

        private float _timer;
        private bool _startTimer;
        private bool waitForOneSec;
        /// <summary>
        /// Reset to None on every entry, so a swipe made before this meter cannot pass a tutorial
        /// step.
        /// </summary>
        private SwipeDirection inputSwipe;
        private bool bPaused;
        #endregion
    }
    #endregion

    #region (SwipeBowling) Once the user has to deliver a Swipe Bowling
    public class SwipeBowling : FSMState
    {
        public SwipeBowling(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_SwipeBowling;
        }

        /// <summary>
        /// Delivers the ball straight after the swipe: the ball type is chosen from the slider,
        /// audio flags and the keeper and slips are set, and the ball is released with a zero
        /// vector while the camera starts its bowling animation.
        /// </summary>
        public override void DoBeforeEntering()
        {
            GameMechanics.Instance.BallType = BallType.Valid;
            
            // A slider value of 0.9 or more makes the ball a leg no-ball; 0.85 stays valid.
            if(HUD.Instance.BowlingCtrls.SpeedValue >=  .9f)
            {
                GameMechanics.Instance.BallType = BallType.LegNoBall;
            }
                GameMechanics.Instance.StartbowlingAudio = true;
            GameMechanics.Instance.StopbowlingAudio = false;

            PlayerManagement.Instance.keeper.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_KeepingIdle);
            PlayerManagement.Instance.DelayedSetSlip();
            GameMechanics.Instance.ReleaseTheBall(new Vector3());
            CameraManager.Instance.currentCamera.StartBowlingAnim(true);
        }

        public override void UpdateState()
        {
            
        }

        public override void DoBeforeLeaving()
        {
            HUD.Instance.BowlingCtrls.EnableTutorialMessage(string.Empty);
        }

        private MyPlayer _player;
    }
    #endregion

    #region (Bowling) After the Bowling Type is selected
    // The state in which the ball is delivered
    public class Bowling : FSMState
    {
        /// <summary>
        /// The delivery itself. Entry sets audio, crowd noise and the keeper, picks the ball type
        /// for an AI bowler, and starts the bowling animation unless this is the multiplayer device
        /// whose isBatting flag is false, which waits in UpdateState for startBowling to become 1.
        /// </summary>
        public Bowling(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_Bowling;
            // The ReleaseTheBall component is looked up once, when the state is built.
            ballRelease = _player.transform.transform.GetComponent<ReleaseTheBall>();
        }

        public override void DoBeforeEntering()
        {
            isBowlingAnimStarted = false;
            bSetBallDataDoneFlag = false;
            GameMechanics.Instance.StartbowlingAudio = true;
            GameMechanics.Instance.StopbowlingAudio = false;
            GameMechanics.Instance.IsBowlideSideStump = false;
            InGameManager.Instance.CommentatorVO.PlayBowlerCrowdNoice(Commentator.CommentType.bowler_CrowdNoice);
            PlayerManagement.Instance.keeper.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_KeepingIdle);
            PlayerManagement.Instance.DelayedSetSlip();

            // Ball type and the no-ball step are handled only outside tutorials; a human bowler
            // keeps the type set earlier in the delivery.
            if (!SingleTon<GameManager>.Instance.IsTutorialActive)
            {
                //Update the Ball type
                int ballsBowled = SingleTon<SessionManager>.Instance.GetNumberOfBallsBowled();
                if (_player.IsAIPlayer())
                {
                    // InGameManager decides from the number of balls already bowled whether the AI
                    // bowls a leg no-ball.
                    if (InGameManager.Instance.IsNoBall(ballsBowled))
                    {
                        GameMechanics.Instance.BallType = BallType.LegNoBall;
                    }
                    else
                    {
                        GameMechanics.Instance.BallType = BallType.Valid;
                    }
                }

                // A leg no-ball moves the bowler 0.1 units forward along z.
                if (GameMechanics.Instance.BallType == BallType.LegNoBall)
                {
                    Vector3 pos = _player.transform.position;
                    pos.z += 0.1f;
                    _player.transform.position = pos;
                }
            }

            //Multiplayer
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && !SingleTon<NetworkEventManager>.Instance.isBatting)
            {
                isBowlingAnimStarted = false;
            }
            else
            {
                // An even PlayerId gives angle 1 and an odd one angle 0, as in BowlingMeter.
                _player.PlayerAnimationSys.SetAngle(_player.PlayerId % 2 == 0 ? 1 : 0);
                _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_Bowling);
                _player.PlayerAnimationSys.PlayTrigger();
                CameraManager.Instance.currentCamera.StartBowlingAnim(true);
            }

            // Counts seconds since entry; the multiplayer signal, the tutorial skip button and the
            // remote animation start all read it.
            timerToStartBallBowlings    = 0;
        }

        public override void UpdateState()
        {
            timerToStartBallBowlings += Time.deltaTime;
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
            {
                if (SingleTon<NetworkEventManager>.Instance.isBatting)
                {
                    // After one second the batting device sets startBowling to 1 in its batting
                    // attributes, on every frame from then on.
                    if (timerToStartBallBowlings > 1.0f)
                        SingleTon<NetworkEventManager>.Instance.BattingAttribs.startBowling = 1;
                }
                else if (!isBowlingAnimStarted)
                {
                    // The other device starts the bowling animation once it sees startBowling at
                    // 1; isBowlingAnimStarted keeps this to once, and the timer restarts.
                    if(SingleTon<NetworkEventManager>.Instance.BattingAttribs != null && SingleTon<NetworkEventManager>.Instance.BattingAttribs.startBowling == 1)
                    {
                        bSetBallDataDoneFlag = (SingleTon<NetworkEventManager>.Instance.CurentEvent == NetworkEventManager.NetEvent.BALLDATADONE);
                        timerToStartBallBowlings = 0;
                        isBowlingAnimStarted = true;
                        _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_Bowling);
                        _player.PlayerAnimationSys.PlayTrigger();
                        CameraManager.Instance.currentCamera.StartBowlingAnim(true);
                    }
                }
            }

            // During the trial-ball tutorial step the skip button is hidden after 1.5 seconds.
            if (timerToStartBallBowlings > 1.5f && SingleTon<GameManager>.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.currentState == TutorialStates.TrailABall)
            {
                HUD.Instance.EnableSkipTutorialButton(false);
            }

            // Offline, recording starts on the first update of the delivery unless it is already
            // running; multiplayer games are not recorded here.
            if ((!ReplaySystem.IsRecording()) && SingleTon<GameManager>.Instance.GameMode != GameMode.MultiPlayer)
            {
                ReplaySystem.StartRecording();
            }
        }

        public override void DoBeforeLeaving()
        {
            
        }

        #region Animation State
        private MyPlayer _player;
        private float timerToStartBallBowlings;
        private bool isBowlingAnimStarted;
        private bool bSetBallDataDoneFlag;
        private ReleaseTheBall ballRelease;
        #endregion
    }
    #endregion

    #region (BowlingMarker)
    /// <summary>
    /// Places the pitch marker where the ball will land: fixed points for tutorial steps, random
    /// points for an AI bowler, and a blinking marker for a human. UpdateState keeps the marker
    /// animating between random points until it freezes, then moves to BowlingMeter.
    /// </summary>
    public class MarkerPlacement : FSMState
    {
        public MarkerPlacement(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_MarkerPlacement;
        }

        /// <summary>
        /// Human bowlers also get the blink animation; an AI bowler's marker is just shown.
        /// </summary>
        private void EnableMarker()
        {
            BowlingMarker.Instance.ShowMarker(true);
            if (!_player.IsAIPlayer())
                BowlingMarker.Instance.PlayBlinkAnim(true);
        }

        public override void DoBeforeEntering()
        {
            bFirstUpdate = false;

            // In the presets tutorial step the marker stays hidden until UpdateState sees a click.
            if (!SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.PRESETS))
            {
                EnableMarker();
            }

            // Outside tutorials both are NONE, so AI marker placement is unconstrained in line and
            // length.
            BallDirection ballDir = SingleTon<GameManager>.Instance.IsTutorialActive ? SingleTon<TutorialManager>.Instance.BallLine : BallDirection.NONE;
            BallLength ballLength = SingleTon<GameManager>.Instance.IsTutorialActive ? SingleTon<TutorialManager>.Instance.BallLength : BallLength.NONE;

            if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.INSWINGER))
            {
                Vector3 pos = new Vector3(-9.42f, 0f, 2.89f);
                BowlingMarker.Instance.PlaceMarker(pos);
            }
            else if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.LEGSPIN))
            {
                Vector3 pos = new Vector3(-8.4f, 0f, 2.6f);
                BowlingMarker.Instance.PlaceMarker(pos);
            }
            else if (SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.FULL_LENGTH))
            {
                Vector3 pos = new Vector3(-9.1f, 0f, 2.74f);
                BowlingMarker.Instance.PlaceMarker(pos);
            }
            else if (_player.IsAIPlayer())
            {
                Vector3 pos;
                // The stumping tutorial uses a fixed marker point for the AI bowler.
                if (SingleTon<TutorialManager>.Instance.IsTutorialActive() && 
                    SingleTon<TutorialManager>.Instance.currentState == TutorialStates.Stumping)
                {
                    pos = new Vector3(-9.82f, 0, 2.89f);
                }
                else
                {
                    // X uses only the line and Z only the length, so the tutorial's line and
                    // length each constrain one axis.
                    pos = new Vector3(_player.GetRandomValue(AIController.PropertyType.P_Marker_X, BallLength.NONE, ballDir), 0, _player.GetRandomValue(AIController.PropertyType.P_Marker_Z, ballLength, BallDirection.NONE));
                }
                BowlingMarker.Instance.PlaceMarker(pos);
            }
            else
            {
                // Human bowler: the marker scale is reset to 1 and the third help text is shown
                // except on the multiplayer batting device.
                bool isHuman = true;
                BowlingMarker.Instance.SetScaling(1.0f);
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
                {
                    isHuman = !SingleTon<NetworkEventManager>.Instance.isBatting;
                }

                if (isHuman)
                {
                    HelpText.Instance.ShowText(TextUtils.Get(Locale.BOWLING_HELP_THREE));
                }
            }
        }

        public override void UpdateState()
        {
            // bFirstUpdate is set only after the first frame, so a click on the entry frame does
            // not pass the presets step.
            if (Input.GetMouseButtonDown(0) && SingleTon<TutorialManager>.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.PRESETS) && bFirstUpdate)
            {
                EnableMarker();
                SingleTon<TutorialManager>.Instance.SetStateTo(TutorialStates.BowlingTutorial);
            }

            if (!bFirstUpdate)
            {
                bFirstUpdate = true;
            }

            // Here the flag is true only on the multiplayer batting device, which moves on as soon
            // as the bowler's speed is reported ready.
            bool isHuman = SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting;
            if (isHuman && SingleTon<NetworkEventManager>.Instance.IsSpeedReady())
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_BowlingMeter);
            }

            // Each time the marker finishes an animation it is sent toward a new random point, so
            // it keeps wandering until frozen.
            if (BowlingMarker.Instance.markerState == BowlingMarker.MarkerState.MS_ANIMATE_STOP)
            {
                /// animate again and again
                Vector3 pos = new Vector3(_player.GetRandomValue(AIController.PropertyType.P_Marker_X, BallLength.NONE, BallDirection.NONE), 0, _player.GetRandomValue(AIController.PropertyType.P_Marker_Z, BallLength.NONE, BallDirection.NONE));
                BowlingMarker.Instance.AnimateMarker(pos);
            }

            // Once the marker state is MS_FREEZE the bowler moves on to the meter.
            if (BowlingMarker.Instance.markerState == BowlingMarker.MarkerState.MS_FREEZE)
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_BowlingMeter);
            }
        }

        /// <summary>
        /// Freezes the marker for the rest of the delivery, plays its squeeze animation, locks
        /// field presets, stops the tutorial animation during a bowling tutorial and sets the
        /// camera to its bowling idle view.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            BowlingMarker.Instance.SwitchState(BowlingMarker.MarkerState.MS_FREEZE);
            BowlingMarker.Instance.PlaySqueezeAnim();
            HUD.Instance.HudController.EnableFieldPresetModification(false);
            if (SingleTon<GameManager>.Instance.IsTutorialActive && SingleTon<TutorialManager>.Instance.activeTutorial == TutorialType.Bowling)
            {
                BowlingMarker.Instance.StopTutorialAnimate();
            }
            CameraManager.Instance.currentCamera.StartBowlingIdleAnim(0, PlayerSide.None);
        }

        private MyPlayer _player;
        private bool bFirstUpdate;
    }
    #endregion

    #region (BowlingIdle)
    // The state in which the bowler relax and it will wait till a batsman si selected
    public class BowlingIdle : FSMState
    {
        /// <summary>
        /// Waits at the tap-to-continue screen between deliveries. Entry resets the bowler, its
        /// animation and the per-entry flags; UpdateState shows the prompt and waits for a tap or,
        /// in multiplayer, a network event, and sends special modes other than HitSixer straight to
        /// the bowling machine. OnTapToContinue moves on to direction selection.
        /// </summary>
        public BowlingIdle(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_BowlingIdle;
        }

        void CheckForStumpingTutorial()
        {
        }

        /// <summary>
        /// Sets the animator from the bowling style's name: names containing "Spin" give bowler
        /// type 1 and set the Pelriren value to 1 only for the player whose id matches
        /// specificPlayerId; other styles give type 0 with the value 1 when the name contains
        /// "Left". randomFac picks the animation variant.
        /// </summary>
        void SetBowlerAnimationParameters()
        {
            float isPelriren = 0f;

            // The enum name, not its value, is tested, so renaming a BowlingStyle member changes
            // which branch it takes.
            string styleName = System.Enum.GetName(typeof(BowlingStyle), PlayerManagement.Instance.currentBowler.Properties.bowlingStyle);
            
            if (styleName.Contains("Spin"))
            {
                //to get the left hand spinning animation.
                isPelriren = _player.PlayerId== SingleTon<GameManager>.Instance.ProjectSettings.specificPlayerId? 1f:0f;
                _player.PlayerAnimationSys.SetAsPelriren(isPelriren);
                _player.PlayerAnimationSys.SetBowlerType(1,randomFac);
            }
            else
            {
                if (styleName.Contains("Left"))
                    isPelriren = 1f;
                else
                    isPelriren = 0f;

                _player.PlayerAnimationSys.SetAsPelriren(isPelriren);
                _player.PlayerAnimationSys.SetBowlerType(0,randomFac);
            }
        }

        public override void DoBeforeEntering()
        {
            // Range(0, 100) gives 0 to 99; an even value (50 of them) sets 1 and an odd one 0, and
            // the choice holds for this whole entry.
            randomFac = UnityEngine.Random.Range(0, 100) % 2 == 0 ? 1 : 0;
            CheckForStumpingTutorial();

            if (HUD.Instance && InGameManager.Instance.IsFreeHit)
            {
                HUD.Instance.EnableFreeHIT(true);
            }

            // Clears any leftover "Play" trigger before the idle animation starts, as BattingIdle
            // does.
            _player.PlayerAnimationSys.ResetTrigger("Play");
            _player.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;
            _player.PlayerAnimationSys.SetPlayerType(MyPlayer.PlayerType.PT_Bowler);

            SetBowlerAnimationParameters();
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_BowlingIdle);

            PlayerManagement.Instance.currentBowler.ResetBowlerPosition();
            _player.PlayerAnimationSys.SetActualPlayerType(1);

            // Reset on every entry so the prompt, the control hiding and the HitSixer prompt each
            // happen once per wait.
            firstUpdate                 = false;
            _tapToContinueDisplayed     = false;
            _tapToContinueBool          = false;
            _disappearedControls        = false;
            // The session manager is fetched on the first entry and reused after that.
            if (!_sessionManager)
            {
                _sessionManager = SingleTon<SessionManager>.Instance;
            }

            _player.transform.transform.GetComponent<ReleaseTheBall>().EnableFakeBall(true);


            // Without idle camera mode the camera's tap-to-continue step runs on entry; with it,
            // OnTapToContinue runs it on the tap instead.
            if (!SingleTon<GameManager>.Instance.ProjectSettings.allowIdleCamera)
                CameraManager.Instance.currentCamera.OnTapToContinue();

            HUD.Instance.ShowSkipInnings(true);

            if (HUD.Instance != null)
                HUD.Instance.CheckForVideoAvailable();
        }

        public override void UpdateState()
        {
            // The first update after entry does nothing, so every check below starts one frame
            // later.
            if(!firstUpdate)
            {
                firstUpdate = true;
                return;
            }

            if(PlayerManagement.Instance.currentBowler.IsAIPlayer())
            {
                CameraManager.Instance.currentCamera.UpdateBowlingMode(2);
            }
            else
            {
                CameraManager.Instance.currentCamera.UpdateBowlingMode(2);
            }

            // Applied every frame; since randomFac is fixed per entry, the animation variant does
            // not change while waiting.
            SetBowlerAnimationParameters();

            // While in gameplay the prompt and innings buttons are shown once; in any other state
            // they are cleared and the flag reset so they return when gameplay resumes.
            if(InGameManager.Instance.CurrentState == InGameManager.InGameStateType.IGS_GamePlay)
            {
                if (HelpText.Instance && !_tapToContinueDisplayed)
                {
                    if (!InGameManager.Instance.isPlayerStatsStateNeeded) HelpText.Instance.ShowText(TextUtils.Get(Locale.TAP_TO_CONTINUE), true);
                    HUD.Instance.EnableDeclareInnings(true);
                    HUD.Instance.EnableBattingUI(false);

                    _tapToContinueDisplayed = true;

                    // Show match stat dialogue after first bowling
                    if (MatchStatsDialouge.Instance && (PlayerManagement.Instance.currentBatsman.CurrentPlayerAction != MyPlayer.PlayerAction.PA_BatsmanRunning) && SingleTon<GameManager>.Instance.GameMode != GameMode.TestMatch)
                    {
                        MatchStatsDialouge.Instance.ShowRandomMatchInfo(true);
                    }
                }
            }
            else
            {
                HelpText.Instance.ShowText(string.Empty);
                HUD.Instance.EnableDeclareInnings(false);
                HUD.Instance.ShowSkipInnings(false);

                _tapToContinueDisplayed = false;
            }

            // The tutorial manager is told whether the prompt is on screen.
            if (SingleTon<TutorialManager>.Instance && SingleTon<GameManager>.Instance.IsTutorialActive)
            {
                SingleTon<TutorialManager>.Instance.isInTapToContinueScreen = _tapToContinueDisplayed;
            }

            // Speed and swing controls and side buttons are hidden once per entry.
            if(HUD.Instance != null && !_disappearedControls)
            {
                HUD.Instance.ShowControl(HUD.ControlType.SpeedControl          , false);
                HUD.Instance.ShowControl(HUD.ControlType.SwingControl          , false);
                HUD.Instance.ShowSideSelectionBtns(false);
                _disappearedControls = true;
            }

            // Special modes other than HitSixer skip the wait entirely and hand over to the
            // bowling machine; HitSixer shows the prompt and the earn-chances panel once and then
            // waits for a tap.
            bool isHitSixer = SingleTon<GameManager>.Instance.GameMode == GameMode.HitSixer;
            if (SingleTon<GameManager>.Instance.IsSpecialMode() && !isHitSixer)
            {
                OnTapToContinue();
                _player.SetStateTo(MyPlayer.PlayerAction.PA_BowlingMachine);
                return;
            }
            else if(SingleTon<GameManager>.Instance.IsSpecialMode() && isHitSixer && !_tapToContinueBool)
            {
                HelpText.Instance.ShowText(TextUtils.Get(Locale.TAP_TO_CONTINUE), true);
                _tapToContinueBool = true;
                HUD.Instance.ShowEarnChances(true);
            }

            bool isTap = false;
            
            
            
            
            // During a tutorial, an open power-shot description or stumping preview blocks the
            // tap.
            bool isStumpingPreviewEnabled = false;
            if (SingleTon<TutorialManager>.Instance.IsTutorialActive())
            {
                isStumpingPreviewEnabled = HUD.Instance.HudController.IsPwerShotDescriptionEnabled() || HUD.Instance.HudController.IsStumpingPreviewEnabled();
            }
            switch (SingleTon<GameManager>.Instance.GameMode)
            {
                case GameMode.MultiPlayer:
                    // The non-batting device continues when the network delivers TAPTOCONTINUE and
                    // then sets WAIT_FOR_TURN; the batting device continues at once and sends that
                    // event.
                    if (!SingleTon<NetworkEventManager>.Instance.isBatting)
                    {
                        if (SingleTon<NetworkEventManager>.Instance.CurentEvent == NetworkEventManager.NetEvent.TAPTOCONTINUE)
                        {
                            OnTapToContinue();
                            SingleTon<NetworkEventManager>.Instance.SetEventState(NetworkEventManager.NetEvent.WAIT_FOR_TURN);
                        }
                    }
                    else
                    {
                        OnTapToContinue();
                        SingleTon<NetworkEventManager>.Instance.SendEvent(NetworkEventManager.NetEvent.TAPTOCONTINUE);
                        SingleTon<AudioManager>.Instance.StopCommentary();
                    }
                    break;
                // Offline a mouse click is the tap. When the player stats state is needed, only a
                // click while TeamB bats counts; HitSixer accepts any click.
                default:
                    if (isStumpingPreviewEnabled == false)
                    {
                        if (Input.GetKeyDown(KeyCode.Mouse0))
                        {
                            if (isHitSixer)
                            {
                                isTap = true;
                            }
                            else
                            {
                                if (InGameManager.Instance.isPlayerStatsStateNeeded)
                                {
                                    if (SingleTon<SessionManager>.Instance.GetCurrentBattingTeam() == SingleTon<GameManager>.Instance.TeamB)
                                    {
                                        isTap = true;
                                    }
                                }
                                else
                                {
                                    isTap = true;
                                }
                            }
                        }
                    }
                    break;
            }

            if (isTap)
            {
                if (_tapToContinueBool && isHitSixer)
                {
                    HelpText.Instance.ShowText(TextUtils.Get(Locale.TAP_TO_CONTINUE), false);
                    _tapToContinueBool = false;
                    HUD.Instance.ShowEarnChances(false);
                }
                    
                // A tap only continues during gameplay, when the game is not paused and no UI
                // object is selected; in HitSixer the prompt is removed even if one of these
                // fails.
                if (InGameManager.Instance.CurrentState == InGameManager.InGameStateType.IGS_GamePlay && !(SingleTon<GameManager>.Instance.gameState == GameManager.GameState.Paused) && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == null)
                {
                    OnTapToContinue();
                    SingleTon<AudioManager>.Instance.StopCommentary();
                }
            }
        }

        /// <summary>
        /// Shared exit from the wait: the camera step for idle camera mode, the bowler's side
        /// applied again, the move to direction selection, and the tutorial flags and innings
        /// buttons cleared.
        /// </summary>
        private void OnTapToContinue()
        {
            if(SingleTon<GameManager>.Instance.ProjectSettings.allowIdleCamera)
                CameraManager.Instance.currentCamera.OnTapToContinue();

            _player.ChangeBowlerSide(_player.BowlerCurrentSide);
            _player.SetStateTo(MyPlayer.PlayerAction.PA_DirectionSelection);

            if (SingleTon<GameManager>.Instance.IsTutorialActive)
                SingleTon<TutorialManager>.Instance.isInTapToContinueScreen = false;

            HUD.Instance.ShowSkipInnings(false);
            HUD.Instance.EnableDeclareInnings(false);

            if (SingleTon<TutorialManager>.Instance.IsTutorialActive())
            {
                HUD.Instance.HudController.EnableStumpingPreview(false);
            }
        }

        /// <summary>
        /// Starts the first unfinished tutorial that fits and reports whether it did. A human
        /// batsman outside a tutorial, with no pending player intro, gets the swipe or tap batting
        /// tutorial for the current control type; only when that first test fails does a human
        /// bowler get the bowling tutorial.
        /// </summary>
        private bool StartTutorial()
        {
            if (!PlayerManagement.Instance.currentBatsman.IsAIPlayer() && !SingleTon<GameManager>.Instance.IsTutorialActive && InGameManager.Instance.isShowPlayerIntro == 0)
            {
                if(SingleTon<GameManager>.Instance.BattingControlType == BattingControlsType.Swipe && !SingleTon<TutorialManager>.Instance.IsTutorialFinished(TutorialType.BattingSwipe) )
                {
                    SingleTon<TutorialManager>.Instance.StartTutorial(TutorialType.BattingSwipe);
                    return true;
                }
                else if (SingleTon<GameManager>.Instance.BattingControlType == BattingControlsType.Tap && !SingleTon<TutorialManager>.Instance.IsTutorialFinished(TutorialType.BattingTap))
                {
                    SingleTon<TutorialManager>.Instance.StartTutorial(TutorialType.BattingTap);
                    return true;
                }
            }
            else if (!PlayerManagement.Instance.currentBowler.IsAIPlayer() && !SingleTon<TutorialManager>.Instance.IsTutorialFinished(TutorialType.Bowling) )
            {
                SingleTon<TutorialManager>.Instance.StartTutorial(TutorialType.Bowling);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Selects the first two available batting players and the first bowling player, then
        /// starts gameplay; the lists must hold at least that many.
        /// </summary>
        private void SetDefaultPlayers()
        {
            if(_sessionManager == null)
            {
                Debug.Log("SessionManger is not yet initialized...");
                return;
            }
            InGameManager.Instance.OnBatsmanSelected(_sessionManager.GetAvailablePlayers(SessionType.Batting)[0], _sessionManager.GetAvailablePlayers(SessionType.Batting)[1], 0, 0);
            InGameManager.Instance.OnBowlerSelected(_sessionManager.GetAvailablePlayers(SessionType.Bowling)[0]);

            InGameManager.Instance.SetStateTo(InGameManager.InGameStateType.IGS_GamePlay);
        }

        public override void DoBeforeLeaving()
        {
            if (HelpText.Instance)
            {
                HelpText.Instance.ShowText(string.Empty);
            }
            // Restores the animator culling that entry set to AlwaysAnimate.
            _player.GetComponent<Animator>().cullingMode = AnimatorCullingMode.CullUpdateTransforms;
            if (SingleTon<GameManager>.Instance.GameMode != GameMode.MultiPlayer)
            {
                // Offline only. StartTutorial runs first because && evaluates left to right; when
                // it starts nothing, a batting tutorial that has shown PlayShot moves to the
                // shot-type step, at most twice, and not during the trial ball.
                if (!StartTutorial() && SingleTon<TutorialManager>.Instance.IsBattingTutorial() && SingleTon<TutorialManager>.Instance.IsStateVisited(TutorialStates.PlayShot) && SingleTon<TutorialManager>.Instance.GetNoOfTimesStateVisited(TutorialStates.ShotTypeTutorial) < 2
                    && SingleTon<TutorialManager>.Instance.currentState != TutorialStates.TrailABall)
                {
                    SingleTon<TutorialManager>.Instance.SetStateTo(TutorialStates.ShotTypeTutorial);
                }
            }
        }

        #region Animation State
        private MyPlayer _player;

        private bool firstUpdate;
        private bool _disappearedControls;
        private bool _tapToContinueDisplayed;
        private bool _tapToContinueBool;
        private SessionManager _sessionManager;
        private int randomFac;
        #endregion
    }
    #endregion

    #region (BowlingRun) NOT USED AS OF NOW
    // The state at which the bowler runs to the Target point
    public class BowlingRun : FSMState
    {
        /// <summary>
        /// Registers its stateID only; the player is not kept, and entry and update do nothing.
        /// </summary>
        public BowlingRun(MyPlayer player)
        {
            stateID = (uint)MyPlayer.PlayerAction.PA_BowlingRun;
        }

        public override void DoBeforeEntering()
        {
        }

        public override void UpdateState()
        {
        }
    }
    #endregion

    #region (ReleaseBall) This state is used for the ball release system which is a bit different from core state machine
    // The state gives the ball to the Bowler. 
    public class ReleaseBall : FSMState
    {
        /// <summary>
        /// Registers its stateID only; entry and update do nothing.
        /// </summary>
        public ReleaseBall(MyPlayer player)
        {
            stateID = (uint)MyPlayer.PlayerAction.PA_ReleaseBall;
        }

        public override void DoBeforeEntering()
        {
        }

        public override void UpdateState()
        {
        }
    }
    #endregion

    #region (BowlingMachine)
    // This state purely belongs to BowlingMachineMode
    public class BowlingMachine : FSMState
    {
        /// <summary>
        /// Bowls automatically in special modes, which BowlingIdle sends here. Entry sets a fixed
        /// bowling style, a random marker and a random swing; UpdateState waits for the
        /// InGameManager timer, keeps the marker moving, sends the batsman to BatsmanMovement once
        /// the marker freezes, then animates the machine at 0.85 seconds and releases the ball at
        /// 1.0.
        /// </summary>
        public BowlingMachine(MyPlayer player)
        {
            _player                 = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_BowlingMachine;
        }

        /// <summary>
        /// The style is the same on every delivery.
        /// </summary>
        BowlingStyle GetNextBowlingStyle()
        {
            return BowlingStyle.RightArmMediumPace;
        }

        public override void DoBeforeEntering()
        {
            _timer                  = 0.0f;
            _isBallLaunched         = false;

            isAnimated              = false;

            // GameMechanics sets the bowling parameters for that style before the marker and swing
            // are chosen.
            GameMechanics.Instance.SetBowlingParameters(GetNextBowlingStyle());
            
            EnableMarker();

            /// Place marker randomly
            Vector3 pos = new Vector3(_player.GetRandomValue(AIController.PropertyType.P_Marker_X,  BallLength.NONE, BallDirection.NONE),
                                      0, _player.GetRandomValue(AIController.PropertyType.P_Marker_Z, BallLength.NONE, BallDirection.NONE));
            BowlingMarker.Instance.PlaceMarker(pos);

            /// Pick Random Swing
            HUD.Instance.BowlingCtrls.PickRandomSwing();
            /// Apply swing parameters
            GameMechanics.Instance.SetSwing(0.0f);

            // Cleared so the batsman is sent to BatsmanMovement again on this delivery.
            _isSetToBatsmanMovement  = false;

            /// Enable marker movement
            SingleTon<InputManager>.Instance.CanDrag = true;
        }

        /// <summary>
        /// Same as MarkerPlacement.EnableMarker: shown always, blinking only for a human bowler.
        /// </summary>
        private void EnableMarker()
        {
            BowlingMarker.Instance.ShowMarker(true);
            if (!_player.IsAIPlayer())
                BowlingMarker.Instance.PlayBlinkAnim(true);
        }

        public override void UpdateState()
        {
            ///Waits for this action to start
            if (!InGameManager.Instance.StartTimer)
            {
                // Nothing happens, not even the marker movement, until InGameManager's StartTimer
                // is true.
                return;
            }

            /// When the marker freezes ... freeze the Batsman Movement in predicted
            /// And wait for a sec
            /// Then Bowl


            if (BowlingMarker.Instance.markerState == BowlingMarker.MarkerState.MS_ANIMATE_STOP)
            {
                /// Generate rendom Ball line and Length
                BallLength ballLength = UnityEngine.Random.value < 0.5f ? BallLength.GOOD : BallLength.FULL;

                // Each re-animation draws a good or full length at even odds; a left-handed
                // batsman gets a leg or off line, anyone else leg or stumps.
                BallDirection ballDir     = BallDirection.NONE;
                if (PlayerManagement.Instance.currentBatsman.Properties.battingStyle == BattingStyle.LeftHand)
                {
                    /// Taking care of the CUTTING backfoot shots for Left hand batsman.
                    ballDir     = UnityEngine.Random.value < 0.5f ? BallDirection.LEG : BallDirection.OFF;
                }
                else
                {
                    ballDir     = UnityEngine.Random.value < 0.5f ? BallDirection.LEG : BallDirection.STUMPS;
                }

                /// animate again and again
                Vector3 pos = new Vector3(_player.GetRandomValue(AIController.PropertyType.P_Marker_X,  ballLength, ballDir),
                                      0, _player.GetRandomValue(AIController.PropertyType.P_Marker_Z, ballLength, ballDir));
                BowlingMarker.Instance.AnimateMarker(pos);
            }

            // Sent once per delivery; the flag also starts the throw timing below.
            if (BowlingMarker.Instance.markerState == BowlingMarker.MarkerState.MS_FREEZE && !_isSetToBatsmanMovement)
            {
                PlayerManagement.Instance.currentBatsman.SetStateTo(MyPlayer.PlayerAction.PA_BatsmanMovement);
                _isSetToBatsmanMovement    = true;
            }

            if (!_isSetToBatsmanMovement)
            {
                return;
            }

            // The 0.85 and 1.0 second marks count from the frame the marker froze.
            _timer += Time.deltaTime;

            if (SingleTon<GameManager>.Instance.GameMode != GameMode.HitSixer)
            {
                if (_timer > 0.85f && !isAnimated)
                {
                    GameMechanics.Instance.AnimateBowlingMachine();
                    isAnimated = true;
                }

                /// Launch the ball
                if ((_timer > 1.0f) && !_isBallLaunched)
                {
                    ThrowBall();
                    _isBallLaunched = true;
                }
            }
            else
            {
                // HitSixer also waits until no object tagged FAKEBALL remains and the current
                // challenge is still in progress; the timer keeps running meanwhile, so both steps
                // may fire on the first frame the wait ends.
                if (GameObject.FindGameObjectsWithTag("FAKEBALL").Length < 1 && SingleTon<SuperSixesModeManager>.Instance.currentChallenge.challengeStatus == ChallengeStatus.InProgress)
                {
                    if (_timer > 0.85f && !isAnimated)
                    {
                        GameMechanics.Instance.AnimateBowlingMachine();
                        isAnimated = true;
                    }

                    /// Launch the ball
                    if ((_timer > 1.0f) && !_isBallLaunched)
                    {
                        ThrowBall();
                        _isBallLaunched = true;
                    }
                }
            }
        }

        /// <summary>
        /// Releases a valid ball from the timer-mode start position raised to a height of 2.
        /// </summary>
        void ThrowBall()
        {
            GameMechanics.Instance.BallType = BallType.Valid;
            GameMechanics.Instance.StartbowlingAudio = true;
            GameMechanics.Instance.StopbowlingAudio = false;
            Vector3 v = GameMechanics.Instance.timerModeBallInitialPos.transform.position;
            v.y = 2f;
            GameMechanics.Instance.ReleaseTheBall(v);
        }

        private float _timer;
        private bool _isBallLaunched;
        private MyPlayer _player;
        private bool _isSetToBatsmanMovement;
        private bool isAnimated;
    }
    #endregion

    #region (FieldingIdle)
    // The state in which a fielder relax and wait for the ball to be hit
    public class FieldingIdle : FSMState
    {
        /// <summary>
        /// Puts a fielder in fielder idle; UpdateState does nothing.
        /// </summary>
        public FieldingIdle(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_FieldingIdle;
        }

        public override void DoBeforeEntering()
        {
            _player.PlayerAnimationSys.SetPlayerType(MyPlayer.PlayerType.PT_Fielder);
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
        }

        /// <summary>
        /// Projects point onto the line through from along line: with point (3, 4), from (0, 0) and
        /// line (10, 0), heading is (1, 0), dot is 3 and the result is (3, 0). A zero line
        /// normalizes to zero in Unity, giving from itself.
        /// </summary>
        private Vector2 FindNearestPointOnLine(Vector2 point, Vector2 from, Vector2 line)
        {
            // Get heading
            Vector2 heading = line.normalized;

            // Do projection from the point
            Vector2 pointVector = point - from;
            float dot = Vector2.Dot(heading, pointVector);

            Vector2 lengthVec = (heading * dot);

            return from + lengthVec;
        }

        public override void UpdateState()
        {
        }

        private MyPlayer _player;
    }
    #endregion

    #region (FieldingRun)
    // The state in which a fielder runs for to catch the target point
    // Keeper for LofterCatch 3f <= ball <= 4.5f ... for walk to cartch
    public class FieldingRun : FSMState
    {
        /// <summary>
        /// Runs a fielder toward FieldingTarget. Entry works out direction, distance and whether a
        /// dive is needed; UpdateState holds the fielder until starting now lands him just in time,
        /// moves him at his running speed, and at the end hands over to the catch or wait state. On
        /// a fake boundary the fielder turns fake and is sent to a catch, run-stop or idle by
        /// distance.
        /// </summary>
        public FieldingRun(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_FieldingRun;
        }

        /// <summary>
        /// Besides deciding the dive, this sets duration to length over running speed, which
        /// UpdateState uses even when no dive follows. Fake, slip, keeper and bowler fielders never
        /// dive, nor does anyone for a target above the high margin; otherwise a dive needs
        /// DivePickUp already true and an angle strictly between 45 and 135 degrees (70 and 110 in
        /// Ralvozo).
        /// </summary>
        bool IsDiveActionNeeded(float length)
        {
            float AngleOfDive   = 90;
            float MARGIN        = 45;
            if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
            {
                MARGIN          = 20;
            }

            // The ball's velocity is flattened to the ground so the angle compares horizontal
            // directions only; an angle of 100 degrees allows a dive, 30 does not.
            Vector3 ballVector = GameMechanics.Instance._ballMovementScriptObj.velocityVector;
            ballVector.y = 0;

            // dir must already hold the fielder's flattened run direction; DoBeforeEntering sets
            // it before calling this.
            float angle = Vector3.Angle(dir, ballVector);
            duration = length / _player.GetRunningSpeed();
            Vector3 targetPos = _player.FieldingTarget;
            targetPos.y = _player.transform.position.y;

            if (_player.FakeFileder)
                return false;

            if (_player.IsSlipFielder || _player.playerType==MyPlayer.PlayerType.PT_Keeper || _player.playerType == MyPlayer.PlayerType.PT_Bowler)
            {
                    return false;
            }
        
            if(!_player.DivePickUp)
            {
                if (_player.FieldingTarget.y < CatchMidMargin)
                {
                    if(_player.playerType == MyPlayer.PlayerType.PT_Bowler || _player.playerType == MyPlayer.PlayerType.PT_Keeper)
                    {
                        return true;
                    }
                }
            }

            if (_player.FieldingTarget.y > CatchHighMargin)
            {
                return false;
            }
            else
            {
                if (_player.DivePickUp && angle > (AngleOfDive - MARGIN) && angle < (AngleOfDive+MARGIN))
                {
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Entry: the current bowler and keeper switch to fielder animations, the run direction is
        /// flattened to the fielder's height, and the dive result rewrites DivePickUp and
        /// GameMechanics.FielderDive.
        /// </summary>
        public override void DoBeforeEntering()
        {
            bFirst = false;
            timer = 0;
            if (_player == PlayerManagement.Instance.currentBowler || _player == PlayerManagement.Instance.keeper)
            {
                _player.PlayerAnimationSys.SetPlayerType(MyPlayer.PlayerType.PT_Fielder);
                _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
            }

            _player.PlayerAnimationSys.SetAsSlipFielder(false);
            Vector3 targetPos   = _player.FieldingTarget;
            targetPos.y         = _player.transform.position.y;
            dir                 = targetPos - _player.transform.position;
            dir.Normalize();
            // Distance along the ground to the target; UpdateState compares accumulated distance
            // against it.
            targetLength        = Vector3.Distance(targetPos, _player.transform.position);

            NotYetReached       = false;
            _player.transform.LookAt(targetPos);
            if (!IsDiveActionNeeded(targetLength))
            {
                _player.DivePickUp          = false;
                GameMechanics.Instance.FielderDive = false;
                jumpTime = 0;
            }
            else
            {
                _player.DivePickUp          = true;
                GameMechanics.Instance.FielderDive = true;
                // A diving fielder stops running jumpTime short, the distance he covers in
                // FrameTimeToGrab: with running speed 6, jumpTime is 2.2, a 10-unit run shrinks to
                // 7.8 and duration becomes 1.3 seconds.
                jumpTime                    = (FrameTimeToGrab * _player.GetRunningSpeed());
                targetLength                -= jumpTime;
                duration                    = targetLength / _player.GetRunningSpeed();
            }
        }

        /// <summary>
        /// True when the ball, measured along the ground, is within 9 units of the fielder.
        /// </summary>
        private bool attemptDive()
        {
            Vector3 ballpos = GameMechanics.Instance._ballMovementScriptObj.transform.position;
            ballpos.y = 0;
            float val = Vector3.Distance(ballpos, _player.transform.position);
            return val < 9;
        }

        public override void UpdateState()
        {
            if (!bFirst)
            {
                // The fielder waits until the ball's elapsed time plus his run time passes
                // TimeLeft less the grab time, so he arrives as the catch animation must start:
                // TimeLeft 3 and duration 1.3 start him once elapsed time exceeds about 1.333.
                if ((GameMechanics.Instance._ballMovementScriptObj.TotalTimeElapsed + duration) > (_player.TimeLeft - FrameTimeToGrab))
                {
                    bFirst = true;
                    _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingRun);
                }
                else
                {
                    return;
                }
            }

            // A deflected ball ends the chase.
            if (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.DEFLECTED)
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
            }
            else
            {
                float speed = _player.GetRunningSpeed();
                // In multiplayer a catching fielder runs 0.2 faster and any other 0.7 slower; fake
                // fielders lose 2 more.
                if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer)
                {
                    speed += _player.IsCatch? 0.2f :- 0.7f;
                }

                if (_player.FakeFileder)
                    speed -= 2f;

                float moveSpeed = Time.deltaTime * speed;
                // timer accumulates distance, not seconds, so it can be compared with
                // targetLength.
                timer += moveSpeed;

                if (timer < targetLength)
                {
                    _player.transform.position += dir * (moveSpeed);

                    // When the ball turns out to be a fake boundary, the fielder becomes a fake
                    // fielder, timer drops to -100, and he goes to a catch if within 10 units of
                    // the ball or to a run-stop otherwise.
                    if (GameMechanics.Instance._ballMovementScriptObj.IsFakeBoundary)
                    {
                        timer = -100f;
                        _player.FakeFileder = true;

                        float dist = Vector3.Distance(_player.transform.position, GameMechanics.Instance._ballMovementScriptObj.transform.position);
                        if (dist < 10f)
                        {
                            _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingCatch);
                        }
                        else
                        {
                            _player.SetStateTo(MyPlayer.PlayerAction.PA_RunStop);
                        }
                    }
                }

                else
                {
                    // A fake fielder at the end of his run goes to a catch within 10 units of the
                    // ball, to a run-stop beyond the double radius from the scoring centre, or
                    // else to idle.
                    if (_player.FakeFileder)
                    {
                    float dist = Vector3.Distance(_player.transform.position, GameMechanics.Instance._ballMovementScriptObj.transform.position);
                    float distCenter = Vector3.Distance(_player.transform.position, SingleTon<ScoreManager>.Instance.scoringCenter.position);
                    
                    if(dist < 10f)
                        {
                            _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingCatch);
                        }
                        else if(distCenter > SingleTon<ScoreManager>.Instance.doubleRadius)
                        {
                            _player.SetStateTo(MyPlayer.PlayerAction.PA_RunStop);
                        }
                        else
                        {
                            _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
                        }
                        return;
                    }

                    Vector3 keeperPos       = PlayerManagement.Instance.keeper.transform.position;
                    keeperPos.y             = _player.transform.position.y;

                    // A normal fielder who has arrived catches at once if the ball's time is
                    // already within the grab window, or otherwise waits for it in
                    // FielderWaitForBall.
                    if (GameMechanics.Instance._ballMovementScriptObj.TotalTimeElapsed >= (_player.TimeLeft - FrameTimeToGrab))
                    {
                        _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingCatch);
                    }
                     else
                    {
                            _player.SetStateTo(MyPlayer.PlayerAction.PA_FielderWaitForBall);
                    }
                }
            }
        }

        private MyPlayer _player;
        private float timer;
        private Vector3 dir;
        private bool NotYetReached;
        private float jumpTime;
        private float duration;
        private bool bFirst;
        /// <summary>
        /// Starts at 1 and is set again on each entry.
        /// </summary>
        private float targetLength = 1f;
    }
    #endregion

    #region (KeeperWaitForBall) Is called when keeper is supposed to run
    // This state is called for a keeper inplace of FielderWaitForBall when he will be offshored for some time period estimated by the time taken by the ball to reach him and fielder to reach ball
    public class FielderWaitForBall : FSMState
    {
        /// <summary>
        /// Holds the fielder idle at his spot until the ball is one grab time away; with TimeLeft
        /// 2.0 that is when elapsed time reaches about 1.633, and then FieldingCatch starts.
        /// </summary>
        public FielderWaitForBall(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_FielderWaitForBall;
        }

        public override void DoBeforeEntering()
        {
            _player.PlayerAnimationSys.SetPlayerType(MyPlayer.PlayerType.PT_Fielder);
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
        }

        public override void UpdateState()
        {
            //Wait for the ball time to reach
            if (GameMechanics.Instance._ballMovementScriptObj.TotalTimeElapsed >= (_player.TimeLeft - FrameTimeToGrab))
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingCatch);
            }
        }

        private MyPlayer _player;
        private BallMovement movement;
    }
    #endregion

    #region (FielderGratification)
    // The state in which the fielder emotes on being not able to take a catch
    public class FielderGratification : FSMState
    {
        /// <summary>
        /// Plays the fielder's emote: after 1 second the animation returns to idle once, and after
        /// 2.9 seconds the state returns to FieldingIdle, the current bowler regains his bowler
        /// type and the ball goes back to the bowling mark.
        /// </summary>
        public FielderGratification(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_FielderGratification;
        }

        public override void DoBeforeEntering()
        {
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FielderGratification);
            timer = 0;
            isIdleSet=false;
        }

        public override void UpdateState()
        {
            timer += Time.deltaTime;
            if (timer > 2.9f)
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
                if (_player == PlayerManagement.Instance.currentBowler)
                {
                    _player.SetPlayerType(MyPlayer.PlayerType.PT_Bowler);
                }

                //Bring back the ball to bowling mark and make bowling start...
                GameMechanics.Instance._ballMovementScriptObj.BowlerBackToBowlingMark();
                timer = 0;
            }
            else if(timer >1 && !isIdleSet)
            {
                _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
                isIdleSet=true;
            }
        }

        private MyPlayer _player;
        private float timer;
        private bool isIdleSet;
    }
    #endregion

    #region (FieldingThrow)
    // This state is activated when the fielder wants to throw the ball 
    // Step 1: Throw the ball
    public class FieldingThrow : FSMState
    {
        /// <summary>
        /// Plays the throw animation and counts seconds since entry; the ball movement is cached on
        /// entry.
        /// </summary>
        public FieldingThrow(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_FieldingThrow;
        }

        public override void DoBeforeEntering()
        {
            timer       = 0;
            movement    = GameMechanics.Instance._ballMovementScriptObj;
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingThrow);
        }

        public override void UpdateState()
        {
            timer += Time.deltaTime;
        }
        private MyPlayer _player;
        private BallMovement movement;
        private float timer;
    }
    #endregion

    #region(FielderStopRun)
    // This state purely belongs to FielderStopRun
    // This state is activated when the fielder wants to stop the ball after reaching the ball 
    public class FielderStopRun : FSMState
    {
        /// <summary>
        /// Lets a fielder slow down along the line to his target: speed falls from full by 90% of
        /// it per second, so with running speed 6 it is 3.3 at 0.5 seconds and 0.6 at 1.0 second.
        /// After 1.2 seconds the animation is set to idle on each frame.
        /// </summary>
        public FielderStopRun(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_RunStop;
        }

        public override void DoBeforeEntering()
        {
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_RunStop);
            timer = 0;

            Vector3 targetPos = _player.FieldingTarget;
            targetPos.y = _player.transform.position.y;
            dir = targetPos - _player.transform.position;
            dir.Normalize();
        }

        public override void UpdateState()
        {
            timer += Time.deltaTime;
            if (timer > 1.2f)
            {
                _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
            }
            else
            {
                _player.transform.position += dir * Time.deltaTime * (_player.GetRunningSpeed() - timer * _player.GetRunningSpeed() *0.90f ) ;
            }
        }

        private MyPlayer _player;
        private float timer;
        private Vector3 dir;
    }
    #endregion

    #region(FielderAppealing)
    // This state purely belongs to FielderAppealing
    // This state is activated when the fielder wants to celebrate wicket
    public class FielderAppealing : FSMState
    {
        /// <summary>
        /// Plays the appeal animation for 2 seconds, then sets idle once; isDone stops any further
        /// updates.
        /// </summary>
        public FielderAppealing(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_FielderAppealing;
        }

        public override void DoBeforeEntering()
        {
            _player.PlayerAnimationSys.SetPlayerType(MyPlayer.PlayerType.PT_Fielder);
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FielderAppealing);
            timer = 0;
            isDone = false;
        }

        public override void UpdateState()
        {
            if (isDone)
            {
                return;
            }
            timer += Time.deltaTime;
            if (timer > 2.0f)
            {
                _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
                isDone = true;
            }
        }

        private MyPlayer _player;
        private float timer;
        private bool isDone;
    }
    #endregion

    #region (FieldingCatch) After waiting the fielder needs to catch the ball
    /// <summary>
    /// Chooses and plays a catch animation on entry, then waits for the ball. When the ball's
    /// elapsed time reaches TimeLeft the fielder attaches it and either takes a catch, with wicket,
    /// commentary and celebration, or throws, or ends the delivery. Entry must run before
    /// UpdateState, since it stops other players, decides the animation and arms the skipped first
    /// frame.
    /// </summary>
    public class FieldingCatch : FSMState
    {
        public FieldingCatch(MyPlayer player)
        {
            stateID = (uint)MyPlayer.PlayerAction.PA_FieldingCatch;
            _player = player;
        }

        /// <summary>
        /// Maps the inputs to a CatchType: angle -1 and 1 give left and right dives, angle 0 picks
        /// by height band, and any other angle keeps Low_Left_PickUp. For low balls dir 0 is a
        /// random left or right pickup, and other dir values depend on distance to the batting
        /// stumps, game type and dir.
        /// </summary>
        void PlayTrigger(int angle, int height, int dir)
        {

            type = CatchType.Low_Left_PickUp;

            switch (angle)
            {
                case -1: type = CatchType.LeftDive; break;

                case 0:
                    {
                        // High balls, and mid balls with dir 0, turn the fielder to face the ball
                        // before the catch plays.
                        if (height == -1)
                        {
                            _player.transform.GetComponent<ReleaseTheBall>().LookTowards();
                            type = CatchType.High_Catch;
                        }
                        else if (height == 0)
                        {
                            // Mid height: dir 0 is a standing catch; any other dir is a mid-height
                            // dive.
                            if (dir == 0)
                            {
                                _player.transform.GetComponent<ReleaseTheBall>().LookTowards();
                                type = CatchType.Mid_Catch;
                            }
                            else
                            {
                                type = CatchType.Mid_Dive;
                            }
                        }
                        else if (height == 1)
                        {
                            /*
                             Low_Run is too fast so we should look towards the ball and use low pick up
                             */
                            bool IsDoubleRun = Vector3.Distance(_player.FieldingTarget, SceneData.Instance.BattingStumpsPos) < SingleTon<ScoreManager>.Instance.singleRadius;

                            if (dir == 0)
                            {
                                _player.transform.GetComponent<ReleaseTheBall>().LookTowards();
                                type = UnityEngine.Random.Range(0, 100) % 2 == 0 ? CatchType.Low_Left_PickUp : CatchType.Low_Right_PickUp;
                            }
                            else if (IsDoubleRun)
                            {
                                // A target within the single radius of the batting stumps gets a
                                // dive or a run-in pickup depending on DivePickUp, before the
                                // game-type and dir tests are reached.
                                if (_player.DivePickUp)
                                    type = CatchType.Mid_Dive;
                                else
                                    type = CatchType.Low_Run_PickUp;
                            }
                            else if (SingleTon<GameManager>.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo)
                            {
                                type = CatchType.Mid_Dive;
                            }
                            else if (dir == 1)
                            {
                                // dir 1 crouches and dir 3 slides; dir 2 and others fall to a mid
                                // dive, so y 0.4 with dir 2, far from the stumps outside Ralvozo,
                                // gives Mid_Dive.
                                type = CatchType.Low_Crouch;
                            }
                            else if (dir == 3)
                            {
                                type = CatchType.Low_Run_Slide;
                            }
                            else
                            {
                                type = CatchType.Mid_Dive;
                            }
                        }
                    }
                    break;
                case 1: type = CatchType.Right_Dive; break;
            }

            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingCatch);
            _player.PlayerAnimationSys.SetCatchType((int)type);
        }

        /// <summary>
        /// Picks the catch animation from the target's height band and side: DivePickUp fielders
        /// and fake fielders get dir 3 on the leg side or a random 1 or 2, others dir 0. It returns
        /// true when the fielder is within 2 units of the target in x.
        /// </summary>
        bool Decide()
        {
            bool legSide = false;
            Vector3 BallPos = _player.FieldingTarget;
            float distX = Mathf.Abs(_player.transform.position.x - BallPos.x);
            int height = 0;
            if (BallPos.y > CatchHighMargin)
            {
                height = -1;
            }
            else if (BallPos.y < CatchMidMargin)
            {
                height = 1;
            }
            else
            {
                height = 0;
            }

            int Angle = 0;
            // The batting stumps' position in the fielder's own space; x at or above 0 counts as
            // the leg side.
            var v = _player.transform.InverseTransformPoint(SceneData.Instance.BattingStumpsPos);
            if (v.x < 0)
            {
                Angle = 1;
            }
            else
            {
                legSide = true;
                Angle = -1;
            }
            Angle = 0;
            if (!_player.FakeFileder)
            {
                if (_player.DivePickUp)
                {
                    int ran = UnityEngine.Random.Range(0, 100);
                    // Range(0, 100) makes 1 and 2 equally likely off the leg side.
                    int RowCnt = legSide ? 3 : ran % 2 == 0 ? 1 : 2;
                    PlayTrigger(Angle, height, RowCnt);
                }
                else
                {
                    PlayTrigger(Angle, height, 0);
                }
            }
            else
            {
                int ran = UnityEngine.Random.Range(0, 100);
                int RowCnt = legSide ? 3 : ran % 2 == 0 ? 1 : 2;
                PlayTrigger(Angle, height, RowCnt);
            }

            if (distX < 2f)
            {
                //For Mid Catch ... The fielder waits for the ball time to reach
                return true;
            }

            return false;
        }

        /// <summary>
        /// Entry resets the gratification timer, stops the active players, chooses the animation,
        /// records the run geometry, and arms skipUpdate and FirstUpdate for the two frames that
        /// follow.
        /// </summary>
        public override void DoBeforeEntering()
        {
            isFielderGratification      = false;
            gratTimer                   = 0;

            _player.PlayerAnimationSys.SetAsSlipFielder(false);

            // PA_MAX means no animation change is queued.
            nextState           = MyPlayer.PlayerAction.PA_MAX;
            PlayerManagement.Instance.StopActivePlayers();
            Decide();
            speed               = 0;
            FirstUpdate         = true;

            initPlace           = _player.transform.position;

            targetPlace         = _player.FieldingTarget;
            targetPlace.y       = _player.transform.position.y;

            dir                 = targetPlace - _player.transform.position;
            dir.Normalize();
            timer = 0;

            // The first UpdateState after entry only clears this flag.
            skipUpdate          = true;
        }

        public override void UpdateState()
        {
            if(skipUpdate)
            {
                skipUpdate = false;
                return;
            }
            // After a catch the celebration sub-phase runs here: after 1.2 seconds the fielder
            // either goes idle with the celebration camera and the ball back at the mark, or
            // enters FielderGratification; gratTimer -100 keeps this from repeating.
            if(isFielderGratification)
            {
                gratTimer += Time.deltaTime;
                if(gratTimer > 1.2f)
                {
                    if(InGameManager.Instance.CanFielderCelebrate)
                    {
                        _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
                        InGameManager.Instance.SetFielderCelebrationCamera();
                        GameMechanics.Instance._ballMovementScriptObj.BowlerBackToBowlingMark();
                    }
                    else
                    {
                        _player.SetStateTo(MyPlayer.PlayerAction.PA_FielderGratification);
                    }
                    gratTimer = -100f;
                }
                return;
            }
            // Second frame: when a catch is due the animation goes idle; otherwise a fake fielder
            // goes idle, an ordinary outfielder queues the throw animation for the next frame, and
            // a keeper, bowler or slip fielder disables the run button.
            if (FirstUpdate)
            {
                // This early test rejects only leg no-balls; the final test below needs BallType
                // Valid, so other ball types get this preview but no catch.
                if (!SingleTon<GameManager>.Instance.IsTutorialActive && GameMechanics.Instance.IsCatch && (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.BAT_HIT) && GameMechanics.Instance.BallType != BallType.LegNoBall && !InGameManager.Instance.IsFreeHit)
                {
                    _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
                    isCaught = true;
                }
                else
                {
                    if (_player.FakeFileder)
                    {
                        nextState = MyPlayer.PlayerAction.PA_FieldingIdle;
                        _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
                    }
                    else if (_player.playerType != MyPlayer.PlayerType.PT_Keeper && _player.playerType != MyPlayer.PlayerType.PT_Bowler && !PlayerManagement.Instance.IsInsieSlipOrigin(_player.transform.position))
                    {
                        nextState = MyPlayer.PlayerAction.PA_FieldingThrow;
                    }
                    else
                    {
                        //Ball reached the keeper ... just make it inactive the run button
                        PlayerManagement.Instance.EnableRunButton = false;
                        HUD.Instance.EnableRunButton(false);
                    }

                    isCaught = false;
                }

                FirstUpdate = false;
                return;
            }

            // Applies the animation queued on the previous frame, once.
            if (nextState != MyPlayer.PlayerAction.PA_MAX)
            {
                _player.PlayerAnimationSys.SetPlayerState(nextState);
                nextState = MyPlayer.PlayerAction.PA_MAX;
            }

            timer += Time.deltaTime;
            
            // The outcome is decided on the first frame the ball's elapsed time reaches TimeLeft;
            // fake fielders just go idle.
            if (_player.TimeLeft <= GameMechanics.Instance._ballMovementScriptObj.TotalTimeElapsed)
            {
                if (!_player.FakeFileder)
                {
                    //Tutorial messes the catch so when tutorial is Active ..... ball is not cought
                    if (GameMechanics.Instance.IsCatch && (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.BAT_HIT) && GameMechanics.Instance.BallType == BallType.Valid && !SingleTon<GameManager>.Instance.IsTutorialActive && !InGameManager.Instance.IsFreeHit)
                    {
                        //Done Catch
                        isCaught = true;

                        if (_player.DivePickUp)
                        {
                            InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.CATCH_4, true);
                        }
                        else
                        {
                            InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.CATCH_1, 4, true);
                        }
                    }
                    else
                    {
                        // The dive commentary plays only when the selected fielder's target lies
                        // beyond the single radius from the scoring centre, this fielder dived,
                        // and TeamB is batting.
                        float distCenter = Vector3.Distance(PlayerManagement.Instance.SelectedPlayer.FieldingTarget, SingleTon<ScoreManager>.Instance.scoringCenter.position);
                        if (distCenter > SingleTon<ScoreManager>.Instance.singleRadius && _player.DivePickUp)
                        {
                            if (SingleTon<SessionManager>.Instance.GetCurrentBattingTeam() == SingleTon<GameManager>.Instance.TeamB)
                                InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.FIELDING_DIVE_1, 3, false);
                        }

                        isCaught = false;
                    }

                    // A ball already out of the boundary is not attached; the fielder just goes
                    // idle.
                    if (GameMechanics.Instance._ballMovementScriptObj.IsOutOfBoundary())
                    {
                        _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
                    }
                    else
                    {
                        // AttachBall is sent by message name, so whatever component on the player
                        // implements it must keep that method name.
                        _player.gameObject.SendMessage("AttachBall");

                        if (isCaught)
                        {
                            ReplaySystem.RecordCriticalPoint(ReplaySystem.ReplayType.Catch);

                            HUD.Instance.EnableRunButton(false);
                            GameMechanics.Instance.WicketType = WicketType.Caught;
                            GameMechanics.Instance.PlayAudio(7, 0.5f);

                            //Increase the fileder celebration only when there is no tutorial active.
                            if (!SingleTon<GameManager>.Instance.IsTutorialActive)
                            {
                                   // skipCount starts at -1, so the first catch by a non-keeper
                                   // allows celebration and sets it to 0; later catches count 1,
                                   // 2, and the second of them celebrates and resets it. A
                                   // keeper's catch counts but never resets, and at -1 it leaves
                                   // the count at -1. The count belongs to this state object, so
                                   // each fielder keeps his own.
                                   if (skipCount != -1)
                                    {
                                        skipCount++;
                                    }

                                    if (skipCount >= 2 || skipCount == -1)
                                    {
                                        if (_player.playerType != MyPlayer.PlayerType.PT_Keeper)
                                        {
                                            InGameManager.Instance.CanFielderCelebrate = true;
                                            skipCount = 0;
                                        }

                                    }

                                // Outside tutorials the fielder waits in the gratification
                                // sub-phase; in a tutorial he goes straight to idle.
                                isFielderGratification = true;
                                gratTimer = 0;
                            }
                            else
                            {
                                _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
                            }
                            PlayerManagement.Instance.CelebratePlayers(GameMechanics.Instance.WicketType);
                            if (!SingleTon<GameManager>.Instance.IsTutorialActive)
                            {
                                ScoreDisplay.Instance.ShowScorePopUp("OUT", 0.5f, 2f);
                            }
                        }
                        else if (!PlayerManagement.Instance.IsInsieSlipOrigin(_player.transform.position) && _player.playerType != MyPlayer.PlayerType.PT_Keeper && 
                            _player.playerType != MyPlayer.PlayerType.PT_Bowler)
                        {
                            // Outfielders away from the slip area throw after a stop; keepers,
                            // bowlers and slips throw only while a batsman is still running, and
                            // otherwise the delivery is reset after half a second.
                            _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingThrow);
                        }
                        else if (PlayerManagement.Instance.Runner.RunState == RunState.Running || PlayerManagement.Instance.currentBatsman.RunState == RunState.Running)
                        {
                            //batters are still running... they should padd
                            _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingThrow);
                        }
                        else
                        {
                            GameMechanics.Instance._ballMovementScriptObj.InvokeResetSequence(0.5f);
                            _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
                        }
                    }
                }
                else
                {
                    _player.SetStateTo(MyPlayer.PlayerAction.PA_FieldingIdle);
                }
                timer = -100;
            }
        }

        private MyPlayer _player;
        /// <summary>
        /// -1 means no celebration has been counted yet; see the catch handling in UpdateState.
        /// </summary>
        private int skipCount = -1;
        private float timer;
        private bool isCaught;
        private bool FirstUpdate;
        private Vector3 targetPlace;
        private Vector3 initPlace;
        private float speed;
        private Vector3 dir;
        /// <summary>
        /// Animation queued on the second frame and applied on the third; PA_MAX means none.
        /// </summary>
        private MyPlayer.PlayerAction nextState;
        private CatchType type;
        private bool isFielderGratification;
        private float gratTimer;
        private bool skipUpdate;
    }
    #endregion

    #region (KeepingIdle)
    // The state in which a keeper relax and wait for the ball to be hit("Bowled")
    public class KeepingIdle : FSMState
    {
        /// <summary>
        /// Keeper stance before the ball arrives: moves to KeepingCatch as soon as the bowled
        /// ball's state is BOWLING.
        /// </summary>
        public KeepingIdle(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_KeepingIdle;
        }

        public override void DoBeforeEntering()
        {
            _player.PlayerAnimationSys.SetPlayerType(MyPlayer.PlayerType.PT_Keeper);
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_KeepingIdle);
            // Fetched on each entry from the current bowling ball object; UpdateState skips the
            // check while it is null.
            movement = GameMechanics.Instance.bowlingBallObj.GetComponent<BallMovement>();
        }

        public override void UpdateState()
        {
            if (movement != null && movement.curBallState == BallMovement.BallState.BOWLING)
            {
                _player.SetStateTo(MyPlayer.PlayerAction.PA_KeepingCatch);
                return;
            }
        }

        private MyPlayer _player;
        private BallMovement movement;
    }
    #endregion

    #region (KeepingCatch)
    // The state in which a keeper catches the ball
    public class KeepingCatch : FSMState
    {
        /// <summary>
        /// Runs the keeper's take as a numbered phase machine in waitStart: 0 finds the predicted
        /// point nearest the keeper, 1 counts down to it, 2 sidesteps and waits the grab time, 5
        /// holds the ball, 6 waits for running to stop, 8 breaks the stumps after a stumping, and
        /// 10 sends the ball back. Phases 3, 7 and 11 do nothing, ending the work for this
        /// delivery.
        /// </summary>
        public KeepingCatch(MyPlayer player)
        {
            stateID         = (uint)MyPlayer.PlayerAction.PA_KeepingCatch;
            _player         = player;
            // The ball movement is cached once, when the state is built, so GameMechanics must
            // already hold it then.
            movement        = GameMechanics.Instance._ballMovementScriptObj;
        }

        public override void DoBeforeEntering()
        {
            waitStart               = 0;
            // waiter starts at the grab time and keeps counting up, so timeToReach, the point time
            // minus waiter, is one grab time shorter than the point time minus the time since
            // entry.
            waiter                  = FrameTimeToGrab;
            timeElapsedSinceBowling = 0;

            dragTimer   = 0;
            isStumpingPossible  = false;
        }

        /// <summary>
        /// On the multiplayer batting device leaving also marks the batting attributes ready, as
        /// DecideState does.
        /// </summary>
        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
            {
                SingleTon<NetworkEventManager>.Instance.BattingAttribs.isReady = true;
            }
        }

        /// <summary>
        /// Checks for a leg-side wide, then works out height band and side for the animation.
        /// Within 2.3 units in x the keeper plays the catch and slides toward the ball; farther out
        /// he records the ball time as TimeLeft, goes back to KeepingIdle and marks the ball
        /// KEEPER_MISSED. distX 1.0 keeps the side angle, 0.5 sets it to 0, and 3.0 is a miss.
        /// </summary>
        private bool DecideState()
        {
            GameMechanics.Instance.CheckForLegSideWide();

            float distX = Mathf.Abs(_player.transform.position.x - target.x);
            int height      = 0;
            if (target.y > CatchHighMargin)
            {
                height = -1;
            }
            else if (target.y < CatchMidMargin)
            {
                height = 1;
            }
            else
            {
                height = 0;
            }

            int Angle       = 0;
            // Target to the keeper's local left gives -1, to the right 1; exactly 0 leaves 0.
            var v = _player.transform.InverseTransformPoint(target);
            if (v.x < 0)
            {
                Angle = -1;
            }
            else if (v.x > 0)
            {
                Angle = 1;
            }

            if(distX < 0.8f)
            {
                Angle = 0;
            }

            // The sidestep keeps the keeper's y and z and changes only x to the target's.
            source = _player.transform.position;
            dest = source;
            dest.x = target.x;

            if (SingleTon<GameManager>.Instance.GameMode == GameMode.MultiPlayer && SingleTon<NetworkEventManager>.Instance.isBatting)
            {
                SingleTon<NetworkEventManager>.Instance.BattingAttribs.isReady = true;
            }

            if (distX < 2.3)
            {
                _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
                _player.PlayerAnimationSys.SetAngle(Angle);
                _player.PlayerAnimationSys.SetHeight(height);
                _player.PlayerAnimationSys.PlayTrigger();

                isStumpingPossible      = true;
                return true;
            }

                _player.TimeLeft = GameMechanics.Instance._ballMovementScriptObj.TotalTimeElapsed;
                _player.SetStateTo(MyPlayer.PlayerAction.PA_KeepingIdle);
                GameMechanics.Instance._ballMovementScriptObj.ChangeBallState(BallMovement.BallState.KEEPER_MISSED);
            
            return false;
        }

        private void EndTurn()
        {
            movement.BowlerBackToBowlingMark();
        }

        public override void UpdateState()
        {
            waiter += Time.deltaTime;
            if (waitStart != 0)
            {
                timeElapsedSinceBowling += Time.deltaTime;
            }


            // The nearest point is searched among the first arrayValToConsider predicted points,
            // only once prediction is done; a point 5000 units or more away is never chosen.
            if (waitStart == 0)
            {
                if (movement != null && movement.curBallState == BallMovement.BallState.BOWLING && movement.PredictionDone)
                {
                    float mind      = 5000;
                    int t           = -1;

                    for (int i = 0; i < GameMechanics.Instance.arrayValToConsider; i++)
                    {
                        float distance = Vector3.Distance(_player.transform.position, GameMechanics.Instance.pointsArr[i].pos);
                        if (mind > distance)
                        {
                            mind  = distance;
                            t = i;
                        }
                    }
                    if (t != -1)
                    {
                        // With a point time of 0.9 and waiter 0.467 (0.1 seconds after entry),
                        // timeToReach is 0.433 seconds from now.
                        timeToReach = GameMechanics.Instance.pointsArr[t].time - waiter;
                        target      = GameMechanics.Instance.pointsArr[t].pos;
                        waitStart   = 1;
                    }
                }
            }
            else if (waitStart == 1)
            {
                timeToReach -= Time.deltaTime;
                // The decision is made only if the ball is still being bowled; a ball that changed
                // state meanwhile leaves the keeper in phase 1.
                if (timeToReach < 0 && movement.curBallState == BallMovement.BallState.BOWLING)
                {
                    if (DecideState())
                    {
                        /// animating.. wait for frame time
                        waitStart = 2;
                    }
                    else
                    {
                        waitStart = 3;
                    }
                    // Both outcomes reuse timeToReach as a countdown of one grab time, which only
                    // phase 2 reads.
                    timeToReach = FrameTimeToGrab;
                }
            }
            else if (waitStart == 2)
            {
                timeToReach -= Time.deltaTime;
                if (timeToReach < 0)
                {
                    waitStart = 3;
                    // After the grab time the ball is attached only if it is still being bowled;
                    // otherwise the phase stops at 3.
                    if (movement.curBallState == BallMovement.BallState.BOWLING)
                    {
                        _player.gameObject.SendMessage("AttachBall");
                        _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_KeepingCatch);
                        waitStart = 5;
                    }
                    timeToReach = 0;
                }
                else
                {
                    // The sidestep factor grows 5 per second and movement stops once it reaches
                    // 0.7, so the keeper covers about 70% of the gap to dest in roughly 0.14
                    // seconds.
                    dragTimer += Time.deltaTime * 5;
                    if(dragTimer < 0.7f)
                    _player.transform.position = Vector3.Lerp(source, dest, dragTimer);
                }
            }
            else if (waitStart == 5)
            {
                // timeToReach now counts up: after 0.6 seconds holding the ball the keeper stumps,
                // throws or sends the ball back.
                timeToReach += Time.deltaTime;
                if(timeToReach > 0.6f)
                {
                    // A stumping needs the batsman to be going out and a bowling style whose name
                    // contains "Spin"; TimeLeft is then reused as a stopwatch from 0.
                    if (GameMechanics.Instance.IsBatsmanGoingOut && PlayerManagement.Instance.currentBowler.Properties.bowlingStyle.ToString().Contains("Spin"))
                    {
                        _player.transform.GetComponent<ReleaseTheBall>().LookTowards();
                        _player.TimeLeft = 0f;
                        waitStart = 8;
                        _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_WicketStumping);
                    }
                    else if (PlayerManagement.Instance.Runner.RunState == RunState.Running || PlayerManagement.Instance.currentBatsman.RunState == RunState.Running)
                    {
                        // While either batsman runs the keeper holds the throw pose until both
                        // stop, then ends in phase 7.
                        waitStart = 6;
                        _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingThrow);
                    }
                    else
                    {
                        //Nobody is running.. why to throw ... catch and relax
                        waitStart = 7;
                        movement.BowlerBackToBowlingMark();
                    }
                }
            }
            else if(waitStart == 6)
            {
                if (PlayerManagement.Instance.Runner.RunState != RunState.Running && PlayerManagement.Instance.currentBatsman.RunState != RunState.Running)
                {
                    waitStart = 7;
                }
            }

            else if (waitStart == 8)
            {
                // 0.35 seconds into the stumping the stumps break with audio and IsStumped set;
                // the wicket and STUMPED display follow only if batsmanWentOut is true.
                _player.TimeLeft += Time.deltaTime;
                if (_player.TimeLeft > 0.35f)
                {
                    GameMechanics.Instance.PlayStumps(2);
                    GameMechanics.Instance.PlayAudio(13);
                    GameMechanics.Instance.PlayAudio(17);
                    GameMechanics.Instance.IsStumped = true;

                    if (GameMechanics.Instance.batsmanWentOut)
                    {
                        HUD.Instance.StartCoroutine(HUD.Instance.ShowGrattification("STUMPED", 2.0f));
                        ReplaySystem.RecordCriticalPoint(ReplaySystem.ReplayType.RunOut);

                        GameMechanics.Instance.WicketType = WicketType.Stumped;
                    }
                    _player.TimeLeft = 0f;
                    _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
                    waitStart = 10;
                }
            }
            else if (waitStart == 10)
            {
                // After a further 1.2 seconds the ball goes back to the bowling mark.
                _player.TimeLeft += Time.deltaTime;
                if (_player.TimeLeft > 1.2f)
                {
                    movement.BowlerBackToBowlingMark();
                    waitStart = 11;
                }
            }
        }

        private MyPlayer _player;
        private BallMovement movement;
        private float timeToReach;
        /// <summary>
        /// Current phase of the take; see the class comment for the meaning of each value.
        /// </summary>
        private int waitStart;
        private Vector3 target;
        private float waiter;
        private float timeElapsedSinceBowling;
        private Vector3 source;
        private Vector3 dest;
        private float dragTimer;
        private bool isStumpingPossible;
    }
    #endregion

    #region (BatsmanSideKeeping)
    // The state in which a keeper catches the ball while batsman is playing
    public class BatsmanSideKeeping : FSMState
    {
        /// <summary>
        /// Sends a fielder to a point 1 unit behind a set of stumps on the line from the ball's
        /// expected ground point through the stumps, running along his forward axis at 1.2 times
        /// running speed, then faces the ball. The keeper uses the batting stumps, anyone else the
        /// bowling stumps.
        /// </summary>
        public BatsmanSideKeeping(MyPlayer player)
        {
            stateID = (uint)MyPlayer.PlayerAction.PA_BatsmanSideKeeping;
            _player = player;
        }

        public override void DoBeforeEntering()
        {
            state       = 0;
            current     = _player.transform.position;
            eulerangles = _player.transform.eulerAngles;
            // The expected ground point is the selected fielder's target when one exists,
            // otherwise the ball's current position, flattened to the player's height.
            Vector3 ground = GameMechanics.Instance.bowlingBallObj.transform.position;
            if (PlayerManagement.Instance.SelectedPlayer != null)
            {
                ground = PlayerManagement.Instance.SelectedPlayer.FieldingTarget;
            }
            ground.y = _player.transform.position.y;
            Transform stumps;
            if (_player.playerType == MyPlayer.PlayerType.PT_Keeper)
            {
                stumps = SceneData.Instance.GetTransform("BattingStumps");
            }
            else
            {
                stumps = SceneData.Instance.GetTransform("BowlingStumps");
            }
            // With stumps at (0, 0, 0) and ground point (0, 0, 10), the direction is (0, 0, -1)
            // and the target (0, 0, -1), one unit past the stumps away from the ball.
            Vector3 dir = stumps.position - ground;
            dir         = dir.normalized;
            target      = stumps.position + dir * 1;
            _player.transform.LookAt(target);
            _player.FieldingTarget = target;

            _player.PlayerAnimationSys.SetPlayerType(MyPlayer.PlayerType.PT_Fielder);
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingRun);
            // Remaining distance; UpdateState subtracts each frame's step.
            dist = Vector3.Distance(target, current);
        }

        /// <summary>
        /// Snaps to the target and faces the ball; because DoBeforeLeaving calls it, leaving
        /// mid-run also places the fielder at the target.
        /// </summary>
        public void EndState()
        {
            _player.transform.position = target;
            state = 1;
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
            Vector3 ground = GameMechanics.Instance.bowlingBallObj.transform.position;
            ground.y = _player.transform.position.y;
            _player.transform.LookAt(ground);
        }

        public override void DoBeforeLeaving()
        {
            base.DoBeforeLeaving();
            EndState();
        }

        public override void UpdateState()
        {
            switch (state)
            {
                case 0:
                    {
                        // Each frame's step is running speed × 1.2 × deltaTime along forward,
                        // which LookAt on entry pointed at the target; overshoot on the last step
                        // is corrected by snapping to the target.
                        float amt     = Time.deltaTime * _player.GetRunningSpeed() * 1.2f;
                        dist         -= amt;
                        _player.transform.position += _player.transform.forward * amt;
                        if (dist < 0)
                        {
                            _player.transform.position = target;
                            dist    = 0;
                            state   = 1;
                            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
                            Vector3 ground = GameMechanics.Instance.bowlingBallObj.transform.position;
                            ground.y = _player.transform.position.y;
                            _player.transform.LookAt(ground);
                        }
                    }
                    break;

                case 1:
                    break;
            }
        }

        private MyPlayer _player;
        private int state;
        private float dist;
        private Vector3 target;
        private Vector3 current;
        private Vector3 eulerangles;
    }
    #endregion

    #region (BowlingSideKeeping)
    // The state in which a bowler goes to keeper world(fielding state) to catch the ball while batsman is playing
    // PhaseIII:    The Bowler will join the keeper world for catching the perfect straight ball towards the stumps.
    public class BowlingSideKeeping : FSMState
    {
        /// <summary>
        /// The bowler's version of the same move: always to 1 unit past the bowling stumps on the
        /// line from the ball's expected ground point, at 1.2 times running speed, then facing the
        /// ball. Unlike BatsmanSideKeeping, leaving mid-run does not snap to the target.
        /// </summary>
        public BowlingSideKeeping(MyPlayer player)
        {
            _player     = player;
            stateID     = (uint)MyPlayer.PlayerAction.PA_BowlingSideKeeping;
        }

        public override void DoBeforeEntering()
        {
            state       = 0;
            current     = _player.transform.position;
            eulerangles = _player.transform.eulerAngles;
            Vector3 ground      = GameMechanics.Instance.bowlingBallObj.transform.position;
            if (PlayerManagement.Instance.SelectedPlayer != null)
            {
                ground = PlayerManagement.Instance.SelectedPlayer.FieldingTarget;
            }
            ground.y            = _player.transform.position.y;
            Transform stumps    = SceneData.Instance.GetTransform("BowlingStumps");
            Vector3 dir         = stumps.position - ground;
            dir = dir.normalized;
            target              = stumps.position + dir * 1;

            _player.transform.LookAt(target);
            _player.FieldingTarget = target;

            _player.PlayerAnimationSys.SetPlayerType(MyPlayer.PlayerType.PT_Fielder);
            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingRun);
            dist = Vector3.Distance(target, current);
        }

        public override void UpdateState()
        {
            switch (state)
            {
                case 0:
                    {
                        float amt = Time.deltaTime * _player.GetRunningSpeed() * 1.2f;
                        dist -= amt;
                        _player.transform.position += _player.transform.forward * amt;
                        if (dist < 0)
                        {
                            _player.transform.position = target;
                            dist = 0;
                            state = 1;
                            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
                            Vector3 ground = GameMechanics.Instance.bowlingBallObj.transform.position;
                            ground.y = _player.transform.position.y;
                            _player.transform.LookAt(ground);
                        }
                    }
                    break;

                case 1:
                    break;
            }
        }

        private MyPlayer _player;
        private int state;
        private float dist;
        private Vector3 target;
        private Vector3 current;
        private Vector3 eulerangles;
    }
    #endregion

    #region (WicketStumping) "Catch and Throw at stumps"
    // The state in which a keeper catches a ball and will throw it to stumps
    // Phase IV: (Replay core gameplay)
    public class WicketStumping : FSMState
    {
        /// <summary>
        /// The player takes the ball and, if a batsman is running, throws at the stumps, as a phase
        /// machine in state. TimeLeft first counts down to the ball's arrival and is then reused as
        /// a stopwatch from 0 in later phases. Entry points the camera at the run-out for 80% of
        /// the remaining time.
        /// </summary>
        public WicketStumping(MyPlayer player)
        {
            _player = player;
            stateID = (uint)MyPlayer.PlayerAction.PA_WicketStumping;
        }

        public override void DoBeforeEntering()
        {
            state = 0;
            isRunOut = false;
            InGameManager.Instance.SetCameraToRunout(_player.TimeLeft * 0.8f);
            isStumped = false;
        }

        private void EndTurn()
        {
            GameMechanics.Instance._ballMovementScriptObj.BowlerBackToBowlingMark();
        }

        public override void UpdateState()
        {
            switch (state)
            {
                case 0:
                    {
                        _player.TimeLeft -= Time.deltaTime;
                        // Phase 0 ends one grab time before arrival, when the standing catch plays
                        // and the run button is disabled.
                        if (_player.TimeLeft <= FrameTimeToGrab)
                        {
                            state = 1;
                            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingCatch);
                            _player.PlayerAnimationSys.SetCatchType((int)CatchType.Mid_Catch);
                            //Ball reached the keeper ... just make it inactive the run button
                            PlayerManagement.Instance.EnableRunButton = false;
                            HUD.Instance.EnableRunButton(false);
                        }
                    }
                    break;

                case 1:
                    {
                        _player.TimeLeft -= Time.deltaTime;
                        if (_player.TimeLeft <= 0)
                        {
                            _player.gameObject.SendMessage("AttachBall");
                            Vector3 stumps;
                            // The keeper faces the batting stumps and anyone else the bowling
                            // stumps, flattened to his own height.
                            if (_player.playerType == MyPlayer.PlayerType.PT_Keeper)
                            {
                                stumps = SceneData.Instance.BattingStumpsPos;
                            }
                            else
                            {
                                stumps = SceneData.Instance.BowlingStumpsPos;
                            }
                            stumps.y = _player.transform.position.y;
                            _player.transform.LookAt(stumps);
                            // Only if a batsman is still running does the throw at the stumps
                            // start; otherwise the player goes idle and skips to phase 3 with
                            // nothing to record.
                            if (PlayerManagement.Instance.Runner.RunState == RunState.Running || PlayerManagement.Instance.currentBatsman.RunState == RunState.Running)
                            {
                                _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_WicketStumping);
                                state = 2;
                                _player.TimeLeft = 0.0f;
                                isStumped = true;
                                ReplaySystem.RecordCriticalPoint(ReplaySystem.ReplayType.RunOut);
                            }
                            else
                            {
                            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
                            state = 3;
                            _player.TimeLeft = 0f;
                            }
                        }
                    }
                    break;

                case 2:
                    {
                        _player.TimeLeft += Time.deltaTime;
                        float t = 0.45f;

                        // 0.45 seconds after the throw starts the stumps break, the audio plays
                        // and IsStumped is set.
                        if (_player.TimeLeft > t)
                        {
                            if (isStumped)
                            {
                                GameMechanics.Instance.PlayStumps(2);
                            }
                            GameMechanics.Instance.PlayAudio(13);
                            GameMechanics.Instance.PlayAudio(17);
                            GameMechanics.Instance.IsStumped = true;
                            _player.TimeLeft = 0f;
                            state = 3;
                            _player.PlayerAnimationSys.SetPlayerState(MyPlayer.PlayerAction.PA_FieldingIdle);
                        }
                    }
                    break;

                case 3:
                    {
                        _player.TimeLeft += Time.deltaTime;
                        // After another 0.25 seconds it is a run-out only if a batsman is still
                        // running at that moment.
                        if (_player.TimeLeft > 0.25f)
                        {
                            if (isStumped)
                            {
                                if (PlayerManagement.Instance.Runner.RunState == RunState.Running || PlayerManagement.Instance.currentBatsman.RunState == RunState.Running)
                                {
                                    GameMechanics.Instance.WicketType = WicketType.Runout;
                                    InGameManager.Instance.CommentatorVO.Play( Commentator.CommentType.RUNOUT_NORMAL,true);
                                }
                            }
                            _player.TimeLeft = 0f;
                            state = 4;
                        }
                    }
                    break;

                case 4:
                    {
                        _player.TimeLeft += Time.deltaTime;
                        // One second later the ball goes back to the bowling mark, and phase 5
                        // ends the work.
                        if (_player.TimeLeft > 1.0f)
                        {
                            EndTurn();
                            state = 5;
                        }
                    }
                    break;
            }
        }

        private MyPlayer _player;
        private int state;
        private bool isRunOut;
        private bool isStumped;
    }
    #endregion
}
