// Stand-in for the Unity engine: its serializer. Serialized fields (public or [SerializeField]), views and assets
// read from JSON (see README.md), blank placeholders for empty engine-object fields, and the copy Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class Serial
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        // ---- types ----

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static bool scannedFolder;

        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (typeCache.TryGetValue(name, out var t)) return t;
            t = Search(name);
            if (t == null && !scannedFolder)
            {
                // The game's assembly may not be loaded yet when nothing has touched it: load what sits beside us.
                scannedFolder = true;
                foreach (var dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try
                    {
                        var an = AssemblyName.GetAssemblyName(dll);
                        if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == an.Name)) Assembly.Load(an);
                    }
                    catch (Exception) { }
                }
                t = Search(name);
            }
            if (t != null || scannedFolder) typeCache[name] = t;
            return t;
        }

        static Type Search(string name)
        {
            var candidates = new List<Type>();
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                foreach (var t in types)
                    if (!t.IsGenericTypeDefinition && (t.FullName == name || t.Name == name && !t.IsNested)) candidates.Add(t);
            }
            var exact = candidates.FirstOrDefault(t => t.FullName == name);
            if (exact != null) return exact;
            var engineObjects = candidates.Where(t => typeof(Object).IsAssignableFrom(t)).ToList();
            if (engineObjects.Count > 1) Debug.LogWarning("Class name " + name + " is ambiguous; took " + engineObjects[0].FullName + " (write the full name)");
            return engineObjects.FirstOrDefault() ?? candidates.FirstOrDefault();
        }

        static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);
        }

        // ---- fields ----

        static readonly Dictionary<Type, FieldInfo[]> serializedFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> allFields = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField] instance fields, the derived class's first, as the engine's serializer sees them.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serializedFields.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral
                        && !list.Any(x => x.Name == f.Name))
                        list.Add(f);
            return serializedFields[type] = list.ToArray();
        }

        static FieldInfo[] AllFields(Type type)
        {
            if (allFields.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; !IsEngineBase(t); t = t.BaseType)
                list.AddRange(t.GetFields(Declared).Where(f => !f.IsLiteral));
            return allFields[type] = list.ToArray();
        }

        static FieldInfo FieldByName(Type type, string name)
        {
            // Engine components keep their serialized state in m_Name fields; a view may name them as the inspector does.
            string engineName = name.Length > 0 ? "m_" + char.ToUpperInvariant(name[0]) + name.Substring(1) : name;
            return SerializedFields(type).FirstOrDefault(f => f.Name == name)
                ?? SerializedFields(type).FirstOrDefault(f => f.Name == "<" + name + ">k__BackingField")
                ?? SerializedFields(type).FirstOrDefault(f => f.Name == engineName && f.DeclaringType.Assembly == engineAssembly);
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string) && !t.IsArray && !IsList(t);
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (Exception) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // ---- JSON to values ----

        internal class Context
        {
            public GameObject root;
            public List<GameObject> sceneRoots;
            public GameObject Resolve(string path)
            {
                if (path.StartsWith("/") && sceneRoots != null)
                {
                    string p = path.Substring(1);
                    int i = p.IndexOf('/');
                    var r = sceneRoots.FirstOrDefault(g => g.name == (i < 0 ? p : p.Substring(0, i)));
                    if (r == null) return null;
                    return i < 0 ? r : r.transform.Find(p.Substring(i + 1))?.gameObject;
                }
                return path == "" ? root : root?.transform.Find(path)?.gameObject;
            }
        }

        static float F(JToken t) { return t.Value<float>(); }

        internal static object FromJson(JToken tok, Type type, Context ctx)
        {
            if (tok == null || tok.Type == JTokenType.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type)) return ObjectRef(tok, type, ctx);
            if (type == typeof(string)) return tok.Type == JTokenType.String ? (string)tok : tok.ToString();
            if (type.IsEnum)
                return tok.Type == JTokenType.String ? Enum.Parse(type, (string)tok, true) : Enum.ToObject(type, tok.Value<long>());
            if (type.IsPrimitive)
                return Convert.ChangeType(((JValue)tok).Value, type, CultureInfo.InvariantCulture);
            if (tok is JArray a)
            {
                if (type == typeof(Vector2)) return new Vector2(F(a[0]), F(a[1]));
                if (type == typeof(Vector3)) return new Vector3(F(a[0]), F(a[1]), a.Count > 2 ? F(a[2]) : 0f);
                if (type == typeof(Color)) return new Color(F(a[0]), F(a[1]), F(a[2]), a.Count > 3 ? F(a[3]) : 1f);
                if (type == typeof(Rect)) return new Rect(F(a[0]), F(a[1]), F(a[2]), F(a[3]));
                if (type.IsArray)
                {
                    var arr = Array.CreateInstance(type.GetElementType(), a.Count);
                    for (int i = 0; i < a.Count; i++) arr.SetValue(FromJson(a[i], type.GetElementType(), ctx), i);
                    return arr;
                }
                if (IsList(type))
                {
                    var list = (IList)Activator.CreateInstance(type);
                    var et = type.GetGenericArguments()[0];
                    foreach (var e in a) list.Add(FromJson(e, et, ctx));
                    return list;
                }
                return null;
            }
            if (type == typeof(LayerMask) && tok.Type == JTokenType.Integer) return (LayerMask)tok.Value<int>();
            if (tok is JObject o)
            {
                object target = New(type);
                Populate(target, o, ctx, null, ctx == null);
                return target;
            }
            return null;
        }

        static Object ObjectRef(JToken tok, Type type, Context ctx)
        {
            if (!(tok is JObject o)) return null;
            if (o["ref"] != null)
            {
                string path = (string)o["ref"];
                var go = ctx?.Resolve(path);
                if (go == null) { Debug.LogWarning("View reference not found: " + path); return null; }
                var found = Pick(go, type);
                if (found == null) Debug.LogWarning("View reference " + path + " has no " + type.Name);
                return found;
            }
            if (o["asset"] != null) return Resources.Load((string)o["asset"], type);
            return null;
        }

        static Object Pick(GameObject go, Type type)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            if (typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        // Sets the fields a JSON object names; names of fields set to null go to explicitNulls.
        internal static void Populate(object target, JObject fields, Context ctx, HashSet<string> explicitNulls, bool quiet = false)
        {
            foreach (var p in fields.Properties())
            {
                var f = FieldByName(target.GetType(), p.Name);
                if (f == null) { if (!quiet) Debug.LogWarning("No serialized field " + p.Name + " on " + target.GetType().Name); continue; }
                if (p.Value.Type == JTokenType.Null) explicitNulls?.Add(f.Name);
                try { f.SetValue(target, FromJson(p.Value, f.FieldType, ctx)); }
                catch (Exception e) { Debug.LogWarning("Field " + target.GetType().Name + "." + p.Name + ": " + e.Message); }
            }
        }

        // ---- placeholders and the serializer's defaults ----

        // Engine-object fields left empty get a blank: a child named after the field holding the component (or the
        // child itself for GameObject), or a blank asset (Sprite, AudioClip, Material ...). Null strings, arrays,
        // lists and [Serializable] objects become empty ones, as after the engine's deserialization.
        internal static void FillBlanks(object target, GameObject owner, HashSet<string> explicitNulls, int depth)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (explicitNulls != null && explicitNulls.Contains(f.Name)) continue;
                var t = f.FieldType;
                object v = f.GetValue(target);
                if (typeof(Object).IsAssignableFrom(t))
                {
                    if (Object.Alive((Object)v) || f.IsDefined(typeof(HideInInspector), false)) continue;
                    // In Unity an unassigned reference field stays null after loading. Here,
                    // unless the JSON set the field to null or it is HideInInspector, Blank gives
                    // it a child placeholder or a blank asset.
                    var blank = Blank(t, f.Name, owner, depth);
                    if (blank != null) f.SetValue(target, blank);
                }
                else if (v != null && depth < 8 && IsSerializableClass(t)) FillBlanks(v, null, null, depth + 1);
                else if (v == null && depth < 8)
                {
                    if (t == typeof(string)) f.SetValue(target, "");
                    else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                    else if (IsList(t)) f.SetValue(target, Activator.CreateInstance(t));
                    else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var inner = Activator.CreateInstance(t);
                        FillBlanks(inner, null, null, depth + 1);
                        f.SetValue(target, inner);
                    }
                }
            }
        }

        internal static Object Blank(Type t, string name, GameObject owner, int depth)
        {
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if (owner == null || t.IsAbstract && t != typeof(Component) || depth > 1) return null;
                bool rect = t == typeof(RectTransform) || owner.transform is RectTransform;
                var child = new GameObject(name, rect);
                child.transform.SetParentBuilding(owner.transform);
                if (t == typeof(GameObject)) return child;
                if (typeof(Transform).IsAssignableFrom(t) || t == typeof(Component)) return child.transform;
                var c = child.AddComponent(t);
                FillBlanks(c, child, null, depth + 1);
                return c;
            }
            if (!IsArt(t)) return null;
            try
            {
                var o = (Object)New(t);
                o.name = name;
                return o;
            }
            catch (Exception) { return null; }
        }

        // Engine asset types that stand for art (Sprite, AudioClip, Material, skeleton data ...): these get blanks.
        internal static bool IsArt(Type t)
        {
            return t.Assembly == engineAssembly && !t.IsAbstract && t != typeof(Object) && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t);
        }

        // ---- views ----

        // Builds a view's tree detached from any scene: objects, components, fields (references by path), blanks.
        internal static GameObject BuildView(JObject j, string defaultName, List<GameObject> sceneRoots)
        {
            var root = BuildNode(j, null, defaultName, new List<KeyValuePair<Component, JObject>>());
            sceneRoots?.Add(root);
            return root;
        }

        static readonly Dictionary<GameObject, List<KeyValuePair<Component, JObject>>> pendingFields = new Dictionary<GameObject, List<KeyValuePair<Component, JObject>>>();

        static GameObject BuildNode(JObject j, Transform parent, string defaultName, List<KeyValuePair<Component, JObject>> pending)
        {
            var go = new GameObject((string)j["name"] ?? defaultName, true);
            if (parent != null) go.transform.SetParentBuilding(parent);
            else pendingFields[go] = pending;
            go.tag = (string)j["tag"] ?? "Untagged";
            go.layer = j["layer"]?.Value<int>() ?? 0;
            go.activeSelfFlag = j["active"]?.Value<bool>() ?? true;
            if (j["position"] != null) go.transform.localPositionValue = (Vector3)FromJson(j["position"], typeof(Vector3), null);
            if (j["rotation"] != null) go.transform.localRotationValue = Quaternion.Euler((Vector3)FromJson(j["rotation"], typeof(Vector3), null));
            if (j["scale"] != null) go.transform.localScaleValue = (Vector3)FromJson(j["scale"], typeof(Vector3), null);
            if (j["components"] is JArray comps)
                foreach (JObject c in comps)
                {
                    string cls = (string)c["class"];
                    var type = FindType(cls);
                    if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                    {
                        Debug.LogWarning("Unknown component class " + cls + " on " + go.name + ": skipped");
                        continue;
                    }
                    var comp = go.AddComponent(type);
                    if (comp is Behaviour b && c["enabled"] != null) b.enabledFlag = c["enabled"].Value<bool>();
                    pending.Add(new KeyValuePair<Component, JObject>(comp, c["fields"] as JObject ?? new JObject()));
                }
            if (j["children"] is JArray kids)
                foreach (JObject k in kids) BuildNode(k, go.transform, "GameObject", pending);
            return go;
        }

        // Second pass, once every root of a scene (or the one root of a view) exists: fields, then blanks.
        static void FinishView(GameObject root, List<GameObject> sceneRoots)
        {
            var pending = pendingFields[root];
            pendingFields.Remove(root);
            var ctx = new Context { root = root, sceneRoots = sceneRoots };
            var nulls = new Dictionary<Component, HashSet<string>>();
            foreach (var kv in pending)
            {
                nulls[kv.Key] = new HashSet<string>();
                Populate(kv.Key, kv.Value, ctx, nulls[kv.Key]);
            }
            foreach (var kv in pending) FillBlanks(kv.Key, kv.Key.gameObject, nulls[kv.Key], 0);
        }

        internal static GameObject LoadView(JObject j, string defaultName)
        {
            var root = BuildView(j, defaultName, null);
            FinishView(root, null);
            return root;
        }

        internal static void BuildScene(string json)
        {
            var roots = new List<GameObject>();
            if (JObject.Parse(json)["roots"] is JArray arr)
                foreach (JObject r in arr) BuildView(r, "GameObject", roots);
            foreach (var r in roots.ToList()) FinishView(r, roots);
            foreach (var r in roots) Engine.AddToScene(r);
        }

        // A non-GameObject asset: {"class": ..., "fields": {...}}.
        internal static Object LoadAsset(JObject j, string defaultName)
        {
            var type = FindType((string)j["class"]);
            if (type == null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogWarning("Unknown asset class " + (string)j["class"]);
                return null;
            }
            var asset = (Object)New(type);
            asset.name = defaultName;
            var nulls = new HashSet<string>();
            if (j["fields"] is JObject fields) Populate(asset, fields, null, nulls);
            FillBlanks(asset, null, nulls, 0);
            if (asset is ScriptableObject so) Engine.AwakeAsset(so);
            return asset;
        }

        // ---- JsonUtility ----

        internal static JToken ToJson(object v, int depth)
        {
            if (v == null) return JValue.CreateNull();
            // Engine-object references come out as null here, whereas Unity's JsonUtility writes
            // each one as an object holding an instanceID.
            if (v is Object) return JValue.CreateNull();
            var t = v.GetType();
            if (t.IsEnum) return new JValue(Convert.ToInt64(v));
            if (v is string || t.IsPrimitive) return new JValue(v);
            if (v is IEnumerable e) return new JArray(e.Cast<object>().Select(x => ToJson(x, depth + 1)));
            var obj = new JObject();
            if (depth > 10) return obj;
            foreach (var f in SerializedFields(t))
                if (IsSerializedType(f.FieldType)) obj[f.Name] = ToJson(f.GetValue(v), depth + 1);
            return obj;
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)New(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>(), 0);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) Engine.AwakeAsset(so);
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(srcGo, map);
            foreach (var kv in map.ToList())
                if (kv.Key is Component src && (!(src is Transform) || src is RectTransform)) CopyFields(src, kv.Value, map, 0);
            root.name = srcGo.name + "(Clone)";
            if (parent != null) root.transform.SetParentBuilding(parent);
            if (parent == null || !parent.gameObject.isAsset) Engine.AddToScene(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform);
            map[src] = go;
            map[src.transform] = go.transform;
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfFlag = src.activeSelfFlag;
            go.transform.localPositionValue = src.transform.localPositionValue;
            go.transform.localRotationValue = src.transform.localRotationValue;
            go.transform.localScaleValue = src.transform.localScaleValue;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)New(c.GetType());
                copy.gameObjectRef = go;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
                if (!child.destroyed) CloneTree(child.gameObject, map).transform.SetParentBuilding(go.transform);
            return go;
        }

        // Engine types keep their state in private fields, so all of theirs are copied; the game's, as serialized.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            bool engineType = src.GetType().Assembly == engineAssembly;
            foreach (var f in engineType ? AllFields(src.GetType()) : SerializedFields(src.GetType()))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                if (!engineType && !IsSerializedType(f.FieldType)) continue;
                if (f.IsInitOnly && !engineType) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
            }
        }

        static bool IsSerializedType(Type t)
        {
            if (t.IsArray) t = t.GetElementType();
            else if (IsList(t)) t = t.GetGenericArguments()[0];
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsValueType && (t.Assembly == engineAssembly || t.IsDefined(typeof(SerializableAttribute), false))
                || IsSerializableClass(t);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate) return v is Delegate ? null : v;
            if (depth > 10) return null;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                if (!typeof(Delegate).IsAssignableFrom(t.GetElementType()))
                    for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IList)Activator.CreateInstance(t);
                if (!typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
                    foreach (var e in list) copy.Add(CopyValue(e, map, depth + 1));
                return copy;
            }
            if (v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map, depth + 1);
                return copy;
            }
            if (t.Assembly == typeof(object).Assembly) return v;
            var obj = New(t);
            CopyFields(v, obj, map, depth + 1);
            return obj;
        }
    }
}
