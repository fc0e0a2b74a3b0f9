using System;
using UnityEngine;

/// <summary>
/// The scenes the game loads, as the host builds them: each builder creates the objects that
/// scene would hold. Each part of the game adds its own objects in a partial method of its own file.
/// </summary>
public static partial class Scenes
{
    public static readonly string[] Sceneries = { "City", "Desert", "Harbour" };

    public static void RegisterAll()
    {
        EngineHost.RegisterScene("loading", BuildLoading);
        EngineHost.RegisterScene("menu", () => BuildMenu(false));
        EngineHost.RegisterScene("menuTutorial", () => BuildMenu(true));
        EngineHost.RegisterScene("game", BuildGame);
        foreach (string scenery in Sceneries) {
            EngineHost.RegisterScene("game_" + scenery, BuildGame);
        }
    }

    static void BuildLoading()
    {
        new GameObject("ApplicationInitialization").AddComponent<ApplicationInitialization>();
    }

    static void BuildMenu(bool tutorial)
    {
        GameObject root = new GameObject("MenuScene");
        Gui(root);
        MenuSceneMenus(root, tutorial);
        MenuSceneSettings(root);
        MenuSceneLevels(root);
        MenuScenePlatform(root);
        MenuSceneStore(root);
        MenuSceneVideo(root);
        MenuSceneVip(root);
        MenuSceneExtras(root);
    }

    static void BuildGame()
    {
        GameObject root = new GameObject("GameScene");
        Gui(root);
        GameSceneLevel(root);
        GameSceneMenus(root);
        GameSceneEnd(root);
        GameSceneStore(root);
        GameSceneVideo(root);
        GameSceneExtras(root);
    }

    /// <summary>A child object of the given parent.</summary>
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.parent = parent.transform;
        return go;
    }

    // The GUI camera, the touch observer and the menu manager (menus part).
    static partial void Gui(GameObject root);
    static partial void MenuSceneMenus(GameObject root, bool tutorial);
    static partial void MenuSceneSettings(GameObject root);
    static partial void MenuSceneLevels(GameObject root);
    static partial void MenuScenePlatform(GameObject root);
    static partial void MenuSceneStore(GameObject root);
    static partial void MenuSceneVideo(GameObject root);
    static partial void MenuSceneVip(GameObject root);
    static partial void MenuSceneExtras(GameObject root);
    static partial void GameSceneLevel(GameObject root);
    static partial void GameSceneMenus(GameObject root);
    static partial void GameSceneEnd(GameObject root);
    static partial void GameSceneStore(GameObject root);
    static partial void GameSceneVideo(GameObject root);
    static partial void GameSceneExtras(GameObject root);
}
