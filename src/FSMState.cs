/// <summary>
/// One state of the player's state machine; FSMSystem forwards the frame and the messages to the
/// current one.
/// </summary>
public abstract class FSMState
{
    protected StateID stateID;

    public StateID ID
    {
        get { return stateID; }
    }

    public virtual void DoBeforeEntering()
    {
    }

    public virtual void DoBeforeLeaving()
    {
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Returns whether the state handled the message.
    /// </summary>
    public virtual bool OnMessage(MsgType msg)
    {
        return false;
    }
}
