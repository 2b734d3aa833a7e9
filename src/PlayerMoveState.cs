/*
 * Moves the player freely in two dimensions while movement input is held, smoothing velocity
 * toward the input, playing forward, back, up or down animations relative to facing, and spawning
 * ground FX on a cooldown. ExcuseState moves and then reads the resulting velocity back from
 * moveHandler, so the next frame's smoothing starts from what the movement actually produced.
 * CheckNextState leaves for block, charge, ki move, attack, dash or idle, in that priority order.
 */
using UnityEngine;

public class PlayerMoveState : BasicState
{
	// variable declaration
	PlayerControl _parent;

	Vector2 _velocity = Vector2.zero;
	private Vector2 moveSpeed;
	/// <summary>
	/// Cooldown for ground FX: they spawn only once it is below zero, and UpdateAnimation counts it
	/// down only while it is zero or more, so starting at 0 the first FX appears on the second
	/// grounded frame.
	/// </summary>
	private float timeSpamFX = 0;
	private float      smoothedMovementFactor = 20f; // How fast the player responds to movement input

	public PlayerMoveState(PlayerControl fighter)
	{
		_stateID = StateID.MoveStateID;
		_parent  = fighter;
	}

	public override void LoadData()
	{
		moveSpeed   = _parent.currentPowerData.moveSpd;
	}

	public override void EnterState()
	{
		// Starts from the current movement velocity so momentum carries over from the previous
		// state.
		_velocity = _parent.moveHandler.velocity;
	}

	public override void ExitState()
	{}

	void SpawmMoveBackFX()
	{
		if (_parent.moveHandler.isGrounded && timeSpamFX < 0f)
		{
			_parent.effectSpam.SpawnSmokeFX();
			timeSpamFX = 0.2f;
		}
	}
	void SpawmMoveForwardFX(bool isFlip)
	{
		if (_parent.moveHandler.isGrounded && timeSpamFX < 0f)
		{
			_parent.effectSpam.SpawnMoveFX(isFlip);
			timeSpamFX = 0.1f;
		}
	}
	
	private void UpdateAnimation()
	{
		// The larger input axis picks the animation; equal magnitudes count as horizontal, and
		// zero input on both axes plays nothing here.
		if (Mathf.Abs(_parent.inputCtr.moveX) >= Mathf.Abs(_parent.inputCtr.moveY))
		{
			if (_parent.inputCtr.moveX > 0f)
			{
				// Forward and back are relative to facing: pushing right while facing right is
				// forward, while facing left it is back.
				if (_parent.isFacingRight)
				{
					_parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_FORWARD);
					SpawmMoveForwardFX(false);

				}
				else
				{
					_parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_BACK);
					SpawmMoveBackFX();
				}
			}
			else if (_parent.inputCtr.moveX < 0f)
			{
				if (!_parent.isFacingRight)
				{
					_parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_FORWARD);
					SpawmMoveForwardFX(true);
				}
				else
				{
					_parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_BACK);
					SpawmMoveBackFX();
				}
			}
		}
		else
		{
			if (_parent.inputCtr.moveY > 0f)
			{
				_parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_UP);
			}
			else if(_parent.inputCtr.moveY < 0f)
			{
				// On the ground, pressing down plays the idle animation rather than MOVE_DOWN.
				if(_parent.moveHandler.isGrounded ) //Dưới mặt đất
				{
					_parent.animator.Play(AnimationIndex.eAnimationIndex.IDLE);
				}
				else
				{
					_parent.animator.Play(AnimationIndex.eAnimationIndex.MOVE_DOWN);
				}
			}
		}

		// Landing FX plays on the frame moveHandler reports becoming grounded, without using the
		// cooldown.
		if (_parent.moveHandler.becameGroundedThisFrame)
		{
			_parent.effectSpam.SpawnJumpFX();
		}

		if (timeSpamFX >= 0f)
		{
			timeSpamFX -= Time.deltaTime;
		}

	}

	public override void CheckNextState()
	{
		if (_parent.inputCtr.blockHold)
		{
			_parent.ChangeState(_parent.blockState);
			return;
		}

		
		
		if (_parent.inputCtr.charge)
		{
				_parent.ChangeState(_parent.chargeEnergyState);
				return;
		}

		if (_parent.inputCtr.ki)
		{
			// Returns even when the ki move cannot start, so a held ki input also skips the
			// attack, teleport and idle checks this frame.
			if(_parent.normalMoveState.CanEnterState())
				_parent.ChangeState(_parent.normalMoveState);
			return;
		}
		if (_parent.inputCtr.attack)
		{
				_parent.ChangeState(_parent.atkComboState[0]);
				return;
		}
		if (_parent.inputCtr.teleport)
		{
			
			if(_parent.dashState.CanEnterState())
				_parent.ChangeState(_parent.dashState);
			return;
		}

		// The player goes idle only when both axes are exactly zero.
		if (_parent.inputCtr.moveX == 0f && _parent.inputCtr.moveY == 0f)
		{
			_parent.ChangeState(_parent.idleState);
		}
	}

	public override void ExcuseState()
	{
		// With the factor 20 at 60 frames per second, each Lerp closes about a third of the gap to
		// the target speed per frame.
		_velocity.x = Mathf.Lerp(_velocity.x, _parent.inputCtr.moveX * moveSpeed.x, Time.deltaTime * smoothedMovementFactor);
		
		var opDirection = _parent.GetOpDirection();
		// When vertical input points the same way as GetOpDirection's y, the vertical target gets
		// 50 extra; for example moveY 1 with moveSpeed.y 100 aims for 150 instead of 100.
		if (opDirection.y < 0 && _parent.inputCtr.moveY < 0)
		{
			_velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);

		}  else if (opDirection.y > 0 && _parent.inputCtr.moveY > 0)
		{
			_velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * (moveSpeed.y + 50), Time.deltaTime * smoothedMovementFactor);

		}
		else
		{
			_velocity.y = Mathf.Lerp(_velocity.y, _parent.inputCtr.moveY * moveSpeed.y, Time.deltaTime * smoothedMovementFactor);

		}
		_parent.moveHandler.move(_velocity*Time.deltaTime);
		// Any change moveHandler made to the velocity during the move carries into the next
		// frame's Lerp.
		_velocity = _parent.moveHandler.velocity;
		
		_parent.UpdateFacingEnemy();
		
		
		UpdateAnimation();
	}
}
