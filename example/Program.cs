using System;
using UnityEngine;

/// <summary>
/// Plays the engine's part: registers the scene builders, loads "loading", steps frames and reads
/// the typed commands from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameServer server = null;
        if (args.Length == 2 && args[0] == "--server") {
            server = new GameServer();
            server.Start(int.Parse(args[1]));
        }
        Scenes.RegisterAll();
        Application.LoadLevel("loading");
        EngineHost.Run(0.5f);
        string line;
        while ((line = Console.ReadLine()) != null) {
            Console.WriteLine("> " + line);
            Commands.Execute(line);
        }
        EngineHost.Quit();
        if (server != null) {
            server.Stop();
        }
    }
}
