// Stand-in for the Unity engine: the player's controls, for the host and the tests (not engine API).
// Scene table, boot, frames, quit, reset, random seed, and what the stand-in records (errors, opened URL).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EnginePlayer
    {
        public const int FramesPerSecond = 30;

        static readonly Dictionary<int, string> scenes = new Dictionary<int, string>();

        // Every Debug.LogError/LogException line since the last Reset.
        public static readonly List<string> Errors = new List<string>();
        // The last Application.OpenURL.
        public static string LastOpenedUrl { get; set; }
        // Set once Quit ran (Application.Quit or the host's quit).
        public static bool HasQuit { get; private set; }
        // Raised by Reset, for other stand-ins that keep state.
        public static event Action OnReset;

        // The scene table: every <buildIndex>.json in a folder, each {"roots": [...]}.
        public static void SetSceneFolder(string folder)
        {
            foreach (var f in Directory.GetFiles(folder, "*.json"))
                if (int.TryParse(Path.GetFileNameWithoutExtension(f), out int i)) scenes[i] = File.ReadAllText(f);
        }

        internal static string SceneJson(int buildIndex) { return scenes.TryGetValue(buildIndex, out var j) ? j : null; }

        // Starts the game: loads build index 0 (its objects get Awake/OnEnable; Start comes with the first frame).
        public static void Boot() { Engine.LoadSceneNow(0); }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames && !HasQuit; i++) Engine.Frame();
        }

        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds * FramesPerSecond - 1e-4)); }

        public static void Quit()
        {
            if (HasQuit) return;
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
            HasQuit = true;
        }

        public static void Seed(int seed) { Random.InitState(seed); }

        // Forgets every object, coroutine, pending destroy and scene load, loaded resource, the time, the sceneLoaded
        // handlers and the unsaved PlayerPrefs (next use reads the file again), so a test can Boot afresh. The scene
        // table stays.
        public static void Reset()
        {
            Engine.Clear();
            SceneManager.Clear();
            Resources.Clear();
            PlayerPrefs.Forget();
            Errors.Clear();
            LastOpenedUrl = null;
            HasQuit = false;
            Application.targetFrameRate = -1;
            Random.InitState(0);
            OnReset?.Invoke();
        }
    }
}
