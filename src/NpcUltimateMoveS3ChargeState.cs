/*
 * Runs the NPC's S3 ultimate charge. Entry spends ki, faces the enemy, plays the push animation
 * with the data's animation name, starts the cutscene and spawns an optional charge aura. The
 * first update within chargeEnergyTime alerts the opponent and allows dash attacks, and any reload
 * or passing endTime goes to idle.
 */
using UnityEngine;
using AFramework;

public class NpcUltimateMoveS3ChargeState : BasicState
{
    NpcControl _parent;
    private float _runStateTime;
    UltimateMoveS3Data stateData;
    private Vector3 atkDirection;
    private bool isSpawnProjectile;
    public override void ExitState()
    {
        SingletonMono<CameraFxHandle>.I.EndSkillCutscene();
        _parent.canBeDashAtk = false;
        _parent.aiControl.CompleteTask();
        // Resets the S3 hit counter to 0 for the next use, whichever way the state ended.
        _parent.S3UltimateHitCounter = 0;
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveS3Data;
    }
    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.ULTIMATE_S3);
        _parent.animator.Play(AnimationIndex.eAnimationIndex.STR_ATK_0_PUSH,stateData.animationName);
        isSpawnProjectile = false;
        atkDirection = _parent.GetOpDirection();
        _runStateTime = 0;
        SingletonMono<CameraFxHandle>.I.StartSkillCutscene(_parent.transform);

        // The aura spawns only when a prefab is set. The instance is not kept, so exit leaves it
        // alone.
        if (stateData.chargeAuraPrefab.prefab != null)
        {
            Transform chargeAura = _parent.effectSpam.SpawnPrefab(stateData.chargeAuraPrefab.prefab);
            chargeAura.position = _parent.CalculatorSpawnPosition(stateData.chargeAuraPrefab.offset);
        }
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        _parent.ChangeState(_parent.idleState);
    }
    public override void ExcuseState()
    {
        // Gated on the flag so the alert fires once per use.
        if (_runStateTime < stateData.chargeEnergyTime && !_parent.canBeDashAtk)
        {
            _parent._oppenent.AlertUltimateMove();
            _parent.canBeDashAtk = true;
        }
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
            return true;
        return false;
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }
}
