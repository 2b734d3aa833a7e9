/*
 * The contract each analytics backend implements: start-up, pause or resume notice, and named
 * events.
 */
using System.Collections.Generic;

namespace AFramework.Analytics
{
    public interface IAnalytic
    {
        void Init();

        void ApplicationOnPause(bool Paused);

        void TrackEvent(string eventName);

        void TrackEvent(string eventName, Dictionary<string, object> parameters);
    }
}
