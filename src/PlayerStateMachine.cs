/*
 * Holds the current player state; InitialState must run before ChangeState, which calls Exit on
 * the old state before Enter on the new one, so the old animator bool is cleared before the new
 * one is set.
 */
using UnityEngine;

public class PlayerStateMachine
{
    public PlayerState currentState {get; private set;}

    public void InitialState(PlayerState inputState)
    {
        currentState = inputState;
        currentState.Enter();
    }

    public void ChangeState(PlayerState inputState)
    {
        currentState.Exit();
        currentState = inputState;
        currentState.Enter();
    }
}
