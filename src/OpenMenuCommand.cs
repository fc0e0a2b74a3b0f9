/*
 * Opens the named menu on press, either replacing the current menu or as a popup over it.
 */
using UnityEngine;

public class OpenMenuCommand : ButtonCommand
{
	public string menuName;
	public bool asPopup;

    protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
        // As a popup the current menu stays open underneath; otherwise it is closed first.
        if (!asPopup) {
            MenuManager.Instance.DisableCurrent();
        }
		MenuManager.Instance.EnableMenu(menuName, true, !asPopup);
	}
}
