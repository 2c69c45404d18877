using Privador.GameConsts.Enums;

namespace Privador.GameEvents
{
    /// <summary>
    /// The batsman starts (true) or stops (false) waiting for the ball.
    /// </summary>
    public class BatsmanReadyToBatEvent : GameEvent
    {
        public bool IsReady;

        public BatsmanReadyToBatEvent(bool isReady)
        {
            IsReady = isReady;
        }
    }

    /// <summary>
    /// The run button: true asks for a run, false cancels it.
    /// </summary>
    public class RunButtonClickedEvent : GameEvent
    {
        public bool IsRunCancel;

        public RunButtonClickedEvent(bool run)
        {
            IsRunCancel = !run;
        }
    }

    public class ScoredRunEvent : GameEvent
    {
        public int Runs;
        public bool IsBoundary;
    }

    public class BatsmanSwipeEvent : GameEvent
    {
        public SwipeDirection Direction;

        public BatsmanSwipeEvent(SwipeDirection direction)
        {
            Direction = direction;
        }
    }

    public class BattingHUDChangedEvent : GameEvent
    {
        public BattingHUDArrangement hudType;
    }

    /// <summary>
    /// The batting side's innings has ended.
    /// </summary>
    public class TeamSessionComplete : GameEvent
    {
    }
}
