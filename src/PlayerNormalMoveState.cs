/*
 * Runs a normal KI attack as a timed state. LoadData caches the power's move data and registers
 * pooled prefabs. EnterState pays the KI cost and resets the timer. ExcuseState then spawns the
 * particle and the projectile once each when their create times pass, and CheckNextState returns
 * to idle after endTime. Each exit flips which hand's animation the next use plays.
 */
using UnityEngine;

public class PlayerNormalMoveState : BasicState
{
    private PlayerControl _parent;
    private bool isLeftHand = false;
    private float _runStateTime;

    public PlayerNormalMoveState(PlayerControl fighter)
    {
        _stateID = StateID.NormalMoveStateID;
        _parent = fighter;
    }

    private NormalMoveData stateData;
    private bool isSpawnParticle;
    private bool isSpawnProjectile;

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.normalMoveData;
        // LoadData must run before CanEnterState or EnterState, because both read stateData.
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 10);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 10);
    }

    private void SpawnParticleFX()
    {
        Transform par = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
        par.transform.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        par.transform.right = _parent.GetOpDirection();
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;

        // The flags keep each spawn to once per entry. With timeCreate 0.2, the particle appears
        // on the first frame whose accumulated time exceeds 0.2.
        if (_runStateTime > stateData.particleFx.timeCreate
            && isSpawnParticle == false)
        {
            SpawnParticleFX();
            isSpawnParticle = true;
        }

        if (_runStateTime > stateData.projectile.timeCreate
            && isSpawnProjectile == false)
        {
            SpawnProjectile();
            isSpawnProjectile = true;
        }
    }

    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.NORMAL_SKILL);
        if (isLeftHand)
            _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_SKILL_0, string.Empty);
        else
            _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_SKILL_1, string.Empty);
        // Flags and timer are reset here rather than in ExitState, so every entry starts a fresh
        // timeline.
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0;
    }

    private void SpawnProjectile()
    {
        Transform proj = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        proj.transform.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        proj.transform.right = _parent.GetOpDirection();
        proj.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
            _parent.ChangeState(_parent.idleState);
    }

    public override void ExitState()
    {
        // Toggling on exit alternates NORMAL_SKILL_0 and NORMAL_SKILL_1 between consecutive uses.
        isLeftHand = !isLeftHand;
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
            return true;
        return false;
    }
}
