/*
 * While active, box-casts this object's BoxCollider2D area against opMask every frame. On the
 * first hit it passes the hit point to the parent BaseCharacter's hitOpponent and deactivates
 * itself. Enabling the object again clears the hit flag.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// kiểm tra khi bị lệch sẽ dính đòn luôn.
/// </summary>
public class CheckAtkCollider : MonoBehaviour
{
    BaseCharacter baseCharacter;
    BoxCollider2D boxCollider2D;

    Transform trans;

    bool isHit = false;
    public LayerMask opMask;

    private void Awake()
    {
        this.baseCharacter = GetComponentInParent<BaseCharacter>();
        this.boxCollider2D = GetComponent<BoxCollider2D>();
        this.trans = transform;
    }

    private void OnEnable()
    {
        this.isHit = false;
    }

    private void Update()
    {
        this.Check();
    }

    private void DisableObj()
    {
        this.isHit = false;
    }

    private void Check()
    {
        if (!isHit)
        {
            // With a zero direction and zero distance, the cast only tests overlap at the current
            // position and z rotation.
            var myHit = Physics2D.BoxCast(this.trans.position, this.boxCollider2D.size, this.trans.eulerAngles.z, Vector2.zero, 0f, this.opMask);

            if (myHit != null && myHit.collider != null)
            {
                this.baseCharacter.hitOpponent(myHit.point);
                this.isHit = true;

                this.gameObject.SetActive(false);
            }
        }
    }
}
