using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens and closes the scene's menus: every Menu of the scene, found by name, including closed
/// ones. MenuOpen/MenuClose are raised when a transition starts and MenuOpened/MenuClosed when it
/// has ended. Transitions run in real time, so menus also move while the game is paused; one from
/// or to an OffscreenPlacement slides the menu in from or out to that edge of the screen.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance;
    public float transitionTime = 0.25f;

    public event Action<Menu> MenuOpen;
    public event Action<Menu> MenuClose;
    public event Action<Menu> MenuOpened;
    public event Action<Menu> MenuClosed;

    private Menu[] menus;
    /// <summary>Open menus that were opened as current, the current one last.</summary>
    private List<Menu> currentMenus = new List<Menu>();

    public Menu CurrentMenu
    {
        get { return currentMenus.Count > 0 ? currentMenus[currentMenus.Count - 1] : null; }
    }

    private void Awake()
    {
        Instance = this;
        menus = transform.root.GetComponentsInChildren<Menu>(true);
        foreach (Menu menu in menus) {
            menu.home = menu.transform.position;
            menu.shown = menu.gameObject.activeSelf && menu.openOnStart;
            menu.CurrentMenuState = menu.shown ? Menu.MenuState.Open : Menu.MenuState.Closed;
            if (menu.shown) {
                currentMenus.Add(menu);
            }
        }
    }

    private void Start()
    {
        foreach (Menu menu in menus) {
            if (!menu.shown) {
                menu.gameObject.SetActive(false);
            }
        }
    }

    public Menu GetMenu(string menuName)
    {
        Menu menu = Array.Find(menus, m => m.name == menuName);
        if (menu == null) {
            Debug.LogWarning("No menu " + menuName);
        }
        return menu;
    }

    /// <summary>
    /// Opens the menu, animated or at once; as the current menu, or on top of the current one.
    /// </summary>
    public void EnableMenu(string menuName, bool animate = true, bool asCurrent = true)
    {
        Change(GetMenu(menuName), true, animate, asCurrent, null);
    }

    public void EnableMenu(string menuName, OffscreenPlacement from)
    {
        EnableMenu(GetMenu(menuName), from);
    }

    public void EnableMenu(Menu menu, OffscreenPlacement from)
    {
        Change(menu, true, true, true, from);
    }

    public void DisableMenu(string menuName, bool animate = true)
    {
        Change(GetMenu(menuName), false, animate, false, null);
    }

    public void DisableMenu(Menu menu, OffscreenPlacement to)
    {
        Change(menu, false, true, false, to);
    }

    public void DisableCurrent()
    {
        Change(CurrentMenu, false, true, false, null);
    }

    public void DisableCurrent(OffscreenPlacement to)
    {
        Change(CurrentMenu, false, true, false, to);
    }

    private void Change(Menu menu, bool open, bool animate, bool asCurrent, OffscreenPlacement? side)
    {
        if (menu == null) {
            return;
        }
        currentMenus.Remove(menu);
        if (open && asCurrent) {
            currentMenus.Add(menu);
        }
        if (menu.shown == open) {
            // Opened again while open: no new transition, but it is heard as opened.
            if (open && MenuOpen != null) {
                MenuOpen(menu);
            }
            return;
        }
        menu.shown = open;
        menu.IsAnimating = true;
        menu.gameObject.SetActive(true);
        Action<Menu> started = open ? MenuOpen : MenuClose;
        if (started != null) {
            started(menu);
        }
        StartCoroutine(Transition(menu, open, animate ? transitionTime : 0f, side.HasValue ? Offscreen(side.Value) : Vector3.zero, ++menu.transition));
    }

    /// <summary>
    /// From the menu's place to just past that edge of the GUI camera's view.
    /// </summary>
    private Vector3 Offscreen(OffscreenPlacement side)
    {
        float height = 2f * DragObserver.Instance.Cam.orthographicSize;
        float width = height * Screen.width / Screen.height;
        Vector3[] edges = { Vector3.up * height, Vector3.right * width, Vector3.down * height, Vector3.left * width };
        return edges[(int)side];
    }

    private IEnumerator Transition(Menu menu, bool open, float time, Vector3 offset, int transition)
    {
        float start = Time.realtimeSinceStartup;
        for (float t = 0f; t < time; t = Time.realtimeSinceStartup - start) {
            menu.transform.position = menu.home + offset * (open ? 1f - t / time : t / time);
            yield return null;
            // A later transition of the same menu takes over.
            if (menu.transition != transition) {
                yield break;
            }
        }
        menu.transform.position = menu.home;
        menu.IsAnimating = false;
        menu.CurrentMenuState = open ? Menu.MenuState.Open : Menu.MenuState.Closed;
        if (!open) {
            menu.gameObject.SetActive(false);
        }
        Action<Menu> ended = open ? MenuOpened : MenuClosed;
        if (ended != null) {
            ended(menu);
        }
    }
}
