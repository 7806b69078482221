using System;
using UnityEngine;

/// <summary>
/// Holds the current game state; a new state is entered only after the old one has left.
/// </summary>
public class StateManager : MonoBehaviour
{
    public BaseState currentState;

    public void SetState(Type stateType)
    {
        if (currentState != null)
        {
            currentState.OnExit();
        }
        currentState = (BaseState)Activator.CreateInstance(stateType);
        currentState.OnEnter();
    }
}
