/*
 * Acts as the target of Android location-listener callbacks. onLocationChanged and
 * onLocationChanged2 convert the Java location through AGGPS and hand the callback to
 * GoodiesSceneHelper.Queue instead of calling it directly. The provider and status handlers do
 * nothing. equals and equals1 work with hashCode and ComputeHashCode through one static flag.
 */
using System;
using BravoMex.AndroidGoodies;
using BravoMex.AndroidGoodies.Internal;
using UnityEngine;

internal class LocationListenerProxy
{

    private readonly Action<AGGPS.Location> locationCallback;
    /// <summary>
    /// Because this field is static, every proxy instance shares it.
    /// </summary>
    private static bool hashCodeCalled;
    void onLocationChanged(AndroidJavaObject location)
    {
        // The conversion runs now, so the queued lambda captures the converted location, not the
        // Java object. The ?. makes a null callback a no-op.
        var sendLocation = AGGPS.onLocationChanged(location);
        GoodiesSceneHelper.Queue(() => locationCallback?.Invoke(sendLocation));
    }

    void onProviderDisabled(string provider)
    {
    }

    void onStatusChanged(string provider, int status, AndroidJavaObject extras)
    {
        
    }

    void onStatusChanged1(string provider, int status, AndroidJavaObject extras)
    {
    }

    private int ComputeHashCode()
    {
        hashCodeCalled = true;
        return GetHashCode();
    }

    void onLocationChanged2(AndroidJavaObject location)
    {
        var sendLocation = AGGPS.onLocationChanged(location);
        GoodiesSceneHelper.Queue(() => locationCallback?.Invoke(sendLocation));
    }

    private bool equals(AndroidJavaObject other)
    {
        // Clears the flag, then asks the other Java object for its hash code. The flag turns true
        // only if that call reaches hashCode or ComputeHashCode on some proxy, which makes the
        // result true.
        hashCodeCalled = false;
        other.Call<int>("hashCode");
        return hashCodeCalled;
    }

    void onProviderDisabled2(string provider)
    {
    }

    void onProviderEnabled(string provider)
    {
    }

    private int hashCode()
    {
        hashCodeCalled = true;
        return GetHashCode();
    }

    void onProviderEnabled2(string provider)
    {
    }

    private bool equals1(AndroidJavaObject other)
    {
        hashCodeCalled = false;
        other.Call<int>("hashCode");
        return hashCodeCalled;
    }

    void onStatusChanged2(string provider, int status, AndroidJavaObject extras)
    {
    }

    void onProviderEnabled3(string provider)
    {
    }
}
