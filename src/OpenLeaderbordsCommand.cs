/*
 * Shows the leaderboard view with no arguments, after the base press handling.
 */
using UnityEngine;
using Network;
using IAP;
using Measurement;

public class OpenLeaderbordsCommand : ButtonCommand
{
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
        LeaderboardManager.Instance.ShowLeaderboard();
	}
}
