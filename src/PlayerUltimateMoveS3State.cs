/*
 * Fires a single ring of projectiles. EnterState spends KI, faces the enemy, starts the cutscene
 * and may spawn a charge aura. The first ExcuseState call after projectile.timeCreate spawns
 * numProjectile projectiles spread evenly around the fighter, each flagged as an S3 skill and
 * carrying an equal share of ULTIMATE_MOVE_0, then ends the cutscene. The fighter's
 * S3UltimateHitCounter is set to zero just before the ring spawns and again on exit.
 * CheckNextState returns to idle after endTime, and any ReloadState call does so at once.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class PlayerUltimateMoveS3State : PlayerUltimateMoveState
{
    private PlayerControl _parent;
    private float _runStateTime;

    private UltimateMoveS3Data stateData;
    private Vector3 atkDirection;
    private bool isSpawnProjectile;
    public PlayerUltimateMoveS3State(PlayerControl fighter) : base(fighter)
    {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;
    }


    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveS3Data;
    }
    
    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_CHARGE);
        _parent.animator.Play(AnimationIndex.eAnimationIndex.ULTIMATE_SKILL,stateData.animationName);
        isSpawnProjectile = false;
        atkDirection = _parent.GetOpDirection();
        _runStateTime = 0;
        CameraFxHandle.I.StartSkillCutscene(_parent.transform);
        
        if (stateData.chargeAuraPrefab.prefab != null)
        {
            var spawnedEffect = _parent.effectSpam.SpawnPrefab(stateData.chargeAuraPrefab.prefab);
            spawnedEffect.position = _parent.CalculatorSpawnPosition(stateData.chargeAuraPrefab.offset);
        }
    }
    
    public override void ReloadState(ReloadStateParam reloadData)
    {
        _parent.ChangeState(_parent.idleState);
    }

    public override void ExcuseState()
    {
        if (_runStateTime < stateData.chargeEnergyTime)
        {
            // The alert fires only on the false-to-true change of canBeDashAtk, so it fires once
            // per charge window.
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
        
        if (stateData.projectile.timeCreate < _runStateTime && !isSpawnProjectile)
        {
            isSpawnProjectile = true;
            
            _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);

            float curAngle = 0;
            _parent.S3UltimateHitCounter = 0;
            for (int i = 0; i < stateData.numProjectile; i++)
            {
                var spawnedProj = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
                // Rotates the attack direction fixed at entry about Z by curAngle. With
                // numProjectile 4 the angles are 0, 90, 180 and 270 degrees, so the first
                // projectile points along atkDirection.
                var dir = Quaternion.Euler(0, 0, curAngle) * atkDirection;
                dir.Normalize();
                
                // Each projectile starts 5 units out from the zero-offset spawn point along its
                // own direction, so the ring is centred on that point.
                spawnedProj.position = _parent.CalculatorSpawnPosition(Vector3.zero) + dir * 5f;
                spawnedProj.right = dir;
                spawnedProj.GetComponent<BaseSkill>().StartSkill(_parent);
                spawnedProj.GetComponent<BaseSkill>()
                    .SetHitData(HitDataIndexName.ULTIMATE_MOVE_0, 1.0f / stateData.numProjectile);
                
                spawnedProj.GetComponent<BaseSkill>().IsS3Skill = true;
                curAngle += 360f/stateData.numProjectile;
            }
            
            CameraFxHandle.I.EndSkillCutscene();
            CameraFxHandle.I.ShakeNormalWithFlash();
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

    public override void ExitState()
    {
        CameraFxHandle.I.EndSkillCutscene();
        _parent.canBeDashAtk = false;
        _parent.S3UltimateHitCounter = 0;
        MMVibrationManager.AndroidCancelVibrations();
    }

    public override void CheckNextState()
    {
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }
}
