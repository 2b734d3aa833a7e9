/*
 * Drives an NPC fighter's decisions: the NPC's states call the matching thinking method, which
 * picks a TaskIndex goal and switches NpcControl into the state that pursues it. Idle thinking
 * turns the goal into a state change, either at once or after a delay run by a coroutine; while
 * that delay runs, hasTask makes most thinking methods return early. Alert and AlertUltimateMove
 * set flags about the opponent's moves, which move and charge thinking react to until
 * ResetAlertData clears them. Every random roll goes through WillActive against percentages in a
 * ConfigAIRecord picked by the enemy AI level, so InitData must run before any thinking method.
 */
using System.Collections;
using System.Collections.Generic;
using AFramework;
using UnityEngine;

public class AIControl: MonoBehaviour
{
    NpcControl _npcControl;
    Transform tr;
    MapInfo map;

    /// <summary>
    /// The goal being pursued; None makes the next IdleStateThinking call roll a new goal through
    /// RandomTask.
    /// </summary>
    public TaskIndex currentTask;

    ConfigAIRecord config;

    /// <summary>
    /// True while a ChangeStateAfterSecond coroutine is pending; thinking methods that check it do
    /// nothing until the delayed state change fires.
    /// </summary>
    bool hasTask;
    bool alertUltimateMove;
    bool alertCounter;
    bool alertNormalMove;
    bool alertAtkCombo;
    bool alertSuperMove;

    /// <summary>
    /// Holds the last delayed change that was started, so ForceStopTask can stop it.
    /// </summary>
    IEnumerator aiCoroutine;
    /// <summary>
    /// Remaining delay in seconds for the pending change; a negative value means no countdown is
    /// running.
    /// </summary>
    float compareTime = -1;

    /// <summary>
    /// Straight-line distance between this NPC and its opponent, compared against the config's
    /// range values.
    /// </summary>
    float DistanceWithOp {
		get {
			return Vector3.Distance(tr.position, _npcControl._oppenent._trans.position);
		}
	}

	public void InitData()
	{
		tr = transform;
		map = GameObject.FindGameObjectWithTag("MAP").GetComponent<MapInfo>();
		_npcControl = GetComponentInParent<NpcControl>();
		currentTask = TaskIndex.None;

        // The AI level keys the config record, so difficulty changes only the rates, ranges and
        // delays, not the logic.
        int idKey = SingletonMono<GameManager>.I.GetEnemyAILevel();
        config = ConfigDataManager.configAI.GetRecord(idKey);
    }

    public void IdleStateThinking()
	{
        if (_npcControl.isTraining) return;

		if (hasTask) return;

		// A dead opponent ends thinking with the win state.
		if (_npcControl._oppenent.isDead)
		{
			_npcControl.ChangeState(_npcControl.winState);
			return;
		}

		if (currentTask == TaskIndex.None)
		{

			// RandomTask can leave the goal as None, for example when every roll fails; the next
			// idle call then rolls again.
			RandomTask();

			return;
		}

		float distance = DistanceWithOp;


		if (currentTask == TaskIndex.WantToTransform || currentTask == TaskIndex.WantToChargeEnergy)
		{
			ChangeState(_npcControl.chargeEnergyState);
		}
		else if (currentTask == TaskIndex.WantToAtk)
		{
			if (distance < config.melee_range)
			{
				// The combo start waits for action_delay capped at 0.5s: a delay of 0.8 becomes
				// 0.5, while 0.3 stays 0.3.
				aiCoroutine = ChangeStateAfterSecond(_npcControl.atkComboState[0], Mathf.Min(0.5f, config.action_delay));
				StartCoroutine(aiCoroutine);
			}
			else
			{
                // Out of range, the NPC walks instead; MoveStateThinking starts the attack once it
                // is close enough.
                ChangeState(_npcControl.moveState);
            }
		}
		else if (currentTask == TaskIndex.WantToStrongAtk)
		{
			if (distance < config.strong_atk_range )
			{
				aiCoroutine = ChangeStateAfterSecond(_npcControl.superMoveState, config.action_delay);
				StartCoroutine(aiCoroutine);
			}
			else
			{
                ChangeState(_npcControl.moveState);
            }
		}
		else if (currentTask == TaskIndex.WantToCounter)
		{
			if (distance < config.melee_range)
			{
				aiCoroutine = ChangeStateAfterSecond(_npcControl.counterState, config.action_delay);
				StartCoroutine(aiCoroutine);
			}
			else
			{
                ChangeState(_npcControl.moveState);
            }
		}
		else if (currentTask == TaskIndex.WantToUltimateMove)
		{
			// If the ultimate can't be entered yet, the NPC charges energy instead of waiting
			// idle.
			if (_npcControl.ultimateMoveState.CanEnterState())
			{
                ChangeState(_npcControl.ultimateMoveState);
			}
			else
			{
                ChangeState(_npcControl.chargeEnergyState);
			}
		}
		else if (currentTask == TaskIndex.WantToNormalMove)
		{
			if (_npcControl.normalMoveState.CanEnterState())
			{
                ChangeState(_npcControl.normalMoveState);
			}
			else
			{
                ChangeState(_npcControl.chargeEnergyState);
			}
		}
	}

	/// <summary>
	/// Rolls run in a fixed priority order: transform, charge, melee, then ranged skills. The first
	/// roll that passes sets the goal, which idle thinking acts on from its next call.
	/// </summary>
	void RandomTask()
	{
        float distance = DistanceWithOp;

        // In a tutorial match, 95 of 100 calls leave the NPC without a goal.
        if (SingletonMono<GameManager>.I.IsTutorialMatch && Random.Range(0,100) < 95)
        {
            return;
        }
		if (_npcControl.IsMaxKi() && !_npcControl.isMaxPowerLevel)
		{
			// Transform is forced, with no roll, when the opponent is already at max power level.
			if (WillActive(config.transorm_rate) || _npcControl._oppenent.isMaxPowerLevel)
			{
				SetTask(TaskIndex.WantToTransform);
				return;
			}
		}
		if (distance > config.melee_range)
		{
			// Far away with KI under 30, charging is certain; between 30 and 99 it is only a
			// chance.
			if (_npcControl.KI < 30)
			{
                SetTask(TaskIndex.WantToChargeEnergy);
				return;
			}
			else if (_npcControl.KI < 100 && WillActive(config.charge_rate))
			{
                SetTask(TaskIndex.WantToChargeEnergy);
				return;
			}
			else if (!_npcControl.isMaxPowerLevel && WillActive(config.transorm_rate))
			{
                SetTask(TaskIndex.WantToTransform);
				return;
			}
		}
		// The melee roll applies at any distance; the ranged skills below are tried only when it
		// fails and the opponent is far.
		if (WillActive(config.melee_rate))
		{
            SetTask(ChooseMeleeTask());
            return;
		}
		if (distance > config.melee_range)
		{

			if (WillActive(config.normal_skill_rate))
			{
                SetTask(TaskIndex.WantToNormalMove);
				return;
			}
			else if (WillActive(config.super_skill_rate))
			{
                SetTask(TaskIndex.WantToUltimateMove);
				return;
			}
		}

    }

    public void MoveStateThinking()
    {
        if (hasTask) return;

        // A blocked normal move holds the guard for 1.5s; an ultimate alert below gets a longer
        // 3.5s block.
        if (alertNormalMove && WillActive(config.defend_rate))
        {
            _npcControl.blockState.SetBlockTime(1.5f);
            ChangeState(_npcControl.blockState);
            return;
        }

        if (alertUltimateMove)
        {
            if (_npcControl.dashState.CanEnterState() && WillActive(config.dash_counter_rate))
            {
                ChangeState(_npcControl.dashState);
                return;
            }
            else if (WillActive(config.defend_rate))
            {
                _npcControl.blockState.SetBlockTime(3.5f);
                ChangeState(_npcControl.blockState);
                return;
            }
            else if (_npcControl.ultimateMoveState.CanEnterState() && WillActive(config.super_skill_rate))
            {
                CreateTask(TaskIndex.WantToUltimateMove);
                return;
            }

        }      

        float distance = DistanceWithOp;

        // A combo alert in close range is answered with a 1s block; a strong attack alert gets a
        // combo, and a counter alert gets a strong attack.
        if (alertAtkCombo && distance < config.defend_move_range && WillActive(config.counter_atk_rate))
        {
            _npcControl.blockState.SetBlockTime(1f);
            ChangeState(_npcControl.blockState);
        }
        else if (alertSuperMove && distance < config.defend_move_range && WillActive(config.counter_strong_atk_rate))
        {
            CreateTask(TaskIndex.WantToAtk);
            return;
        }
        else if (alertCounter && distance < config.defend_move_range && WillActive(config.counter_counter_rate))
        {
            CreateTask(TaskIndex.WantToStrongAtk);
            return;
        }
        else if (distance < config.melee_range)
        {
            // Within melee range the NPC stops walking; goals other than attack or counter end
            // here and return to idle.
            _npcControl.moveState.moveDirection = Vector2.zero;
            if (currentTask == TaskIndex.WantToAtk)
            {
                ChangeState(_npcControl.atkComboState[0]);
            }
            else if (currentTask == TaskIndex.WantToCounter)
            {
                ChangeState(_npcControl.counterState);
            }
            else
            {
                EndCurrentTask();
            }
        }
        else if (distance < config.strong_atk_range)
        {
            if (currentTask == TaskIndex.WantToStrongAtk)
            {
                _npcControl.moveState.moveDirection = Vector2.zero;
                ChangeState(_npcControl.superMoveState);
            }
            else
            {
                _npcControl.moveState.moveDirection = _npcControl.GetOpDirection();
            }
        }
        else
        {
            _npcControl.moveState.moveDirection = _npcControl.GetOpDirection();
        }

    }

    public void ChargeEnergyStateThinking(bool isMaxKi)
    {
        if (hasTask) return;

        // Full KI ends the charge goal.
        if (isMaxKi)
        {
            EndCurrentTask();
            return;
        }

        if (alertNormalMove && WillActive(config.defend_rate))
        {
            _npcControl.blockState.SetBlockTime(1.5f);
            ChangeState(_npcControl.blockState);
            return;
        }

        if (alertUltimateMove)
        {
            if (_npcControl.dashState.CanEnterState() && WillActive(config.dash_counter_rate))
            {
                ChangeState(_npcControl.dashState);
                return;
            }
            else if (WillActive(config.defend_rate))
            {
                _npcControl.blockState.SetBlockTime(3.5f);
                ChangeState(_npcControl.blockState);
                return;
            }
            else if (_npcControl.ultimateMoveState.CanEnterState() && WillActive(config.super_skill_rate))
            {
                CreateTask(TaskIndex.WantToUltimateMove);
                return;
            }

        }

        float distance = DistanceWithOp;

        if (alertAtkCombo && distance < config.defend_move_range && WillActive(config.counter_atk_rate))
        {
            _npcControl.blockState.SetBlockTime(1f);
            ChangeState(_npcControl.blockState);
        }
        else if (alertSuperMove && distance < config.defend_move_range && WillActive(config.counter_strong_atk_rate))
        {
            CreateTask(TaskIndex.WantToAtk);
            return;
        }
        else if (alertCounter && distance < config.defend_move_range && WillActive(config.counter_counter_rate))
        {
            CreateTask(TaskIndex.WantToStrongAtk);
            return;
        }
        else if (distance < config.defend_move_range && WillActive(config.melee_rate))
        {
            CreateTask(ChooseMeleeTask());
            return;
        }

    }

    /// <summary>
    /// Runs without the hasTask check; a combo alert cuts the block to 0.4s, and a close opponent
    /// may be answered with a melee goal.
    /// </summary>
    public void BlockStateThinking()
    {
        if (alertAtkCombo)
            _npcControl.blockState.SetBlockTime(0.4f);

        float distance = DistanceWithOp;

        if (distance < config.melee_range && WillActive(config.block_counter_rate))
        {
            CreateTask(ChooseMeleeTask());
        }
    }

    public TaskIndex ChooseMeleeTask()
    {
        if (SingletonMono<GameManager>.I.IsTutorialMatch){
            return TaskIndex.WantToAtk;
        }
        // Random.Range with int bounds excludes the maximum, so rd is 0 to 99.
        int rd = Random.Range(0, 10000) % 100;
        // One roll is split into bands: with atk_combo_rate 50 and atk_strong_rate 30, rd 0–49
        // gives a combo, 50–79 a strong attack, and 80–99 a counter.
        if (rd < config.atk_combo_rate)
        {
            return TaskIndex.WantToAtk;
        }
        else if (rd < config.atk_combo_rate + config.atk_strong_rate)
        {
            return TaskIndex.WantToStrongAtk;
        }
        else
        {
            return TaskIndex.WantToCounter;
        }
    }

    /// <summary>
    /// Clears the goal and returns to idle; CompleteTask clears it without a state change, and
    /// ForceStopTask also cancels a pending delayed change.
    /// </summary>
    public void EndCurrentTask()
    {
        currentTask = TaskIndex.None;
        ChangeState(_npcControl.idleState);
    }

    public void ForceStopTask()
    {
        currentTask = TaskIndex.None;
        if (hasTask)
        {
            // Resetting compareTime makes the next delayed change start a fresh countdown instead
            // of taking the minimum with the old one.
            StopCoroutine(aiCoroutine);
            hasTask = false;
            compareTime = -1;
        }
    }

    public void CompleteTask()
    {
        currentTask = TaskIndex.None;
    }

    /// <summary>
    /// Only records the goal; the caller returns and the following idle call acts on it.
    /// </summary>
    void SetTask(TaskIndex newTask)
    {
        currentTask = newTask;
    }

    /// <summary>
    /// Records the goal and forces the idle state, so IdleStateThinking turns it into an action.
    /// Tutorial matches downgrade strong attacks to plain attacks.
    /// </summary>
    void CreateTask(TaskIndex newTask)
    {
        currentTask = newTask;
        if (SingletonMono<GameManager>.I.IsTutorialMatch && currentTask == TaskIndex.WantToStrongAtk)
        {
            currentTask = TaskIndex.WantToAtk;
        }
        _npcControl.ChangeState(_npcControl.idleState);
	}

    IEnumerator ChangeStateAfterSecond(BasicState nextState, float delay)
    {
        hasTask = true;

        // A countdown already running keeps the shorter of its remaining time and the new delay.
        if (compareTime < 0)
        {
            compareTime = delay;
        }
        else
        {
            compareTime = Mathf.Min(compareTime, delay);
        }

        // The loop ticks in 0.05s steps until compareTime drops below zero, so the wait can run
        // one step past the delay.
        do
        {
            yield return new WaitForSeconds(0.05f);
            compareTime -= 0.05f;
        }
        while (compareTime >= 0);


        // hasTask is cleared before the change, so the next state's thinking isn't blocked.
        hasTask = false;

        _npcControl.ChangeState(nextState);
    }

    void ChangeState(BasicState newState)
    {
        _npcControl.ChangeState(newState);
    }

    /// <summary>
    /// Only these four states set a flag; any other StateID is ignored. Flags stay set until
    /// ResetAlertData.
    /// </summary>
    public void Alert(StateID stateID)
    {
        if (stateID == StateID.AtkComboStateID) alertAtkCombo = true;
        else if (stateID == StateID.SuperMoveStateID) alertSuperMove = true;
        else if (stateID == StateID.CounterStateID) alertCounter = true;
        else if (stateID == StateID.NormalMoveStateID) alertNormalMove = true;
    }

    public void AlertUltimateMove()
    {
        alertUltimateMove = true;
    }

    public void ResetAlertData()
    {
        alertAtkCombo = alertUltimateMove = alertNormalMove = alertSuperMove = alertCounter = false;
    }

    public void NormalMoveThinging()
    {
        // The normal move repeats with a fixed 60% chance while it can still be entered; otherwise
        // the goal ends.
        if (_npcControl.normalMoveState.CanEnterState() && WillActive(60))
        {
            _npcControl.normalMoveState.ResetMove();
        }
        else
        {
            EndCurrentTask();
        }
    }

    public void DashAtkThinging()
    {
        if (hasTask) return;

        // Clears the goal first, so a failed ultimate roll and an unavailable dash leave the NPC
        // with no goal and no state change.
        CompleteTask();

        if (_npcControl.ultimateMoveState.CanEnterState() && WillActive(config.super_skill_rate))
        {
            CreateTask(TaskIndex.WantToUltimateMove);
        }
        else if (_npcControl.dashState.CanEnterState())
        {
            _npcControl.dashState.ResetDash();
        }

    }

    public void CounterThinging()
    {
        float distance = DistanceWithOp;
        // After a counter, a close opponent gets a combo; a farther one may be chased with a dash.
        if (distance < config.melee_range)
        {
            CreateTask(TaskIndex.WantToAtk);
        }
        else if (_npcControl.dashState.CanEnterState() && WillActive(config.dash_atk_counter_rate))
        {
            ChangeState(_npcControl.dashState);
        }
        else
        {
            EndCurrentTask();
        }
    }

    public void StrongAtkThinging()
    {
        if (_npcControl.dashState.CanEnterState() && WillActive(config.dash_atk_strong_rate))
        {
            ChangeState(_npcControl.dashState);
        }
        else
        {
            EndCurrentTask();
        }
    }

    /// <summary>
    /// rate is a percentage: 25 passes for rd 0–24; 0 never passes and 100 or more always does.
    /// </summary>
    public bool WillActive(int rate)
    {
        int rd = Random.Range(0, 10000) % 100;
        if (rd < rate)
        {
            return true;
        }
        return false;
	}

    /// <summary>
    /// comboIndex below 3 moves to atkComboState[comboIndex + 1], so that array needs at least four
    /// entries.
    /// </summary>
    public void AtkComboThinking(int comboIndex,bool isHitOp, bool isHitGuard)
    {
        if (hasTask) return;

        if (SingletonMono<GameManager>.I.IsTutorialMatch) {
            // Tutorial matches never chain combo hits: the NPC returns to idle with no goal.
            CreateTask(TaskIndex.None);
            return;
        }

        if (comboIndex < 3)
        {
            // A clean hit chains at once; a guarded hit chains after 0.05s or switches to a strong
            // attack, and a miss may stop or chain after 0.1s.
            if (isHitOp)
            {
                ChangeState(_npcControl.atkComboState[comboIndex + 1]);
            }
            else if (isHitGuard)
            {
                if (WillActive(config.counter_block_rate))
                {
                    CreateTask(TaskIndex.WantToStrongAtk);
                }
                else
                {
                    aiCoroutine = ChangeStateAfterSecond(_npcControl.atkComboState[comboIndex + 1], 0.05f);
                    StartCoroutine(aiCoroutine);
                }
            }
            else if(WillActive(config.stop_atk_rate))
            {
                EndCurrentTask();
            }
            else
            {
                aiCoroutine = ChangeStateAfterSecond(_npcControl.atkComboState[comboIndex + 1], 0.1f);
                StartCoroutine(aiCoroutine);
            }
        }
        else if (isHitOp && _npcControl.dashState.CanEnterState() && WillActive(config.dash_atk_combo_rate))
        {
            aiCoroutine = ChangeStateAfterSecond(_npcControl.dashState, 0.2f);
            StartCoroutine(aiCoroutine);
        }
        else
        {
            // Only clears the goal; the state change out of the combo is not made here.
            CompleteTask();
        }
    }

}

/// <summary>
/// Goals the AI can pursue; None means no goal and makes idle thinking roll a new one.
/// </summary>
public enum TaskIndex
{
	None,
	WantToAtk,
	WantToStrongAtk,
	WantToCounter,
	WantToNormalMove,
	WantToUltimateMove,
	WantToChargeEnergy,
	WantToTransform,
}
