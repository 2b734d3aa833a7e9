/*
 * Runs an NPC dash attack. EnterState starts a dash along the attack direction, and ExcuseState
 * pushes the fighter each frame at a decaying speed. ReloadState switches to the strike animation
 * and restarts the timer. CheckNextState then returns control to the AI, using a different call
 * depending on whether the strike phase was reached. LoadData must run before EnterState, which
 * reads stateData.
 */
using UnityEngine;

public class NPCSuperMoveState : BasicState
{
	private NpcControl _parent;
	private float _runStateTime;
	private float _pushSpeed;
	private bool _isHitOP;
	private Vector2 _atkDirection = Vector2.zero;
	private SuperMoveData stateData;
	public NPCSuperMoveState(NpcControl fighter)
	{
		_stateID = StateID.SuperMoveStateID;
		_parent = fighter;
	}
	public override void EnterState()
	{
		_runStateTime = 0;
		_pushSpeed = stateData.spdMax;
		_atkDirection = _parent.GetAtkDirection();
		_isHitOP = false;
		_parent.animator.Play (AnimationIndex.eAnimationIndex.SUPER_ATK_DASH);
		_parent.SkeletonGhostFX.ghostingEnabled = true;
		_parent.audioHandle.PlaySound (stateData.pushSound);
		CameraFxHandle.I.ShakeShort ();

	}
	public override void LoadData ()
	{
		stateData = _parent.currentPowerData.superMoveData;
	}

	public override void ReloadState (ReloadStateParam reloadData)
	{
		// Once this is set, ExcuseState stops pushing and CheckNextState times against endAtkTime
		// instead of endMoveTime.
		_isHitOP = true;
		_runStateTime = 0;
		_parent.SkeletonGhostFX.ghostingEnabled = false;
		_parent.animator.Play (AnimationIndex.eAnimationIndex.SUPER_ATK);
		_parent.audioHandle.PlaySound (stateData.atkSound);
	
	}
	public override void ExcuseState ()
	{
		if(!_isHitOP && _runStateTime < stateData.moveTime)
		{
			var resultPush = _atkDirection * _pushSpeed * Time.deltaTime;
			_parent.moveHandler.moveATK (resultPush);
			if (_pushSpeed > 0)
			{
				// Speed loses friction × speed × deltaTime each frame; for example, speed 10,
				// friction 5 and dt 0.02 give 10 − 1 = 9.
				_pushSpeed -= stateData.friction * _pushSpeed * Time.deltaTime;
			}else
			{
				_pushSpeed = 0;
			}
		} 
		else
		{
			_parent.SkeletonGhostFX.ghostingEnabled = false; 
		}
		_runStateTime += Time.deltaTime;
	}
	public override void CheckNextState ()
	{   
		if(_isHitOP)
		{
			if (_runStateTime > stateData.endAtkTime)
			{
				_parent.aiControl.StrongAtkThinging ();
			}
		}else
		{
			if (_runStateTime > stateData.endMoveTime) 
			{
				_parent.aiControl.EndCurrentTask ();
			}
		}
	}
	public override void ExitState ()
	{
		_parent.SkeletonGhostFX.ghostingEnabled = false;
	}
}
