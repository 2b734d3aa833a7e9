// Stand-in for the Facebook SDK (Facebook.Unity): an analytics service that is always initialized; the app events it
// gets are recorded in memory and written to the log.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        // Every app event logged, in order.
        public static readonly List<string> LoggedEvents = new List<string>();

        static FB() { EnginePlayer.OnReset += () => { lock (LoggedEvents) LoggedEvents.Clear(); }; }

        public static bool IsInitialized { get { return true; } }

        public static void ActivateApp() { Log("fb_mobile_activate_app"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) { Log(logEvent); }

        static void Log(string eventName)
        {
            lock (LoggedEvents) LoggedEvents.Add(eventName);
            Debug.Log("[Facebook] " + eventName);
        }
    }
}
