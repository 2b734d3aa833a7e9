/*
 * Heavy knockback for a PlayerControl: the player is pushed along the reverse of GetOpDirection()
 * with speed falling each frame, bouncing off walls and ceiling and smashing down on landing.
 * While the state lasts, canBeDashAtk is true, which lets the opponent's dash attack target this
 * player. hitData must be assigned before entry or reload, and ReloadState restarts the knockback
 * for a repeat hit.
 */
using UnityEngine;

public class PlayerHitHardState : BasicState
{
    PlayerControl _parent;
    public HitData hitData;

    public Vector2 hitDirection;
    float _runStateTime;
    float _hitSpeed;

    public PlayerHitHardState(PlayerControl fighter)
    {
        this._stateID = StateID.HitHardStateID;
        this._parent = fighter;
    }

    public override void EnterState()
    {
        _parent.canBeDashAtk = true;
        _parent.ForceFacingEnemy();
        _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_HARD,string.Empty);
        _parent.SkeletonGhostFX.ghostingEnabled = true;

        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
        hitDirection = _parent.GetOpDirection() * -1f;
    }

    public override void ReloadState (ReloadStateParam reloadData = null)
    {
        _parent.canBeDashAtk = true;
        _parent.ForceFacingEnemy();
        _parent.SkeletonGhostFX.ghostingEnabled = true;
        _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_HARD,string.Empty);
        _parent.UpdateFacingEnemy();
        hitDirection = _parent.GetOpDirection() * -1f;

        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
    }
    public override void ExcuseState()
    {
        // Movement and bounces only run until moveTime, while the stun lasts until stunTime.
        if (_runStateTime < hitData.moveTime)
        {
            // Hitting a wall or the ceiling mirrors the matching axis of the push.
            if (_parent.moveHandler.hitWall)
                hitDirection.x = -hitDirection.x;
            
            if (_parent.moveHandler.hitSky)
                hitDirection.y = -hitDirection.y;

            // Landing stops the horizontal push and closes the dash-attack window early.
            if(_parent.moveHandler.becameGroundedThisFrame)
            {
                hitDirection.x = 0;
                _parent.animator.Play(AnimationIndex.eAnimationIndex.DEAD,string.Empty);
                _parent.effectSpam.SpawnGroundSmashFX();
                _parent.UpdateFacingEnemy();
                _parent.canBeDashAtk = false;
                _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            }

            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
            if (_hitSpeed > 0)
            {
                // Proportional slowdown: pushForce 1000, friction 5 and a 0.02 s frame give 1000 -
                // 100 = 900, so speed shrinks by the same fraction each frame.
                _hitSpeed = _hitSpeed - hitData.friction * _hitSpeed * Time.deltaTime;
            }
            else
            {
                _hitSpeed = 0;
            }
        }
        else
        {
            _parent.SkeletonGhostFX.ghostingEnabled = false;
        }

        _runStateTime = _runStateTime + Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // Death is checked before the stun ends, so a dead player leaves on the next check.
        if(_parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
        }
        else if(_runStateTime > hitData.stunTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {
        _parent.canBeDashAtk = false;
        _parent.SkeletonGhostFX.ghostingEnabled = false;
    }
}
