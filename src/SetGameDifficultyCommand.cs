/*
 * On press, after base handling, writes the chosen difficulty into GameSettings' shared level
 * settings.
 */
using UnityEngine;
using Settings;

public class SetGameDifficultyCommand : ButtonCommand
{
    public GameDifficulty gameDifficulty;
    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);
        GameSettings.Instance.levelSettings.GameDifficulty = this.gameDifficulty;
    }
}
