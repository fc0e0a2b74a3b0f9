using UnityEngine;

/// <summary>
/// A screen of the GUI, opened and closed by MenuManager by its GameObject's name. A closed menu's
/// object is inactive. Its state changes when a transition has ended.
/// </summary>
public class Menu : MonoBehaviour
{
    public enum MenuState { Closed, Open }

    /// <summary>Inspector setting: a menu left off is closed by MenuManager once the scene is awake.</summary>
    public bool openOnStart = true;

    public MenuState CurrentMenuState { get; internal set; }
    public bool IsAnimating { get; internal set; }

    /// <summary>Where the last transition leads: open or not.</summary>
    internal bool shown;
    internal Vector3 home;
    internal int transition;
}
