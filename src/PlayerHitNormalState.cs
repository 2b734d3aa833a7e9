/*
 * Light hit reaction for a PlayerControl: it faces the enemy, plays a hit animation chosen by
 * hitData.hitDirection and slides away from the opponent with falling speed until moveTime. After
 * that it stands stunned until stunTime. hitData must be set before EnterState or ReloadState, and
 * a reload restarts the slide for a follow-up hit.
 */
using UnityEngine;

public class PlayerHitNormalState : BasicState
{
    PlayerControl _parent;
    public HitData hitData;

    public Vector2 hitDirection;
    float _runStateTime;
    float _hitSpeed;

    public PlayerHitNormalState(PlayerControl fighter) 
    {
        this._stateID = StateID.HitNormalStateID;
        this._parent = fighter;
    }

    public override void EnterState()
    {
        _parent.ForceFacingEnemy();

        // A hitDirection other than Vertical or Horizontal plays no new animation.
        if(hitData.hitDirection == HitDirection.Vertical )
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_NORMAL_0,string.Empty);
        }
        else if(hitData.hitDirection == HitDirection.Horizontal)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_NORMAL_1,string.Empty);
        }

        hitDirection = _parent.GetOpDirection() * -1f;

        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
    }

    public override void ReloadState (ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();

        if(hitData.hitDirection == HitDirection.Vertical )
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_NORMAL_0,string.Empty);
        }
        else if(hitData.hitDirection == HitDirection.Horizontal)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.HIT_NORMAL_1,string.Empty);
        }

        hitDirection = _parent.GetOpDirection() * -1f;

        _hitSpeed = hitData.pushForce;
        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        if (_runStateTime < hitData.moveTime)
        {
            _parent.moveHandler.move(hitDirection * _hitSpeed * Time.deltaTime);
            
            if (_hitSpeed > 0)
            {
                // Each frame removes friction times dt of the speed, so friction 5 at 0.02 s cuts
                // it by a tenth.
                _hitSpeed = _hitSpeed - hitData.friction * _hitSpeed * Time.deltaTime;
            }
            else
            {
                _hitSpeed = 0;
            }
        }

        _runStateTime = _runStateTime + Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // Death takes priority over the end of the stun.
        if(_parent.isDead)
        {
            _parent.ChangeState(_parent.deadState);
        }
        else if(_runStateTime > hitData.stunTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }
}
