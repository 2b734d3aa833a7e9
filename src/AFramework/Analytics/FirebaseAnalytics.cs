/*
 * Sends events to Firebase Analytics once Firebase's dependency check reports Available. Until
 * then, or for any other status, firebaseApp stays null and every TrackEvent call is dropped.
 * ApplicationOnPause has no effect either way.
 */
namespace AFramework.Analytics {
    public class FirebaseAnalytics : IAnalytic {
        private Firebase.FirebaseApp firebaseApp;
        public void ApplicationOnPause(bool Paused) {
            if (firebaseApp == null) {
                return;
            }
        }
        public void Init() {
            // The check runs asynchronously, so events tracked before this continuation runs are
            // lost. On success, a login event is logged first.
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
                Firebase.DependencyStatus status = task.Result;
                if (status == Firebase.DependencyStatus.Available) {
                    firebaseApp = Firebase.FirebaseApp.DefaultInstance;
                    Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLogin);
                }
            });
        }
        public void TrackEvent(string eventName) {
            if (firebaseApp != null) {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName);
            }
        }
        public void TrackEvent(string eventName, System.Collections.Generic.Dictionary<string, object> parameters) {
            if (firebaseApp != null) {
                Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName);
            }
        }
    }
}
