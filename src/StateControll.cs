using System;
using UnityEngine;

/// <summary>
/// Steps through stateCount states, from the last back to the first and the other way round;
/// StateChange tells the new state and the one before.
/// </summary>
public class StateControll : MonoBehaviour
{
    public int state;
    public int stateCount = 2;

    public event Action<int, int> StateChange;

    public void IncreaseState()
    {
        SetState((state + 1) % stateCount);
    }

    public void DecreaseState()
    {
        SetState((state + stateCount - 1) % stateCount);
    }

    private void SetState(int newState)
    {
        int lastState = state;
        state = newState;
        ShowState();
        if (StateChange != null) {
            StateChange(state, lastState);
        }
    }

    protected virtual void ShowState()
    {
    }
}
