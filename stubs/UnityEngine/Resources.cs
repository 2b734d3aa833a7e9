// Stand-in for the Unity engine: Resources (JSON assets and views under <output>/Resources, see README.md) and
// JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            var asset = LoadFile(path);
            if (asset == null)
            {
                // Missing art (a Sprite, AudioClip, Material ...) is a blank placeholder.
                if (!Serial.IsArt(systemTypeInstance)) return null;
                // Unity returns null for any missing resource; this stub instead hands back one
                // cached blank per path and art type.
                string key = path + "|" + systemTypeInstance.FullName;
                if (!cache.TryGetValue(key, out asset) || !asset) asset = cache[key] = Serial.Blank(systemTypeInstance, Path.GetFileName(path), null, 0);
                return asset;
            }
            if (systemTypeInstance.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance)) return go.GetComponent(systemTypeInstance);
            return null;
        }

        /// <summary>
        /// Does nothing in this stub, so the asset stays cached and usable; Unity unloads it from
        /// memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing here; Unity frees assets that are no longer referenced.
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }

        static Object LoadFile(string path)
        {
            if (cache.TryGetValue(path, out var cached) && cached) return cached;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            JObject j;
            try { j = JObject.Parse(File.ReadAllText(file)); }
            catch (JsonException e) { Debug.LogError("Resources: bad JSON in " + file + ": " + e.Message); return null; }
            string name = Path.GetFileName(path);
            Object asset = j["class"] != null ? Serial.LoadAsset(j, name) : Serial.LoadView(j, name);
            if (asset is GameObject && j["name"] == null) asset.name = name;
            if (asset != null) cache[path] = asset;
            return asset;
        }

        internal static void Clear()
        {
            foreach (var a in cache.Values)
            {
                if (a is GameObject go) foreach (var g in Engine.Subtree(go)) { foreach (var c in g.components) c.destroyed = true; g.destroyed = true; }
                else if (a != null) a.destroyed = true;
            }
            cache.Clear();
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return obj == null ? "" : Serial.ToJson(obj, 0).ToString(Formatting.None); }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            if (typeof(Object).IsAssignableFrom(typeof(T))) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + typeof(T).Name + ".'");
            try { return (T)Serial.FromJson(JObject.Parse(json), typeof(T), null); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }
    }
}
