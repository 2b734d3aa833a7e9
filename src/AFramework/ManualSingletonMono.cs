using UnityEngine;

namespace AFramework
{
    /// <summary>
    /// The instance placed in a scene sets itself in Awake; nothing is created on demand.
    /// </summary>
    public class ManualSingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T I { get; private set; }

        protected virtual void Awake()
        {
            I = this as T;
        }
    }
}
