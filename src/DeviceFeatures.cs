/*
 * Queries Android system features through AGUtils; HasSystemFeature returns false without asking
 * when not running on Android.
 */
using BravoMex.AndroidGoodies.Internal;
using JetBrains.Annotations;

internal static class DeviceFeatures
{
    public static bool HasFlashlight
    {
        get
        {
            return AGUtils.HasSystemFeature("android.hardware.camera.flash");
        }
    }

    [PublicAPI]
    public static bool HasSystemFeature(string feature)
    {
        if (AGUtils.IsNotAndroidCheck())
        {
            return false;
        }
        return AGUtils.HasSystemFeature(feature);
    }
}
