/*
 * Awake subscribes to a sibling StateControll; subclasses override the empty handler, which gets
 * the new and previous state.
 */
using UnityEngine;

public class StateControlCommand : MonoBehaviour
{

    protected StateControll controll;

    protected virtual void Awake()
    {
        controll = GetComponent<StateControll>();
        controll.StateChange += HandleControllStateChange;
    }

    protected virtual void HandleControllStateChange(int state, int lastState)
    {

    }

}
