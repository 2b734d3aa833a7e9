// The rest of the vendored Android plugin's AlarmTimer (the plugin's core is not in the repository), written from
// the game's calls and working through the Android bridge stand-in.
using BravoMex.AndroidGoodies.Internal;

namespace BravoMex.AndroidGoodies
{
    public static partial class AlarmTimer
    {
        const string ActionSetTimer = "android.intent.action.SET_TIMER";

        /// <summary>
        /// Whether an installed app handles AlarmClock's set-timer intent.
        /// </summary>
        static bool UserHasTimerApp()
        {
            if (AGUtils.IsNotAndroidCheck()) return false;
            var intent = new AndroidIntent(ActionSetTimer);
            return intent.AJO.CallAJO("resolveActivity", AGUtils.Activity.CallAJO("getPackageManager")) != null;
        }
    }
}
