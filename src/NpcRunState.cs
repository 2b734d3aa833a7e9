/*
 * Turns the direction the AI writes into moveDirection into a smoothed velocity and a run
 * animation. Each frame the horizontal velocity eases toward direction times speed, and the
 * vertical one does so only when the opponent check passes. Forward or backward running, with
 * matching ground effects, is chosen from the direction's sign against the facing.
 */
using UnityEngine;

/// <summary>
/// Run movement for a computer opponent. Speed comes from the current power data, and the AI picks
/// the next state every frame.
/// </summary>
public class NpcRunState : BasicState
{
    NpcControl _parent;
    Vector2 _velocity = Vector2.zero;
    /// <summary>
    /// Sets the lerp rate per second. At 60 fps it gives t = 0.0167 * 10 ≈ 0.17, so each frame
    /// closes about 17% of the gap to the target speed.
    /// </summary>
    float smoothedMovementFactor = 10f;
    /// <summary>
    /// Cooldown counter for ground effects. A spawn resets it to 0; forward dust needs it above 5
    /// and backward smoke above 10.
    /// </summary>
    float timeSpamFX;
    private Vector2 moveSpeed;
    public Vector2 moveDirection = Vector2.zero;
    public override void LoadData()
    {
        moveSpeed = _parent.currentPowerData.moveSpd;
    }

    public override void EnterState()
    {
    }

    public override void ExcuseState()
    {
        _velocity.x = Mathf.Lerp(_velocity.x, moveDirection.x * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);

        // Vertical speed is eased only when the opponent direction's y is below -20 and the
        // requested y is below 20, and the target uses moveSpeed.y plus 12. Otherwise _velocity.y
        // keeps its last value.
        if (_parent.GetOpDirection().y < -20 && moveDirection.y < 20)
            _velocity.y = Mathf.Lerp(_velocity.y, moveDirection.y * (moveSpeed.y + 12), Time.deltaTime * smoothedMovementFactor);

        UpdateAnimation();
    }

    public override void CheckNextState()
    {
        _parent.aiControl.MoveStateThinking();
    }

    public override void ExitState()
    {
    }

    /// <summary>
    /// Effects spawn only while grounded and after the cooldown. isFlip is passed through so the
    /// dust faces the run direction.
    /// </summary>
    private void SpawmMoveForwardFX(bool isFlip)
    {
        if (_parent.moveHandler.isGrounded && timeSpamFX > 5)
        {
            _parent.effectSpam.SpawnMoveFX(isFlip);
            timeSpamFX = 0;
        }
    }
    private void SpawmMoveBackFX()
    {
        if (_parent.moveHandler.isGrounded && timeSpamFX > 10)
        {
            _parent.effectSpam.SpawnSmokeFX();
            timeSpamFX = 0;
        }
    }
    
    private void UpdateAnimation()
    {
        // Both branches pick the animation from the sign of moveDirection.x alone. Moving toward
        // the facing side plays RUN_FORWARD and moving away plays RUN_BACKWARD. An x of exactly 0
        // plays IDLE even when y is non-zero.
        if (Mathf.Abs(moveDirection.x) >= Mathf.Abs(moveDirection.y))
        {
            if (moveDirection.x > 0 && _parent.isFacingRight)
            {
                _parent.animator.Play(AnimationIndex.eAnimationIndex.RUN_FORWARD, string.Empty);
                SpawmMoveForwardFX(false);
            }
                
            else if (moveDirection.x < 0 && _parent.isFacingRight)
            {
                _parent.animator.Play(AnimationIndex.eAnimationIndex.RUN_BACKWARD, string.Empty);
                SpawmMoveBackFX();
            }

            else if (moveDirection.x < 0 && !_parent.isFacingRight)
            {
                // When facing left, a negative x still counts as forward, so the dust is flipped.
                _parent.animator.Play(AnimationIndex.eAnimationIndex.RUN_FORWARD, string.Empty);
                SpawmMoveForwardFX(true);
            }
                
            else if (moveDirection.x > 0 && !_parent.isFacingRight)
            {
                _parent.animator.Play(AnimationIndex.eAnimationIndex.RUN_BACKWARD, string.Empty);
                SpawmMoveBackFX();
            }
            else
            {
                _parent.animator.Play(AnimationIndex.eAnimationIndex.IDLE, string.Empty);
            }
        }

        else
        {
            if (moveDirection.x > 0 && _parent.isFacingRight)
            {
                _parent.animator.Play(AnimationIndex.eAnimationIndex.RUN_FORWARD, string.Empty);
                SpawmMoveForwardFX(false);
            } 
            else if (moveDirection.x < 0 && _parent.isFacingRight)
            {
                _parent.animator.Play(AnimationIndex.eAnimationIndex.RUN_BACKWARD, string.Empty);
                SpawmMoveBackFX();
            }
            else if (moveDirection.x < 0 && !_parent.isFacingRight)
            {
                _parent.animator.Play(AnimationIndex.eAnimationIndex.RUN_FORWARD, string.Empty);
                SpawmMoveForwardFX(true);
            }
            else if (moveDirection.x > 0 && !_parent.isFacingRight)
            {
                _parent.animator.Play(AnimationIndex.eAnimationIndex.RUN_BACKWARD, string.Empty);
                SpawmMoveBackFX();
            }
            else
            {
                _parent.animator.Play(AnimationIndex.eAnimationIndex.IDLE, string.Empty);
            }
        }
        
    }
}
