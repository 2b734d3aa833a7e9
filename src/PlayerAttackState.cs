/*
 * Runs one step of the player's attack combo. Entry lunges along the attack direction at spdMax,
 * and the lunge slows linearly. It stops on a hit, a block or after moveTime. After endTime, any
 * movement input leaves for the move state, and landing a hit refills ki on exit.
 */
using UnityEngine;
using AFramework;

public class PlayerAttackState : BasicState
{
    PlayerControl _parent;
    private int _comboIndex;
    private float _runStateTime;
    AtkStateData stateData;
    private float _atkSpeed;
    private bool _isHitOP = false;
    private bool _isHitBlock = false;
    private Vector2 _atkDirection;

    public override void LoadData()
    {
        // The data follows _comboIndex, so the index must be set before LoadData runs.
        stateData = _parent.currentPowerData.atkData[_comboIndex];
    }

    public override void EnterState()
    {
        _runStateTime = 0;
        _atkSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _isHitBlock = false;

        // Only the first combo step starts an animation on entry.
        if (_comboIndex == 0)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.ATK_1, _parent.currentPowerData.comboAttackList[0]);
        }
    }

    public override void ExcuseState()
    {
        if (!_isHitOP && !_isHitBlock && _runStateTime < stateData.moveTime)
        {
            Vector2 moveVector = _atkDirection * _atkSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(moveVector);
        }
        
        if (_atkSpeed > 0.1f)
        {
            // Speed falls by a fixed amount per second: spdMax 10 with friction 20 reaches 0.1
            // after about 0.5 s.
            _atkSpeed -= stateData.friction * Time.deltaTime;
        }

        _runStateTime += Time.deltaTime;
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        AtkReloadParam _param = reloadData as AtkReloadParam;
        _isHitOP = _param.isHitOP;
        _isHitBlock = _param.isHitBlock;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            // Without movement input, the state stays put after endTime.
            if (_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0)
                _parent.ChangeState(_parent.moveState);
        }
    }

    public override void ExitState()
    {
        if (_isHitOP && _parent.KI < _parent.currentPowerData.maxKI)
            _parent.RecoveryKI();
        _parent.SkeletonGhostFX.ghostingEnabled = false;
    }
}
