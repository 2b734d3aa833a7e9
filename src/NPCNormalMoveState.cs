/*
 * Runs an NPC's basic attack. Entering the state spends KI, turns the NPC to the enemy, plays a
 * sound and one of two alternating hand animations. A per-frame timer then spawns a particle
 * effect and a projectile, each once, at their configured times. After the end time the AI control
 * decides what follows, and ResetMove restarts the same attack in place. LoadData must run before
 * entry, since it fills stateData and registers both prefabs with the effect spawner.
 */
using AFramework;
using Spine.Unity;
using UnityEngine;

public class NPCNormalMoveState : BasicState
{
    private NpcControl _parent;
    private bool isLeftHand;
    private float _runStateTime;
    private NormalMoveData stateData;
    private bool isSpawnParticle;
    private bool isSpawnProjectile;
    public void ResetMove()
    {
        // The hand flips first, so consecutive resets alternate between NORMAL_SKILL_0 and
        // NORMAL_SKILL_1; KI is deducted here without checking CanEnterState.
        isLeftHand = !isLeftHand;
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL);
        if (isLeftHand)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_SKILL_0);
        }
        else
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_SKILL_1);
        }
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0;
    }

    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL);
        // EnterState does not flip the hand but ExitState does, so a fresh field starts false and
        // the first attack plays NORMAL_SKILL_1.
        if (isLeftHand)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_SKILL_0);
        }
        else
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_SKILL_1);
        }
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0;
    }

    public override void ExcuseState()
    {
        // The timer advances before the checks, so a timeCreate of 0 still fires on the first
        // frame; the flags keep each spawn to once per cycle.
        _runStateTime += Time.deltaTime;

        if(_runStateTime> stateData.particleFx.timeCreate && !isSpawnParticle)
        {
            SpawnParticleFX();
            isSpawnParticle = true;
        }

        if(_runStateTime > stateData.projectile.timeCreate && !isSpawnProjectile)
        {
            SpawnProjectile();
            isSpawnProjectile = true;
        }
    }

    public override void CheckNextState()
    {
        if (_runStateTime> stateData.endTime)
        {


            _parent.aiControl.NormalMoveThinging();
        }
    }

    public override void ExitState()
    {
        isLeftHand = !isLeftHand;
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
        {
            return true;
        }
        return false;
    }

    public NPCNormalMoveState(NpcControl fighter)
    {
        _stateID = StateID.NormalMoveStateID;
        _parent = fighter;
    }

    void SpawnParticleFX()
    {
        Transform t = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
        t.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        // The direction is read at spawn time, so it follows any turn made since entry.
        t.right = _parent.GetSkillDirection();
    }

    void SpawnProjectile()
    {
        Transform t = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        t.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        t.right = _parent.GetSkillDirection();
        t.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.normalMoveData;
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 10);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 10);
    }
}
