/*
 * Caches, in Awake, the nearest BaseCharacter on this object or its parents as parent.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Hitbox area ////= collision.
/// </summary>
public class HitboxArea : MonoBehaviour
{
    [HideInInspector]
    public BaseCharacter parent;

    private void Awake()
    {
        this.parent = GetComponentInParent<BaseCharacter>();
    }
}
