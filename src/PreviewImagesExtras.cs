#if UNITY_ANDROID

using AndroidIntent = BravoMex.AndroidGoodies.Internal.AndroidIntent;

internal sealed class PreviewImagesExtras
{
    internal bool generatePreviewImages;

    internal void PutPreviewImagesExtra(AndroidIntent intent)
    {
        intent.PutExtra("EXTRAS_GENERATE_PREVIEW_IMAGES", generatePreviewImages);
    }
}

#endif
