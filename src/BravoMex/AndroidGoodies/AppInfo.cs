/*
 * Exposes the running app's package identifier, read from Unity's Application.identifier.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace BravoMex.AndroidGoodies
{
    public static class AppInfo
    {
        static string PackageName => Application.identifier;
    }
}
