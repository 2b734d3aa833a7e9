/*
 * Each method here begins with AGUtils.IsNotAndroidCheck. If that call returns, the openers end
 * with no further work, the two capability checks report false, and the brightness getter returns
 * a fixed value.
 */
using BravoMex.AndroidGoodies.Internal;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    /// <summary>
    ///     Utility class for opening Android's native settings screens and reading/changing settings.
    /// </summary>
    public static class SystemSettingsOpener
    {
        public static void OpenApplicationDetailsSettings(string package)
        {
            AGUtils.IsNotAndroidCheck();
        }

        public static void OpenSettings()
        {
            AGUtils.IsNotAndroidCheck();
        }

        public static void OpenSettingsScreen(string action)
        {
            AGUtils.IsNotAndroidCheck();
        }

        /// <summary>
        /// Returns false for every action string, null included.
        /// </summary>
        public static bool CanOpenSettingsScreen(string action)
        {
            AGUtils.IsNotAndroidCheck();
            return false;
        }

        public static bool CanWriteSystemSettings()
        {
            AGUtils.IsNotAndroidCheck();
            return false;
        }

        public static void OpenModifySystemSettingsActivity(System.Action onFailure)
        {
            AGUtils.IsNotAndroidCheck();
        }

        /// <summary>
        /// Returns 274 whenever the check returns normally, so the value does not depend on the
        /// device.
        /// </summary>
        public static float GetSystemScreenBrightness()
        {
            AGUtils.IsNotAndroidCheck();
            return 274f;
        }

        /// <summary>
        /// Private, so only code inside this class can reach the brightness setter.
        /// </summary>
        private static void SetSystemScreenBrightness(float value)
        {
            AGUtils.IsNotAndroidCheck();
        }

        public static void OpenNotificationChannelSettings(string channelId)
        {
            AGUtils.IsNotAndroidCheck();
        }
    }
}
