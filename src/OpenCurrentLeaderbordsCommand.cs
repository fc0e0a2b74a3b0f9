/*
 * On press, shows the leaderboard that matches the level settings GameSettings currently holds:
 * game mode, difficulty, vehicle type and level name.
 */
using UnityEngine;
using Network;
using IAP;
using Measurement;
using Settings;

public class OpenCurrentLeaderbordsCommand : ButtonCommand
{
	private void Start()
	{
	}

	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
            LeaderboardManager.Instance.ShowLeaderboard(GameSettings.Instance.levelSettings.GameMode,
                    GameSettings.Instance.levelSettings.GameDifficulty,
                    GameSettings.Instance.levelSettings.VehicleType,
                    GameSettings.Instance.levelSettings.LevelName);
	}
}
