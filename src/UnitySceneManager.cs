/*
 * Wraps Unity's legacy Application scene loading behind static members that delegate to a private
 * singleton. The singleton holds the fixed scene names and the scene that was active before the
 * last synchronous load. Menu requests become the tutorial menu while tutorial completion is
 * unrecorded, in both the async and sync paths. Only the sync path records the previous scene and
 * picks a scenery variant of the game scene.
 */
using UnityEngine;
using System;

public class UnitySceneManager
{
    private static readonly UnitySceneManager instance = new UnitySceneManager();

    /// <summary>
    /// Stays null until the first LoadUnityScene, so PreviousSceneEquals returns false before then.
    /// </summary>
    private string _lastLoadedScene;
    private string _loadingSceneName = "loading";
    private string _menuSceneName = "menu";
    private string _gameScene = "game";

    public static string LoadingSceneName
    {
        get
        {
            return instance._loadingSceneName;
        }
    }

    public static string MenuSceneName
    {
        get
        {
            return instance._menuSceneName;
        }
    }

    public static string GameSceneName
    {
        get
        {
            return instance._gameScene;
        }
    }

    public static string LastLoadedScene
    {
        get
        {
            return instance._lastLoadedScene;
        }
        private set
        {
            instance._lastLoadedScene = value;
        }
    }

    public static string CurrentSceneName
    {
        get
        {
            return Application.loadedLevelName;
        }
    }

    public static void LoadUnitySceneAsync( string sceneName )
    {
        // The -1 default means a missing key counts as not completed, as does any stored negative
        // value.
        if( sceneName == MenuSceneName && PlayerPrefs.GetInt( "TutorialCompleted", -1 ) < 0 )
        {
            sceneName = MenuSceneName + "Tutorial";
        }

        // This path leaves LastLoadedScene unchanged and never substitutes the scenery-specific
        // game scene.
        Application.LoadLevelAsync( sceneName );
    }

    public static void LoadUnityScene( string sceneName )
    {
        instance.loadUnityScene(sceneName);
    }

    private void loadUnityScene( string sceneName )
    {
        // Read before the load, so it names the scene being left rather than the one requested.
        LastLoadedScene = Application.loadedLevelName;

        // Only devices rated above Medium get the scenery-specific scene, e.g. "game_" plus
        // SceneryName; others load plain "game".
        if( sceneName == GameSceneName &&
		   (Performance.DevicePerformance.Instance.PerformanceClass > Performance.DevicePerformanceClass.Medium) )
        {
            sceneName = GameSceneName + "_" + Settings.GameSettings.Instance.levelSettings.SceneryName;
        }

        // Runs after the game-scene substitution, but only a request for the menu is changed here.
        if( sceneName == MenuSceneName && PlayerPrefs.GetInt( "TutorialCompleted", -1 ) < 0 )
        {
            sceneName = MenuSceneName + "Tutorial";
        }

        Debug.Log( ">>>>>> LOADING LVL:" + sceneName );
        Application.LoadLevel( sceneName );
    }

    public static void LoadUnitySceneAdditive( string sceneName )
    {
        Debug.Log( ">>>>>> LOADING LVL ADDITIVE:" + sceneName );
        instance.loadUnitySceneAdditive(sceneName);
    }

    private void loadUnitySceneAdditive( string sceneName )
    {
        Application.LoadLevelAdditive( sceneName );
    }

    public static bool PreviousSceneEquals( string sceneName )
    {
        return instance.sceneEquals( LastLoadedScene, sceneName );
    }

    public static bool CurrentSceneEquals( string sceneName )
    {
        return instance.sceneEquals( CurrentSceneName, sceneName );
    }

    private bool sceneEquals( string sceneNameA, string sceneNameB )
    {
        if( !string.IsNullOrEmpty( sceneNameA ) )
        {
            // Matching is by substring, so CurrentSceneEquals("game") is true in any "game_"
            // variant and "menu" matches "menuTutorial"; an empty sceneNameB matches any non-empty
            // name.
            return sceneNameA.Contains( sceneNameB );
        }

        return false;
    }
}
