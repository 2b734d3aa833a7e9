/*
 * Runs the NPC's S1 ultimate charge. Entry spends ki, faces the enemy, plays the teleport-forward
 * animation with the data's animation name and starts the cutscene. The first update inside the
 * charge window warns the opponent and makes the NPC dash-attackable. Exit ends the cutscene and
 * starts a stored skill if one exists and has not started; in every case it clears the flag and
 * completes the AI task.
 */
using UnityEngine;
using AFramework;
public class NpcUltimateMoveS1ChargeState : BasicState
{
    NpcControl _parent;
    private float _runStateTime;
    UltimateMoveS1Data stateData;

    private bool isSpawnProjectile;
    private BaseSkill superSkill;

    private Vector3 atkDirection;
    private bool hitUltimateMove;
    private bool mIsStartSkill = false;

    private float _pushUltimateMoveSpd;
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.ultimateMoveS1Data;
    }

    public override void ExitState()
    {
        SingletonMono<CameraFxHandle>.I.EndSkillCutscene();
        // mIsStartSkill keeps a stored skill from starting twice within one entry, and entry
        // resets it.
        if (!mIsStartSkill && superSkill!=null)
        {
            mIsStartSkill = true;
            superSkill.StartSkill(_parent);
            _parent.canBeDashAtk = false;
            _parent.aiControl.CompleteTask();
        }
        else
        {
            _parent.canBeDashAtk = false;
            _parent.aiControl.CompleteTask();
        }
    }

    public override void EnterState()
    {
        _parent.ForceFacingEnemy();
        _parent.KI -= stateData.kiCost;
        _parent.audioHandle.PlaySound(SoundIndex.ULTIMATE_B);
        _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT_ATK_FORWARD, stateData.animationName);
        atkDirection = _parent.GetOpDirection();
        _runStateTime = 0;
        isSpawnProjectile = false;
        hitUltimateMove = false;
        mIsStartSkill = false;
        SingletonMono<CameraFxHandle>.I.StartSkillCutscene(_parent.transform);
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        if (reloadData != null)
        {
            SuperSkillReloadParam param = reloadData as SuperSkillReloadParam;
            // A lost push fight hides the push button and applies the AI's lose-fight hit data to
            // this NPC.
            if (param.isLosehitFight)
            {
                SingletonMono<InGameGUI>.I.pushBtn.SetActive(false);
                _parent.OnGetHit(_parent.GetHitData(HitDataIndexName.LOSE_FIGHT_AI), Vector3.zero);
            }
        }
    }
    public override void ExcuseState()
    {
        // Checking the flag makes the opponent alert fire once per charge rather than every frame,
        // because the next line sets it.
        if (_runStateTime < stateData.chargeEnergyTime && !_parent.canBeDashAtk)
        {
            _parent._oppenent.AlertUltimateMove();
            _parent.canBeDashAtk = true;
        }
    }
    public override bool CanEnterState()
    {
        if (_parent.KI >= stateData.kiCost)
            return true;
        return false;
    }
    public override void CheckNextState()
    {
        if (!hitUltimateMove && _runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
    }
}
