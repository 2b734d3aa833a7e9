/*
 * Reports whether a timer can be set by passing on UserHasTimerApp's result.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    public static partial class AlarmTimer
    {
        [PublicAPI]
        public static bool CanSetTimer()
        {
            return UserHasTimerApp();
        }
    }
}
