// Stand-in for the Unity engine's events module (UnityEngine.Events): the UnityAction delegate and UnityEvent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Runtime listeners only; they are not serialized, so a copy made by Instantiate starts without them.
        readonly List<UnityAction> listeners = new List<UnityAction>();
        // The calls wired in the inspector, serialized with the view; they run before the runtime listeners.
        [SerializeField] PersistentCallGroup m_PersistentCalls = new PersistentCallGroup();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            foreach (var call in m_PersistentCalls.m_Calls.ToArray()) call.Invoke();
            // A listener may add or remove listeners while the event runs; this call sees the list as it was.
            foreach (var call in listeners.ToArray()) call();
        }
    }

    [Serializable]
    class PersistentCallGroup
    {
        [SerializeField] internal List<PersistentCall> m_Calls = new List<PersistentCall>();
    }

    // A public method of the target object (or of a component on it) that takes nothing or one int, float, string or
    // bool, the argument kept beside it.
    [Serializable]
    class PersistentCall
    {
        [SerializeField] Object m_Target;
        [SerializeField] string m_MethodName;
        [SerializeField] ArgumentCache m_Arguments = new ArgumentCache();

        internal void Invoke()
        {
            if (!Object.Alive(m_Target)) return;
            var targets = new List<object> { m_Target };
            if (m_Target is GameObject go) targets.AddRange(go.components.Where(c => !c.destroyed));
            foreach (var target in targets)
            {
                var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == m_MethodName && !m.IsStatic && m.GetParameters().Length <= 1);
                if (method == null) continue;
                var parameters = method.GetParameters();
                method.Invoke(target, parameters.Length == 0 ? null : new[] { m_Arguments.For(parameters[0].ParameterType) });
                return;
            }
            Debug.LogWarning("No method " + m_MethodName + " on " + m_Target.name);
        }
    }

    [Serializable]
    class ArgumentCache
    {
        [SerializeField] int m_IntArgument;
        [SerializeField] float m_FloatArgument;
        [SerializeField] string m_StringArgument = "";
        [SerializeField] bool m_BoolArgument;

        internal object For(Type type)
        {
            if (type == typeof(int)) return m_IntArgument;
            if (type == typeof(float)) return m_FloatArgument;
            if (type == typeof(bool)) return m_BoolArgument;
            return m_StringArgument;
        }
    }
}
