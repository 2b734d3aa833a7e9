using UnityEngine;

public class HideInPlatform : MonoBehaviour
{
    public bool HideInAndroid, HideInIOS;
    private void OnEnable()
    {
        // The flag of the platform built for is read; when set, the object deactivates every time
        // it is enabled.
#if UNITY_IOS
        if (HideInIOS)
#else
        if (HideInAndroid)
#endif
        {
            gameObject.SetActive(false);
        }
    }
}
