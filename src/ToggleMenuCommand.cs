/*
 * Binds a switch button to a named menu that replaces the current one. Turning the switch on opens
 * the menu. Turning it off closes the current menu, but only when that menu is the named one.
 * MenuOpen and MenuClose events for the name set the switch through the no-event setter, so the
 * button stays in step when the menu opens or closes elsewhere.
 */
using UnityEngine;

public class ToggleMenuCommand : SwitchButtonCommand
{
    public string menuName;

    protected virtual void Start()
    {
        MenuManager.Instance.MenuOpen += HandleMenuManagerInstanceMenuOpen;
        MenuManager.Instance.MenuClose += HandleMenuManagerInstanceMenuClose;
	}

    private void OnDestroy()
    {
        // The manager may already be gone during teardown, so removal is skipped in that case.
        if (MenuManager.Instance != null) {
            MenuManager.Instance.MenuClose -= HandleMenuManagerInstanceMenuClose;
            MenuManager.Instance.MenuOpen -= HandleMenuManagerInstanceMenuOpen;
        }

    }

    protected override void HandleButtonStateChange(bool state, SwitchButton button)
    {
        base.HandleButtonStateChange(state, button);
        // Turning the switch off while some other menu is current leaves the menus alone.
        if (!state && MenuManager.Instance.CurrentMenu != null && MenuManager.Instance.CurrentMenu.name == menuName) {
            Disable();
        }
        else if (state) {
            Enable();
        }
    }

    protected virtual void HandleMenuManagerInstanceMenuOpen(Menu menu)
    {
        if (menu.name == menuName) {
            // The state changes only when it differs, so repeated open events do nothing.
            if (!button.State) {
                button.SetStateWithoutEvent(true);
            }
        }
    }

    protected virtual void HandleMenuManagerInstanceMenuClose(Menu menu)
    {
        if (menu.name == menuName) {
            if (button.State) {
                button.SetStateWithoutEvent(false);
            }
        }
    }

    /// <summary>
    /// Enable and Disable are virtual, so subclasses can change how the menu is shown or hidden.
    /// </summary>
    protected virtual void Enable()
    {
		MenuManager.Instance.EnableMenu(menuName);
    }

    protected virtual  void Disable()
    {
		MenuManager.Instance.DisableCurrent();
    }
}
