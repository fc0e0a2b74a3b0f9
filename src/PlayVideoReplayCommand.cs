/*
 * Asks VideoReplayManager to play the last video after the base press handling.
 */
using UnityEngine;

public class PlayVideoReplayCommand : ButtonCommand
{
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
		VideoReplayManager.Instance.PlayLastVideo();
	}
}
