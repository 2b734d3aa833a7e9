/*
 * Runs an NPC's ultimate attack as a timed sequence. Entering the state spends KI, starts a camera
 * cutscene and fixes the attack direction. Each frame then spawns prepare and aura effects as
 * their times pass and launches the projectile once. Launching despawns the prepare effects, and
 * effects that do not destroy themselves are tracked and despawned on exit. ReloadState lets
 * outside code mark the projectile as hit, which turns on periodic pushes and keeps the end time
 * from closing the state; it can also end the state through idle or a losing hit. LoadData must
 * run before entry.
 */
using System.Collections.Generic;
using UnityEngine;
using AFramework;

public class NPCUltimateMoveState : BasicState
{
    private NpcControl _parent;
    private float _runStateTime;
    private UltimateMoveData stateData;
    private List<Transform> prepareFxSpawn;
    private List<Transform> auraFxSpawn;
    private bool isSpawnProjectile;
    private int spawnPrepareFxIndex;
    private int spawnAuraFxIndex;
    private Vector3 atkDirection;
    private bool hitUltimateMove;
    private float _pushUltimateMoveSpd;
    private BaseSkill superSkill;
    public override void ExcuseState()
    {
        // The NPC can be dash-attacked only during the charge window, before chargeEnergyTime.
        if (_runStateTime<stateData.chargeEnergyTime)
        {
            _parent.canBeDashAtk = true;
        }
        else
        {
            _parent.canBeDashAtk = false;
        }

        //Spawn prepare effect
        int size = stateData.prepareFx.Length;
        for (int i = 0; i < size; i++)
        {
            // The counter assumes the entries are ordered by timeCreate, and several can fire in
            // one frame. With times 0.1 and 0.2 at timer 0.3, i=0 spawns (counter 1), then i=1
            // passes 1<=1 and spawns (counter 2).
            if (stateData.prepareFx[i].timeCreate < _runStateTime && spawnPrepareFxIndex <= i)
            {
                SpawnPrepareEffect(i);
                spawnPrepareFxIndex++;

            }

        }



        //Spawn aura effect
        size = stateData.auraFx.Length;
        for (int i = 0; i < size; i++)
        {
            if (stateData.auraFx[i].timeCreate < _runStateTime && spawnAuraFxIndex <= i)
            {
                SpawnAuraEffect(i);
                spawnAuraFxIndex++;

            }

        }

        //Spawn Ultimate move
        if (stateData.projectile.timeCreate < _runStateTime && !isSpawnProjectile)
        {
            CameraFxHandle.I.ShakeNormalWithFlash();
            CameraFxHandle.I.EndSkillCutscene();
            SpawnProjectile();
            isSpawnProjectile = true;
        }
        if (hitUltimateMove)
        {
            // Pushes come at random intervals: once the countdown drops below zero it calls
            // OwnerPushSpeed and restarts from a value between 0 and 0.4 s. The field starts at 0,
            // so the first push waits until the countdown goes negative.
            if (_pushUltimateMoveSpd < 0)
            {
                _pushUltimateMoveSpd = Random.Range(0f, 0.4f);
                superSkill.OwnerPushSpeed(stateData.pushSpeed);
            }
            else
            {
                _pushUltimateMoveSpd -= Time.deltaTime;

            }
        }


        // The timer advances after the checks, so on the entry frame it is 0 and no timeCreate
        // passes, not even one of 0.
        _runStateTime += Time.deltaTime;

    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveData;
        AddPrefabs();
    }

    public NPCUltimateMoveState(NpcControl fighter)
    {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;

        prepareFxSpawn = new List<Transform>();
        auraFxSpawn = new List<Transform>();
    }

    void SpawnProjectile()
    {
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);
        Transform t = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        t.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        // This uses the direction fixed at entry, so every effect and the projectile share it.
        t.right = atkDirection;
        superSkill = t.GetComponent<BaseSkill>();
        superSkill.StartSkill(_parent);
        if ((superSkill as KiBlast))
        {
            superSkill.SetHitData(HitDataIndexName.ULTIMATE_MOVE_0, 1f);
        }

        

        // A projectile that does not destroy itself goes into the aura list so that ExitState
        // removes it.
        if (!stateData.projectile.isAutoDestroy)
        {
            auraFxSpawn.Add(t);

        }

        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();

        }
    }
    public override void CheckNextState()
    {
        // While the projectile is marked as hit, only ReloadState ends the state.
        if (!hitUltimateMove && _runStateTime> stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);

        }
    }

    public override void ExitState()
    {
        _parent.canBeDashAtk = false;
        // Tells the AI its task is done on every exit, whichever path led here.
        _parent.aiControl.CompleteTask();
        if (auraFxSpawn.Count > 0)
        {
            _parent.effectSpam .DespawnPrefabs(auraFxSpawn);
            auraFxSpawn.Clear();
        }
        if (prepareFxSpawn.Count> 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();

        }
        CameraFxHandle.I.EndSkillCutscene();
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
        {
            return true;
        }
        return false;
    }

    private void AddPrefabs()
    {
        //Spawn prepare effect
        int size = stateData.prepareFx.Length;
        for (int i = 0; i < size; i++)
        {
            // Registers every prefab before use, so SpawnPrefab calls during the state draw from
            // the spawner.
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 5);

        }



        //Spawn aura effect
        size = stateData.auraFx.Length;
        for (int i = 0; i < size; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.auraFx[i].prefab, 1, 5);

        }

        //Spawn Ultimate move
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 1, 1);

    }


    private void SpawnAuraEffect(int _index)
    {
        Transform t = _parent.effectSpam.SpawnPrefab(stateData.auraFx[_index].prefab);
        t.position = _parent.CalculatorSpawnPosition(stateData.auraFx[_index].offset);
        t.right = atkDirection;


        if (!stateData.auraFx[_index].isAutoDestroy)
        {
            auraFxSpawn.Add(t);

        }
    }

    private void SpawnPrepareEffect(int _index)
    {
        Transform t = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
        t.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
        t.right = atkDirection;


        if (!stateData.prepareFx[_index].isAutoDestroy)
        {
            prepareFxSpawn.Add(t);

        }
    }
    public override void ReloadState(ReloadStateParam reloadData)
    {
        if (reloadData != null)
        {
            // Expects a SuperSkillReloadParam; the flags are checked in order, so a lose result
            // wins over end and hit.
            SuperSkillReloadParam param = reloadData as SuperSkillReloadParam;
            if (param.isLosehitFight)
            {
                InGameGUI.I.pushBtn.SetActive(false);
                _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE), Vector3.zero);
            }
            else if (param.isEndSkill)
            {
                _parent.ChangeState(_parent.idleState);
            }
            else if (param.isHitSuperSkill)
            {
                hitUltimateMove = true;
            }
        }
    }

    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_CHARGE);
        _parent.ForceFacingEnemy();
        _parent.animator.Play(AnimationIndex.eAnimationIndex.ULTIMATE_SKILL, stateData.animationName);
        // Captured once, so later turning does not change where the effects and the projectile
        // point.
        atkDirection = _parent.GetSkillDirection();
        _runStateTime = 0;
        spawnAuraFxIndex = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        hitUltimateMove = false;
        CameraFxHandle.I.StartSkillCutscene(_parent.transform);

    }
}
