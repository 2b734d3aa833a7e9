using BravoMex.AndroidGoodies;
using BravoMex.AndroidGoodies.Internal;

/// <summary>
/// Opens an app through an intent built from fallbackFormatUri and profileId. Both values are read
/// only when OpenWithFallback runs.
/// </summary>
internal sealed class DeepLinkLauncher
{
    internal string fallbackFormatUri;
    internal string profileId;

    internal void OpenWithFallback()
    {
        var intent = AGApps.MakeIntentOpenAppOrFallbackToStore(fallbackFormatUri, profileId);
        AGUtils.StartActivity(intent.AJO, null);
    }
}
