/*
 * Charges the player's ki while the charge button is held. The first update shows the charge
 * animation and aura, later updates add ki until maxKI, and exit hides the aura. At full ki on the
 * highest power level, the state only idles.
 */
using UnityEngine;
using AFramework;

public class PlayerChargeState : BasicState
{
    PlayerControl _parent;
    private bool isActiveCharge;
    private float waitTime ;
    private bool isMaxKi = false;
    public override void EnterState()
    {
        isMaxKi = false;
        isActiveCharge = false;
        if (_parent.KI >= _parent.currentPowerData.maxKI && _parent.isMaxPowerLevel)
        {
            isMaxKi = true;
            _parent.animator.Play(AnimationIndex.eAnimationIndex.IDLE, string.Empty);
        }
    }

    public override void CheckNextState()
    {
        // A block press during charging switches straight to the counter state; releasing
        // charge goes back to idle.
        if (_parent.inputCtr.blockPress)
            _parent.ChangeState(_parent.counterState);
        else if (!_parent.inputCtr.charge)
            _parent.ChangeState(_parent.idleState);
    }

    public override void ExcuseState()
    {
        // isActiveCharge makes this setup branch run once per entry, while waitTime keeps its
        // value across entries.
        if (!isMaxKi && !isActiveCharge && waitTime < 0.4f)
        {
            isActiveCharge = true;
            SingletonMono<CameraFxHandle>.I.ShakeShort();

            _parent.animator.Play(AnimationIndex.eAnimationIndex.CHARGE, string.Empty);
            _parent.effectSpam.ShowAuraTranform(false, Color.white);
            _parent.effectSpam.ShowAura(true, _parent.moveHandler.isGrounded, _parent.currentPowerData.kiColor);
            waitTime -= Time.deltaTime;
        }
        else if (!isMaxKi && isActiveCharge && _parent.KI < _parent.currentPowerData.maxKI)
        {
            // Ki grows at recoverySpd per second, so recoverySpd 20 over a 0.02 s frame adds 0.4.
            _parent.KI += Time.deltaTime * _parent.currentPowerData.chargeEnergyData.recoverySpd;
        }
    }

    public override void ExitState()
    {
        _parent.effectSpam.ShowAuraTranform(false, Color.white);
        _parent.effectSpam.ShowAura(false, true, Color.white);
    }
}
