/*
 * On entry, records the win and the fighter's HP on GameManager and stops facing the enemy. A
 * grounded fighter plays WIN at once. An airborne one plays MOVE_DOWN, falls under gravity in
 * ExcuseState, and switches to WIN on the frame it lands.
 */
using UnityEngine;

public class PlayerWinState : BasicState
{
    private PlayerControl _parent;
    private float gravity = 500;
    private Vector2 _velocity = Vector2.zero;
    public PlayerWinState(PlayerControl fighter)
    {
        _stateID = StateID.NullStateID;
        _parent = fighter;
    }

    public override void EnterState()
    {
        GameManager.I.isWin = true;
        GameManager.I.currentHP = _parent.HP;
        _parent.StopFacingEnemy();
        if(_parent.moveHandler.isGrounded)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.WIN);
        }
        else
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_DOWN);
        }
    }
    
    public override void ExcuseState()
    {
        if (!_parent.moveHandler.isGrounded)
        {
            _velocity.y -= gravity * Time.deltaTime;
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            // Re-reads velocity from the move handler after moving, so the handler's reported
            // velocity carries into the next call's fall.
            _velocity = _parent.moveHandler.velocity;
        }
        if (_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.WIN);
        }
    }
}
