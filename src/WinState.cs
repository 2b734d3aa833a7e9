/*
 * Records a win and the fighter's HP in GameManager, then plays the win animation at once if
 * grounded, or lets the fighter fall under gravity and plays it on landing.
 */
using UnityEngine;

public class WinState : BasicState
{
    PlayerControl _parent;

    float gravity;
    Vector2 _velocity;
    public override void EnterState()
    {
        GameManager.I.isWin = true;
        GameManager.I.currentHP = _parent.HP;
        _parent.StopFacingEnemy();
        if (_parent.moveHandler.isGrounded)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.WIN, string.Empty);
        }
    }
    public override void ExcuseState()
    {
        if (!_parent.moveHandler.isGrounded)
        {
            // Example: gravity 20 at 0.05 s per frame lowers y by 1 each frame.
            _velocity.y -= gravity * Time.deltaTime;
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            _velocity = _parent.moveHandler.velocity;
        }
        else
        {
            if (_parent.moveHandler.becameGroundedThisFrame)
            {
                _parent.animator.Play(AnimationIndex.eAnimationIndex.WIN, string.Empty);
            }
        }
    }
}
