/*
 * Drives a pooled projectile that flies along its own right axis and raycasts each frame's step
 * ahead of moving. On a hit, a KI_BLAST-tagged target is cancelled; otherwise the owner's
 * COUNTER_ATK hit data goes to the struck HitboxArea's parent. In both cases the projectile
 * returns to the owner's effect pool. StartSkill must run before any hit so that myHitData is set.
 */
using UnityEngine;

public class CounterKi : BaseSkill
{
    public float moveSpeed = 500;
    public float lifeTime = 5;

    Transform myTransform;
    /// <summary>
    /// Set on a raycast hit and cleared on spawn, so the hit effect in OnDespawned plays only for
    /// projectiles that struck something, not for ones that timed out.
    /// </summary>
    bool isHit;

    HitData myHitData;

    void Start()
    {
        myTransform = transform;
    }

    void ShowHitFx(PathologicalGames.SpawnPool pool)
    {
        if (isHit)
        {
            Transform fx = Owner.effectSpam.SpawnPrefab(myHitData.hitFx);
            fx.position = myTransform.position;
        }
    }

    void ResetAndDespawn(PathologicalGames.SpawnPool pool)
    {
        isHit = false;
        pool.Despawn(transform, lifeTime);
    }

    public override void StartSkill(BaseCharacter owner_)
    {
        base.StartSkill(owner_);

        myHitData = Owner.GetHitData(HitDataIndexName.COUNTER_ATK);
    }

    public override void GetDestroy()
    {
        Owner.effectSpam.DespawnPrefab(transform);
    }

    void OnSpawned(PathologicalGames.SpawnPool pool)
    {
        isHit = false;
        // Queues the return lifeTime seconds ahead; with the default 5 an unobstructed projectile
        // vanishes five seconds after spawning.
        pool.Despawn(transform, lifeTime);
    }

    void CheckPathCollider(Vector2 amount)
    {
        // Casting the full length of this frame's step before moving covers the whole path, so a
        // fast projectile cannot pass through a thin collider; at moveSpeed 500 and 60 frames per
        // second the step is about 8.3 units.
        RaycastHit2D hit = Physics2D.Raycast(myTransform.position, myTransform.right, amount.magnitude, targetMask);
        if (hit)
        {
            isHit = true;
            // Two colliding blasts destroy each other, and the return skips the hitbox damage
            // path.
            if (hit.collider.CompareTag("KI_BLAST"))
            {
                hit.collider.GetComponent<BaseSkill>().GetDestroy();
                Owner.effectSpam.DespawnPrefab(myTransform);
                return;
            }
            HitboxArea hitArea = hit.collider.GetComponent<HitboxArea>();
            if (hitArea != null)
            {
                hitArea.parent.OnGetHit(myHitData, myTransform.position);
            }
            Owner.effectSpam.DespawnPrefab(myTransform);
        }
    }

    void OnDespawned(PathologicalGames.SpawnPool pool)
    {
        if (isHit)
        {
            Transform fx = Owner.effectSpam.SpawnPrefab(myHitData.hitFx);
            fx.position = myTransform.position;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The Vector3 step is narrowed to a Vector2 for CheckPathCollider, so z is left out of the
        // ray length.
        Vector3 amount = myTransform.right * moveSpeed * Time.deltaTime;
        CheckPathCollider(amount);
        myTransform.position += amount;
    }

    void Init()
    {
        myTransform = transform;
    }

    void Move()
    {
        Vector3 amount = myTransform.right * moveSpeed * Time.deltaTime;
        CheckPathCollider(amount);
        myTransform.position += amount;
    }

    void OnFindATarget(Vector2 amount)
    {
        RaycastHit2D hit = Physics2D.Raycast(myTransform.position, myTransform.right, amount.magnitude, targetMask);
        if (hit)
        {
            isHit = true;
            if (hit.collider.CompareTag("KI_BLAST"))
            {
                hit.collider.GetComponent<BaseSkill>().GetDestroy();
                Owner.effectSpam.DespawnPrefab(myTransform);
                return;
            }
            HitboxArea hitArea = hit.collider.GetComponent<HitboxArea>();
            if (hitArea != null)
            {
                hitArea.parent.OnGetHit(myHitData, myTransform.position);
            }
            Owner.effectSpam.DespawnPrefab(myTransform);
        }
    }
}
