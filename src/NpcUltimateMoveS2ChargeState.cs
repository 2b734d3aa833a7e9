/*
 * Runs the NPC's S2 ultimate charge. Entry spends ki, plays the teleport-opposite animation,
 * starts the cutscene, spawns an optional charge aura and precomputes the projectile spacing. The
 * first update in the charge window alerts the opponent. Any reload, or passing endTime, returns
 * to idle, and exit clears the dash-attack flag and completes the AI task.
 */
using UnityEngine;
using AFramework;

public class NpcUltimateMoveS2ChargeState : BasicState
{
    NpcControl _parent;
    private float _runStateTime;
    UltimateMoveS2Data stateData;

    private int mNumSpawnedProjectile = 0;
    private float mDeltaTime;
    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
            return true;
        return false;
    }
    private Vector3 atkDirection;
    public override void ExitState()
    {
        SingletonMono<CameraFxHandle>.I.EndSkillCutscene();
        _parent.canBeDashAtk = false;
        _parent.aiControl.CompleteTask();
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        _parent.ChangeState(_parent.idleState);
    }
    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.ULTIMATE_S2);
        _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT_ATK_OPPOSITE,stateData.animationName);
        atkDirection = _parent.GetOpDirection();
        _runStateTime = 0;

        mNumSpawnedProjectile = 0;
        // Spreads the projectiles evenly from the first spawn time to endTime: endTime 3,
        // timeCreate 1 and numProjectile 5 give 2 / 4 = 0.5 s. With numProjectile 1 the float
        // division yields infinity or NaN instead of throwing.
        mDeltaTime = (stateData.endTime - stateData.projectile.timeCreate) / (stateData.numProjectile - 1);

        SingletonMono<CameraFxHandle>.I.StartSkillCutscene(_parent.transform);

        // The aura is optional and is not kept, so exit does not despawn it.
        if (stateData.chargeAuraPrefab.prefab != null)
        {
            Transform chargeAura = _parent.effectSpam.SpawnPrefab(stateData.chargeAuraPrefab.prefab);
            chargeAura.position = _parent.CalculatorSpawnPosition(stateData.chargeAuraPrefab.offset);
        }
    }

    public override void ExcuseState()
    {
        if (_runStateTime < stateData.chargeEnergyTime && !_parent.canBeDashAtk)
        {
            _parent._oppenent.AlertUltimateMove();
            _parent.canBeDashAtk = true;
        }
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveS2Data;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }
}
