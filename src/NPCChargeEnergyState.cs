/*
 * Charges KI or transforms, chosen on entry. With full KI at max power level it just idles. With
 * full KI below that level it spends 50 KI, powers up and shows the transform aura for
 * tranformTime. Otherwise it plays the charge animation for waitTime, then ExcuseState switches to
 * the charging aura and fills KI at recoverySpd per second until maxKI. CheckNextState passes
 * isMaxKi to the AI each time, so leaving the state is the AI's decision.
 */
using UnityEngine;

public class NPCChargeEnergyState : BasicState
{
    NpcControl _parent;
    
    bool isActiveCharge = false;
    float waitTime = 0;
    bool isMaxKi = false;
    public NPCChargeEnergyState(NpcControl fighter)
    {
        _stateID = StateID.ChargeEnergyStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        isMaxKi = false;
        if(_parent.KI >= _parent.currentPowerData.maxKI)
        {
            if(_parent.isMaxPowerLevel)
            {
                isMaxKi = true;
                _parent.animator.Play(AnimationIndex.eAnimationIndex.IDLE, string.Empty);
                return;
            }

            //Power Up
            _parent.KI -= 50;
            _parent.PowerUpLevel();
            _parent.effectSpam.ShowAuraTranform(true, _parent.currentPowerData.kiColor);
            _parent.animator.Play(AnimationIndex.eAnimationIndex.TRANSFORM, string.Empty);

            //Sound
            _parent.audioHandle.PlaySound(SoundIndex.TRANSFORM);
            waitTime = _parent.currentPowerData.chargeEnergyData.tranformTime;
            isActiveCharge = false;
        }
        else
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.CHARGE, string.Empty);
            waitTime = _parent.currentPowerData.chargeEnergyData.waitTime;
            isActiveCharge = false;
        }
    }


    public override void ExcuseState()
    {
        if (!isMaxKi)
        {
            if (!isActiveCharge)
            {
                // The test is strict: with waitTime 0.5, charging starts on the first frame after
                // more than 0.5 s has been counted down.
                if (waitTime < 0)
                {
                    isActiveCharge = true;
                    AFramework.SingletonMono<CameraFxHandle>.I.ShakeShort();
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.CHARGE, string.Empty);
                    _parent.effectSpam.ShowAuraTranform(false, Color.white);
                    _parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);
                }
                waitTime -= Time.deltaTime;
            }
            else
            {
                if(_parent.KI < _parent.currentPowerData.maxKI)
                {
                    // With recoverySpd 20 and maxKI 100, filling from empty takes about 5 s.
                    _parent.KI += Time.deltaTime * _parent.currentPowerData.chargeEnergyData.recoverySpd;
                }
                else
                {
                    isMaxKi = true;
                    _parent.effectSpam.ShowAura(false, true, Color.white);
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.IDLE, string.Empty);
                }
            }
        }
        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        _parent.aiControl.ChargeEnergyStateThinking(isMaxKi);
    }

    public override void ExitState()
    {
        // Both auras are hidden whichever entry branch ran, since either may still be showing.
        _parent.effectSpam.ShowAuraTranform(false, Color.white);
        _parent.effectSpam.ShowAura(false, true, Color.white);
    }
}
