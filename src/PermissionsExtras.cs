#if UNITY_ANDROID

using UnityEngine;
using AndroidIntent = BravoMex.AndroidGoodies.Internal.AndroidIntent;

internal sealed class PermissionsExtras
{
    internal string[] permissions;

    internal void PutPermissions(AndroidIntent intent)
    {
        intent.PutExtra("EXTRAS_PERMISSIONS", permissions);
    }
}

#endif
