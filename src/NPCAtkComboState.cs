/*
 * One melee swing of a combo chain, picked by the index given at construction. LoadData must run
 * before EnterState, because it fetches from currentPowerData.atkData the AtkStateData that the
 * other methods read. EnterState starts the swing, and ExcuseState lunges until a hit lands or the
 * move window ends. ReloadState records hit results, and CheckNextState either asks the AI once
 * for the follow-up or returns to idle.
 */
using UnityEngine;

public class NPCAtkComboState : BasicState
{
    int _comboIndex;
	NpcControl _parent;
	float _runStateTime;
    AtkStateData stateData;

    float _atkSpeed;
    Vector2 _atkDirection = Vector2.zero;
    bool _isHitOP;
    bool _isHitBlock;

    bool isAiThinking;

    public NPCAtkComboState(NpcControl fighter, int comboIndex)
	{
		_stateID = StateID.AtkComboStateID;
		_parent = fighter;
        _comboIndex = comboIndex;
    }
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.atkData[_comboIndex];
    }

    public override void EnterState()
	{
        isAiThinking = false;
        _runStateTime = 0;

        _atkSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _isHitBlock = false;

        // Only indexes 0 to 3 play an animation; any other index keeps the current one.
        if (_comboIndex == 0)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.ATK_COMBO_0, _parent.currentPowerData.comboAttackList[0]);
        }
        else if (_comboIndex == 1)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.ATK_COMBO_1, _parent.currentPowerData.comboAttackList[1]);
        }
        else if (_comboIndex == 2)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.ATK_COMBO_2, _parent.currentPowerData.comboAttackList[2]);
        }
        else if (_comboIndex == 3)
        {
            _parent.animator.Play(AnimationIndex.eAnimationIndex.ATK_COMBO_3, _parent.currentPowerData.comboAttackList[3]);
        }
        _parent.UpdateFacingEnemy();
        //Sound
        _parent.audioHandle.PlaySound(stateData.atkSound);
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
		// reloadData must be an AtkReloadParam; the as-cast gives null for any other type and the
		// next reads throw.
		AtkReloadParam atkData = reloadData as AtkReloadParam;
        _isHitOP = atkData.isHitOP;
        _isHitBlock = atkData.isHitBlock;
	}

    public override void CheckNextState()
    {
        // endTime is tested first, so a frame past both thresholds goes straight to idle;
        // isAiThinking limits AtkComboThinking to one call per entry.
        if (_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
        else if (_runStateTime > stateData.changeTime && !isAiThinking)
        {
            isAiThinking = true;
            _parent.aiControl.AtkComboThinking(_comboIndex, _isHitOP, _isHitBlock);
        }
    }

    public override void ExcuseState()
    {
        // A hit or a block ends the lunge at once. Speed falls linearly: spdMax 300 with friction
        // 600 reaches zero after about 0.5 s, after which it is set to 0.
        if (!_isHitOP && !_isHitBlock && _runStateTime < stateData.moveTime)
        {
            Vector2 moveVector = _atkDirection * _atkSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(moveVector);

            if (_atkSpeed > 0)
            {
                _atkSpeed -= stateData.friction * Time.deltaTime;
            }
            else
            {
                _atkSpeed = 0;
            }
        }
        else
        {
            _parent.SkeletonGhostFX.ghostingEnabled = false;
        }
        _runStateTime += Time.deltaTime;
    }

    public override void ExitState()
    {
        //Add Ki
        if (_isHitOP && _parent.KI < _parent.currentPowerData.maxKI)
        {
            _parent.RecoveryKI();
        }
        _parent.SkeletonGhostFX.ghostingEnabled = false;
    }
}
