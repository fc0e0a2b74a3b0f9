/*
 * Lets callers write the inherited Value directly through SetValue.
 */
using UnityEngine;

public class AnalogInputHelper : InputControll
{
	public void SetValue (float value)
	{
		Value = value;
	}
}
