/*
 * Asks VideoReplayManager to open its menu after the base press handling.
 */
using UnityEngine;

public class OpenVideoReplayMenuCommand : ButtonCommand
{
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
		VideoReplayManager.Instance.OpenMenu();
	}
}
