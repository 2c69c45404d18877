/// <summary>
/// One state of a StateMachine: its id, the enter and leave hooks and the per-frame update.
/// </summary>
public abstract class FSMState
{
    protected uint stateID;

    public uint StateID
    {
        get { return stateID; }
    }

    public virtual void DoBeforeEntering()
    {
    }

    public virtual void DoBeforeLeaving()
    {
    }

    public abstract void UpdateState();
}
