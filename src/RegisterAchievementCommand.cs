/*
 * On press, builds one fixed achievement and logs its name and ID. It then reports that ID to
 * AchievementManager with the value 100.
 */
using UnityEngine;
using Network;
using IAP;
using Measurement;

public class RegisterAchievementCommand : ButtonCommand
{
	protected override void HandlePressed(Button button)
	{
				base.HandlePressed(button);
		Achievement ach = new Achievement(AchievementName.Achievement01, 20000, null);
		Debug.Log("======ACH " + ach.name + " for (achievement plist ID: " + ach.GetAchievementID() + ")");
        AchievementManager.ReportAchievement(ach.GetAchievementID(), 100);
	}
}
