/*
 * Block state for an NPC: entering plays the jump sound and the block animation, each frame counts
 * blockTime down, and once it goes negative the AI ends the current task.
 */
using UnityEngine;

public class NPCBlockState : BasicState
{
    NpcControl _parent;
    float blockTime;
    public NPCBlockState(NpcControl fighter)
    {
        _stateID = StateID.BlockStateID;
        _parent = fighter;
    }

    /// <summary>
    /// Only raises the remaining time, so a shorter request never cuts an ongoing block short; 0.5
    /// followed by 0.3 keeps 0.5.
    /// </summary>
    public void SetBlockTime(float time){
        if(blockTime<time){
            blockTime = time;
        }
    }
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        _parent.ForceFacingEnemy();
        _parent.aiControl.BlockStateThinking();
           
    }

    public override void EnterState()
    {
        _parent.audioHandle.PlaySound(SoundIndex.JUMP);
        _parent.animator.Play(AnimationIndex.eAnimationIndex.BLOCK);
        
    }

    public override void ExcuseState()
    {
        blockTime-=Time.deltaTime;
    }
    public override void CheckNextState()
    {
        if(blockTime<0f){
            _parent.aiControl.EndCurrentTask();
        }
    }

    public override void ExitState()
    {

    }
}
