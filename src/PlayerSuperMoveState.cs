/*
 * Drives a dash-and-strike move in two phases. EnterState launches a dash along the attack
 * direction at full speed with ghosting on, and ExcuseState moves the fighter and slows it until
 * moveTime passes. If ReloadState reports a hit first, movement stops, the strike animation plays
 * and the timer restarts. CheckNextState returns to idle after endMoveTime from entry, or after
 * endAtkTime from the hit.
 */
using UnityEngine;

public class PlayerSuperMoveState : BasicState
{
    private PlayerControl _parent;
    private float _runStateTime;
    private float _pushSpeed;

    private SuperMoveData    stateData;
    private Vector2          _atkDirection = Vector2.zero;
    /// <summary>
    /// Set by ReloadState; once true, movement stops and the exit timer counts from the hit instead
    /// of from entry.
    /// </summary>
    private bool _isHitOP;

    public PlayerSuperMoveState(PlayerControl fighter)
    {
        _stateID = StateID.SuperMoveStateID;
        _parent = fighter;
    }
    
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.superMoveData;
    }
    
    public override void ReloadState(ReloadStateParam reloadData)
    {
        _isHitOP = true;
        _runStateTime = 0;
        _parent.SkeletonGhostFX.ghostingEnabled = false;
        _parent.animator.Play(AnimationIndex.eAnimationIndex.SUPER_ATK);
        _parent.audioHandle.PlaySound(stateData.atkSound);
    }
    
    public override void EnterState()
    {
        _runStateTime = 0;
        _pushSpeed    = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _parent.animator.Play(AnimationIndex.eAnimationIndex.SUPER_ATK_DASH);
        _parent.SkeletonGhostFX.ghostingEnabled = true;
        _parent.audioHandle.PlaySound(stateData.pushSound);
        CameraFxHandle.I.ShakeShort();
    }

    public override void CheckNextState()
    {
        if(_isHitOP)
        {
            if (_runStateTime > stateData.endAtkTime)
            {
                _parent.ChangeState(_parent.idleState);
            }
            return;
        }
        
        if (_runStateTime > stateData.endMoveTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }
    
    public override void ExcuseState()
    {
        if (!_isHitOP && 
            _runStateTime < stateData.moveTime)
        {
            _parent.moveHandler.moveATK( _atkDirection * 
                                               _pushSpeed * 
                                               Time.deltaTime);
            if (_pushSpeed > 0)
            {
                // Speed falls in proportion to itself, a roughly exponential slowdown: spdMax 20,
                // friction 5 and deltaTime 0.02 give 20 - 5 * 20 * 0.02 = 18. If friction *
                // deltaTime exceeds 1 the result goes negative, and the branch below clamps it to
                // 0 on the next call.
                _pushSpeed -= stateData.friction * _pushSpeed * Time.deltaTime;
            }
            else
            {
                _pushSpeed = 0;
            }
               
        }else
        {
            _parent.SkeletonGhostFX.ghostingEnabled = false;
        }
        
        _runStateTime += Time.deltaTime;
    }
    
    public override void ExitState()
    {
        _parent.SkeletonGhostFX.ghostingEnabled = false;
    }
}
