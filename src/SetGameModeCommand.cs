/*
 * On press, after base handling, writes the configured game mode into GameSettings' level
 * settings.
 */
using UnityEngine;
using Settings;

public class SetGameModeCommand : ButtonCommand
{
    public GameMode gameMode;

    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);
        GameSettings.Instance.levelSettings.GameMode = this.gameMode;
    }
}
