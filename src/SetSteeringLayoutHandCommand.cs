using UnityEngine;

/// <summary>
/// One switch per hand; only the switch whose handValue matches the current hand is on.
/// </summary>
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

    /// <summary>
    /// The first Set event carries the saved hand. It becomes this switch's default once, and from
    /// then on the switch follows Changed events.
    /// </summary>
    private void HandleSteeringButtonsControllInstanceSteeringHandSet(SteeringHand obj)
    {
        // Unsubscribing here makes the initial value apply only once.
        SteeringButtonsControll.Instance.SteeringHandSet -= HandleSteeringButtonsControllInstanceSteeringHandSet;
        button.defaultState = obj == handValue;
        button.SetStateWithoutEvent(button.defaultState);
        SteeringButtonsControll.Instance.SteeringHandChanged += HandleSteeringHandChanged;
    }

    private void HandleSteeringHandChanged(SteeringHand obj)
    {
        Debug.Log("HAND "+obj);
        if (button.State && obj != handValue) {
            button.SetStateWithoutEvent(false);   
        }            
        else if (!button.State && obj == handValue) {
            button.SetStateWithoutEvent(true); 
        }
    }

    protected override void HandleButtonStateChange (bool obj, SwitchButton button)
	{
		base.HandleButtonStateChange(obj, button);
		// Turning off does nothing by itself. When another hand's switch turns on, the hand
		// changes and this switch is turned off in HandleSteeringHandChanged.
		if(obj)
		{
			SteeringButtonsControll.Instance.SetSteeringHand(handValue);
		}
	}
}
