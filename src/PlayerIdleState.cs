/*
 * Idle stance for a PlayerControl: it keeps facing the enemy, and each check turns the first
 * matching input into a state change.
 */
using UnityEngine;

public class PlayerIdleState : BasicState
{
    private PlayerControl _parent;

    public PlayerIdleState(PlayerControl fighter)
    {
        this._stateID = StateID.IdleStateID;
        this._parent = fighter;
    }

    /// <summary>
    /// Priority is block, charge, ki, attack, move, teleport; a pressed ki whose move can't be
    /// entered still masks attack, move and teleport for that check.
    /// </summary>
    public override void CheckNextState()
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
            if(_parent.normalMoveState.CanEnterState())
                _parent.ChangeState(_parent.normalMoveState);
        }
         // attack
        else if(_parent.inputCtr.attack)
        {
           // Attacks from idle always start at combo step 0.
           _parent.ChangeState(_parent.atkComboState[0]);
        }
        // move
        else if(_parent.inputCtr.moveX != 0 || _parent.inputCtr.moveY != 0 )
        {
            _parent.ChangeState(_parent.moveState);
        }
        // dash
        else if(_parent.inputCtr.teleport )
        {
            // Teleport is refused when the dash can't be entered, for example with too little ki.
            if(_parent.dashState.CanEnterState())
                _parent.ChangeState(_parent.dashState);
        }
    }

    public override void EnterState()
    {
        _parent.animator.Play(AnimationIndex.eAnimationIndex.IDLE,string.Empty);
    }

    public override void ExcuseState()
    {
        _parent.UpdateFacingEnemy();
    }

    public override void LoadData ()
    {
    }

    public override void ExitState()
    {
    }
}
