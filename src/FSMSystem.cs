/*
 * Holds the player's states and the current one; a switch runs the old state's DoBeforeLeaving
 * before the new one's DoBeforeEntering.
 */
using System.Collections.Generic;

public class FSMSystem
{
    private List<FSMState> states = new List<FSMState>();
    private FSMState currentState;

    public FSMState CurrentState
    {
        get { return currentState; }
    }

    public StateID CurrentStateID
    {
        // Throws while no state has been added, since currentState is still null.
        get { return currentState.ID; }
    }

    /// <summary>
    /// The first state added becomes the current one.
    /// </summary>
    public void AddState(FSMState state)
    {
        states.Add(state);
        if (currentState == null)
        {
            currentState = state;
            state.DoBeforeEntering();
        }
    }

    public void SetCurrentState(StateID id)
    {
        // Takes the first state with that ID, so a later duplicate is never reached; an unknown ID
        // logs and keeps the current state.
        FSMState next = states.Find(s => s.ID == id);
        if (next == null)
        {
            UnityEngine.Debug.LogError("No state " + id);
            return;
        }
        if (currentState != null)
        {
            currentState.DoBeforeLeaving();
        }
        currentState = next;
        currentState.DoBeforeEntering();
    }
}
