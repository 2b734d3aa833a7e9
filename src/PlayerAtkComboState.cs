/*
 * Runs one step of a four-step melee combo for a PlayerControl, and each instance is tied to a
 * combo index that picks its AtkStateData and its animation. LoadData must run before EnterState,
 * which resets the timers, takes the attack direction and plays the step. ExcuseState lunges with
 * falling speed until moveTime, or until ReloadState reports a hit or block. CheckNextState chains
 * to the next step, lets the last step be cancelled, or returns to move or idle after endTime.
 */
using UnityEngine;

public class PlayerAtkComboState : BasicState
{
    int _comboIndex;
    PlayerControl _parent;

    public PlayerAtkComboState(PlayerControl fighter, int comboIndex)
    {
        this._stateID = StateID.AtkComboStateID;
        this._parent = fighter;
        this._comboIndex = comboIndex;
    }

    float _runStateTime;
    AtkStateData stateData;
    Vector2 _atkDirection = Vector2.zero;
    float _atkSpeed;

    bool _isHitOP = false;
    bool _isHitBlock  = false;
    public override void LoadData ()
    {
        // Indexes atkData by combo step, so the current power data needs an entry for each index
        // in use; stateData stays null until this runs.
        stateData = _parent.currentPowerData.atkData[_comboIndex];
    }
    public override void EnterState()
    {
        _runStateTime = 0;
        _atkSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _isHitBlock  = false;

        // Only indexes 0 to 3 play an animation; any other index still lunges and plays the attack
        // sound.
        if(_comboIndex == 0)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.ATK_COMBO_0,_parent.currentPowerData.comboAttackList[0]);
        }
        else if(_comboIndex == 1)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.ATK_COMBO_1,_parent.currentPowerData.comboAttackList[1]);
        }
        else if(_comboIndex == 2)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.ATK_COMBO_2,_parent.currentPowerData.comboAttackList[2]);
        }
        else if(_comboIndex == 3)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.ATK_COMBO_3,_parent.currentPowerData.comboAttackList[3]);
        }
       
        _parent.UpdateFacingEnemy();
        _parent.audioHandle.PlaySound(stateData.atkSound);

    }

    public override void ExcuseState()
    {
        // Once a hit or block is flagged, the lunge stays stopped because only EnterState clears
        // those flags.
        if(!_isHitOP && !_isHitBlock && _runStateTime < stateData.moveTime)
        {
            Vector2 moveVector = _atkDirection * _atkSpeed * Time.deltaTime;


            _parent.moveHandler.moveATK(moveVector);


            if (_atkSpeed > 0)
            {
                // Linear slowdown: with spdMax 600, friction 3000 and a 0.02 s frame, speed drops
                // by 60 to 540.
                _atkSpeed = _atkSpeed - stateData.friction * Time.deltaTime;
            }
            else
            {
                _atkSpeed = 0;
            }
        }
        else
            _parent.SkeletonGhostFX.ghostingEnabled = false;

        _runStateTime = _runStateTime + Time.deltaTime;
    }

    public override void ReloadState (ReloadStateParam reloadData)
    {
        // Expects an AtkReloadParam; for any other type the as-cast gives null.
        AtkReloadParam data = reloadData as AtkReloadParam;
        _isHitOP = data.isHitOP;
        _isHitBlock = data.isHitBlock;
    }
    public override void CheckNextState()
    {
        // endTime is tested first, so the chain window only exists while changeTime < run time <=
        // endTime.
        if(_runStateTime > stateData.endTime)
        {
            if (_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0)
                _parent.ChangeState(_parent.moveState);
            else
                _parent.ChangeState(_parent.idleState);
        }
        else if(_runStateTime > stateData.changeTime)
        {
            // Steps 0 to 2 chain forward on attack, while the final step can instead be cancelled
            // into block, charge or the ki move.
            if(_comboIndex < 3)
            {
                if(_parent.inputCtr.attack)
                {
                    _parent.ChangeState(_parent.atkComboState[_comboIndex + 1]);
                }
            }else
            {
                // block
                if(_parent.inputCtr.blockHold)
                {
                    _parent.ChangeState(_parent.blockState);
                }

                // charge 
                else if(_parent.inputCtr.charge)
                {
                    _parent.ChangeState(_parent.chargeEnergyState);
                }

                // ki
                else if(_parent.inputCtr.ki)
                {
                    // If the ki move can't be entered, nothing changes and the attack plays out.
                    if(_parent.normalMoveState.CanEnterState())
                        _parent.ChangeState(_parent.normalMoveState);
                }
            }
        }
    }

    public override void ExitState()
    {
        // Landing a hit refills ki through RecoveryKI, but only while ki is below the current
        // maximum.
        if(_isHitOP)
        {
            if(_parent.KI < _parent.currentPowerData.maxKI)
                _parent.RecoveryKI();
        }
        _parent.SkeletonGhostFX.ghostingEnabled = false;
    }
}
