// Stand-in for the Unity engine's events module (UnityEngine.Events): the UnityAction delegate and UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Runtime listeners only; they are not serialized, so a copy made by Instantiate starts without them.
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        public void Invoke()
        {
            // A listener may add or remove listeners while the event runs; this call sees the list as it was.
            foreach (var call in listeners.ToArray()) call();
        }
    }
}
