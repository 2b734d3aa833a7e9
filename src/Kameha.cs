/*
 * Drives a pooled beam skill drawn from three sprites: a start cap, a stretched middle and an end
 * cap. StartSkill reads two hit profiles, caches the sprite widths and the collider once, resets
 * the per-use state and lays the beam at its shortest length through InitBeam. Each Update then
 * grows or shrinks the beam in MoveBeam and box-casts its current extent in DrawBeam, which deals
 * repeated hits, removes ki blasts and starts clashes with enemy beams. A clashing beam pushes the
 * other through OppenentPushSpeed, and that push lasts for one MoveBeam only. The beam freezes
 * while isHit is set, which happens on spawn and on the final hit.
 */
using UnityEngine;
using PathologicalGames;
using DG.Tweening;
public class Kameha : BaseSkill
{
    public float moveSpeed = 1f;
    public float height;
    public Transform startPoint;
    public Transform midPoint;
    public Transform endPoint;
    #region [ Member Fields ]
    private Transform _transController;
    /// <summary>
    /// beamLength is in local units and includes both cap widths.
    /// </summary>
    private float currentMoveSpeed, currentPushSpeed, beamLength, startPointWidth, midPointWidth, endPointWidth;
    /// <summary>
    /// Set to +1 or -1 from the sign of localScale.x, so a mirrored beam extends the other way
    /// along startPoint.right.
    /// </summary>
    private float direction = 1f;
    private Vector2 textureOffset = new Vector2(0, 0);
    private Vector2 textureScale = new Vector2(1, 1);
    private SpriteRenderer midPointSpriteRenderer;
    private BoxCollider2D boxCollider;
    /// <summary>
    /// hit is dealt on each of the first five contacts, and lastHit is the finishing blow that
    /// stops the beam.
    /// </summary>
    private HitData hit, lastHit;
    /// <summary>
    /// These two fields are shared across all targets, so the spacing and the five-hit limit apply
    /// per StartSkill, whoever is struck.
    /// </summary>
    private float lastHitTime = 0;
    private int HitCount = 0;
    /// <summary>
    /// isClashChecked lets the clash test run only on the first contact with an enemy beam, and
    /// isClashing keeps its outcome.
    /// </summary>
    private bool isHit = false, isClashChecked = false, isClashing = false;
    #endregion


    #region [ Private Methods ]
    void Start()
    {
        _transController = transform;
    }

    void OnSpawned(SpawnPool pool)
    {
        // Held still until StartSkill, which the S1 ultimates call at timeCreate, after the spawn.
        isHit = true;
    }

    public override void StartSkill(BaseCharacter _owner)
    {
        base.StartSkill(_owner);

        lastHit = Owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);
        hit = Owner.GetHitData(HitDataIndexName.ULTIMATE_MOVE_1);
        // Widths and components are cached on the first use only, because a pooled beam keeps them
        // between spawns. Each width is the sprite's pixel width divided by 4.
        if (boxCollider == null)
        {
            midPointSpriteRenderer = midPoint.GetComponent<SpriteRenderer>();
            startPointWidth = startPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4f;
            midPointWidth = midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4f;
            endPointWidth = endPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 4f;
            boxCollider = GetComponent<BoxCollider2D>();
        }
        currentMoveSpeed = moveSpeed;
        currentPushSpeed = 0;
        lastHitTime = 0;
        HitCount = 0;
        isHit = false;
        isClashing = false;
        isClashChecked = false;
        InitBeam();
    }
    void DrawBeam()
    {
        Vector2 castCenter = (startPoint.position + endPoint.position) / 2f;
        float distance = Vector3.Distance(startPoint.position, endPoint.position);

        Vector2 castSize = new Vector2(distance, height);
        // A zero direction and distance turn this into an overlap test of the beam's current box,
        // rotated with startPoint.
        RaycastHit2D[] hits = Physics2D.BoxCastAll(castCenter, castSize, startPoint.eulerAngles.z, Vector2.zero, 0f, targetMask);
        int hitCount = hits.Length;
        if (hitCount > 0)
        {
            for (int i = 0; i < hitCount; i++)
            {
                if (hits[i].transform.Equals(_transController))
                {
                    continue;
                }
                if (hits[i].collider.CompareTag("KI_BLAST"))
                {
                    hits[i].collider.GetComponent<BaseSkill>().GetDestroy();
                    continue;
                }
                if (hits[i].collider.CompareTag("KI_BEAM"))
                {
                    BaseSkill hitSkill = hits[i].collider.GetComponent<BaseSkill>();
                    PowerOrb powerOrb = hitSkill as PowerOrb;
                    // Beams from the same owner never clash.
                    if (hitSkill != null && powerOrb == null && hitSkill.GetOwner() != Owner)
                    {
                        // Once the check has run, a failed clash stays failed for this use, and
                        // the enemy beam then falls through to the hitbox lookup below.
                        if (isClashChecked)
                        {
                            if (isClashing)
                            {
                                // The push is applied again every frame because MoveBeam clears it
                                // after each use.
                                hitSkill.OppenentPushSpeed(currentMoveSpeed);
                                break;
                            }
                        }
                        else
                        {
                            isClashChecked = true;
                            // Both beams need a character in their lane (see CanHitOppenent)
                            // before they lock. The owner's state is then reloaded and the rest of
                            // this cast is skipped.
                            if (hitSkill.CanHitOppenent() && CanHitOppenent())
                            {
                                isClashing = true;
                                hitSkill.OppenentPushSpeed(currentMoveSpeed);
                                SuperSkillReloadParam reloadParam = new SuperSkillReloadParam(false, true, false);
                                Owner.currentState.ReloadState(reloadParam);
                                break;
                            }
                        }
                    }
                }
                HitboxArea hitArea = hits[i].collider.GetComponent<HitboxArea>();
                if (hitArea != null)
                {
                    // After five hits spaced more than 0.15 s apart, the next contact deals
                    // lastHit without any spacing check. It also sets isHit, which freezes the
                    // beam, and reloads the owner's state.
                    if (HitCount < 5)
                    {
                        if (Time.time - lastHitTime > 0.15f)
                        {
                            HitCount++;
                            lastHitTime = Time.time;
                            hitArea.parent.OnGetHit(hit, hits[i].point);
                            Transform hitFx = Owner.effectSpam.SpawnPrefab(hit.hitFx);
                            hitFx.position = hits[i].point;
                        }
                    }
                    else
                    {
                        isHit = true;
                        hitArea.parent.OnGetHit(lastHit, hits[i].point);
                        Transform hitFx = Owner.effectSpam.SpawnPrefab(lastHit.hitFx);
                        hitFx.position = hits[i].point;
                        SuperSkillReloadParam reloadParam = new SuperSkillReloadParam(true, false, false);
                        Owner.currentState.ReloadState(reloadParam);
                        break;
                    }

                }
            }
        }
    }

    public override void OppenentPushSpeed(float speed)
    {
        // Only the next MoveBeam uses this value: it subtracts it from the growth rate and then
        // resets it to zero.
        currentPushSpeed = speed;
    }
    void InitBeam()
    {
        direction = transform.localScale.x > 0f ? 1 : -1;

        // set end position
        beamLength = startPointWidth + endPointWidth;
        Vector3 endP = endPoint.position;
        // The end cap starts right after the start cap, with beamLength turned into world units by
        // lossyScale.x.
        endP = startPoint.position + startPoint.right * direction * beamLength * transform.lossyScale.x;
        endPoint.position = endP;

        // set box collider 2d

        Vector2 size = boxCollider.size;
        size.x = beamLength;
        boxCollider.size = size;
        size.y = 0f;
        // The offset is half the length, so the collider spans from the beam's origin forward
        // instead of being centred on it.
        size.x /= 2f;
        boxCollider.offset = size;

        // set scale middle point
        Vector3 midScale = midPoint.localScale;
        midScale.x = 1f;
        midPoint.localScale = midScale;
    }

    public override void OwnerPushSpeed(float speed)
    {
        // Accumulates until the next StartSkill resets it to moveSpeed.
        currentMoveSpeed += speed;
    }


    void Update()
    {
        if (isHit)
            return;
        MoveBeam();
        DrawBeam();
    }

    private void OnDrawGizmos()
    {
        // Draws, in the editor, the same box that DrawBeam casts.
        Vector2 castCenter = (startPoint.position + endPoint.position) / 2f;
        float distance = Vector3.Distance(startPoint.position, endPoint.position);

        Vector2 castSize = new Vector2(distance, height);
        Gizmos.color = Color.red;
        Gizmos.matrix = Matrix4x4.TRS(castCenter, startPoint.rotation, Vector3.one);
        Gizmos.DrawWireCube(Vector2.zero, castSize);

    }

    private void MoveBeam()
    {
        Vector3 v = startPoint.right * direction;
        // World speed is turned into local units. With moveSpeed 1, no push, a 0.02 s frame and
        // lossyScale.x 0.5, the beam gains 0.04. A push larger than the move speed makes it
        // shrink.
        beamLength = beamLength + (currentMoveSpeed - currentPushSpeed) * Time.deltaTime / transform.lossyScale.x;
        Vector3 endP = endPoint.position;
        endP = startPoint.position + v * (beamLength - 1) * transform.lossyScale.x;
        endPoint.position = endP;

        // set box collider 2d

        Vector2 size = boxCollider.size;
        size.x = beamLength;
        boxCollider.size = size;
        size.y = 0f;
        size.x /= 2f;
        boxCollider.offset = size;



        Vector3 midScale = midPoint.localScale;
        // The middle sprite fills the gap between the caps. Caps of 10 and 10, a middle of 8 and a
        // beamLength of 36 give a scale of 2.
        midScale.x = (beamLength - startPointWidth - endPointWidth) / midPointWidth;
        midPoint.localScale = midScale;

        // The texture scale follows the stretch so the middle texture tiles instead of stretching,
        // and the offset scrolls it at 5 units per second.
        textureScale.x = midScale.x;
        midPointSpriteRenderer.material.mainTextureScale = textureScale;

        textureOffset.x = Time.time * -5;
        midPointSpriteRenderer.material.mainTextureOffset = textureOffset;

        currentPushSpeed = 0;
        // Once the beam is pushed back shorter than both caps together, the owner's state is
        // reloaded with all three flags set.
        if (beamLength < startPointWidth + endPointWidth)
        {
            SuperSkillReloadParam reloadParam = new SuperSkillReloadParam(true, true, true);
            Owner.currentState.ReloadState(reloadParam);
        }

    }
    public override bool CanHitOppenent()
    {
        Vector3 v = startPoint.right * direction;
        Vector3 pos = startPoint.position;
        // The box is 2000 long and centred 1000 units ahead, so it covers the lane from startPoint
        // forward. Only a character hitbox counts here, not a blast or a beam.
        Vector3 newPos = pos + v * 1000;
        Vector2 castSize = new Vector2(2000, height);
        RaycastHit2D[] hits = Physics2D.BoxCastAll(newPos, castSize, startPoint.eulerAngles.z, Vector2.zero, 0f, targetMask);
        int hitCount = hits.Length;
        if (hitCount > 0)
        {
            for (int i = 0; i < hitCount; i++)
            {
                if (hits[i].transform.Equals(_transController))
                {
                    continue;
                }
                if (hits[i].collider.CompareTag("KI_BLAST"))
                {
                    continue;
                }
                if (hits[i].collider.CompareTag("KI_BEAM"))
                {
                    continue;
                }
                HitboxArea hitCharacter = hits[i].collider.GetComponent<HitboxArea>();
                if (hitCharacter != null)
                    return true;
            }
        }
        return false;
    }

    #endregion
}
