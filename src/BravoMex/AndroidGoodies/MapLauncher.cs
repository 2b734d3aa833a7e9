/*
 * Provides entry points for opening map locations. Each one first runs AGUtils.IsNotAndroidCheck,
 * after which UserHasMapsApp reports false and the openers return.
 */
using System.Runtime.InteropServices;
using BravoMex.AndroidGoodies.Internal;

namespace BravoMex.AndroidGoodies
{
    public static class MapLauncher
    {
        public static bool UserHasMapsApp()
        {
            AGUtils.IsNotAndroidCheck();
            return false;
        }

        /// <summary>
        /// Because zoom carries the Optional attribute, callers may leave it out, and it then
        /// arrives as 0.
        /// </summary>
        public static void OpenMapLocation(float latitude, float longitude, [Optional] int zoom)
        {
            AGUtils.IsNotAndroidCheck();
        }

        public static void OpenMapLocationWithLabel(float latitude, float longitude, string label)
        {
            AGUtils.IsNotAndroidCheck();
        }

        public static void OpenMapLocation(string address)
        {
            AGUtils.IsNotAndroidCheck();
        }
    }
}
