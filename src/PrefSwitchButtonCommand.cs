using UnityEngine;

/// <summary>
/// A switch whose state is kept in PlayerPrefs (1 on, 0 off) under the pref's name. The saved state
/// is shown and applied with SetValue on start, and again on each change.
/// </summary>
public class PrefSwitchButtonCommand : SwitchButtonCommand
{
    public PrefNamesInt pref;

    protected override void Awake()
    {
        base.Awake();
        button.defaultState = PlayerPrefs.GetInt(pref.ToString(), button.defaultState ? 1 : 0) == 1;
        button.OnInit();
    }

    private void Start()
    {
        SetValue(button.State);
    }

    protected override void HandleButtonStateChange(bool state, SwitchButton button)
    {
        base.HandleButtonStateChange(state, button);
        PlayerPrefs.SetInt(pref.ToString(), state ? 1 : 0);
        SetValue(state);
    }

    protected virtual void SetValue(bool val)
    {
    }
}
