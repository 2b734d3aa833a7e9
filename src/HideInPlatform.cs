using UnityEngine;

public class HideInPlatform : MonoBehaviour
{
    public bool HideInAndroid, HideInIOS;
    private void OnEnable()
    {
        // Only HideInAndroid is read; when set, the object deactivates every time it is enabled.
        if (HideInAndroid)
        {
            gameObject.SetActive(false);
        }
    }
}
