/*
 * Base MonoBehaviour for skills, where StartSkill stores the owning character and builds a target
 * mask, while the other virtual hooks do nothing or return false unless a subclass overrides them.
 */
using UnityEngine;

public class BaseSkill : MonoBehaviour
{
    public bool IsSuperSkill;
    public bool IsS3Skill;
    protected BaseCharacter Owner;

    public LayerMask targetMask;

    public BaseCharacter GetOwner()
    {
        return Owner;
    }

    public virtual void GetDestroy()
    {
    }

    public virtual void SetHitData(HitDataIndexName hit, float multi)
    {

    }

    public virtual void OwnerPushSpeed(float speed)
    {

    }

    public virtual void OppenentPushSpeed(float speed)
    {

    }

    public virtual bool CanHitOppenent()
    {
        return false;
    }

    public virtual void StartSkill(BaseCharacter owner_)
    {
        Owner = owner_;
        // The mask is this object's own layer bit combined with the owner's opMask, and Owner and
        // targetMask stay unset until this runs.
        targetMask = 1 << gameObject.layer;
        targetMask |= Owner.opMask;
    }

    public BaseCharacter GetOwnerCharacter()
    {
        return Owner;
    }

}
