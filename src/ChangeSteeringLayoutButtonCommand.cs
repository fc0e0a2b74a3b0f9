/*
 * After the delay ends, moves an EnablingStateControll one state up or down, as set by the
 * direction chosen in the inspector.
 */
using UnityEngine;

public class ChangeSteeringLayoutButtonCommand : DelayButtonCommand
{
	public EnablingStateControll steeringControll;
	public ChangeDirection direction;

    protected override void HandlePostDelay()
    {
        // The base post-delay handling runs before the state changes.
        base.HandlePostDelay();
        switch (direction) {
            case ChangeDirection.Increase:
                steeringControll.IncreaseState();
                break;
            case ChangeDirection.Decrease:
                steeringControll.DecreaseState();
                break;
        }
    }

    public enum ChangeDirection
    {
        Increase,
        Decrease
    }
}
