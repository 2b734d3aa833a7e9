/*
 * Plays the death of a PlayerControl: on the ground it shows the dead pose and ground smash at
 * once. In the air it falls under gravity with a sideways drift and does the same on landing. Both
 * paths set InGameGUI's startShowDeadOne flag.
 */
using UnityEngine;
using AFramework;
public class PlayerDeadState : BasicState
{
    private PlayerControl _parent;

    float gravity = 900f;
    float friction = 300f;

    Vector2 _velocity = Vector2.zero;


    public PlayerDeadState(PlayerControl fighter) 
    {
        this._stateID = StateID.NullStateID;
        this._parent = fighter;
    }

    public override void EnterState()
    {
        if(_parent.moveHandler.isGrounded)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.DEAD,string.Empty);
            _parent.effectSpam.SpawnGroundSmashFX();

            _parent.UpdateFacingEnemy();
            _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
        else
        {
            _parent.SkeletonGhostFX.ghostingEnabled = true;
            _parent.animator.Play(AnimationIndex.eAnimationIndex.FALL,string.Empty);
            if(_parent.isFacingRight)
            {
                // The drift starts at 500, pointed away from the side the player faces.
                _velocity.x = -500f;
            }
            else
            {
                _velocity.x = 500f;
            }
        }
        
    }

    public override void ExcuseState()
    {
        // While airborne, gravity 900 lowers vertical speed by 18 per 0.02 s frame and the drift
        // is eased toward zero.
        if(!_parent.moveHandler.isGrounded)
        {
            // exuease fall
            _velocity.y -= gravity * Time.deltaTime;
            // The drift decays toward zero from either side, so a fall facing right drifts left.
            if (_velocity.x > 0)
            {
                _velocity.x = _velocity.x - friction * Time.deltaTime;
            }
            else
            {
                _velocity.x = Mathf.Min(0, _velocity.x + friction * Time.deltaTime);
            }

            _parent.moveHandler.move(_velocity * Time.deltaTime);

            // The velocity the move handler reports after moving replaces the local one, so
            // whatever it resolved carries into the next frame.
            _velocity = _parent.moveHandler.velocity;

        }
        
        // Landing repeats the grounded entry steps and also turns off the ghost trail started for
        // the fall.
        if(_parent.moveHandler.becameGroundedThisFrame)
        {
            _parent.SkeletonGhostFX.ghostingEnabled = false;
            _parent.animator.Play(AnimationIndex.eAnimationIndex.DEAD,string.Empty);
            _parent.effectSpam.SpawnGroundSmashFX();

            _parent.UpdateFacingEnemy();
            _parent.audioHandle.PlaySound(SoundIndex.GROUND_SMASH);
            SingletonMono<InGameGUI>.I.startShowDeadOne = true;
        }
    }


}
