// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): the device's haptics; it records the last call.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact }

    public static class MMVibrationManager
    {
        // The last haptic call, e.g. "Haptic(LightImpact)", "AndroidVibrate(10000, 1)", "AndroidCancelVibrations()".
        public static string LastCall { get; private set; }

        static MMVibrationManager() { UnityEngine.EnginePlayer.OnReset += () => LastCall = null; }

        public static void Haptic(HapticTypes type) { LastCall = "Haptic(" + type + ")"; }

        public static void AndroidVibrate(long milliseconds, int amplitude) { LastCall = "AndroidVibrate(" + milliseconds + ", " + amplitude + ")"; }

        public static void AndroidCancelVibrations() { LastCall = "AndroidCancelVibrations()"; }
    }
}
