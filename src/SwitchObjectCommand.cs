/*
 * Shows stateOn while the switch is on and stateOff while it is off, setting each object's
 * children active along with it.
 */
using UnityEngine;

public class SwitchObjectCommand : SwitchButtonCommand {
	public GameObject stateOn;
	public GameObject stateOff;

    protected override void HandleButtonStateChange(bool state, SwitchButton button)
    {
        base.HandleButtonStateChange(state, button);
        stateOn.SetActiveRecursively(state);
		stateOff.SetActiveRecursively(!state);
    }
}
