/*
 * Holds a guard pose for a PlayerControl until the block button is released, then returns to idle.
 */
using UnityEngine;

public class PlayerBlockState : BasicState
{
    PlayerControl _parent;

    /// <summary>
    /// A reload while already blocking only turns the player to face the enemy again.
    /// </summary>
    public override void ReloadState (ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
    }
    public PlayerBlockState(PlayerControl fighter ) 
    {
        this._stateID = StateID.BlockStateID;
        this._parent = fighter;
    }

    public override void EnterState()
    {
        _parent.audioHandle.PlaySound(SoundIndex.JUMP);
        _parent.animator.Play(AnimationIndex.eAnimationIndex.BLOCK,string.Empty);
    }

    public override void CheckNextState()
    {
        if (!_parent.inputCtr.blockHold )
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ExitState()
    {
    }
}
