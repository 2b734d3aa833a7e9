/*
 * A projectile skill that travels along its own right axis, destroys ki blasts it touches and
 * damages opponent hitboxes. StartSkill must run first: it fetches two hit data entries from the
 * owner, resets speed, combo and hit state, caches the box collider and enables Update. Each frame
 * Update moves the orb, then box-casts for targets until a finishing hit or culling sets isHit.
 * The first five spaced contacts deal the tire hit while slowing the orb. The next contact deals
 * the lose hit, restores full speed and reloads the owner's state, after which the orb keeps
 * moving with hit checks and culling stopped.
 */
using AFramework;
using DG.Tweening;
using UnityEngine;

public class PowerOrb : BaseSkill
{
    public float moveSpeed = 1f;
    public float ScaleTime = 1f;

    private float currentPushSpeed;
    private float lastHitTime;
    private bool isSkillActive;
    private bool isHit;
    private int combo;
    private float currentMoveSpeed;

    private bool isPause;

    private BoxCollider2D _collider;
    private Transform fx;

    /// <summary>
    /// tireHitData is dealt for each of the first five contacts, and loseHitData for the finishing
    /// contact.
    /// </summary>
    private HitData tireHitData;
    private HitData loseHitData;

    public override void StartSkill(BaseCharacter _owner)
    {
        base.StartSkill(_owner);

        tireHitData = Owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_1);
        loseHitData = Owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);


        // currentMoveSpeed is the live travel speed. Owner pushes add to it and hits overwrite it.
        currentMoveSpeed = moveSpeed;
        currentPushSpeed = 0;

        lastHitTime = 0;

        combo = 0;
        isHit = false;
        isPause = false;

        _collider = GetComponent<BoxCollider2D>();

        isSkillActive = true;

        SetSkill();
    }

    //주인꺼에 밀릴때
    public override void OwnerPushSpeed(float speed)
    {
        currentMoveSpeed += speed;
    }

    //적이 밀릴때
    public override void OppenentPushSpeed(float speed)
    {
        currentPushSpeed = speed;
    }

    private void SetSkill()
    {

    }

    /// <summary>
    /// Nothing runs before StartSkill sets isSkillActive, which keeps CheckHit from using an unset
    /// collider. DoMove comes before the isHit check so the orb still travels after its final hit.
    /// </summary>
    void Update()
    {
        if (isSkillActive == false)
        {
            return;
        }

        DoMove();

        if (isHit)
        {
            return;
        }

        CheckHit();
        DoCulling();
    }


    /// <summary>
    /// Shrinks the first child to a tenth of its scale, then tweens each axis back to the original
    /// size over ScaleTime; for example 1 becomes 0.1 and grows back to 1. A child must exist at
    /// index 0.
    /// </summary>
    void Start()
    {
        fx = transform.GetChild(0);
        fx.localScale = fx.localScale * 0.1f;

        fx.DOScaleX(fx.localScale.x * 10, ScaleTime);
        fx.DOScaleY(fx.localScale.y * 10, ScaleTime);
        fx.DOScaleZ(fx.localScale.z * 10, ScaleTime);
    }

    private void CheckHit()
    {
        // A zero-distance cast acts as an overlap test of the collider's box at the orb's current
        // position and rotation, limited to targetMask.
        RaycastHit2D[] hit = Physics2D.BoxCastAll(transform.position, _collider.size, transform.eulerAngles.z, Vector2.zero, 0, targetMask);

        int length = hit.Length;
        if (length > 0)
        {
            for (int i = 0; i < length; i++)
            {
                // The orb's own collider shows up in the cast and is skipped.
                if (hit[i].transform.Equals(transform))
                {
                    continue;
                }
                if (hit[i].collider.CompareTag("KI_BLAST"))
                {
                    // Ki blasts are destroyed without counting toward the combo.
                    hit[i].collider.GetComponent<BaseSkill>().GetDestroy();
                }
                else
                {
                    HitboxArea hitArea = hit[i].collider.GetComponent<HitboxArea>();
                    if (hitArea != null)
                    {

                        // The first five contacts slow the orb to a fifth of moveSpeed.
                        // lastHitTime is the hit timer, so tire hits land at least 0.15 s
                        // apart.
                        if (combo < 5)
                        {
                            currentMoveSpeed = moveSpeed / 5f;

                            // Contacts within 0.15 s of the last counted one still slow the orb
                            // but deal no damage and do not raise combo.
                            if (Time.time - lastHitTime > 0.15f)
                            {
                                combo++;
                                lastHitTime = Time.time;

                                hitArea.parent.OnGetHit(tireHitData, hit[i].point);
                                Transform hitTr = Owner.effectSpam.SpawnPrefab(tireHitData.hitFx);
                                hitTr.position = hit[i].point;
                            }
                        }
                        else
                        {
                            // Reached when combo is 5, so the sixth counted contact is the
                            // finishing one.
                            currentMoveSpeed = moveSpeed;
                            isHit = true;

                            hitArea.parent.OnGetHit(loseHitData, hit[i].point);
                            Transform hitTr2 = Owner.effectSpam.SpawnPrefab(loseHitData.hitFx);

                            hitTr2.position = hit[i].point;

                            SuperSkillReloadParam param = new SuperSkillReloadParam(true, false, false);
                            Owner.currentState.ReloadState(param);
                            // Stops scanning the remaining casts so the lose hit lands only once.
                            break;
                        }

                        continue;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The box is 2000 units wide and centred 1000 units ahead, so it covers from the orb to 2000
    /// units along its facing, at the collider's height. It returns true on the first opponent
    /// hitbox found, ignoring ki blasts and ki beams.
    /// </summary>
    public override bool CanHitOppenent()
    {
        Vector3 checkTr = transform.position + transform.right * 1000;

        Vector2 boxSize = new Vector2(2000, _collider.size.y);

        RaycastHit2D[] hit = Physics2D.BoxCastAll(checkTr, boxSize, transform.eulerAngles.z, Vector2.zero, 0, targetMask);

        int length = hit.Length;
        if (length > 0)
        {
            for (int i = 0; i < length; i++)
            {
                if (hit[i].transform.Equals(transform))
                {
                    continue;
                }

                if (hit[i].collider.CompareTag("KI_BLAST"))
                {
                    continue;
                }
                if (hit[i].collider.CompareTag("KI_BEAM"))
                {
                    continue;
                }

                HitboxArea hitArea = hit[i].collider.GetComponent<HitboxArea>();
                if (hitArea != null)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Outside a square of ±2000 on x and y, the orb is destroyed after one second. Setting isHit
    /// keeps Update from calling this again, so Destroy is requested once.
    /// </summary>
    private void DoCulling()
    {
        if (base.transform.position.x > 2000 || base.transform.position.x < -2000 || base.transform.position.y > 2000 || base.transform.position.y < -2000)
        {
            isHit = true;
            Destroy(this.gameObject, 1);
        }
    }

    private void DoMove()
    {
        // Using transform.right makes the travel direction follow the orb's rotation.
        Vector3 moveVec = base.transform.right * currentMoveSpeed * Time.deltaTime;
        base.transform.position += moveVec;
    }
}
