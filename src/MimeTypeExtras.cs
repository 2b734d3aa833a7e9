#if UNITY_ANDROID

using UnityEngine;
using AndroidIntent = BravoMex.AndroidGoodies.Internal.AndroidIntent;

internal sealed class MimeTypeExtras
{
    internal string mimeType;

    internal void PutMimeType(AndroidIntent intent)
    {
        intent.PutExtra("EXTRAS_MIME_TYPE", mimeType);
    }
}

#endif
