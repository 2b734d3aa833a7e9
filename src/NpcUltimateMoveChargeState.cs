/*
 * Runs the NPC's first ultimate. Entry spends ki, plays the charge animation, fixes the attack
 * direction and starts the skill cutscene. While the timer is below chargeEnergyTime the NPC can
 * be dash-attacked. Exit clears that flag, tells the AI the task is done, despawns any tracked
 * effects and ends the cutscene. Effects and the projectile come from pooled prefabs registered in
 * LoadData, and a reload carrying a lost push fight becomes a hit on this NPC.
 */
using UnityEngine;
using System.Collections.Generic;
using AFramework;
public class NpcUltimateMoveChargeState : BasicState
{
    NpcControl _parent;
    private float _runStateTime;
    UltimateMoveData stateData;
    /// <summary>
    /// Holds the prepare and aura instances that need a manual despawn. The aura list also holds
    /// the projectile.
    /// </summary>
    private List<Transform> prepareFxSpawn = new List<Transform>();
    private List<Transform> auraFxSpawn = new List<Transform>();

    private bool isSpawnProjectile;
    private int spawnPrepareFxIndex;
    private int spawnAuraFxIndex;
    private BaseSkill superSkill;

    private Vector3 atkDirection;
    private bool hitUltimateMove;

    private float _pushUltimateMoveSpd;
    /// <summary>
    /// The dash-attack flag is only set here while charging. It is cleared on exit, not when the
    /// charge window ends.
    /// </summary>
    public override void ExcuseState()
    {
        if (_runStateTime < stateData.chargeEnergyTime)
            _parent.canBeDashAtk = true;
    }

    public override void ExitState()
    {
        _parent.canBeDashAtk = false;
        _parent.aiControl.CompleteTask();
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
        SingletonMono<CameraFxHandle>.I.EndSkillCutscene();
    }

    private void SpawnAuraEffect(int _index)
    {
        Transform auraFx = _parent.effectSpam.SpawnPrefab(stateData.auraFx[_index].prefab);
        auraFx.position = _parent.CalculatorSpawnPosition(stateData.auraFx[_index].offset);
        auraFx.right = atkDirection;
        // Only effects that do not remove themselves are tracked for exit to despawn.
        if (!stateData.auraFx[_index].isAutoDestroy)
            auraFxSpawn.Add(auraFx);
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveData;
        AddPrefabs();
    }

    private void SpawnProjectile()
    {
        _parent.audioHandle.PlaySound(SoundIndex.EXCUSE_4);

        Transform skill = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        skill.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        skill.right = atkDirection;
        superSkill = skill.GetComponent<BaseSkill>();
        superSkill.StartSkill(_parent);
        // Only a KiBlast receives the ultimate's hit data and push speed; other skills keep their
        // own.
        if (superSkill is KiBlast)
            superSkill.SetHitData(HitDataIndexName.ULTIMATE_MOVE_0, _pushUltimateMoveSpd);
        if (!stateData.projectile.isAutoDestroy)
            auraFxSpawn.Add(skill);

        // The prepare effects end when the projectile fires. Clearing the list means exit will not
        // despawn them again.
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }

    public override void CheckNextState()
    {
        // While hitUltimateMove is set, the state does not return to idle on its own.
        if (!hitUltimateMove && _runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }
    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
            return true;
        return false;
    }
    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.EXCUSE_3);
        _parent.ForceFacingEnemy();
        _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_MOVE_1_3,stateData.animationName);
        // The direction is taken once on entry, so all effects and the projectile share it even if
        // the NPC moves.
        atkDirection = _parent.GetSkillDirection();
        _runStateTime = 0;
        spawnAuraFxIndex = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        hitUltimateMove = false;
        SingletonMono<CameraFxHandle>.I.StartSkillCutscene(_parent.transform);
    }

    private void SpawnPrepareEffect(int _index)
    {
        Transform prepareFx = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
        prepareFx.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
        prepareFx.right = atkDirection;
        if (!stateData.prepareFx[_index].isAutoDestroy)
            prepareFxSpawn.Add(prepareFx);
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        // A null reload does nothing. Otherwise it is read as a super-skill param, and only a lost
        // push fight has an effect.
        if (reloadData != null)
        {
            SuperSkillReloadParam param = reloadData as SuperSkillReloadParam;
            if (param.isLosehitFight)
            {
                // Hides the push button and applies the player's lose-fight hit data to this NPC.
                SingletonMono<InGameGUI>.I.pushBtn.SetActive(false);
                _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.LOSE_FIGHT_PLAYER), Vector3.zero);
            }
        }
    }

    private void AddPrefabs()
    {
        // Registers one pool for each effect entry and one for the projectile, so LoadData must
        // run before any spawn.
        for (int i = 0; i < stateData.prepareFx.Length; i++)
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 22);
        
        for (int i = 0; i < stateData.auraFx.Length; i++)
            _parent.effectSpam.AddNewPrefab(stateData.auraFx[i].prefab, 1, 22);

        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 1, 28);
    }
}
