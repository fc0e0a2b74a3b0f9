/*
 * Ties a switch button to one steering hand value. The first SteeringHandSet event sets the
 * button's default and current state, and then this handler unsubscribes itself. From then on it
 * follows SteeringHandChanged, so the switch is on only while the controller's hand equals
 * handValue. Turning the switch on sets that hand on the controller; turning it off does nothing
 * here.
 */
using UnityEngine;

public class SetSteeringLayoutHandCommand : SwitchButtonCommand
{
	public SteeringHand handValue;

    protected override void Awake()
    {
        base.Awake();
        SteeringButtonsControll.Instance.SteeringHandSet += HandleSteeringButtonsControllInstanceSteeringHandSet;
    }

    protected void OnDestroy()
    {
        if (SteeringButtonsControll.Instance) {
            SteeringButtonsControll.Instance.SteeringHandChanged -= HandleSteeringHandChanged;
        }
    }

    private void HandleSteeringButtonsControllInstanceSteeringHandSet(SteeringHand hand)
    {
        // Only the first Set event is used, and the Changed subscription starts only after the
        // initial state is applied.
        SteeringButtonsControll.Instance.SteeringHandSet -= HandleSteeringButtonsControllInstanceSteeringHandSet;
        button.defaultState = hand == handValue;
        // The state is set through the no-event setter, so the button follows the controller
        // instead of sending a hand back to it.
        button.SetStateWithoutEvent(button.defaultState);
        SteeringButtonsControll.Instance.SteeringHandChanged += HandleSteeringHandChanged;
    }

    private void HandleSteeringHandChanged(SteeringHand hand)
    {
        Debug.Log("HAND "+hand);
        // The state changes only when it disagrees with the controller, which keeps repeated
        // events harmless.
        if (button.State && hand != handValue) {
            button.SetStateWithoutEvent(false);   
        }            
        else if (!button.State && hand == handValue) {
            button.SetStateWithoutEvent(true); 
        }
    }

    protected override void HandleButtonStateChange (bool state, SwitchButton button)
	{
		base.HandleButtonStateChange(state, button);
		if(state)
		{
			// SetSteeringHand raises SteeringHandChanged, which turns off buttons bound to other
			// hands.
			SteeringButtonsControll.Instance.SetSteeringHand(handValue);
		}
	}
}
