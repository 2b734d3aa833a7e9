/*
 * Runs the NPC's single-projectile ultimate. Entry pays the KI cost and starts a cutscene, and the
 * first ExcuseState call spawns the projectile aimed at the opponent. Once projectile.timeCreate
 * passes, the cutscene ends and the skill starts. ReloadState either applies the losing hit,
 * returns to idle, or enters a contested phase in which the owner keeps pushing the projectile.
 * CheckNextState leaves to idle after endTime unless that phase is active. ExitState starts the
 * skill if it had not started and completes the AI task.
 */
using UnityEngine;

public class NPCUltimateMoveS1State : NPCUltimateMoveState
{
	private NpcControl _parent;
	private float _runStateTime;
	private UltimateMoveS1Data stateData;
	private bool isSpawnProjectile;
	private BaseSkill superSkill;
	private Vector3 atkDirection;
	private bool hitUltimateMove;
	private bool mIsStartSkill;
	private float _pushUltimateMoveSpd;
	public NPCUltimateMoveS1State(NpcControl fighter):base(fighter)
	{
		_stateID = StateID.UltimateMoveStateID;
		_parent = fighter;
	}
	public override void LoadData ()
	{
		stateData = _parent.currentPowerData.ultimateMoveS1Data;
	}
	public override void EnterState()
	{
        _parent.ForceFacingEnemy();
		_parent.KI -= stateData.kiCost;
		_parent.audioHandle.PlaySound (SoundIndex.FINAL_SKILL_CHARGE);
		_parent.animator.Play (AnimationIndex.eAnimationIndex.ULTIMATE_SKILL , stateData.animationName);
		atkDirection = _parent.GetOpDirection ();
		_runStateTime = 0;
		isSpawnProjectile = false;
		hitUltimateMove = false;
		mIsStartSkill = false;
		CameraFxHandle.I.StartSkillCutscene (_parent.transform);
	}
	public override void ReloadState (ReloadStateParam reloadData)
	{
		if (reloadData != null)
		{
			// The cast treats any non-null parameter as a SuperSkillReloadParam. The flags are
			// checked in the order lose, end, hit, so only the first true one acts.
			if ((reloadData as SuperSkillReloadParam).isLosehitFight)
			{
				InGameGUI.I.pushBtn.SetActive (false);
				_parent.OnGetHit (_parent.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE) , Vector3.zero);
			}else if ((reloadData as SuperSkillReloadParam).isEndSkill)
			{
				_parent.ChangeState (_parent.idleState);
			}else if ((reloadData as SuperSkillReloadParam).isHitSuperSkill)
			{
				hitUltimateMove = true;
				InGameGUI.I.pushBtn.SetActive (true);
			}
		}
	}
	public override void ExcuseState ()
	{
		
		// During the charge window the NPC can be dash-attacked, and the opponent is alerted only
		// on the frame this flag first turns true.
		if (_runStateTime < stateData.chargeEnergyTime)
		{
			
			if (!_parent.canBeDashAtk) {
				_parent._oppenent.AlertUltimateMove ();
			}

			_parent.canBeDashAtk = true;
		} else {
			_parent.canBeDashAtk = false;
		}
		if (!isSpawnProjectile)
		{
			_parent.audioHandle.PlaySound (SoundIndex.FINAL_SKILL_LAUNCH);
			Transform spawnedProj = _parent.effectSpam.SpawnPrefab (stateData.projectile.prefab);
			spawnedProj.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
			spawnedProj.right = (_parent._oppenent.transform.position - spawnedProj.position).normalized;
			superSkill = spawnedProj.GetComponent<BaseSkill> ();
			isSpawnProjectile = true;
			CameraFxHandle.I.ShakeNormalWithFlash ();
		}
		if (stateData.projectile.timeCreate < _runStateTime && !mIsStartSkill)
		{
			CameraFxHandle.I.EndSkillCutscene ();
			mIsStartSkill = true;
			superSkill.StartSkill (_parent);
		}
		if (hitUltimateMove)
		{
			// The wait field is not set on entry and starts at 0, so the first push comes after
			// one frame of countdown. Later pushes each wait a random 0 to 0.4 s.
			if (_pushUltimateMoveSpd < 0) {
				_pushUltimateMoveSpd = Random.Range (0, 0.4f);
				superSkill.OwnerPushSpeed (stateData.pushSpeed);
			} else {
				_pushUltimateMoveSpd -= Time.deltaTime;
			}
		}
		_runStateTime += Time.deltaTime;
	}
	public override bool CanEnterState ()
	{
		if (_parent.KI >= stateData.kiCost)
		{
			return true;
		}
		return false;
	}
	public override void ExitState ()
	{
		CameraFxHandle.I.EndSkillCutscene ();
		if (!mIsStartSkill && superSkill != null)
		{
			mIsStartSkill = true;
			superSkill.StartSkill (_parent);
		}
		_parent.canBeDashAtk = false;
		_parent.aiControl.CompleteTask ();

	}
	public override void CheckNextState ()
	{    
		if (!hitUltimateMove)
		{
			if (_runStateTime > stateData.endTime)
			{
				_parent.ChangeState (_parent.idleState);
			}
		}
	}
}
