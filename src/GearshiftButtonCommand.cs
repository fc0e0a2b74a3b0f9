/*
 * Writes the switch's boolean value to PlayerInput's ManualReverse flag.
 */
using UnityEngine;

public class GearshiftButtonCommand : PrefSwitchButtonCommand
{
	protected override void SetValue(bool val)
	{
		PlayerInput.Instance.ManualReverse = val;
	}
}
