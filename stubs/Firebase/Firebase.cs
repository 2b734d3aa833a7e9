// Stand-in for Firebase (Firebase, Firebase.Analytics): an analytics service whose dependencies are always available;
// the events it gets are recorded in memory and written to the log.
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available }

    public class FirebaseApp
    {
        static readonly FirebaseApp defaultInstance = new FirebaseApp();

        public static FirebaseApp DefaultInstance { get { return defaultInstance; } }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() { return Task.FromResult(DependencyStatus.Available); }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        // Every event logged, in order (the callers may log from a worker thread).
        public static readonly List<string> LoggedEvents = new List<string>();

        static FirebaseAnalytics() { EnginePlayer.OnReset += () => { lock (LoggedEvents) LoggedEvents.Clear(); }; }

        public static string EventLogin { get { return "login"; } }

        public static void LogEvent(string name)
        {
            lock (LoggedEvents) LoggedEvents.Add(name);
            Debug.Log("[Firebase] " + name);
        }
    }
}
