using UnityEngine;

namespace AFramework
{
    /// <summary>
    /// Returns the instance found in the loaded scenes; when there is none, one is created on a new
    /// object that survives scene loads. A scene's own instance is found again after each load.
    /// </summary>
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T sInstance;

        public static T I
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = FindObjectOfType<T>();
                    if (sInstance == null)
                    {
                        GameObject singletonObject = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(singletonObject);
                        sInstance = singletonObject.AddComponent<T>();
                    }
                }
                return sInstance;
            }
        }
    }
}
