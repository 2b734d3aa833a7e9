/*
 * Runs the NPC's ring ultimate. Entry pays KI and starts a cutscene with an optional charge aura.
 * Once projectile.timeCreate passes, ExcuseState fires all projectiles at once in a circle around
 * the spawn point. Each one is flagged as an S3 skill and carries 1/numProjectile of the
 * ULTIMATE_MOVE_0 hit data. The parent's S3UltimateHitCounter is cleared when the ring fires and
 * again on exit. Any ReloadState call, or endTime passing, returns to idle.
 */
using UnityEngine;

public class NPCUltimateMoveS3State : NPCUltimateMoveState
{
	private NpcControl _parent;
	private float _runStateTime;
	private UltimateMoveS3Data stateData;
	private Vector3 atkDirection = Vector3.zero;
	private bool isSpawnProjectile;
	public NPCUltimateMoveS3State(NpcControl fighter):base(fighter)
	{
		_stateID = StateID.UltimateMoveStateID;
		_parent = fighter;
	}
	public override void LoadData ()
	{
		stateData = _parent.currentPowerData.ultimateMoveS3Data;
	}
	public override void EnterState()
	{
        _parent.ForceFacingEnemy();
		_parent.KI -= stateData.kiCost;
		_parent.audioHandle.PlaySound (SoundIndex.FINAL_SKILL_CHARGE);
		_parent.animator.Play (AnimationIndex.eAnimationIndex.ULTIMATE_SKILL , stateData.animationName);
		isSpawnProjectile = false;
		atkDirection = _parent.GetOpDirection ();
		_runStateTime = 0;
		CameraFxHandle.I.StartSkillCutscene (_parent.transform);

		if (stateData.chargeAuraPrefab.prefab != null)
		{
			Transform spawnedEffect = _parent.effectSpam.SpawnPrefab (stateData.chargeAuraPrefab.prefab);
			spawnedEffect.position = _parent.CalculatorSpawnPosition(stateData.chargeAuraPrefab.offset);
		}
	}
	public override void ReloadState (ReloadStateParam reloadData)
	{
		_parent.ChangeState (_parent.idleState);
	}
	public override void ExcuseState ()
	{
		// Uses the same charge window as the other ultimates: the NPC is dash-attackable, and the
		// opponent is alerted once.
		if (_runStateTime < stateData.chargeEnergyTime)
		{
			if (!_parent.canBeDashAtk) {
				_parent._oppenent.AlertUltimateMove ();
			}

			_parent.canBeDashAtk = true;
		} else {
			_parent.canBeDashAtk = false;
		}
		// isSpawnProjectile limits the ring to a single volley per entry.
		if (stateData.projectile.timeCreate < _runStateTime && !isSpawnProjectile)
		{
			isSpawnProjectile = true;
			_parent.audioHandle.PlaySound (SoundIndex.FINAL_SKILL_LAUNCH);
			float angle = 0;
			_parent.S3UltimateHitCounter = 0;
			// Angles step by 360/numProjectile, starting from the entry attack direction; for
			// example, 4 projectiles sit at 0, 90, 180 and 270 degrees.
			for (int i = 0 ; i < stateData.numProjectile ; i ++)
			{
				Transform spawnedProj = _parent.effectSpam.SpawnPrefab (stateData.projectile.prefab);
				Vector3 dir = Quaternion.Euler(0, 0, angle) * atkDirection;
				dir.Normalize ();
				// Each projectile starts 5 units out from the zero-offset spawn point along its
				// own direction and faces outward.
				spawnedProj.position = _parent.CalculatorSpawnPosition(Vector3.zero) + dir * 5;
				spawnedProj.right = dir;
				spawnedProj.GetComponent<BaseSkill> ().StartSkill (_parent);
				spawnedProj.GetComponent<BaseSkill> ().SetHitData (HitDataIndexName.ULTIMATE_MOVE_0 , 1.0f / stateData.numProjectile);
				spawnedProj.GetComponent<BaseSkill> ().IsS3Skill = true;
				angle += 360.0f / stateData.numProjectile;
			}
			CameraFxHandle.I.EndSkillCutscene ();
			CameraFxHandle.I.ShakeShort ();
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
		_parent.canBeDashAtk = false;
		_parent.aiControl.CompleteTask ();
		_parent.S3UltimateHitCounter = 0;
	}
	public override void CheckNextState ()
	{    
		if (_runStateTime > stateData.endTime)
		{
			
			_parent.ChangeState (_parent.idleState);
		}
	}
}
