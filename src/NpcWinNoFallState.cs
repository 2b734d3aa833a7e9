/*
 * Plays the NPC's win pose. If the NPC is airborne it first falls under gravity, and the WIN
 * animation starts on the frame it lands.
 */
using UnityEngine;

public class NpcWinNoFallState : BasicState
{
    NpcControl _parent;
    float gravity;
    private Vector2 _velocity;
    public override void EnterState()
    {
        AFramework.SingletonMono<GameManager>.I.isWin = false;
        _parent.StopFacingEnemy();

        if (_parent.moveHandler.isGrounded)
            _parent.animator.Play(AnimationIndex.eAnimationIndex.WIN, string.Empty);
    }

    public override void ExcuseState()
    {
        if (!_parent.moveHandler.isGrounded)
        {
            _velocity.y -= gravity * Time.deltaTime;
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            // Reading the handler's velocity back picks up any stop caused by collisions before
            // the next frame's gravity step.
            _velocity = _parent.moveHandler.velocity;
        }
        if (_parent.moveHandler.becameGroundedThisFrame)
            _parent.animator.Play(AnimationIndex.eAnimationIndex.WIN, string.Empty);
    }
}
