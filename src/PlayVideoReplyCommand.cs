/*
 * Asks VideoReplayManager to play the last video on press, like PlayVideoReplayCommand.
 */
using UnityEngine;

public class PlayVideoReplyCommand : ButtonCommand
{
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
		VideoReplayManager.Instance.PlayLastVideo();
	}
}
