/*
 * Moves a pooled ki blast straight along its right axis and checks each frame's path with a
 * raycast before moving. An enemy blast is destroyed unless it is a super skill and this one is
 * not. Any other hit deals hitData to a character hitbox, if there is one, and despawns this
 * blast. StartSkill resets the hit data, the S3 flag and the scale, so SetHitData and IsS3Skill
 * only take effect when set after it.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;

public class KiBlast : BaseSkill
{
    public float moveSpeed = 500;
    public float lifeTime = 5f;
    public float autoScale;
    public float AutoScaleDelayTime =0.5f;
    #region [ Member Fields ]

    private Transform cachedTransform;
    private bool isHit = false;
    private HitData hitData;

    #endregion

    #region [ Private Methods ]
    void Start()
    {
        cachedTransform = transform;
    }

    public override void SetHitData(HitDataIndexName hit, float multi)
    {
        // Each shot deals its share of the hit; the level's HitData is shared, so a copy is scaled.
        hitData = Owner.GetHitData(hit).Share(multi);
    }

    public override void GetDestroy()
    {
        Owner.effectSpam.DespawnPrefab(transform);
    }
    void Update()
    {
        Vector3 movement = cachedTransform.right * moveSpeed * Time.deltaTime;
        CheckPathCollider(movement);
        cachedTransform.position += movement;
    }
    private void CheckPathCollider(Vector2 movement)
    {
        // The ray is as long as this frame's step, so a collider between the old and new position
        // is found before the move.
        RaycastHit2D hitInfo = Physics2D.Raycast(cachedTransform.position, cachedTransform.right, movement.magnitude, targetMask);
        if (hitInfo)
        {
            isHit = true;
            if (hitInfo.collider.CompareTag("KI_BLAST"))
            {
                BaseSkill hitSkill = hitInfo.collider.GetComponent<BaseSkill>();
                // A blast from the same owner, or a super blast met by a normal one, is ignored,
                // and this blast keeps flying.
                if (hitSkill != null && Owner != hitSkill.GetOwner())
                {
                    if (!hitSkill.IsSuperSkill || IsSuperSkill)
                    {
                        hitSkill.GetDestroy();
                        Owner.effectSpam.DespawnPrefab(cachedTransform);
                    }
                }
            }
            else
            {
                HitboxArea hitCharacter = hitInfo.collider.GetComponent<HitboxArea>();
                if (hitCharacter != null)
                {
                    if (IsS3Skill)
                    {
                        // The counter lives on the struck character's _oppenent and rises on every
                        // S3 hit, so only its first two hits deal damage.
                        if (hitCharacter.parent._oppenent.S3UltimateHitCounter < 2)
                        {
                            hitCharacter.parent.OnGetHit(hitData, cachedTransform.position);
                        }
                        hitCharacter.parent._oppenent.S3UltimateHitCounter++;
                    }
                    else
                    {
                        hitCharacter.parent.OnGetHit(hitData, cachedTransform.position);
                    }
                }
                // Any hit that is not a blast ends the shot, even when the collider has no hitbox.
                Owner.effectSpam.DespawnPrefab(cachedTransform);
            }
        }
    }
    #endregion

    #region [ Methods ]
    public override void StartSkill(BaseCharacter owner_)
    {
        base.StartSkill(owner_);
        IsS3Skill = false;
        hitData = Owner.GetHitData(HitDataIndexName.NORMAL_MOVE);
        // Scale is reset because a pooled shot may still carry the scale-up from its last use,
        // and its tween may still run.
        transform.DOKill();
        transform.localScale = Vector3.one;
        // Grows to autoScale over lifeTime seconds, starting after AutoScaleDelayTime.
        if (autoScale > 0)
            transform.DOScale(autoScale, lifeTime).SetDelay(AutoScaleDelayTime);
    }
    #endregion
}
