/*
 * Knockback from a heavy hit. The caller sets hitData before EnterState or ReloadState. Both face
 * the enemy, play HIT_HARD, turn on ghosting and launch the body away from the opponent at
 * pushForce, but only EnterState stops the AI's current task. While moveTime lasts, the body
 * bounces off walls and ceiling and lands into the dead pose; canBeDashAtk stays true until
 * landing or exit. After stunTime the AI task is ended unless the fighter is dead.
 */
using UnityEngine;

public class NPCHitHardState : BasicState
{
	NpcControl _parent;

    public HitData hitData;
	public Vector2 hitDirection;
    float _runStateTime;
    float _hitSpeed;

    public NPCHitHardState(NpcControl fighter)
	{
		_stateID = StateID.HitHardStateID;
		_parent = fighter;
	}
	public override void EnterState()
	{
		_parent.canBeDashAtk = true;
        _parent.ForceFacingEnemy();
        _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_HARD, string.Empty);

        _parent.SkeletonGhostFX.ghostingEnabled = true;
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
        hitDirection = _parent.GetOpDirection() * -1;

        _parent.aiControl.ForceStopTask();
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.canBeDashAtk = true;
        _parent.ForceFacingEnemy();
        _parent.SkeletonGhostFX.ghostingEnabled = true;
        _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_HARD, string.Empty);

        _parent.UpdateFacingEnemy();
        hitDirection = _parent.GetOpDirection() * -1;
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        if(_runStateTime < hitData.moveTime)
        {
            // Flipping a component before the move reverses this frame's travel, so the body
            // rebounds instead of pressing into the surface.
            if(_parent.moveHandler.hitWall)
            {
                hitDirection.x = -hitDirection.x;
            }
            if(_parent.moveHandler.hitSky)
            {
                hitDirection.y = -hitDirection.y;
            }

            if (_parent.moveHandler.becameGroundedThisFrame)
            {
                //Hit Ground
                hitDirection.x = 0;
                _parent.animator.Play(AnimationIndex.eAnimationIndex.DEAD, string.Empty);
                _parent.effectSpam.SpawnGroundSmashFX();
                _parent.UpdateFacingEnemy();
                _parent.canBeDashAtk = false;
                //Sound
                _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            }

            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
            if (_hitSpeed > 0)
            {
                // Decay is proportional to speed: friction 5 at 0.02 s per frame keeps 90% of the
                // speed each frame.
                _hitSpeed -= (hitData.friction * _hitSpeed * Time.deltaTime);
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
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
		if(_parent.isDead)
        {
			_parent.ChangeState(_parent.deadState);
		}
		else if(_runStateTime > hitData.stunTime)
        {
            _parent.aiControl.EndCurrentTask();
        }
    }

    public override void ExitState()
    {
		_parent.canBeDashAtk = false;
		_parent.SkeletonGhostFX.ghostingEnabled = false;
    }
}
