/*
 * Asks VideoReplayManager to share the last video on press, like ShareVideoReplayCommand.
 */
using UnityEngine;

public class ShareVideoReplyCommand : ButtonCommand
{
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
		VideoReplayManager.Instance.ShareLastVideo();
	}
}
