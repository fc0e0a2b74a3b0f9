/*
 * Binds a switch button to a named menu opened on top of the current one. Switching on opens the
 * menu only if it is closed. Switching off closes it only if it is open; in any other state the
 * switch changes nothing. MenuClose always turns the switch off, and MenuOpen turns it on only
 * when reactOnMenuOpen is set.
 */
using UnityEngine;

public class ToggleMenuOnTopCommand : SwitchButtonCommand
{
    public string menuName;
    /// <summary>
    /// This flag is read in both Start and OnDestroy, so it must keep the same value between them
    /// for the unsubscription to match.
    /// </summary>
    public bool reactOnMenuOpen;
    private Menu servedMenu;
    private Menu ServedMenu
    {
        get
        {
            // The menu is looked up by name and cached; if nothing is found, the lookup runs again
            // on the next access.
            if (servedMenu == null) {
                servedMenu = MenuManager.Instance.GetMenu(menuName);
            }
            return servedMenu;
        }
    }
    
    private void Start()
    {
        MenuManager.Instance.MenuClose += HandleMenuManagerInstanceMenuClose;
        if (reactOnMenuOpen) {
            MenuManager.Instance.MenuOpen += HandleMenuManagerInstanceMenuOpen;
        }
    }

    private void OnDestroy()
    {
        MenuManager.Instance.MenuClose -= HandleMenuManagerInstanceMenuClose;
        if (reactOnMenuOpen) {
            MenuManager.Instance.MenuOpen -= HandleMenuManagerInstanceMenuOpen;
        }       
    }

    protected void HandleMenuManagerInstanceMenuOpen(Menu menu)
    {
        if (menu.name == menuName) {
            if (!button.State) {
                button.SetStateWithoutEvent(true);
            }
        }
    }

    protected void HandleMenuManagerInstanceMenuClose(Menu menu)
    {
        if (menu.name == menuName) {
            if (button.State) {
                button.SetStateWithoutEvent(false);
            }
        }
    }

    protected override void HandleButtonStateChange(bool state, SwitchButton button)
    {
        base.HandleButtonStateChange(state, button);
        if (state) {
            // Reading ServedMenu first fills servedMenu, so the field is set by the time it is
            // used.
            if (ServedMenu != null && servedMenu.CurrentMenuState == Menu.MenuState.Closed) {
                // The false argument matches OpenMenuOnTopCommand, which keeps the current menu
                // open beneath.
                MenuManager.Instance.EnableMenu(menuName, true, false);
            }
               
        }
        else {
                    // Closing is limited to a fully open menu, which mirrors the closed-state
                    // check used when opening.
                    if (ServedMenu != null && servedMenu.CurrentMenuState == Menu.MenuState.Open) {
                        MenuManager.Instance.DisableMenu(menuName);
                    }

                }
    }
}
