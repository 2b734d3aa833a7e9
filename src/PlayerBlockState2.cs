/*
 * Holds the player's block. Entry plays the block animation, a reload turns to face the enemy, and
 * releasing the block button returns to idle.
 */
using UnityEngine;

public class PlayerBlockState2 : BasicState
{
    PlayerControl _parent;
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
    }

    public override void EnterState()
    {
        _parent.audioHandle.PlaySound(SoundIndex.JUMP);
        _parent.animator.Play(AnimationIndex.eAnimationIndex.BLOCK, string.Empty);
    }

    public override void CheckNextState()
    {
        if (!_parent.inputCtr.blockHold)
            _parent.ChangeState(_parent.idleState);
    }

    public override void ExitState()
    {
    }
}
