/*
 * Asks VideoReplayManager to share the last video after the base press handling.
 */
using UnityEngine;

public class ShareVideoReplayCommand : ButtonCommand
{
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
		VideoReplayManager.Instance.ShareLastVideo();
	}
}
