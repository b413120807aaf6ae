using System;
using System.Collections.Generic;

/// <summary>
/// States are keyed by their runtime type, so at most one instance of each concrete state class can
/// be registered.
/// </summary>
public class ClassFiniteStateMachine<TState> where TState : State {
    private readonly Dictionary<Type, TState> _states;

    public ClassFiniteStateMachine() {
        _states = new Dictionary<Type, TState>();
        Locked = false;
    }

    /// <summary>Gets/sets the state machine's locked state, which means you can't change states unless it's false.</summary>
    public bool Locked { get; set; }

    /// <summary>Gets the active type.</summary>
    public Type ActiveType => ActiveState.GetType();

    /// <summary>Gets the active state.</summary>
    public TState ActiveState { get; private set; }

    /// <summary>
    /// Occurs when the state changes.
    /// </summary>
    public event Action<TState, TState> StateChanged;

    /// <summary>Adds the specified instance.</summary>
    /// <param name="instance">The instance.</param>
    public void AddState(TState instance) {
        var stateType = instance.GetType();

        if (_states.ContainsKey(stateType) == false) {
            _states.Add(stateType, instance);
        } else {
            throw new Exception("You have already defined a state of type: " + stateType + "!");
        }
    }

    /// <summary>Updates the active state.</summary>
    public void UpdateActiveState() {
        if ((ActiveState != null) && (ActiveState.StateUpdate != null)) {
            ActiveState.StateUpdate();
        }
    }

    /// <summary>Sets the state.</summary>
    /// <typeparam name="T">Type to set.</typeparam>
    public T SetState<T>() where T : State {
        // A locked machine returns null without side effects, the same as a failed cast, so
        // callers cannot tell the two apart.
        if (Locked) {
            return null;
        }

        var previousState = ActiveState;
        var type = typeof(T);

        // A registered subclass does not satisfy a lookup for its base type; T must be the exact
        // registered type.
        if (!_states.ContainsKey(type)) {
            throw new Exception("You are trying to enter state: " + type + ", but it does not exist!");
        }

        ActiveState = _states[type];

        // Listeners are notified before exit and enter run; on the first transition both arguments
        // are the new state.
        if (StateChanged != null) {
            StateChanged(previousState ?? ActiveState, ActiveState);
        }

        // Exit of the old state runs after ActiveState already points to the new one; setting the
        // same state again calls its own exit then enter.
        if ((previousState != null) && (previousState.StateExit != null)) {
            previousState.StateExit();
        }

        if (ActiveState.StateEnter != null) {
            ActiveState.StateEnter();
        }

        return ActiveState as T;
    }
}
