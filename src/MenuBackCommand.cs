/*
 * Keeps its own history of opened menus and goes back one step when pressed. The list runs from
 * oldest to newest with no duplicates, because each MenuOpen for the manager's current menu moves
 * that menu to the end. A press pops the top menu and closes it to the right, then pops the one
 * below and opens it from the left. That menu returns to the list only if reopening it raises
 * MenuOpen while it is current.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuBackCommand : ButtonCommand
{
    private Menu previousMenu;
    private Menu currentMenu;
    private List<Menu> menus = new List<Menu>();

	private void Start()
	{
        MenuManager.Instance.MenuOpen += HandleMenuManagerInstanceMenuOpen;
        MenuManager.Instance.MenuClose += HandleMenuManagerInstanceMenuClose;
        // Adds the menu that is already current at Start, since its MenuOpen came before this
        // object subscribed.
        if (MenuManager.Instance.CurrentMenu != null) {
            if (!menus.Contains(MenuManager.Instance.CurrentMenu)) {
            menus.Add(MenuManager.Instance.CurrentMenu);
            }
            else {	
                menus.Remove(MenuManager.Instance.CurrentMenu);
                menus.Add(MenuManager.Instance.CurrentMenu);
            }
        }
    }

    private void OnDestroy()
    {
        MenuManager.Instance.MenuOpen -= HandleMenuManagerInstanceMenuOpen;
        MenuManager.Instance.MenuClose -= HandleMenuManagerInstanceMenuClose;
    }

    private void HandleMenuManagerInstanceMenuOpen(Menu menu)
    {
        // A menu that opens without becoming the manager's current menu is not recorded.
        if (MenuManager.Instance.CurrentMenu == menu) {
            Debug.Log("ADDING " + menu.name);
            if (!menus.Contains(menu)) {
                menus.Add(menu);
            }
            else {	
                // The menu moves to the end, so with [A, B, C], opening A gives [B, C, A].
                menus.Remove(menu);
                menus.Add(menu);
            }
        }
    }

    private void HandleMenuManagerInstanceMenuClose(Menu menu)
    {

	}

    protected override void HandlePressed(Button button)
    {
        base.HandlePressed(button);
        // With one menu or none there is nothing to go back to, so the press only runs the base
        // handling.
        if (menus.Count > 1) {
            var closeMenu = menus[menus.Count - 1];
            menus.RemoveAt(menus.Count - 1);
            MenuManager.Instance.DisableMenu(closeMenu, OffscreenPlacement.Right);

            var menu = menus[menus.Count - 1];
            menus.RemoveAt(menus.Count - 1);
            MenuManager.Instance.EnableMenu(menu, OffscreenPlacement.Left);
        }
    }
}
