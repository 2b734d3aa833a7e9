// Test helper: boots the game as the host does (its scene table and frame loop), each time afresh, with the saved
// data in a folder of the test's own.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
    // A new, empty data folder: a first run.
    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // Forgets the last run (engine and the game's plain singletons) and boots build index 0 on the given data.
    public static void Boot(string dataFolder, int seed = 1)
    {
        Environment.SetEnvironmentVariable(Application.DataDirVariable, dataFolder);
        EnginePlayer.Reset();
        foreach (var t in typeof(GameManager).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(AFramework.Singleton<>)))
            t.BaseType.GetField("sInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        EnginePlayer.Seed(seed);
        EnginePlayer.SetSceneFolder(Path.Combine(AppContext.BaseDirectory, "Scenes"));
        EnginePlayer.Boot();
    }

    public static void Wait(float seconds) { EnginePlayer.RunSeconds(seconds); }
}
