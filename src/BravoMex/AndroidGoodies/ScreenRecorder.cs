/*
 * StopRecording runs AGUtils.IsNotAndroidCheck and then returns false to its caller.
 */
using BravoMex.AndroidGoodies.Internal;
using JetBrains.Annotations;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    public static class ScreenRecorder
    {
        private static AndroidJavaObject _audioRecorder;

        [PublicAPI]
        public static bool StopRecording()
        {
            AGUtils.IsNotAndroidCheck();
            return false;
        }
    }
}
