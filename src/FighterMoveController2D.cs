/*
 * Moves a fighter inside the map rectangle from the MapInfo on the object tagged MAP, and tracks
 * which map edges the fighter touches. move and moveATK clamp each step so the BODY collider's
 * edges stay within left, right, ground and sky, and moveATK also shortens the step against
 * EnemyMask hits. Both then translate the fighter and store velocity. Once per frame, Update keeps
 * last frame's ground flag, clears the flags, recomputes edge contacts and shows SHADOW only while
 * grounded.
 */
using System;
using UnityEngine;
using static UnityEngine.RectTransform;

/// <summary>
/// HANDLER CONTROLLER.
/// </summary>
public class FighterMoveController2D : MonoBehaviour
{
    #region Members

    // movement config
    MapInfo mapInfo;
    public Vector2 colliderSize;
    BoxCollider2D boxCollider;
    Transform _trans;
    Transform _shadow;
    public LayerMask EnemyMask = 0;
    [NonSerialized]
    [HideInInspector]
    public Vector2 velocity;
    /// <summary>
    /// World distance within which CheckMapCollider counts an edge as touched; e.g. ground 0, half
    /// height 10 and y 11.5 leave a gap of 1.5, which is under 2, so below is set.
    /// </summary>
    private const float skinWidth = 2f;

    public bool isGrounded
    {
        get
        {
            return collisionState.below;
        }
    }

    public bool becameGroundedThisFrame
    {
        get
        {
            return collisionState.becameGroundedThisFrame;
        }
    }

    public bool wasGroundedLastFrame
    {
        get
        {
            return collisionState.wasGroundedLastFrame;
        }
    }

    public bool hitWall
    {
        get
        {
            return (this.collisionState.left || this.collisionState.right);
        }
    }

    public bool hitSky
    {
        get
        {
            return (this.collisionState.above);
        }
    }

    [NonSerialized]
    [HideInInspector]
    public CharacterCollisionState2D collisionState = new CharacterCollisionState2D();

    #endregion Members

    private void Awake()
    {
        this._trans = this.transform;
        // A missing MAP-tagged object or BODY child makes these lookups throw a null reference.
        this.mapInfo = GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();
        this.boxCollider = this._trans.Find("BODY").GetComponent<BoxCollider2D>();
        this._shadow = this.boxCollider.transform.Find("SHADOW");
    }

    private void Update()
    {
        // This is read before reset clears below; reset leaves wasGroundedLastFrame alone, so the
        // value survives.
        this.collisionState.wasGroundedLastFrame = this.collisionState.below;
        this.collisionState.reset();
        this.CheckMapCollider();

        if (!this.collisionState.wasGroundedLastFrame && this.collisionState.below)
        {
            this.collisionState.becameGroundedThisFrame = true;
        }

        if (this._shadow != null)
        {
            this._shadow.gameObject.SetActive(this.isGrounded);
            // Keeps the shadow's right axis on world right whatever the BODY's rotation is.
            this._shadow.right = Vector3.right;
        }
    }

    public Vector2 CalDashPosition(Vector2 opPos)
    {
        var nomalizePos = new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));

        nomalizePos.Normalize();
        nomalizePos *= 20f;
        opPos += nomalizePos;
        return nomalizePos;
    }

    /// <summary>
    /// Only nonzero axes are clamped. When deltaTime is zero, velocity keeps its old value rather
    /// than dividing by zero.
    /// </summary>
    public void move(Vector2 deltaMovement)
    {
        if (deltaMovement.x != 0)
        {
            this.calculHorizontalDistance(ref deltaMovement);
        }

        if (deltaMovement.y != 0)
        {
            this.calculVerticalDistance(ref deltaMovement);
        }

        this._trans.Translate(deltaMovement, Space.World);

        if (Time.deltaTime > 0)
        {
            this.velocity = deltaMovement / Time.deltaTime;
        }
    }

    /// <summary>
    /// Same as move, but after the map clamp the step is also limited by calculDistanceRaycast
    /// against EnemyMask.
    /// </summary>
    public void moveATK(Vector2 deltaMovement)
    {
        if (deltaMovement.x != 0)
        {
            this.calculHorizontalDistance(ref deltaMovement);
        }

        if (deltaMovement.y != 0)
        {
            this.calculVerticalDistance(ref deltaMovement);
        }

        if (deltaMovement.x != 0 || deltaMovement.y != 0)
        {
            this.calculDistanceRaycast(ref deltaMovement);
        }

        this._trans.Translate(deltaMovement, Space.World);

        if (Time.deltaTime > 0)
        {
            this.velocity = deltaMovement / Time.deltaTime;
        }
    }

    /// <summary>
    /// Stops the leading edge exactly at the map edge; e.g. right 100, x 90, half width 5 and step
    /// 8 give 95+8&gt;100, so the step becomes 5.
    /// </summary>
    private void calculHorizontalDistance(ref Vector2 _deltaMovement)
    {
        var halfSize = this.boxCollider.size / 2f * 1;

        var goingRight = _deltaMovement.x > 0;
        if (goingRight)
        {
            var pointBoud = this._trans.position.x + halfSize.x;
            if (pointBoud + _deltaMovement.x > this.mapInfo.right)
            {
                _deltaMovement.x = this.mapInfo.right - pointBoud;
            }
        }
        else
        {
            var pointBoud = this._trans.position.x - halfSize.x;
            if (pointBoud + _deltaMovement.x < this.mapInfo.left)
            {
                _deltaMovement.x = this.mapInfo.left - pointBoud;
            }
        }
    }

    /// <summary>
    /// in this function, you have been to make fate the max distane player will run.
    /// </summary>
    private void calculVerticalDistance(ref Vector2 _deltaMovement)
    {
        // Same clamp on y; e.g. ground 0, y 12, half height 10 and step -5 give 2-5<0, so the step
        // becomes -2 and the fighter lands on the ground.
        var halfSize = this.boxCollider.size / 2f * 1;
        var goingHigh = _deltaMovement.y > 0;
        if (goingHigh)
        {
            var pointBoud = this._trans.position.y + halfSize.y;
            if (pointBoud + _deltaMovement.y > this.mapInfo.sky)
            {
                _deltaMovement.y = this.mapInfo.sky - pointBoud;
            }
        }
        else
        {
            var pointBoud = this._trans.position.y - halfSize.y;
            if (pointBoud + _deltaMovement.y < this.mapInfo.ground)
            {
                _deltaMovement.y = this.mapInfo.ground - pointBoud;
            }
        }
    }

    /// <summary>
    /// Contacts come from colliderSize, but the clamps in move use the BODY collider's size. An
    /// edge that is already passed also counts, because the gap is negative.
    /// </summary>
    public void CheckMapCollider()
    {
        var halfSize = this.colliderSize / 2f * 1;
        if (this._trans.position.y - halfSize.y - this.mapInfo.ground < skinWidth)
        {
            this.collisionState.below = true;
        }

        if (this.mapInfo.sky - (this._trans.position.y + halfSize.y) < skinWidth)
        {
            this.collisionState.above = true;
        }

        if (this._trans.position.x - halfSize.x - this.mapInfo.left < skinWidth)
        {
            this.collisionState.left = true;
        }

        if (this.mapInfo.right - (this._trans.position.x + halfSize.x) < skinWidth)
        {
            this.collisionState.right = true;
        }
    }

    /// <summary>
    /// Casts from the transform centre along the step, for the step length plus half the BODY
    /// width; with no hit, the step is kept.
    /// </summary>
    private void calculDistanceRaycast(ref Vector2 _deltaMovement)
    {
        var startPoint = (Vector2)this._trans.position;

        var lengthToCheck = Mathf.Sqrt(_deltaMovement.SqrMagnitude());

        // casting more than the distance we need!!
        var maxDistance = this.boxCollider.size.x / 2f * 1;
        var distance = lengthToCheck + maxDistance;

        // cast a ray from the center of the collider in the direction of movement to get the exact distance.
        var raycastHit = Physics2D.Raycast(startPoint, _deltaMovement, distance, this.EnemyMask);

        if (raycastHit)
        {
            var actualDistance = Vector2.Distance(startPoint, raycastHit.point);

            // if we go too far, subtract the extra distance.
            if (actualDistance > maxDistance)
            {
                // A far hit scales the step by (hit distance − half width) / step length; e.g.
                // half width 5, step 4 and a hit at 7 give factor 0.5, so the fighter moves 2 and
                // its edge stops at the hit. A hit within half width cancels the step.
                var extraDistanceBeyondRaycastMax = actualDistance - maxDistance;
                var remainderAfterCastingOurDistance = extraDistanceBeyondRaycastMax / lengthToCheck;
                _deltaMovement.x *= remainderAfterCastingOurDistance;
                _deltaMovement.y *= remainderAfterCastingOurDistance;
            }
            else
            {
                _deltaMovement = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Edge contact flags rebuilt by Update each frame; hasCollision is true if any edge is
    /// touched.
    /// </summary>
    public class CharacterCollisionState2D
    {
        public bool right;
        public bool left;
        public bool above;
        public bool below;
        public bool becameGroundedThisFrame;
        public bool wasGroundedLastFrame;

        public void reset()
        {
            this.right = this.left = this.above = this.below = this.becameGroundedThisFrame = false;
        }

        public bool hasCollision()
        {
            return this.below || this.right || this.left || this.above;
        }
    }
}
