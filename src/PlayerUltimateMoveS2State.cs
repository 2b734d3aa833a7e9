/*
 * Fires a timed volley of projectiles. EnterState spends KI, starts the cutscene, may spawn a
 * charge aura, and spaces numProjectile launches evenly from projectile.timeCreate to endTime.
 * ExcuseState launches at most one projectile per call once its slot time has passed. Each
 * projectile flies along the direction fixed at entry and carries an equal share of
 * ULTIMATE_MOVE_0. CheckNextState moves to idle only after endTime has passed and every projectile
 * is out, and any ReloadState call ends the move at once.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class PlayerUltimateMoveS2State : PlayerUltimateMoveState
{
    private PlayerControl _parent;
    private float _runStateTime;

    private UltimateMoveS2Data stateData;
    private int mNumSpawnedProjectile;
    private float mDeltaTime;
    private Vector3 atkDirection;
    
    public PlayerUltimateMoveS2State(PlayerControl fighter) :base(fighter)
    {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;
    }

    public override void ExitState()
    {
        CameraFxHandle.I.EndSkillCutscene();
        _parent.canBeDashAtk = false;
        MMVibrationManager.AndroidCancelVibrations();
    }

    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_CHARGE);
        _parent.animator.Play(AnimationIndex.eAnimationIndex.ULTIMATE_SKILL, stateData.animationName);
        atkDirection = _parent.GetOpDirection();
        _runStateTime = 0;
        mNumSpawnedProjectile  = 0;
        // Gap between launches, so the first goes at timeCreate and the last at endTime: endTime
        // 2, timeCreate 0.5 and numProjectile 4 give 1.5 / 3 = 0.5, with slots at 0.5, 1.0, 1.5
        // and 2.0.
        mDeltaTime = (stateData.endTime - stateData.projectile.timeCreate) / (stateData.numProjectile - 1);
        CameraFxHandle.I.StartSkillCutscene(_parent.transform);

        if (stateData.chargeAuraPrefab.prefab != null)
        {
            var spawnedEffect = _parent.effectSpam.SpawnPrefab(stateData.chargeAuraPrefab.prefab);
            spawnedEffect.position = _parent.CalculatorSpawnPosition(stateData.chargeAuraPrefab.offset);
        }
    }
    
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveS2Data;
    }
    
    public override void ExcuseState()
    {
        if (_runStateTime < stateData.chargeEnergyTime)
        {
            if (!_parent.canBeDashAtk)
            {
                _parent._oppenent.AlertUltimateMove();
            }
            
            _parent.canBeDashAtk = true;
        }
        else
        {
            _parent.canBeDashAtk = false;
        }
        
        // The comparison is strict, so projectile k goes out on the first call after timeCreate +
        // k * mDeltaTime. If one long frame passes several slots, the missed ones follow one per
        // call.
        if (stateData.projectile.timeCreate + mDeltaTime * mNumSpawnedProjectile < _runStateTime
            && mNumSpawnedProjectile < stateData.numProjectile)
        {
            // Only the first launch ends the cutscene and plays the haptic, and the haptic also
            // depends on the vibration setting.
            if (mNumSpawnedProjectile == 0)
            {
                CameraFxHandle.I.EndSkillCutscene();
                if (DataManager.I.isVibrateOn)
                {
                    MMVibrationManager.Haptic(HapticTypes.LightImpact);
                }
            }
            _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);
            
            var spawnedProj = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
            if (stateData.randomPos)
            {
                // The vertical offset is scaled by a random factor from -1 to 2, so an offset.y of
                // 1 becomes a value between -1 and 2 before it is passed to
                // CalculatorSpawnPosition.
                spawnedProj.position = _parent.CalculatorSpawnPosition(new Vector3(stateData.projectile.offset.x, 
                    stateData.projectile.offset.y * Random.Range(-1f, 2f), stateData.projectile.offset.z));
            }
            else
            {
                spawnedProj.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
            }
            
            spawnedProj.right = atkDirection;
            spawnedProj.GetComponent<BaseSkill>().StartSkill(_parent);
            
            spawnedProj.GetComponent<BaseSkill>()
                .SetHitData(HitDataIndexName.ULTIMATE_MOVE_0, 1.0f / stateData.numProjectile);

            CameraFxHandle.I.ShakeShort();
            mNumSpawnedProjectile++;
        }

        _runStateTime += Time.deltaTime;
    }

    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
        {
            return true;
        }
        
        return false;
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        _parent.ChangeState(_parent.idleState);
    }

    public override void CheckNextState()
    {
    
        // Both conditions are needed, because the last slot falls at endTime and its launch only
        // happens on a call after endTime has passed.
        if (_runStateTime > stateData.endTime && mNumSpawnedProjectile >= stateData.numProjectile)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }
}
