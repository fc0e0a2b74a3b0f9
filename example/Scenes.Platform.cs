using UnityEngine;

/// <summary>
/// The platform part of the menu scene: the more-games button of the main menu.
/// </summary>
public static partial class Scenes
{
    static partial void MenuScenePlatform(GameObject root)
    {
        GameObject main = root.transform.Find("MainMenu").gameObject;
        MenusButton<Button>(main, "MoreGames", 3, -4).AddComponent<ShowMoreGamesCommand>();
    }
}
