#if UNITY_ANDROID

using UnityEngine;
using AndroidIntent = BravoMex.AndroidGoodies.Internal.AndroidIntent;

internal sealed class ThumbnailIntentExtras
{
    internal bool shouldGenerateThumbnails;
    internal BravoMex.AndroidGoodies.ImageResultSize maxSize;

    internal void PutExtras(AndroidIntent intent)
    {
        intent.PutExtra("EXTRAS_MAX_SIZE", (int) maxSize);
        intent.PutExtra("EXTRAS_GENERATE_THUMBNAILS", shouldGenerateThumbnails);
    }
}

#endif
