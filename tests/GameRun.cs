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

// What the game tests share: the player's taps (as the host's click) and the menu and dialog on top.
public abstract class GameTest
{
    protected static DataManager Data { get { return AFramework.SingletonMono<DataManager>.I; } }

    protected static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    // The host's click: a tap on the active, interactable button whose path ends with the name, if a dialog or the
    // loading overlay leaves it reachable.
    protected static void Click(string name)
    {
        Assert.True(Program.Click(name), "no reachable button " + name);
    }

    protected static string TopMenu { get { return AFramework.UI.CanvasManager.GetTopMenu(AFramework.UI.eUILayer.Menu).name; } }
    protected static DialogIndex OpenDialog { get { return AFramework.SingletonMono<DialogManager>.I.GetCurrentDialog(); } }
    protected static T Dialog<T>() where T : BaseDialog { return (T)DialogManager.CurrentDialog(); }

    // A returning player: a first run that saved the controls tutorial as seen, quit and started again on the same
    // data, up to the main menu.
    protected static string BootToMainMenu()
    {
        string dataFolder = GameRun.NewDataFolder();
        GameRun.Boot(dataFolder);
        GameRun.Wait(1);
        AFramework.Singleton<GameDataManager>.I.ShowControlTutorial = true;
        AFramework.Singleton<AFramework.SaveGameManager>.I.Save(true, true);
        Restart(dataFolder);
        return dataFolder;
    }

    // Quit (PlayerPrefs written) and start again on the same data, up to the main menu.
    protected static void Restart(string dataFolder)
    {
        EnginePlayer.Quit();
        GameRun.Boot(dataFolder);
        GameRun.Wait(3);
    }
}
