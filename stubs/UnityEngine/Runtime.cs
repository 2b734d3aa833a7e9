// Stand-in for the Unity engine: Time, Debug, Application, Screen, SystemInfo, Random, PlayerPrefs, the inspector
// attributes and the engine enums.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeExact;
        internal static float timeScaleValue = 1f;
        internal static int frameCountValue;
        internal static float deltaTimeValue;

        public static float deltaTime { get { return deltaTimeValue; } }
        public static float time { get { return (float)timeExact; } }
        public static int frameCount { get { return frameCountValue; } }
        public static float timeScale
        {
            get { return timeScaleValue; }
            set { timeScaleValue = Math.Max(0f, value); }
        }
    }

    // Each line goes to standard output with its level, e.g. "[Error] ...".
    public static class Debug
    {
        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogException(Exception exception) { Write("Exception", exception); }

        static void Write(string level, object message)
        {
            string text = "[" + level + "] " + (message == null ? "Null" : message.ToString());
            if (level == "Error" || level == "Exception") EnginePlayer.Errors.Add(text);
            Console.WriteLine(text);
        }
    }

    public enum RuntimePlatform { Android = 11 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        // Saved data (PlayerPrefs) goes to the folder this environment variable names, else to game-data in the temp dir.
        public const string DataDirVariable = "GAME_DATA_DIR";

        /// <summary>
        /// Always Android in this stub, whatever the machine; Unity reports the platform the player
        /// actually runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string identifier { get { return "com.game.standin"; } }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always reachable over a local network here; Unity reports the device's real connection
        /// state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable(DataDirVariable);
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void OpenURL(string url)
        {
            EnginePlayer.LastOpenedUrl = url;
            Debug.Log("OpenURL " + url);
        }
        public static void Quit() { EnginePlayer.Quit(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub; Unity gives the current screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in Android device"; } }
        /// <summary>
        /// A fixed string in this stub; Unity gives an identifier for the device it runs on.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return "00000000-0000-0000-0000-000000000001"; } }
    }

    // Deterministic: seeded with 0 at start and on EnginePlayer.Reset, or by InitState / EnginePlayer.Seed.
    public static class Random
    {
        static System.Random rng = new System.Random(0);

        /// <summary>
        /// This uses System.Random, so a given seed yields a different sequence than Unity's own
        /// generator would for the same seed.
        /// </summary>
        public static void InitState(int seed) { rng = new System.Random(seed); }

        public static float value { get { return (float)rng.NextDouble(); } }
        /// <summary>
        /// Random.value here lies in [0, 1), so maxInclusive is never returned; Unity's value and
        /// float Range can both include the maximum.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) { return minInclusive + (maxInclusive - minInclusive) * value; }
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive) return minInclusive;
            if (minInclusive < maxExclusive) return rng.Next(minInclusive, maxExclusive);
            return minInclusive - rng.Next(0, minInclusive - maxExclusive);
        }
        public static Vector3 insideUnitSphere
        {
            get
            {
                double z = rng.NextDouble() * 2 - 1, a = rng.NextDouble() * Math.PI * 2, r = Math.Sqrt(1 - z * z), len = Math.Pow(rng.NextDouble(), 1.0 / 3.0);
                return new Vector3((float)(r * Math.Cos(a) * len), (float)(r * Math.Sin(a) * len), (float)(z * len));
            }
        }
    }

    // Kept in one JSON file, PlayerPrefs.json in Application.persistentDataPath: read at first use, written by Save
    // (and on quit).
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var kv in JObject.Parse(File.ReadAllText(FilePath)))
                        prefs[kv.Key] = kv.Value.Type == JTokenType.Integer ? (object)kv.Value.Value<int>() : kv.Value.Value<string>();
                return prefs;
            }
        }

        internal static void Forget() { prefs = null; }

        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs, Formatting.Indented)); }
    }

    // Inspector attributes: markers, except SerializeField and RequireComponent, which the stand-in reads.
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
