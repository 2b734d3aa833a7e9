/*
 * Handles the charge button for a PlayerControl: at full ki it spends 50 ki to raise the power
 * level with a transform animation, and otherwise it winds up and then refills ki over time. A
 * countdown in waitTime gates both the start of refilling and the release-to-idle exit. isMaxKi
 * stops all per-frame charging once ki is full or the level can't rise further. Block, ki and
 * attack input can cancel at any time.
 */
using UnityEngine;
using AFramework;
public class PlayerChargeEnergyState : BasicState
{
    PlayerControl _parent;

    bool isActiveCharge;
    float waitTime;
    bool isMaxKi;
    public PlayerChargeEnergyState(PlayerControl fighter) 
    {
        this._stateID = StateID.ChargeEnergyStateID;
        this._parent = fighter;
    }

    public override void EnterState()
    {
        isMaxKi = false;
        // At full ki on the top power level nothing is charged and the player only shows the idle
        // pose.
        if(_parent.KI >= _parent.currentPowerData.maxKI)
        {
            if(_parent.isMaxPowerLevel)
            {
                isMaxKi = true;
                _parent.animator.Play(AnimationIndex.eAnimationIndex.IDLE,string.Empty);
            }
            else
            {
                _parent.KI -= 50f;
                _parent.PowerUpLevel();
                // kiColor and tranformTime are read after PowerUpLevel(), from whatever
                // currentPowerData holds by then.
                _parent.effectSpam.ShowAuraTranform(true,_parent.currentPowerData.kiColor);
                _parent.animator.Play(AnimationIndex.eAnimationIndex.TRANSFORM,string.Empty);
                _parent.audioHandle.PlaySound(SoundIndex.TRANSFORM);
                waitTime = _parent.currentPowerData.chargeEnergyData.tranformTime;
                isActiveCharge = false;
            }
            
        }
        else
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.CHARGE,string.Empty);
            waitTime = _parent.currentPowerData.chargeEnergyData.waitTime;
            isActiveCharge = false;
        }
        
    }

    public override void ExcuseState()
    {
        if(!isMaxKi)
        {
            if(!isActiveCharge)
            {
                // The test runs before the decrement, so refilling starts on the frame after
                // waitTime goes negative.
                if(waitTime < 0)
                {
                    isActiveCharge = true;
                    SingletonMono<CameraFxHandle>.I.ShakeShort();
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.CHARGE,string.Empty);
                    _parent.effectSpam.ShowAuraTranform(false,Color.white);
                    _parent.effectSpam.ShowAura(true,_parent.moveHandler.isGrounded,_parent.currentPowerData.kiColor);
                }
                waitTime -= Time.deltaTime;
            }
            else
            {
                if(_parent.KI < _parent.currentPowerData.maxKI)
                    _parent.KI += Time.deltaTime * _parent.currentPowerData.chargeEnergyData.recoverySpd;
                else
                {
                    // Reaching full ki drops the aura and idles while the state keeps waiting for
                    // input.
                    isMaxKi = true;
                    _parent.effectSpam.ShowAura(false,true,Color.white);
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.IDLE,string.Empty);
                }
            }
            
        }
        _parent.UpdateFacingEnemy();
        
    }

    public override void CheckNextState()
    {
        // block
        if(_parent.inputCtr.blockPress)
        {
            _parent.ChangeState(_parent.counterState);
        }

        // ki
        else if(_parent.inputCtr.ki)
        {
            if(_parent.ultimateMoveState.CanEnterState())
                _parent.ChangeState(_parent.ultimateMoveState);
        }
        // attack
        else if(_parent.inputCtr.attack)
        {
            _parent.ChangeState(_parent.superMoveState);
        }
        else if( !_parent.inputCtr.charge && waitTime < 0)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {
        _parent.effectSpam.ShowAuraTranform(false,Color.white);
        _parent.effectSpam.ShowAura(false,true,Color.white);
    }
}
