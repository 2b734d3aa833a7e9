// Stand-in for the Unity engine: GameObject (components, activation, tags, layers, messages, lookups).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool activeSelfFlag = true;
        internal bool dontDestroyOnLoad;
        internal bool isAsset;      // part of a loaded view (prefab) or being built: in no scene, gets no messages
        internal bool inScene;      // registered with the frame loop
        string tagValue = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            SetTransform(new Transform());
            Engine.Register(this);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            isAsset = true;
            SetTransform(rect ? new RectTransform() : new Transform());
        }

        internal void SetTransform(Transform t)
        {
            t.gameObjectRef = this;
            components.Insert(0, t);
            transformComponent = t;
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return transformComponent; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfFlag || destroyed) return false;
                var p = transformComponent.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }
        /// <summary>
        /// Any string is taken as a tag here, and null becomes "Untagged"; Unity throws for a tag
        /// that is not defined in the project.
        /// </summary>
        public string tag { get { return tagValue; } set { tagValue = value ?? "Untagged"; } }
        /// <summary>
        /// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for any
        /// other value.
        /// </summary>
        public int layer { get; set; }

        public bool CompareTag(string tag) { return tagValue == tag; }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value || destroyed) return;
            var before = Engine.ActiveStates(this);
            activeSelfFlag = value;
            Engine.ApplyActivation(before);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(componentType)) return transformComponent;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 == typeof(RectTransform) && !(transformComponent is RectTransform)) transformComponent.BecomeRect();
                else if (GetComponent(req.m_Type0) == null && !req.m_Type0.IsAbstract) AddComponent(req.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObjectRef = this;
            components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }

        // The object itself is searched even when inactive, as in the engine.
        public T GetComponentInChildren<T>() { return (activeInHierarchy ? Descendants(false) : new[] { this }).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null); }
        public Component GetComponentInChildren(Type type) { return (activeInHierarchy ? Descendants(false) : new[] { this }).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Descendants(includeInactive).SelectMany(g => g.components.Where(c => !c.destroyed).OfType<T>()).ToArray(); }
        public T GetComponentInParent<T>() { return Ancestors().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null); }

        // This object and its descendants, depth first (the engine skips inactive ones unless asked).
        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transformComponent.children.ToArray())
                foreach (var g in child.gameObject.Descendants(includeInactive))
                    yield return g;
        }
        IEnumerable<GameObject> Ancestors()
        {
            for (var t = transformComponent; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) yield return t.gameObject;
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            foreach (var g in Descendants(false).ToList()) Engine.SendMessageTo(g, methodName, parameter);
        }

        // Lookups over the scene's active objects.
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.SceneObjects().FirstOrDefault(g => g.tagValue == tag && g.activeInHierarchy); }
    }
}
