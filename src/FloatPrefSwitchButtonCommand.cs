using UnityEngine;

/// <summary>
/// A switch whose state is kept in PlayerPrefs as a float under the pref's name: above zero is on.
/// The saved state is shown and applied with SetValue on start, and again on each change.
/// </summary>
public class FloatPrefSwitchButtonCommand : SwitchButtonCommand
{
    public PrefNames pref;

    protected override void Awake()
    {
        base.Awake();
        button.defaultState = PlayerPrefs.GetFloat(pref.ToString(), button.defaultState ? 1f : 0f) > 0f;
        button.OnInit();
    }

    private void Start()
    {
        SetValue(button.State);
    }

    protected override void HandleButtonStateChange(bool state, SwitchButton button)
    {
        base.HandleButtonStateChange(state, button);
        PlayerPrefs.SetFloat(pref.ToString(), state ? 1f : 0f);
        SetValue(state);
    }

    protected virtual void SetValue(bool val)
    {
    }
}
