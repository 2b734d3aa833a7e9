#if UNITY_ANDROID

using UnityEngine;
using AndroidIntent = BravoMex.AndroidGoodies.Internal.AndroidIntent;

internal sealed class PreviewImagesFlagExtras
{
    internal bool generatePreviewImages;

    internal void PutPreviewImagesFlag(AndroidIntent intent)
    {
        intent.PutExtra("EXTRAS_GENERATE_PREVIEW_IMAGES", generatePreviewImages);
    }
}

#endif
