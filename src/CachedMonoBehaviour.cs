/*
 * Caches the Transform on first read of transform_, so later reads skip GetComponent.
 */
using UnityEngine;

public class CachedMonoBehaviour : MonoBehaviour
{
    private Transform _transform;
    public Transform transform_ // cache this to increase performance
    {
        get
        {
            if (_transform == null) {
                _transform = GetComponent<Transform>();
            }
            return _transform;
        }
    }
}
