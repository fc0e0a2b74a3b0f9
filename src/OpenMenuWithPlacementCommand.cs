/*
 * Swaps menus on press. It closes the current menu toward disabledMenuPosition, then brings in the
 * named menu from enabledMenuPosition.
 */
using UnityEngine;

public class OpenMenuWithPlacementCommand :  ButtonCommand {

	public string menuName;
	public OffscreenPlacement enabledMenuPosition;
	public OffscreenPlacement disabledMenuPosition;
	
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
		MenuManager.Instance.DisableCurrent(disabledMenuPosition);
		MenuManager.Instance.EnableMenu(menuName, enabledMenuPosition);
	}
}
