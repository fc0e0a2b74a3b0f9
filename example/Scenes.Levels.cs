/*
 * Wires the chain of choices in the menu scene and the playable level in the game scene. Each
 * choice button carries a Set command for its choice and an OpenMenuCommand naming the next menu,
 * so GameMode leads by name to Difficulty, Vehicle and LevelSelect. In the game scene the managers
 * share one object, and the vehicle and its three driving controls are made by name. A second
 * GameMode menu there loads the game scene again instead of going on to Difficulty.
 */
using System;
using UnityEngine;

/// <summary>
/// Choosing a mode, difficulty, vehicle and level in the menu scene (and the tutorial in
/// "menuTutorial"), and the level's managers, vehicle with its driving input, target time and retry
/// in the game scene.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// The order fixes each mode's place in the grid of both GameMode menus.
    /// </summary>
    static readonly GameMode[] LevelModes = {
        GameMode.SimpleParking, GameMode.RoofStunt, GameMode.RoofSports, GameMode.RoofLicense,
        GameMode.RoofDriftTraining, GameMode.RoofDriftFreestyle, GameMode.Sandbox
    };

    static partial void MenuSceneLevels(GameObject root)
    {
        // MainMenu must already be under root; otherwise Find returns null and reading gameObject
        // throws.
        GameObject main = root.transform.Find("MainMenu").gameObject;
        MenusButton<Button>(main, "Play", 0, 0).AddComponent<OpenMenuCommand>().menuName = "GameMode";
        if (Application.loadedLevelName == "menuTutorial") {
            // This button carries both a mode command and a load command.
            GameObject tutorial = MenusButton<Button>(main, "Tutorial", 0, 2);
            tutorial.AddComponent<SetGameModeCommand>().gameMode = GameMode.Tutorial;
            tutorial.AddComponent<LoadLevelCommand>().levelName = UnitySceneManager.GameSceneName;
            MenusButton<Button>(main, "SkipTutorial", 0, -2).AddComponent<SkipTutorialCommand>().levelName = UnitySceneManager.MenuSceneName;
        }

        GameObject modes = MenusMenu(root, "GameMode", "GAME MODE", false);
        for (int i = 0; i < LevelModes.Length; i++) {
            // Two columns: i = 0 gives (-3, 2), i = 1 gives (3, 2), and Sandbox at i = 6 gives
            // (-3, -2.5).
            GameObject button = MenusButton<Button>(modes, LevelModes[i].ToString(), -3 + 6 * (i % 2), 2 - 1.5f * (i / 2));
            button.AddComponent<SetGameModeCommand>().gameMode = LevelModes[i];
            button.AddComponent<OpenMenuCommand>().menuName = "Difficulty";
        }

        GameObject difficulties = MenusMenu(root, "Difficulty", "DIFFICULTY", false);
        foreach (GameDifficulty difficulty in Enum.GetValues(typeof(GameDifficulty))) {
            // The y comes from the enum's value: value 0 sits at 2 and value 2 at -1.
            GameObject button = MenusButton<Button>(difficulties, difficulty.ToString(), 0, 2 - 1.5f * (int)difficulty);
            button.AddComponent<SetGameDifficultyCommand>().gameDifficulty = difficulty;
            button.AddComponent<OpenMenuCommand>().menuName = "Vehicle";
        }

        GameObject vehicles = MenusMenu(root, "Vehicle", "VEHICLE", false);
        foreach (VehicleType vehicle in Enum.GetValues(typeof(VehicleType))) {
            int i = (int)vehicle;
            // Four per row: i = 5 gives x = -4.5 + 3 = -1.5 and y = 1 - 1.5 = -0.5.
            MenusButton<Button>(vehicles, vehicle.ToString(), -4.5f + 3 * (i % 4), 1 - 1.5f * (i / 4)).AddComponent<SetVehicleTypeCommand>().vehicleType = vehicle;
            MenusLabel(vehicles, "Shown" + vehicle, vehicle.ToString().ToUpper(), 0, 2.5f).AddComponent<ShowElementWithVehicle>().gameModeActive = vehicle;
        }
        MenusButton<Button>(vehicles, "Next", 4.5f, -3).AddComponent<OpenMenuCommand>().menuName = "LevelSelect";

        GameObject levels = MenusMenu(root, "LevelSelect", "SELECT LEVEL", false);
        // The list is a child of root and is linked to the LevelSelect menu only through its Menu
        // component.
        Child(root, "LevelList", typeof(LevelListManager)).GetComponent<LevelListManager>().menu = levels.GetComponent<Menu>();
        MenusButton<Button>(levels, "UnlockAll", 4.5f, -3).AddComponent<UnlockAllLevelsCommand>();

        // Stays through the load of a level, until its GameManager is up.
        if (GameObject.Find("LoadingCurtain") == null) {
            // The curtain is created at the top of the hierarchy, not under root. The Find check
            // keeps a second one from being made when the menu scene is built again while an
            // earlier curtain is still active.
            new GameObject("LoadingCurtain", typeof(DontDestroyOnLoad), typeof(DestroyOnGameManagerAwake));
        }
    }

    static partial void GameSceneLevel(GameObject root)
    {
        // Commands reaches these managers through their Instance, and its finish, drift and hit
        // commands refuse to run while GameManager.Instance is null.
        Child(root, "GameManager", typeof(GameManager), typeof(PointsManager), typeof(StatisticsManager), typeof(HelpWatcher));
        Child(root, "Vehicle", typeof(CubeCarController));
        // The on-screen pedals and wheel that the player's fingers move.
        PlayerInput input = Child(root, "PlayerInput", typeof(PlayerInput)).GetComponent<PlayerInput>();
        // Throttle, Brakes and Steer are the names the control command looks up with FindActive.
        input.throttleControll = Child(input.gameObject, "Throttle", typeof(AnalogInputHelper)).GetComponent<AnalogInputHelper>();
        input.brakesControll = Child(input.gameObject, "Brakes", typeof(AnalogInputHelper)).GetComponent<AnalogInputHelper>();
        input.steerControll = Child(input.gameObject, "Steer", typeof(AnalogInputHelper)).GetComponent<AnalogInputHelper>();

        GameObject hud = Child(root, "LevelHud");
        MenusLabel(hud, "TargetTime", "", 0, 4.5f).AddComponent<TargetTime>();
        MenusButton<Button>(hud, "Retry", 6, -4).AddComponent<RetryLevelWithModeMenuCommand>();

        // Opened on every Nth retry: play another mode, or close it and go on with this level.
        GameObject modes = MenusMenu(root, "GameMode", "GAME MODE", false);
        for (int i = 0; i < LevelModes.Length; i++) {
            GameObject button = MenusButton<Button>(modes, LevelModes[i].ToString(), -3 + 6 * (i % 2), 2 - 1.5f * (i / 2));
            button.AddComponent<SetGameModeCommand>().gameMode = LevelModes[i];
            // These buttons load the game scene again with the new mode, instead of opening
            // Difficulty as in the menu scene.
            button.AddComponent<LoadLevelCommand>().levelName = UnitySceneManager.GameSceneName;
        }
        MenusButton<Button>(modes, "Close", 4.5f, -3.5f).AddComponent<CloseMenuCommand>().menuName = "GameMode";
    }
}
