/*
 * Movement state for an NPC that the AI steers through moveDirection. Each frame ExcuseState eases
 * the velocity toward direction times moveSpeed, moves through the move handler, reads back the
 * handler's velocity, turns to face the enemy and updates animations and effects. CheckNextState
 * hands control to the AI every frame, so the state has no exit condition of its own.
 */
using UnityEngine;
using Spine.Unity;
public class NPCMoveState : BasicState
{
    NpcControl _parent;
    Vector2 _velocity = Vector2.zero;
    /// <summary>
    /// Lerp rate per second; at 60 fps each frame closes about a third of the gap (0.0167 × 20).
    /// </summary>
    float smoothedMovementFactor = 20f;
    /// <summary>
    /// Default speed, replaced by the power data's moveSpd when LoadData runs.
    /// </summary>
    Vector2 moveSpeed = new Vector2(150f,100f);
    public  Vector2 moveDirection = Vector2.zero;

    float timeSpamFX;
    public NPCMoveState(NpcControl fighter)
    {
        _stateID = StateID.MoveStateID;
        _parent = fighter;
    }
    public override void LoadData()
    {
        moveSpeed = _parent.currentPowerData.moveSpd;
    }
    void UpdateAnimation()
    {
        #region update animator
        // Horizontal wins ties; forward or back depends on facing, so moving right while facing
        // left plays MOVE_BACK.
        if (Mathf.Abs(moveDirection.x) >= Mathf.Abs(moveDirection.y))
        {
            if (moveDirection.x > 0)
            {
                if (_parent.isFacingRight)
                {
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_FORWARD);
                    SpawmMoveForwardFX(false);
                }
                else
                {
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_BACK);
                    SpawmMoveBackFX();
                }
            }
            else if (moveDirection.x < 0)
            {
                if (!_parent.isFacingRight)
                {
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_FORWARD);
                    SpawmMoveForwardFX(true);
                }
                else
                {
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_BACK);
                    SpawmMoveBackFX();
                }
            }
        }
        else
        {
            if (moveDirection.y >= 0)
                _parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_UP);
            else
            {
                // Moving down while grounded shows IDLE instead of MOVE_DOWN.
                if (_parent.moveHandler.isGrounded)
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.IDLE);
                else
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_DOWN);
            }
        }
        #endregion
        #region jumpFX
        if (_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.effectSpam.SpawnJumpFX();
        }
        #endregion
        #region cal count time delaying
        // timeSpamFX is the cooldown shared by the forward dust and the back smoke; it counts down
        // while zero or above, and an effect may spawn only once it is negative.
        if (timeSpamFX >= 0)
        {
            timeSpamFX -= Time.deltaTime;
        }
        #endregion
    }
    public override void ExcuseState()
    {
        _velocity.x = Mathf.Lerp(_velocity.x, moveDirection.x * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);
        Vector3 opDirection = _parent.GetOpDirection();
        // When the wanted vertical direction has the same sign as opDirection.y, vertical speed
        // gets 50 extra; a moveSpeed.y of 100 becomes 150.
        if (opDirection.y < 0 && moveDirection.y < 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, moveDirection.y * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else if (opDirection.y > 0 && moveDirection.y > 0)
        {
            _velocity.y = Mathf.Lerp(_velocity.y, moveDirection.y * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);
        }
        else
        {
            _velocity.y = Mathf.Lerp(_velocity.y, moveDirection.y * moveSpeed.y, Time.deltaTime * smoothedMovementFactor);
        }
        _parent.moveHandler.move(_velocity * Time.deltaTime);
        // Reading back the handler's velocity makes the next frame's Lerp start from what the
        // handler reports rather than from the requested value.
        _velocity = _parent.moveHandler.velocity;
        _parent.UpdateFacingEnemy();
        UpdateAnimation();
    }
    public override void EnterState()
    {

    }
    public override void CheckNextState()
    {
        _parent.aiControl.MoveStateThinking();
    }

    public override void ExitState()
    {

    }
    void SpawmMoveForwardFX(bool isFlip)
    {
        // Dust spawns only on the ground, and at most once every 0.1 s; the back smoke uses 0.2 s.
        if (_parent.moveHandler.isGrounded &&timeSpamFX<0)
        {
            _parent.effectSpam.SpawnMoveFX(isFlip);
            timeSpamFX = 0.1f;
        }  
    }
    void SpawmMoveBackFX()
    {
        if (_parent.moveHandler.isGrounded && timeSpamFX<0)
        {
            _parent.effectSpam.SpawnSmokeFX();
            timeSpamFX = 0.2f;
        }
        
    }
}
