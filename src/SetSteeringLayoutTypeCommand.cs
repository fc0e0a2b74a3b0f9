/*
 * Ties a switch button to one steering type number. The first SteeringTypeSet event sets its
 * default and current state and runs the button's OnInit, then this handler unsubscribes itself.
 * From then on it follows SteeringTypeChanged, keeping the switch on only while the controller's
 * type equals typeValue. Turning it on sends typeValue to the controller.
 */
using UnityEngine;

public class SetSteeringLayoutTypeCommand : SwitchButtonCommand
{
	public int typeValue;

    protected override void Awake()
    {
        base.Awake();
        SteeringButtonsControll.Instance.SteeringTypeSet += HandleSteeringButtonsControllInstanceSteeringTypeSet;
    }

    protected void OnDestroy()
    {
        if (SteeringButtonsControll.Instance) {
            SteeringButtonsControll.Instance.SteeringTypeChanged -= HandleSteeringTypeChanged;
        }
    }

    private void HandleSteeringTypeChanged(int type)
    {
        Debug.Log("TYPE CHANGE "+type);
        // The switch turns off when another type becomes active and turns on when its own type
        // does; otherwise nothing changes.
        if (button.State && type != typeValue) {
            button.SetStateWithoutEvent(false);   
        }            
        else if (!button.State && type == typeValue) {
            button.SetStateWithoutEvent(true); 
        }
    }

    private void HandleSteeringButtonsControllInstanceSteeringTypeSet(int type)
    {
        SteeringButtonsControll.Instance.SteeringTypeSet -= HandleSteeringButtonsControllInstanceSteeringTypeSet;
        button.defaultState = typeValue == type;
        button.SetStateWithoutEvent(button.defaultState);
        // OnInit runs after the state is set, so it sees the value loaded from the controller.
        button.OnInit();
        SteeringButtonsControll.Instance.SteeringTypeChanged += HandleSteeringTypeChanged;
    }

    protected override void HandleButtonStateChange (bool state, SwitchButton button)
	{
		base.HandleButtonStateChange(state, button);
		if(state)
		{
			// SetSteeringType raises SteeringTypeChanged, which turns off the buttons bound to
			// other types.
			SteeringButtonsControll.Instance.SetSteeringType(typeValue);
		}
	}
}
