using System;

/// <summary>
/// The base of the states that ClassFiniteStateMachine holds. Each callback is null where the state
/// has none.
/// </summary>
public abstract class State {
    public Action StateEnter;
    public Action StateUpdate;
    public Action StateExit;
}
