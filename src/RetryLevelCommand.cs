/*
 * Restarts the level on press. It closes the current menu and the pause menu, shows the loading
 * menu, then asks GameManager to restart.
 */
using UnityEngine;
using Menus;

public class RetryLevelCommand : ButtonCommand
{
    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);


                MenuManager.Instance.DisableCurrent();
                MenuManager.Instance.DisableMenu("PauseMenu", false);
				MenuManager.Instance.EnableMenu("Loading");
        GameManager.Instance.RestartLevel();
    }
}
