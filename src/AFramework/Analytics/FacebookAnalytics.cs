/*
 * Forwards analytics to the Facebook SDK and does nothing while FB is not initialized, since
 * nothing here initializes it. Init and each resume (ApplicationOnPause with false) record an app
 * activation.
 */
namespace AFramework.Analytics {
    public class FacebookAnalytics : IAnalytic {
        public void Init() {
            if (Facebook.Unity.FB.IsInitialized) {
                Facebook.Unity.FB.ActivateApp();
            }
        }
        public void TrackEvent(string eventName) {
            if (Facebook.Unity.FB.IsInitialized) {
                Facebook.Unity.FB.LogAppEvent(eventName);
            }
        }
        public void TrackEvent(string eventName, System.Collections.Generic.Dictionary<string, object> parameters) {
            if (Facebook.Unity.FB.IsInitialized) {
                // The null fills the value-to-sum argument, so only the event name and the
                // parameters are sent.
                Facebook.Unity.FB.LogAppEvent(eventName, null, parameters);
            }
        }
        public void ApplicationOnPause(bool Paused) {
            if (!Paused && Facebook.Unity.FB.IsInitialized) {
                Facebook.Unity.FB.ActivateApp();
            }
        }
    }
}
