using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, on a PlayerPrefs file of the test run's own.
/// </summary>
public static class TestHost
{
    static TestHost()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs"));
    }

    /// <summary>A start with no saved values but the tutorial's end, so the main menu is up; the very first start shows the tutorial menu.</summary>
    public static void Boot(bool tutorialCompleted = true)
    {
        EngineHost.Reset();
        PlayerPrefs.DeleteAll();
        if (tutorialCompleted) {
            PlayerPrefs.SetInt("TutorialCompleted", 1);
        }
        Start();
    }

    /// <summary>The phone starts the game again: PlayerPrefs kept.</summary>
    public static void Restart()
    {
        EngineHost.Reset();
        Start();
    }

    static void Start()
    {
        // The game's server is on this machine; where a test starts none, its requests are refused at once.
        if (Environment.GetEnvironmentVariable("UNITY_HOST_MAP") == null) {
            Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "www.gamestudio.example=127.0.0.1:9");
        }
        EngineHost.SetSystemInfo(2, 1024);
        EngineHost.InternetReachable = true;
        EngineHost.Exceptions.Clear();
        Device.AppStore.ClearForTest();
        Scenes.RegisterAll();
        Application.LoadLevel("loading");
        EngineHost.Run(0.5f);
    }

    /// <summary>What the action printed.</summary>
    public static string Capture(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        try {
            action();
        } finally {
            Console.SetOut(old);
        }
        return writer.ToString();
    }
}
