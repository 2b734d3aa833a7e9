/*
 * Runs the player's counter move in two phases: a prepare phase started by EnterState, where the
 * player dashes along the attack direction with ghosting on, and an active phase started by
 * ReloadState, which plays the counter animation and spawns the configured projectiles and
 * particle effects on a timer. Both phases share _runStateTime, which ExcuseState advances each
 * frame and CheckNextState compares against the data's limits to leave the state. LoadData must
 * run before EnterState, because EnterState reads the dash speed from stateData.
 */
using UnityEngine;

public class PlayerCounterState : BasicState
{
	// variable declaration
	private PlayerControl _parent;
	private float         _runStateTime;

	private Vector2 _counterDirection = Vector2.zero;
	private float   _counterSpeed;
	private bool    counterActive;

	/// <summary>
	/// Counter settings taken from the current power data in LoadData; every timing, speed and
	/// spawn list below comes from here.
	/// </summary>
	private CounterStateData stateData;

	/// <summary>
	/// Number of projectile entries already spawned in the active phase; EnterState resets it so
	/// entries can fire again on the next use.
	/// </summary>
	private int spawnProjectileIndex;
	private int spawnFXIndex; // effect
	
	public PlayerCounterState(PlayerControl fighter)
	{
		_stateID = StateID.CounterStateID;
		_parent  = fighter;
	}

	public override void EnterState() //進入此狀態
	{
		_parent.canCounterAtk = true;
		_parent.animator.Play( AnimationIndex.eAnimationIndex.COUNTER_PREPARE );
		_parent.SkeletonGhostFX.ghostingEnabled = true;
		_parent.audioHandle.PlaySound(SoundIndex.COUNTER);
		counterActive           = false;
		_runStateTime           = 0;
		spawnProjectileIndex    = 0;
		spawnFXIndex            = 0;
		// Dash speed restarts from the data on each entry and then decays in ExcuseState.
		_counterSpeed           = stateData.spd;
		
		_counterDirection = _parent.GetAtkDirection();
	}

	public override void LoadData()
	{
		stateData =  _parent.currentPowerData.counterStateData;

		AddPrefabs();
	}
	
	/// <summary>
	/// Switches into the active phase and resets the shared timer, so counterTime and each
	/// timeCreate are measured from this moment.
	/// </summary>
	public override void ReloadState(ReloadStateParam reloadData = null)
	{
		counterActive   = true;
		_runStateTime   = 0f;
		_parent.animator.Play( AnimationIndex.eAnimationIndex.COUNTER );
		_parent.SkeletonGhostFX.ghostingEnabled = false;
		_parent.ForceFacingEnemy();
	}

	public override void ExitState() //離開此狀態
	{
		_parent.canCounterAtk                   = false;
		_parent.SkeletonGhostFX.ghostingEnabled = false;
	}

	public override void CheckNextState() //下一狀態為何
	{
			if (counterActive )
			{
				if (_runStateTime > stateData.counterTime)
				{
					_parent.ChangeState(_parent.idleState);
				}
			}
			else
			{
				// The prepare phase ran out with no counter; if block is still held the player
				// goes straight to blocking instead of idle.
				if (_runStateTime > stateData.endTime)
				{
					if (_parent.inputCtr.blockHold)
					{
						_parent.ChangeState(_parent.blockState);
						return;
					}
					_parent.ChangeState(_parent.idleState);

				}
			}
	}

	public override void ExcuseState()
	{
		if (counterActive)
		{
			//Spam Projectile
			int length = stateData.projectile.Length;
			for (int i = 0; i < length; ++i)
			{
				// An entry fires once its timeCreate has passed and the spawn count has not moved
				// beyond its index; because the timer is advanced after these checks, an entry
				// with timeCreate 0 fires on the second frame of the active phase.
				if (stateData.projectile[i].timeCreate < _runStateTime &&
				    spawnProjectileIndex <= i )
				{
					SpawnProjectile(i);
					spawnProjectileIndex++;
				}
			}
			//Spam Particle FX
			length = stateData.particleFx.Length;
			for (int i = 0; i < length; ++i)
			{
				if (stateData.particleFx[i].timeCreate < _runStateTime &&
				    (spawnFXIndex <= i ) )
				{
					SpawnFX(i);
					spawnFXIndex++;
				}
			}
		}
		else
		{
			if(_runStateTime < stateData.moveTime)
			{
				
				Vector2 moveVector = _counterDirection * _counterSpeed * Time.deltaTime;
				_parent.moveHandler.moveATK(moveVector);
				// Friction is applied once per frame, so with spd 10 and friction 0.9 the first
				// three frames move at 10, 9 and 8.1.
				_counterSpeed *= stateData.friction;
			}
			else
			{
				
				_parent.SkeletonGhostFX.ghostingEnabled = false;
			}
		}
		_runStateTime += Time.deltaTime;
	}

	private void AddPrefabs()
	{
		//Spam Particle FX
		int length = stateData.particleFx.Length;
		for (int i = 0; i < length; ++i)
		{
			// Registers each prefab with effectSpam so SpawnProjectile and SpawnFX can later
			// request it by prefab.
			_parent.effectSpam.AddNewPrefab(stateData.particleFx[i].prefab, 1, 5);
		}
		//Spam Projectile
		length = stateData.projectile.Length;
		for (int i = 0; i < length; ++i)
		{
			_parent.effectSpam.AddNewPrefab(stateData.projectile[i].prefab, 1, 5);
		}
	}

	private void SpawnProjectile(int _index)
	{
		Transform proj = _parent.effectSpam.SpawnPrefab(stateData.projectile[_index].prefab);
		proj.position = _parent.CalculatorSpawnPosition(stateData.projectile[_index].offset);
		// Setting right turns the projectile so its local x axis points along the current attack
		// direction; StartSkill is then handed the player.
		proj.right = _parent.GetAtkDirection();
		proj.GetComponent<BaseSkill>().StartSkill(_parent);
	}

	private void SpawnFX(int _index)
	{
		Transform fx = _parent.effectSpam.SpawnPrefab(stateData.particleFx[_index].prefab);
		fx.position = _parent.CalculatorSpawnPosition(stateData.particleFx[_index].offset);
		fx.right    = _parent.GetAtkDirection();
	}
}
