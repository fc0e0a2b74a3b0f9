/*
 * Opens the achievements display through AchievementManager after the base press handling.
 */
using UnityEngine;
using Network;
using IAP;
using Measurement;
using Settings;

public class OpenAchievementsCommand : ButtonCommand
{
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
            AchievementManager.ShowAchievements();
	}
}
