/*
 * Idle stance: plays the idle animation on entry, keeps turning toward the enemy, and leaves every
 * transition to the AI's IdleStateThinking on each check.
 */
using UnityEngine;

public class NPCIdleState : BasicState
{
	NpcControl _parent;
	public NPCIdleState(NpcControl fighter)
	{
		_stateID = StateID.IdleStateID;
		_parent = fighter;
	}

	public override void EnterState()
	{
        _parent.animator.Play(AnimationIndex.eAnimationIndex.IDLE, string.Empty);
    }

    public override void ExcuseState()
    {
        _parent.UpdateFacingEnemy();
    }

    public override void CheckNextState()
    {
        _parent.aiControl.IdleStateThinking();
    }

    public override void ExitState()
    {
		
	}
}
