/*
 * Closes the named menu on press, but only if it exists, is not animating and is not already
 * closed.
 */
using UnityEngine;

public class CloseMenuCommand : ButtonCommand
{
	public string menuName;
    private Menu menu;
	
	protected override void HandlePressed(Button button)
	{
		base.HandlePressed(button);
		if (Menu != null && !Menu.IsAnimating && Menu.CurrentMenuState != Menu.MenuState.Closed) {
			MenuManager.Instance.DisableMenu(menuName);
		}
	}
	
    private Menu Menu
    {
        get
        {
            // The menu is looked up by name and then cached; a lookup that finds nothing is tried
            // again on the next access.
            if (menu == null) {
                menu = MenuManager.Instance.GetMenu(menuName);
            }
            return menu;
        }
    }
}
