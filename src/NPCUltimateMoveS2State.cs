/*
 * Runs the NPC's barrage ultimate. Entry pays KI, starts a cutscene and an optional charge aura,
 * and works out the spacing between shots. ExcuseState then fires numProjectile projectiles at
 * evenly spaced times along the direction fixed at entry. Each shot carries 1/numProjectile of the
 * ULTIMATE_MOVE_0 hit data, splitting the damage across the barrage. The state returns to idle
 * after endTime once every shot has gone, or at once on any ReloadState call.
 */
using UnityEngine;

public class NPCUltimateMoveS2State : NPCUltimateMoveState
{
	private NpcControl _parent;
	private float _runStateTime;
	private UltimateMoveS2Data stateData;
	private int mNumSpawnedProjectile;
	private float mDeltaTime;
	private Vector3 atkDirection = Vector3.zero;
	public NPCUltimateMoveS2State(NpcControl fighter):base(fighter)
	{
		_stateID = StateID.UltimateMoveStateID;
		_parent = fighter;
	}
	public override bool CanEnterState ()
	{
		if (_parent.KI >= stateData.kiCost)
		{
			return true;
		}
		return false;
	}
	public override void LoadData ()
	{
		stateData = _parent.currentPowerData.ultimateMoveS2Data;
	}
	public override void ReloadState (ReloadStateParam reloadData)
	{
		_parent.ChangeState (_parent.idleState);
	}
	public override void EnterState()
	{
        _parent.ForceFacingEnemy();
		_parent.KI -= stateData.kiCost;
		_parent.audioHandle.PlaySound (SoundIndex.FINAL_SKILL_CHARGE);
		_parent.animator.Play (AnimationIndex.eAnimationIndex.ULTIMATE_SKILL , stateData.animationName);
		atkDirection = _parent.GetOpDirection ();
		_runStateTime = 0;
		mNumSpawnedProjectile = 0;
		// Spreads the shots from timeCreate to endTime. For example, timeCreate 1, endTime 3 and
		// numProjectile 5 give 0.5 s, so shots fire at 1, 1.5, 2, 2.5 and 3.
		mDeltaTime = (stateData.endTime - stateData.projectile.timeCreate) / (stateData.numProjectile - 1);
		CameraFxHandle.I.StartSkillCutscene (_parent.transform);
		if (stateData.chargeAuraPrefab.prefab != null)
		{
			Transform spawnedEffect = _parent.effectSpam.SpawnPrefab (stateData.chargeAuraPrefab.prefab);
			spawnedEffect.position = _parent.CalculatorSpawnPosition(stateData.chargeAuraPrefab.offset);
		}
	}
	public override void ExcuseState ()
	{
		
		if (_runStateTime < stateData.chargeEnergyTime)
		{
			
			if (!_parent.canBeDashAtk) {
				_parent._oppenent.AlertUltimateMove ();
			}

			_parent.canBeDashAtk = true;
		} else {
			_parent.canBeDashAtk = false;
		}
		// Shot n fires on the first frame after timeCreate + n × mDeltaTime. At most one shot
		// fires per frame, so a long frame delays the rest.
		if (stateData.projectile.timeCreate + mDeltaTime * mNumSpawnedProjectile < _runStateTime && mNumSpawnedProjectile < stateData.numProjectile)
		{
			if (mNumSpawnedProjectile == 0) {
				CameraFxHandle.I.EndSkillCutscene ();
			}
			_parent.audioHandle.PlaySound (SoundIndex.FINAL_SKILL_LAUNCH);
			Transform spawnedProj = _parent.effectSpam.SpawnPrefab (stateData.projectile.prefab);
			if (stateData.randomPos)
			{
				// With randomPos, the vertical offset is scaled by a random factor between −1 and
				// 2.
				spawnedProj.position = _parent.CalculatorSpawnPosition(new Vector3(stateData.projectile.offset.x, stateData.projectile.offset.y * Random.Range(-1f , 2f), stateData.projectile.offset.z));
			}
			else
			{
				spawnedProj.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
			}
			spawnedProj.right = atkDirection;
			spawnedProj.GetComponent<BaseSkill> ().StartSkill (_parent);
			spawnedProj.GetComponent<BaseSkill> ().SetHitData (HitDataIndexName.ULTIMATE_MOVE_0 , 1.0f / stateData.numProjectile);
			CameraFxHandle.I.ShakeShort ();
			mNumSpawnedProjectile ++;
		}
		_runStateTime += Time.deltaTime;
	}
	public override void ExitState ()
	{
		CameraFxHandle.I.EndSkillCutscene ();
		_parent.canBeDashAtk = false;
		_parent.aiControl.CompleteTask ();
	}
	public override void CheckNextState ()
	{    
		if (_runStateTime > stateData.endTime && mNumSpawnedProjectile >= stateData.numProjectile)
		{
			_parent.ChangeState (_parent.idleState);
		}
	}
}
