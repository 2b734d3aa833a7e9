/*
 * Holds a Unity AndroidJavaObject handle that only code inside this class can reassign.
 */
using UnityEngine;

internal class JavaObjectWrapper
{
    public AndroidJavaObject AJO { get; private set; }
}
