using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// States by id. The first state added is current without being entered; ChangeState leaves the
/// current state, switches and enters the new one (a state may change again while entering).
/// </summary>
public class StateMachine
{
    List<FSMState> states = new List<FSMState>();
    FSMState currentState;
    uint previousState;

    public FSMState CurrentState
    {
        get { return currentState; }
    }

    public uint PreviousState
    {
        get { return previousState; }
    }

    public uint StateID
    {
        get { return currentState != null ? currentState.StateID : 0; }
    }

    public void AddState(FSMState state)
    {
        if (states.Count == 0)
        {
            currentState = state;
        }
        states.Add(state);
    }

    public void ChangeState(uint id)
    {
        FSMState next = states.Find(s => s.StateID == id);
        if (next == null)
        {
            Debug.LogError("StateMachine: no state " + id);
            return;
        }
        previousState = currentState.StateID;
        currentState.DoBeforeLeaving();
        currentState = next;
        currentState.DoBeforeEntering();
    }

    public void Update()
    {
        if (currentState != null)
        {
            currentState.UpdateState();
        }
    }
}
