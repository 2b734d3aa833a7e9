/*
 * Builds a VIEW intent whose URL query ends with id, then starts that activity.
 */
using BravoMex.AndroidGoodies.Internal;

internal sealed class YouTubeLauncher
{
    internal string id;

    internal void OpenVideo()
    {
        var intent = new AndroidIntent("android.intent.action.VIEW", AndroidUri.Parse("http://www.youtube.com/watch?v=" + id));
        AGUtils.StartActivity(intent.AJO, null);
    }
}
