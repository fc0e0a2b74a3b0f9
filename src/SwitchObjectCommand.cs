using UnityEngine;

public class SwitchObjectCommand : SwitchButtonCommand {
	public GameObject stateOn;
	public GameObject stateOff;

    protected override void HandleButtonStateChange(bool obj, SwitchButton button)
    {
        base.HandleButtonStateChange(obj, button);
        // Exactly one of the two objects is active: stateOn while the switch is on, stateOff while
        // it is off.
        stateOn.SetActiveRecursively(obj);
		stateOff.SetActiveRecursively(!obj);
    }
}
