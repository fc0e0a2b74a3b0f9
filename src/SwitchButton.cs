using System;
using UnityEngine;

/// <summary>
/// A button with an on and off state; a tap flips it and raises StateChange. Its animation, if
/// any, shows frame 1 when on and 0 when off.
/// </summary>
public class SwitchButton : Button
{
    public bool defaultState;
    private bool state;

    public event Action<bool, SwitchButton> StateChange;

    public bool State
    {
        get { return state; }
    }

    protected override void Awake()
    {
        base.Awake();
        OnInit();
        ButtonPressed += HandleButtonPressed;
    }

    /// <summary>
    /// Shows the default state, without an event.
    /// </summary>
    public void OnInit()
    {
        SetStateWithoutEvent(defaultState);
    }

    public void SetStateWithoutEvent(bool value)
    {
        state = value;
        if (animation != null && animation.defaultAnimation != null) {
            animation.SetFrame(animation.defaultAnimation.name, value ? 1 : 0);
        }
    }

    private void HandleButtonPressed(Button button)
    {
        SetStateWithoutEvent(!state);
        if (StateChange != null) {
            StateChange(state, this);
        }
    }
}
