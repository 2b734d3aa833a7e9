/*
 * Plays the NPC's victory. A grounded fighter goes straight to the win animation, while an
 * airborne one falls under gravity and switches to it on landing. Entry clears GameManager's isWin
 * flag.
 */
using UnityEngine;

public class NPCWinState : BasicState
{
	private NpcControl _parent;
	private float gravity = 500;
	private Vector2 _velocity = Vector2.zero;
	public NPCWinState(NpcControl fighter)
	{
		_stateID = StateID.NullStateID;
		_parent = fighter;
	}
	public override void EnterState()
	{
		GameManager.I.isWin = false;
		_parent.StopFacingEnemy ();
		if (_parent.moveHandler.isGrounded) {
			_parent.animator.Play (AnimationIndex.eAnimationIndex.WIN);
		} else {
			_parent.animator.Play (AnimationIndex.eAnimationIndex.MOVE_DOWN);
		}
	}
	public override void ExcuseState ()
	{
		if (!_parent.moveHandler.isGrounded)
		{
			// While airborne, gravity lowers vertical speed by 500 units/s², for example by 10
			// units/s at 0.02 s per frame.
			_velocity.y -= gravity * Time.deltaTime;
			_parent.moveHandler.move(_velocity * Time.deltaTime);
			_velocity = _parent.moveHandler.velocity; // this can figure out how nuch the velocity change after move per frame
		}
		if (_parent.moveHandler.becameGroundedThisFrame)
		{
			_parent.animator.Play (AnimationIndex.eAnimationIndex.WIN);
		}


	}


}
