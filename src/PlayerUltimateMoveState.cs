/*
 * Drives the ultimate attack as a timed state on top of a pooled effect system. EnterState pays
 * KI, starts the cutscene and resets counters. Each ExcuseState frame flags the charge window for
 * dash attacks, spawns prepare and aura effects as their times pass, and fires the projectile
 * once. Effects that are not auto-destroyed are kept in two lists so they can be despawned:
 * prepare effects when the projectile launches, the rest on exit. ReloadState receives clash
 * results; during a clash, screen taps push the skill and the endTime exit is suspended.
 */
using System.Collections.Generic;
using UnityEngine;
using AFramework;
using MoreMountains.NiceVibrations;

public class PlayerUltimateMoveState : BasicState
{
    private PlayerControl _parent;
    private float _runStateTime;
    private UltimateMoveData stateData;
    private List<Transform> prepareFxSpawn;
    private List<Transform> auraFxSpawn;
    private bool isSpawnProjectile = false;
    private int spawnPrepareFxIndex;
    private int spawnAuraFxIndex;
    private Vector3 atkDirection;
    /// <summary>
    /// Set by ReloadState when the projectile hits an opposing super skill. While it is true, the
    /// timed exit is off and taps push the skill.
    /// </summary>
    private bool hitUltimateMove; 
    private BaseSkill superSkill;

    public PlayerUltimateMoveState(PlayerControl fighter)
    {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;
        prepareFxSpawn = new List<Transform>();
        auraFxSpawn = new List<Transform>();
    }

    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_CHARGE);
        _parent.animator.Play(AnimationIndex.eAnimationIndex.ULTIMATE_SKILL, stateData.animationName);
        // The direction is captured once, so every effect and the projectile share it even if the
        // fighter turns during the move.
        atkDirection = _parent.GetOpDirection();

        _runStateTime = 0;
        spawnAuraFxIndex = 0;
        spawnPrepareFxIndex = 0;
        isSpawnProjectile = false;
        hitUltimateMove = false;
        // Vibration runs only when the setting is on, and ExitState cancels it.
        if ((SingletonMono<DataManager>.I.isVibrateOn))
            MMVibrationManager.AndroidVibrate(10000, 1);
        SingletonMono<CameraFxHandle>.I.StartSkillCutscene(_parent.transform);
    }

    private void SpawnAuraEffect(int _index)
    {
        Transform newFx = _parent.effectSpam.SpawnPrefab(stateData.auraFx[_index].prefab);
        newFx.transform.position = _parent.CalculatorSpawnPosition(stateData.auraFx[_index].offset);
        newFx.transform.right = atkDirection;
        if (stateData.auraFx[_index].isAutoDestroy == false)
            auraFxSpawn.Add(newFx);
    }

    private void SpawnPrepareEffect(int _index)
    {
        Transform newFx = _parent.effectSpam.SpawnPrefab(stateData.prepareFx[_index].prefab);
        newFx.transform.position = _parent.CalculatorSpawnPosition(stateData.prepareFx[_index].offset);
        newFx.transform.right = atkDirection;
        if (stateData.prepareFx[_index].isAutoDestroy == false)
            prepareFxSpawn.Add(newFx);
    }

    private void SpawnProjectile()
    {
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);
        Transform proj = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        proj.transform.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        proj.transform.right = atkDirection;
        superSkill = proj.GetComponent<BaseSkill>();
        superSkill.StartSkill(_parent);
        // Using the cast as a condition relies on Unity's object-to-bool conversion, so only a
        // KiBlast projectile gets the ULTIMATE_MOVE_0 hit data.
        if (superSkill as KiBlast)
        {
            superSkill.SetHitData(HitDataIndexName.ULTIMATE_MOVE_0, 1f);
        }

        if (stateData.projectile.isAutoDestroy == false)
            auraFxSpawn.Add(proj);

        // Launching ends the preparation phase, so lingering prepare effects are returned to the
        // pool here.
        if (prepareFxSpawn.Count > 0)
        {
            _parent.effectSpam.DespawnPrefabs(prepareFxSpawn);
            prepareFxSpawn.Clear();
        }
    }

    public override void ExitState()
    {
        SingletonMono<CameraFxHandle>.I.EndSkillCutscene();

        _parent.canBeDashAtk = false;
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
        MMVibrationManager.AndroidCancelVibrations();
    }

    public override void ExcuseState()
    {
        if (_runStateTime < stateData.chargeEnergyTime)
        {
            // canBeDashAtk works as a latch: the opponent is alerted only on the first frame of
            // the charge window, and the flag stays true until chargeEnergyTime passes.
            if (_parent.canBeDashAtk == false)
                _parent._oppenent.AlertUltimateMove();
            _parent.canBeDashAtk = true;
        }
        else
            _parent.canBeDashAtk = false;

        //spawn  effect before attack
        int length = stateData.prepareFx.Length;
        // The counter plus the check "spawnPrepareFxIndex <= i" let each index spawn once, and
        // entries are expected in ascending timeCreate order. With times 0.1 and 0.5 at t=0.3,
        // index 0 spawns and the counter becomes 1; at t=0.6 index 0 fails 1<=0 and index 1
        // spawns. An earlier index with a later time would be skipped.
        for (int i = 0; i < length; i++)
        {
            if (stateData.prepareFx[i].timeCreate < _runStateTime
                && spawnPrepareFxIndex <= i)
            {
                SpawnPrepareEffect(i);
                spawnPrepareFxIndex++;
            }
        }

        //spawn aura fx
        length = stateData.auraFx.Length;
        for (int i = 0; i < length; i++)
        {
            if (stateData.auraFx[i].timeCreate < _runStateTime
                && spawnAuraFxIndex <= i)
            {
                SpawnAuraEffect(i);
                spawnAuraFxIndex++;
            }
        }

        //spawn projecttile
        if (stateData.projectile.timeCreate < _runStateTime
            && isSpawnProjectile == false)
        {
            SpawnProjectile();

            isSpawnProjectile = true;

            SingletonMono<CameraFxHandle>.I.ShakeNormalWithFlash();
            SingletonMono<CameraFxHandle>.I.EndSkillCutscene();
        }

        //can spam push button
        if (hitUltimateMove == true
            && _parent.inputCtr.screenTab == true)
        {
            superSkill.OwnerPushSpeed(stateData.pushSpeed);
            TrackingManager.I.TrackEvent("PUSH_BTN");
        }

        // The timer advances after the checks, so spawns compare against the time at the start of
        // this frame.
        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // During a clash the state can leave only through ReloadState.
        if (hitUltimateMove == false)
            if (_runStateTime > stateData.endTime)
                _parent.ChangeState(_parent.idleState);
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        if (reloadData != null)
        {
            // Flags are checked in the order lose, end, hit, so the first true one decides the
            // outcome.
            SuperSkillReloadParam superReloadData = reloadData as SuperSkillReloadParam;
            if (superReloadData.isLosehitFight == true)
            {
                //lose fight, play lose animation
                InGameGUI.I.pushBtn.SetActive(false);
                // Losing applies the ULTIMATE_MOVE_LOSE hit to this fighter with a zero direction.
                _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE), Vector3.zero);
            }
            else if (superReloadData.isEndSkill == true)
            {
                //super skill end
                _parent.ChangeState(_parent.idleState);
            }
            else if (superReloadData.isHitSuperSkill == true)
            {
                //can push super skill button
                hitUltimateMove = true;
                InGameGUI.I.pushBtn.SetActive(true);
            }
        }
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
            return true;
        return false;
    }

    private void AddPrefabs()
    {
        int length = stateData.prepareFx.Length;
        for(int i = 0; i < length; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.prepareFx[i].prefab, 1, 5);
        }

        length = stateData.auraFx.Length;
        for (int i = 0; i < length; i++)
        {
            _parent.effectSpam.AddNewPrefab(stateData.auraFx[i].prefab, 1, 5);
        }

        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 1, 1);
    }

    public override void LoadData()
    {
        // This must run before CanEnterState and EnterState, which read stateData and spawn the
        // prefabs registered here.
        stateData = _parent.currentPowerData.ultimateMoveData;
        AddPrefabs();
    }
}
