/*
 * Stagger from a light hit. The caller fills hitData, then EnterState or ReloadState picks the hit
 * animation, faces the enemy and pushes the body away from the opponent at pushForce for moveTime.
 * Only EnterState stops the AI task, so a repeat hit restarts the push and timer without stopping
 * it. After stunTime the AI task is ended unless the fighter is dead.
 */
using UnityEngine;

public class NPCHitNormalState : BasicState
{
	NpcControl _parent;
    public HitData hitData;
    public Vector2 hitDirection;

    float _runStateTime;
    float _hitSpeed;
    public NPCHitNormalState(NpcControl fighter)
	{
		_stateID = StateID.HitNormalStateID;
		_parent = fighter;
	}

    public override void ExcuseState()
    {
        if (_runStateTime < hitData.moveTime)
        {
            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
            if (_hitSpeed > 0)
            {
                // Friction 10 at 0.02 s per frame removes 20% of the speed each frame, so 200
                // becomes 160, then 128.
                _hitSpeed -= (hitData.friction * _hitSpeed * Time.deltaTime);
            }
            else
            {
                _hitSpeed = 0;
            }
        }
        _runStateTime += Time.deltaTime;
    }

    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
        // Any hit direction other than Vertical or Horizontal leaves the current animation
        // playing.
        if (hitData.hitDirection == HitDirection.Vertical)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_NORMAL_0, string.Empty);
        }
        else if (hitData.hitDirection == HitDirection.Horizontal)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_NORMAL_1, string.Empty);
        }

        hitDirection = _parent.GetOpDirection() * -1;
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;

    }

    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        if (hitData.hitDirection == HitDirection.Vertical)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_NORMAL_0, string.Empty);
        }
        else if (hitData.hitDirection == HitDirection.Horizontal)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_NORMAL_1, string.Empty);
        }

        hitDirection = _parent.GetOpDirection() * -1;
        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
        _parent.aiControl.ForceStopTask();
    }

    public override void CheckNextState()
    {
        if (_parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
        }
        else if (_runStateTime > hitData.stunTime)
        {
            _parent.aiControl.EndCurrentTask();
        }
    }
}
