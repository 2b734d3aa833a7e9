// Stand-in for the Unity engine: the player's inner loop (object registry, activation and messages, coroutines,
// deferred Destroy, scene loading). Single-threaded and deterministic; driven by EnginePlayer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal const float FrameTime = 1f / EnginePlayer.FramesPerSecond;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        internal static readonly List<SceneOp> sceneOps = new List<SceneOp>();

        internal class SceneOp { public AsyncOperation op; public int index; public int frames; }

        // ---- registry ----

        internal static bool Register(GameObject go)
        {
            go.isAsset = false;
            if (go.inScene) return false;
            go.inScene = true;
            objects.Add(go);
            return true;
        }

        internal static void ComponentAdded(Component c)
        {
            var go = c.gameObject;
            if (!go.inScene || !(c is Behaviour b)) return;
            behaviours.Add(b);
            if (go.activeInHierarchy) Activate(b);
        }

        // Puts a built (detached) hierarchy into the scene and sends Awake/OnEnable to what is active.
        internal static void AddToScene(GameObject root)
        {
            var all = Subtree(root).ToList();
            foreach (var go in all)
                if (Register(go))
                    foreach (var c in go.components) if (c is Behaviour b) behaviours.Add(b);
            foreach (var go in all)
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (c is Behaviour b && !b.destroyed && go.activeInHierarchy) Activate(b);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var t in root.transform.children.ToArray())
                foreach (var g in Subtree(t.gameObject)) yield return g;
        }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }
        internal static IEnumerable<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.transform.parent == null).ToList(); }

        // Components of a type on the scene's active objects, as FindObjectsOfType sees them.
        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (var go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToList())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---- activation ----

        internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
        {
            return Subtree(root).Select(g => new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy)).ToList();
        }

        internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (var kv in before)
            {
                var go = kv.Key;
                if (!go.inScene || go.destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now == kv.Value) continue;
                foreach (var c in go.components.ToArray())
                {
                    if (!(c is Behaviour b) || b.destroyed) continue;
                    if (now && go.activeInHierarchy) Activate(b);
                    else if (!now) Deactivate(b);
                }
                if (!now) StopCoroutinesOf(go);
            }
        }

        static void Activate(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabledFlag && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        static void Deactivate(Behaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Send(b, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            var go = b.gameObject;
            if (go == null || !go.inScene || !go.activeInHierarchy) return;
            if (b.enabledFlag) Activate(b); else Deactivate(b);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            methodCache[key] = m;
            return m;
        }

        internal static void Send(object target, string message)
        {
            var m = FindMethod(target.GetType(), message, 0);
            if (m == null) return;
            try
            {
                var result = m.Invoke(target, null);
                if (result is IEnumerator e && target is MonoBehaviour mb && message == "Start")
                    StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void SendMessageTo(GameObject go, string methodName, object value)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = FindMethod(c.GetType(), methodName, 1);
                if (m != null && value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) m = null;
                object[] args = m != null ? new[] { value } : null;
                if (m == null) m = FindMethod(c.GetType(), methodName, 0);
                if (m == null) continue;
                try { m.Invoke(c, args); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.gameObject.activeInHierarchy) Send(b, message);
        }

        internal static void AwakeAsset(ScriptableObject so)
        {
            Send(so, "Awake");
            Send(so, "OnEnable");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.lastStepFrame = Time.frameCount;
            c.waitFor = null;
            bool moved;
            try { moved = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); c.done = true; return; }
            if (c.done) return;
            if (!moved) { c.done = true; return; }
            c.waitFor = c.routine.Current;
            if (c.waitFor is WaitForSeconds w) c.resumeAt = Time.timeExact + w.seconds;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitFor)
            {
                case WaitForSeconds _: return Time.timeExact + 1e-6 >= c.resumeAt;
                case WaitForEndOfFrame _: return false;
                case WaitUntil w: return w.predicate();
                // Any other yielded value, a nested Coroutine included, resumes on the next frame,
                // whereas Unity waits for a yielded Coroutine to finish.
                default: return c.lastStepFrame < Time.frameCount;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (endOfFrame ? c.waitFor is WaitForEndOfFrame : Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines) if (c.owner == owner && which(c)) c.done = true;
        }

        static void StopCoroutinesOf(GameObject go)
        {
            foreach (var c in coroutines) if (ReferenceEquals(c.owner.gameObject, go)) c.done = true;
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject g && g.isAsset || obj is Component c && c.gameObject != null && c.gameObject.isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.timeExact + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                var all = Subtree(go).ToList();
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour b && !b.destroyed && g.inScene) Deactivate(b);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour b && b.awoken && !b.destroyed && g.inScene) Send(b, "OnDestroy");
                go.transform.parentRef?.children.Remove(go.transform);
                go.transform.parentRef = null;
                foreach (var g in all)
                {
                    StopCoroutinesOf(g);
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component comp)
            {
                if (comp is Behaviour b)
                {
                    if (comp.gameObject.inScene) Deactivate(b);
                    if (b.awoken && comp.gameObject.inScene) Send(b, "OnDestroy");
                }
                if (comp is MonoBehaviour mb) StopCoroutines(mb, x => true);
                comp.gameObject.components.Remove(comp);
                comp.destroyed = true;
            }
            else
            {
                if (obj is ScriptableObject) { Send(obj, "OnDisable"); Send(obj, "OnDestroy"); }
                obj.destroyed = true;
            }
        }

        static void RunDestroys()
        {
            while (true)
            {
                var due = pendingDestroy.Where(kv => kv.Value <= Time.timeExact + 1e-6).ToList();
                if (due.Count == 0) break;
                pendingDestroy.RemoveAll(kv => due.Contains(kv));
                foreach (var kv in due) DestroyNow(kv.Key);
            }
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // ---- scenes ----

        internal static void LoadSceneNow(int index)
        {
            string json = EnginePlayer.SceneJson(index);
            if (json == null)
            {
                Debug.LogError("Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var root in Roots())
                if (!root.dontDestroyOnLoad) DestroyNow(root);
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            var scene = new Scene(index);
            SceneManager.activeScene = scene;
            Serial.BuildScene(json);
            SceneManager.RaiseSceneLoaded(scene, LoadSceneMode.Single);
        }

        static void RunSceneOps()
        {
            foreach (var s in sceneOps.ToArray())
            {
                s.frames++;
                // Every async load here takes exactly four frames: progress reads 0.3, 0.6 and 0.9
                // on the first three, and the scene loads on the fourth. Unity's timing depends on
                // the load itself.
                if (s.frames < 4)
                {
                    s.op.progressValue = Math.Min(0.9f, s.frames * 0.3f);
                    continue;
                }
                sceneOps.Remove(s);
                LoadSceneNow(s.index);
                s.op.Complete();
            }
        }

        // ---- the frame ----

        internal static void Frame()
        {
            Time.frameCountValue++;
            // Each frame advances time by a fixed 1/FramesPerSecond scaled by timeScale. In Unity,
            // deltaTime follows the real length of the frame instead.
            Time.deltaTimeValue = FrameTime * Time.timeScaleValue;
            Time.timeExact += Time.deltaTimeValue;

            RunSceneOps();
            foreach (var b in behaviours.ToArray())
            {
                if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            RunCoroutines(false);
            foreach (var b in behaviours.ToArray())
                if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
            RunCoroutines(true);
            RunDestroys();
        }

        internal static void Clear()
        {
            foreach (var go in objects) { foreach (var c in go.components) c.destroyed = true; go.destroyed = true; }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            sceneOps.Clear();
            Time.timeExact = 0;
            Time.frameCountValue = 0;
            Time.deltaTimeValue = 0f;
            Time.timeScaleValue = 1f;
        }
    }
}
