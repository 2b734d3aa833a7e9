/*
 * Counter state for an NPC with two phases. EnterState starts the prepare phase with counterActive
 * false: the NPC lunges along its attack direction until moveTime, its speed decaying by friction
 * each frame, and the task ends after endTime. ReloadState switches to the active phase,
 * restarting the timer, playing the counter animation and facing the enemy. ExcuseState then
 * spawns each configured projectile and particle effect as its timeCreate passes, and after
 * counterTime the AI picks a follow-up. LoadData must run before EnterState, because it fetches
 * stateData and registers the prefabs.
 */
using UnityEngine;

public class NPCCounterState : BasicState
{
    NpcControl _parent;
    float _runStateTime;

    bool counterActive;

    Vector2 _counterDirection = Vector2.zero;
    float _counterSpeed;
    #region cal data
    CounterStateData stateData;
    int spawnProjectileIndex;
    int spawnFXIndex;
    /// <summary>
    /// Registers each particle and projectile prefab with the effect spawner so SpawnPrefab can
    /// hand out instances later.
    /// </summary>
    void AddPrefabs()
    {
        int max = stateData.particleFx.Length;
        for (int i = 0; i < max; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.particleFx[i].prefab, 1, 5);
        }
        max = stateData.projectile.Length;
        for (int i = 0; i < max; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.projectile[i].prefab, 1, 5);
        }
    }
    /// <summary>
    /// Places the effect at the configured offset from the NPC and points its right axis along the
    /// attack direction.
    /// </summary>
    void SpawnFX(int _index){
        Transform fx = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
        fx.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
        fx.right = _parent.GetAtkDirection();
    }
    #endregion
    
    public NPCCounterState(NpcControl fighter)
    {
        _stateID = StateID.CounterStateID;
        _parent = fighter;
    }
    public override void ReloadState(ReloadStateParam reloadData = null)
    {
        counterActive = true;
        _runStateTime = 0f;
        _parent.animator.Play(AnimationIndex.eAnimationIndex.COUNTER,string.Empty);
        _parent.ForceFacingEnemy();
        _parent.SkeletonGhostFX.ghostingEnabled = false;
    }

    public override void EnterState()
    {
        _parent.canCounterAtk = true;
        _parent.animator.Play(AnimationIndex.eAnimationIndex.COUNTER_PREPARE,string.Empty);
        _parent.SkeletonGhostFX.ghostingEnabled = true;
        _parent.audioHandle.PlaySound(SoundIndex.COUNTER);
        counterActive = false;
        _runStateTime = 0f;
        spawnProjectileIndex = 0;
        spawnFXIndex = 0;
        
        _counterSpeed = stateData.spd;
        _counterDirection =_parent.GetAtkDirection();
    }

    public override void ExcuseState()
    {
        if(counterActive){
            #region Cal skill
            int max = stateData.projectile.Length;
            for(int i =0;i<max;i++){
                // spawnProjectileIndex counts spawns so far; with times 0.1 and 0.3, at 0.2 entry
                // 0 fires and the count becomes 1, and at 0.35 entry 0 is skipped because 1 > 0
                // while entry 1 fires.
                if(stateData.projectile[i].timeCreate<_runStateTime 
                    && spawnProjectileIndex<=i){
                    SpawnProjectile(i);
                    spawnProjectileIndex++;
                }
            }
            max = stateData.particleFx.Length;
            for(int i =0;i<max;i++){
                if(stateData.particleFx[i].timeCreate<_runStateTime 
                    && spawnFXIndex<=i){
                    SpawnFX(i);
                    spawnFXIndex++;
                }
            }
            #endregion
        }else if(_runStateTime<stateData.moveTime){
            // The prepare phase lunges only while the timer is below moveTime.
            Vector2 moveVector =  _counterDirection* _counterSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(moveVector);
            // Friction multiplies the speed every frame, so with friction 0.9 the speed after
            // three frames is 0.729 of spd.
            _counterSpeed *= stateData.friction;
        }else{
            // Ghosting, turned on at entry, stays on during the lunge and goes off once moveTime
            // has passed.
            _parent.SkeletonGhostFX.ghostingEnabled = false;
        }
        // The timer advances after the checks, so the first frame of each phase runs with a time
        // of 0.
        _runStateTime += Time.deltaTime;
    }
    public override void CheckNextState()
    {
        if(counterActive){
            // Both phases share _runStateTime, which ReloadState resets, so counterTime is
            // measured from the switch to the active phase.
            if(_runStateTime>stateData.counterTime){
                _parent.aiControl.CounterThinging();
            }
        }else{
            if(_runStateTime>stateData.endTime){
                _parent.aiControl.EndCurrentTask();
            }
        }
              
    }

    public override void ExitState()
    {
        // Clears the counter flag set in EnterState so the NPC stops accepting counters once it
        // leaves this state.
        _parent.canCounterAtk = false;
        _parent.SkeletonGhostFX.ghostingEnabled = false;
    }
    void SpawnProjectile(int _index){
        Transform proj = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
        proj.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
        proj.right = _parent.GetAtkDirection();
        // The projectile's BaseSkill is started with this NPC as its owner right after being
        // placed and aimed.
        proj.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.counterStateData;
        AddPrefabs();
    }
}
