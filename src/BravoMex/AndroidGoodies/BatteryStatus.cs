/*
 * Fetches Android battery state through Unity's Java bridge: the filter property builds an
 * IntentFilter for the battery-changed action, and the receiver property passes it to the
 * activity's registerReceiver with a null receiver.
 */
using BravoMex.AndroidGoodies.Internal;

namespace BravoMex.AndroidGoodies
{
    public static class BatteryStatus
    {
        static UnityEngine.AndroidJavaObject BatteryChangeIntentFilter
        {
            get
            {
                return new UnityEngine.AndroidJavaObject("android.content.IntentFilter",
                    "android.intent.action.BATTERY_CHANGED");
            }
        }

        static UnityEngine.AndroidJavaObject BatteryChangeIntentReceiver
        {
            get
            {
                // Each read builds a new filter and calls registerReceiver again. With a null
                // receiver, Android only returns the current sticky battery intent and registers
                // no listener.
                return Internal.AGUtils.Activity.CallAJO("registerReceiver",
                    null, BatteryChangeIntentFilter);
            }
        }
    }
}
