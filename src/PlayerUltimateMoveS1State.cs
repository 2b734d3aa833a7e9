/*
 * Runs a single-beam ultimate. Entering spends KI, faces the enemy and starts a cutscene, and the
 * first ExcuseState call spawns one projectile aimed at the opponent's current position. After
 * projectile.timeCreate the cutscene ends and the skill starts; leaving earlier starts it from
 * ExitState instead. If ReloadState reports that the beams met, the time limit no longer applies
 * and screen taps push the beam, so only ReloadState's end or lose flags move the fighter on.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class PlayerUltimateMoveS1State : PlayerUltimateMoveState
{
    private PlayerControl _parent;
    private float _runStateTime;

    private UltimateMoveS1Data stateData;

    private bool isSpawnProjectile;
    private BaseSkill superSkill;
    private Vector3 atkDirection;
    private bool hitUltimateMove;
    /// <summary>
    /// True once superSkill.StartSkill has been called, so ExcuseState and ExitState between them
    /// start the skill at most once.
    /// </summary>
    bool mIsStartSkill;
    public PlayerUltimateMoveS1State(PlayerControl fighter) : base(fighter)
    {
        _stateID = StateID.UltimateMoveStateID;
        _parent = fighter;
    }
    
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveS1Data;
    }
    
    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_CHARGE);
        _parent.animator.Play(AnimationIndex.eAnimationIndex.ULTIMATE_SKILL,stateData.animationName);
        atkDirection = _parent.GetOpDirection();
        _runStateTime = 0;
        isSpawnProjectile = false;
        hitUltimateMove = false;
        mIsStartSkill = false;
        CameraFxHandle.I.StartSkillCutscene(_parent.transform);
    }
    
    public override void ReloadState(ReloadStateParam reloadData)
    {
        if (reloadData != null)
        {
            SuperSkillReloadParam data = reloadData as SuperSkillReloadParam;
            // The flags are checked in the order lose, end, hit, so only the first one that is set
            // takes effect.
            if (data.isLosehitFight)
            {
                InGameGUI.I.pushBtn.SetActive(false);
                _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE), Vector3.zero);
            }
            else if (data.isEndSkill)
            {
                _parent.ChangeState(_parent.idleState);
            }
            else if (data.isHitSuperSkill)
            {
                // Turns on push-by-tap in ExcuseState and switches off CheckNextState's timeout.
                hitUltimateMove = true;
                InGameGUI.I.pushBtn.SetActive(true);
            }
        }

    }
    
    public override void ExcuseState() 
    {
        
        if (_runStateTime < stateData.chargeEnergyTime)
        {
            // The alert fires only when canBeDashAtk goes from false to true; the flag is then
            // held true for the rest of chargeEnergyTime, so the alert fires once per charge.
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
        
        if (!isSpawnProjectile)
        {
            _parent.audioHandle.PlaySound(SoundIndex.FINAL_SKILL_LAUNCH);
            // spawn projectile
            var spawnedPrefab = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
            spawnedPrefab.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
            // Aims at where the opponent stands on this call, not along atkDirection.
            spawnedPrefab.right = (_parent._oppenent.transform.position - spawnedPrefab.position).normalized;
            superSkill = spawnedPrefab.GetComponent<BaseSkill>();
            isSpawnProjectile = true;
            CameraFxHandle.I.ShakeNormalWithFlash();
        }

        if (stateData.projectile.timeCreate < _runStateTime && !mIsStartSkill)
        {
            CameraFxHandle.I.EndSkillCutscene();
            mIsStartSkill = true;
            superSkill.StartSkill(_parent);
        }

        // While the beams clash, each tap on the screen pushes this beam.
        if (hitUltimateMove && _parent.inputCtr.screenTab)
        {
            superSkill.OwnerPushSpeed(stateData.pushSpeed);
        }
        
        _runStateTime += Time.deltaTime;
    }
    
    public override bool CanEnterState()
    {
        // Equal KI is enough: with KI 50 and kiCost 50 the move is allowed, and EnterState leaves
        // 0 KI.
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
        // Covers leaving before timeCreate, such as a lose or end flag arriving early, so the
        // spawned projectile still gets started.
        if (!mIsStartSkill && superSkill != null)
        {
            mIsStartSkill = true;
            superSkill.StartSkill(_parent);
        }
        MMVibrationManager.AndroidCancelVibrations();
    }

    public override void CheckNextState()
    {
        // While the beams clash, the time limit is ignored.
        if (!hitUltimateMove && _runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }
}
