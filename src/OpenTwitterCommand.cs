/*
 * A press runs only the base command's press handling.
 */
using UnityEngine;

public class OpenTwitterCommand : ButtonCommand
{
	private void Start()
	{
	}

	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
	}
}
