/*
 * Defines the tutorial's FSM states: Step is a state with no per-frame work for any TutorialStates
 * value, and BowlingTutorial tracks which bowling lesson comes next.
 */
using Privador.GameConsts.Enums;

/// <summary>
/// The tutorial's states. Entering BowlingTutorial again moves it on to its next step.
/// </summary>
public class TutorialStatesImpl
{
    public class Step : FSMState
    {
        public Step(TutorialStates state)
        {
            stateID = (uint)state;
        }

        public override void UpdateState()
        {
        }
    }

    public class BowlingTutorial : FSMState
    {
        public enum BowlingTutorialStates
        {
            PRESETS,
            MARKER,
            BOWLING_WAIT,
            BOWLING_METER,
            FULL_LENGTH,
            INSWINGER,
            LEGSPIN
        }

        public BowlingTutorialStates subState;
        bool _entered;

        public BowlingTutorial()
        {
            stateID = (uint)TutorialStates.BowlingTutorial;
        }

        public override void DoBeforeEntering()
        {
            // The first entry keeps subState as it is, and each later entry moves it one step.
            // Three entries starting from PRESETS reach BOWLING_WAIT, and it stays at LEGSPIN once
            // there.
            if (_entered && subState < BowlingTutorialStates.LEGSPIN)
            {
                subState++;
            }
            _entered = true;
        }

        public override void UpdateState()
        {
        }
    }
}
