/*
 * Plays the death sequence. If grounded on entry, it shows the dead pose, ground-smash effect and
 * sound at once and sets the GUI's startShowDeadOne flag. If airborne, it knocks the body away
 * from its facing and lets it fall under gravity and friction; landing then triggers the same
 * pose, effects and flag.
 */
using UnityEngine;

public class NPCDeadState : BasicState
{
	NpcControl _parent;

    float gravity = 900;
    float friction = 300;
    Vector2 _velocity = Vector2.zero;
    public NPCDeadState(NpcControl fighter)
	{
		_stateID = StateID.NullStateID;
		_parent = fighter;
	}

    public override void EnterState()
    {
        if (_parent.moveHandler.isGrounded)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.DEAD, string.Empty);
            _parent.effectSpam.SpawnGroundSmashFX();
            _parent.UpdateFacingEnemy();

            //Sound
            _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            AFramework.SingletonMono<InGameGUI>.I.startShowDeadOne = true;
            return;
        }

        _parent.SkeletonGhostFX.ghostingEnabled = true;
        _parent.animator.Play(AnimationIndex.eAnimationIndex.FALL, string.Empty);
        // Facing right sends the body left at 500, and facing left sends it right.
        if (_parent.isFacingRight)
        {
            _velocity.x = -500;
        }
        else
        {
            _velocity.x = 500;
        }
    }
    public override void ExcuseState()
    {
        if (!_parent.moveHandler.isGrounded)
        {
            //do gravity
            _velocity.y -= gravity * Time.deltaTime;

            //attempt to move left / right
            if (_velocity.x > 0)
            {
                _velocity.x -= friction * Time.deltaTime;
            }
            else
            {
                // Friction pulls x toward zero from either side, and Min stops the negative branch
                // from crossing into positive; from -500 at 300 per second, x reaches 0 after
                // about 1.67 s.
                _velocity.x = Mathf.Min(0, _velocity.x + friction * Time.deltaTime);
            }
            _parent.moveHandler.move(_velocity * Time.deltaTime);
            // Reading velocity back from moveHandler lets collisions during the move change the
            // next frame's arc.
            _velocity = _parent.moveHandler.velocity;
        }
        
        if (_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.SkeletonGhostFX.ghostingEnabled = false;
            _parent.animator.Play(AnimationIndex.eAnimationIndex.DEAD, string.Empty);
            _parent.effectSpam.SpawnGroundSmashFX();
            _parent.UpdateFacingEnemy();

            //Sound
            _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            AFramework.SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
    }
}
