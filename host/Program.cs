// Host: the console start of the game (`dotnet run --project host [-- SceneName]`); plays the engine's part.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Host
{
    /// <summary>The scene builders by scene name; each scene's builder adds its line here.</summary>
    public static class Scenes
    {
        public static readonly Dictionary<string, Action> all = new Dictionary<string, Action>
        {
            { "MenuScene", MenuSceneBuilder.BuildScene },
            { "GarageScene", GarageSceneBuilder.BuildScene },
            { "GameScene", GameSceneBuilder.BuildScene },
            { "RaceTrack1", () => RaceSceneBuilder.BuildScene(GameSceneBuilder.raceDirections[0]) },
            { "RaceTrack2", () => RaceSceneBuilder.BuildScene(GameSceneBuilder.raceDirections[1]) },
            { "RaceTrack3", () => RaceSceneBuilder.BuildScene(GameSceneBuilder.raceDirections[2]) },
            { "CityScene", CitySceneBuilder.BuildScene },
            { "TestScene", TestSceneBuilder.BuildScene },
        };
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = args.Length > 0 ? args[0] : "MenuScene";
            if (!Scenes.all.ContainsKey(scene))
            {
                Console.Error.WriteLine("no scene " + scene + " (scenes: " + string.Join(", ", Scenes.all.Keys) + ")");
                return 1;
            }
            Engine.prefsFile = Path.Combine(Directory.GetCurrentDirectory(), "player.prefs");
            Engine.LoadPrefs();
            HostConsole.Setup();
            HostConsole console = new HostConsole();
            Console.WriteLine(console.Start(scene));
            bool echo = Console.IsInputRedirected;
            string line;
            while (!console.quit && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                if (echo) Console.WriteLine("> " + line.Trim());
                string output = console.Execute(line);
                if (output.Length > 0) Console.WriteLine(output);
            }
            // Leaving the app (quit or the end of input) pauses it, as a phone does; a game that quit itself already saved.
            if (!Engine.quitRequested) Engine.Pause(true);
            PlayerPrefs.Save();
            return 0;
        }
    }
}
