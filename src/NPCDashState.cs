/*
 * Teleport-dash state for an NPC. CanEnterState requires the opponent to allow dash attacks and
 * enough KI; EnterState and ResetDash each pay the KI cost, play the teleport animation and
 * restart the timer. After waitTime the NPC jumps once to the opponent's position plus the offset
 * from CalDashPosition, and the attack animation is chosen from that offset. After changeTime the
 * AI may chain another action, and after endTime the task ends.
 */
using UnityEngine;

public class NPCDashState : BasicState
{
    NpcControl _parent;
    DashStateData stateData;
    float _runStateTime;
    bool isAtk;
    public NPCDashState(NpcControl fighter)
    {
        _stateID = StateID.DashStateID;
        _parent = fighter;
    }

    /// <summary>
    /// Lets the AI restart a dash from inside this state, paying KI again without going through
    /// EnterState.
    /// </summary>
    public void ResetDash(){
        _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT);
        _runStateTime = 0f;
        isAtk = false;
        _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
        _parent.KI -= stateData.kiCost;
    }
    public override void EnterState()
    {
        _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT);
        _runStateTime = 0f;
        isAtk = false;
        _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
        _parent.KI -= stateData.kiCost;
    }

    public override void ExcuseState()
    {
        if(!isAtk && _runStateTime> stateData.waitTime){
            Vector3 oppenentPosition = _parent._oppenent._trans.position;
            var dif = _parent.moveHandler.CalDashPosition(oppenentPosition);
            oppenentPosition.x += dif.x;
            oppenentPosition.y += dif.y;
            _parent._trans.position = oppenentPosition;
            _parent.UpdateFacingEnemy();
            // The larger offset axis picks the clip: an offset of (30, -10) is mainly horizontal
            // and positive, so TELEPORT_ATK_BACK plays; (5, -20) plays TELEPORT_ATK_UP.
            if(Mathf.Abs(dif.x) > Mathf.Abs(dif.y)){
                if (dif.x > 0)
                {
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT_ATK_BACK);
                }
                else
                {
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT_ATK_FORWARD);
                }
            }else{
                if(dif.y>0){
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT_ATK_DOWN);
                }else{
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT_ATK_UP);
                }
            }
            // isAtk limits the teleport to once per dash until ResetDash or EnterState clears it.
            isAtk = true;
        }
        _runStateTime+=Time.deltaTime;
    }

    public override void CheckNextState()
    {
        // endTime is checked first, so once it passes the task ends even though changeTime has
        // passed as well.
        if(_runStateTime>stateData.endTime){
            _parent.aiControl.EndCurrentTask();
        }else if(_runStateTime>stateData.changeTime){
            _parent.aiControl.DashAtkThinging();
        }
    }
    public override bool CanEnterState()
    {
        // KI equal to the cost is enough, leaving zero after the dash.
        if(_parent._oppenent.canBeDashAtk && _parent.KI >= stateData.kiCost){
            return true;
        }
        return false;
    }
    public override void LoadData()
    {
        stateData = _parent.currentPowerData.dashStateData;
    }
}
