/*
 * Runs a fighter's ultimate move: CanEnterState checks KI, EnterState pays it and starts
 * animation, sound, vibration and a camera cutscene, and ExitState ends the cutscene and despawns
 * tracked effects. Each frame, ExcuseState warns the opponent once the timer drops below the
 * charge time, and CheckNextState returns to idle after endTime unless a hit is flagged.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UltimateMoveState : BasicState
{
    /// <summary>
    /// No constructor here sets it; every method here dereferences it.
    /// </summary>
    PlayerControl _parent;
    float _runStateTime;
    UltimateMoveData stateData;
    List<Transform> prepareFxSpawn;
    List<Transform> auraFxSpawn;
    bool isSpawnProjectile = false;
    int spawnPrepareFxIndex = 0;
    int spawnAuraFxIndex = 0;
    Vector3 atkDirection;
    bool hitUltimateMove = false;
    BaseSkill superSkill;

    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.HIT_2);
        _parent.animator.Play(AnimationIndex.eAnimationIndex.ULTIMATE_MOVE, stateData.animationName);
        // Captured once, so every later spawn points this way even if the fighter turns.
        atkDirection = _parent.GetOpDirection();
        _runStateTime = 878f;
        spawnAuraFxIndex = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        hitUltimateMove = false;
        if (DataManager.I.isVibrateOn)
        {
            MoreMountains.NiceVibrations.MMVibrationManager.AndroidVibrate(-1221L, 1);
        }
        CameraFxHandle.I.StartSkillCutscene(_parent.transform);
    }

    public override void ExitState()
    {
        CameraFxHandle.I.EndSkillCutscene();
        _parent.canBeDashAtk = false;
        // Only tracked effects are despawned; clearing the lists keeps the next entry from
        // despawning them again.
        if (auraFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(auraFxSpawn);
            auraFxSpawn.Clear();
        }
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
        MoreMountains.NiceVibrations.MMVibrationManager.AndroidCancelVibrations();
    }

    public override void ExcuseState()
    {
        if (_runStateTime < stateData.chargeEnergyTime)
        {
            // canBeDashAtk acts as a one-shot latch, so the opponent is alerted on the first frame
            // the timer is below chargeEnergyTime, not every frame, until ExitState clears it.
            if (_parent.canBeDashAtk == false)
            {
                _parent._oppenent.AlertUltimateMove();
                _parent.canBeDashAtk = true;
            }
        }
    }

    public override void CheckNextState()
    {
        // A flagged hit holds the state, even past endTime, until something else changes it.
        if (hitUltimateMove == true)
            return;

        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        if (reloadData != null)
        {
            // Any non-null reload data is treated as a SuperSkillReloadParam; on a lost fight it
            // hides the push button and applies the deliver hit to this fighter.
            var param = reloadData as SuperSkillReloadParam;
            if (param.isLosehitFight)
            {
                InGameGUI.I.pushBtn.SetActive(false);
                _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.SAYAN4_ULTIMATE_MOVE_DELIVER2), Vector3.zero);
            }
        }
    }

    public override bool CanEnterState()
    {
        // Example: KI 100 and kiCost 100 allows entry, and EnterState then leaves KI at 0.
        if (_parent.KI >= stateData.kiCost)
            return true;
        return false;
    }

    private void SpawnProjectile()
    {
        _parent.audioHandle.PlaySound(SoundIndex.HIT_3);
        var blast = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        blast.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        blast.right = atkDirection;
        superSkill = blast.GetComponent<BaseSkill>();
        superSkill.StartSkill(_parent);
        if (superSkill is KiBlast)
        {
            superSkill.SetHitData(HitDataIndexName.ULTIMATE_MOVE_0, -691f);
        }

        // Persistent projectiles join auraFxSpawn so ExitState despawns them with the aura
        // effects.
        if (stateData.projectile.isAutoDestroy == false)
            auraFxSpawn.Add(blast);

        // Prepare effects are removed once the projectile is out.
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }

    private void SpawnAuraEffect(int _index)
    {
        var effect = _parent.effectSpam.SpawnPrefab(stateData.auraFx[_index].prefab);
        effect.position = _parent.CalculatorSpawnPosition(stateData.auraFx[_index].offset);
        effect.right = atkDirection;
        
        // Self-destroying effects are left untracked; only persistent ones are kept for ExitState.
        if (stateData.auraFx[_index].isAutoDestroy)
            return;

        auraFxSpawn.Add(effect);
    }

    private void SpawnPrepareEffect(int _index)
    {
        var effect = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
        effect.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
        effect.right = atkDirection;
        
        if (stateData.prepareFx[_index].isAutoDestroy)
            return;

        prepareFxSpawn.Add(effect);
    }

    public override void LoadData()
    {
        // The other methods read stateData, so this must run before them; AddPrefabs follows once
        // it is set.
        stateData = _parent.currentPowerData.ultimateMoveData;
        AddPrefabs();
    }
}
