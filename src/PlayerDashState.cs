/*
 * Teleport attack for a PlayerControl: on entry it spends kiCost and plays the teleport. After
 * waitTime, ExcuseState moves the player once to an offset around the opponent given by
 * CalDashPosition and picks an attack animation from that offset. CanEnterState requires enough ki
 * for the cost and an opponent flagged canBeDashAtk, which PlayerHitHardState sets while a player
 * is knocked back.
 */
using UnityEngine;

public class PlayerDashState : BasicState
{
    PlayerControl _parent;

    DashStateData stateData;
    float _runStateTime;
    bool isAtk;

    public PlayerDashState(PlayerControl fighter) 
    {
        this._stateID = StateID.DashStateID;
        this._parent = fighter;
    }

    public override void LoadData ()
    {
        stateData = _parent.currentPowerData.dashStateData;
    }

    public override void EnterState()
    {
        _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT,string.Empty);
        _runStateTime = 0;
        isAtk = false;

        _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
        _parent.KI -= stateData.kiCost;

    }

    public override void ExcuseState()
    {
        // isAtk limits the reposition to one per teleport.
        if(!isAtk && _runStateTime > stateData.waitTime)
        {
            Vector3 opPosition = _parent._oppenent._trans.position;
            Vector2 dashPos = _parent.moveHandler.CalDashPosition(opPosition);
            opPosition.x += dashPos.x;
            opPosition.y += dashPos.y;

            _parent._trans.position = opPosition;
            _parent.UpdateFacingEnemy();

            // The larger axis picks the animation: an offset of (-80, 20) is mostly horizontal
            // with negative x, which gives TELEPORT_ATK_FORWARD.
            if(Mathf.Abs(dashPos.x) > Mathf.Abs(dashPos.y) )
            {
                if(dashPos.x > 0)
                {
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT_ATK_BACK,string.Empty);
                }
                else
                {
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT_ATK_FORWARD,string.Empty);
                }
            }
            else
            {
                if(dashPos.y > 0)
                {
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT_ATK_DOWN,string.Empty);
                }
                else
                {
                    _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT_ATK_UP,string.Empty);
                }
                
            }

            isAtk = true;
        }

        _runStateTime += Time.deltaTime;
    }

    public override void CheckNextState()
    {
        if(_runStateTime > stateData.endTime)
        {
            _parent.ChangeState(_parent.idleState);
        }
        else if(_runStateTime > stateData.changeTime && _parent.inputCtr.teleport && CanEnterState())
        {
            // Chaining restarts the dash in place instead of calling ChangeState, so EnterState
            // isn't rerun; this block repeats its resets and charges the ki cost again.
            _parent.animator.Play(AnimationIndex.eAnimationIndex.TELEPORT,string.Empty);
            _runStateTime = 0;
            isAtk = false;
            _parent.audioHandle.PlaySound(SoundIndex.TELEPORT);
            _parent.KI -= stateData.kiCost;
        }
    }

    public override bool CanEnterState()
    {
        // Both conditions must hold, so a teleport with too little ki or an opponent not flagged
        // is refused.
        if(_parent._oppenent.canBeDashAtk && _parent.KI >= stateData.kiCost)
        {
            return true;
        }

        return false;
    }
}
