/*
 * Holds photo-capture options. StartCapture passes the maximum size and the thumbnail flag to
 * AGActivityUtils.TakePhoto.
 */
using BravoMex.AndroidGoodies;
using BravoMex.AndroidGoodies.Internal;

internal sealed class PhotoRequest
{
    internal ImageResultSize maxSize;
    internal bool shouldGenerateThumbnails;
    internal void StartCapture()
    {
        AGActivityUtils.TakePhoto(maxSize, shouldGenerateThumbnails);
    }
}
