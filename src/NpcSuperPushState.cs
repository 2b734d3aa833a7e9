/*
 * Runs the NPC's super push. Entry aims along the attack direction at top speed, with ghosting and
 * a camera shake, and the speed decays each frame. A reload from a hit stops the push and plays
 * the ending, and once endAtkTime has passed the AI picks a strong-attack follow-up.
 */
using UnityEngine;

public class NpcSuperPushState : BasicState
{
    NpcControl _parent;
    private float _runStateTime;
    private float _pushSpeed;
    private Vector2 _atkDirection;
    private bool _isHitOP = false;
    SuperMoveData stateData;
    
    public override void EnterState()
    {
        _runStateTime = 0;
        _pushSpeed = stateData.spdMax;
        _atkDirection = _parent.GetAtkDirection();
        _isHitOP = false;
        _parent.animator.Play(AnimationIndex.eAnimationIndex.STR_ATK_0_PUSH, string.Empty);
        _parent.SkeletonGhostFX.ghostingEnabled = true;
        _parent.audioHandle.PlaySound(stateData.pushSound);
        AFramework.SingletonMono<CameraFxHandle>.I.ShakeShort();
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.superMoveData;
    }

    public override void ExcuseState()
    {
        if (!_isHitOP && _runStateTime < stateData.moveTime)
        {
            Vector2 moveVector = _atkDirection * _pushSpeed * Time.deltaTime;
            _parent.moveHandler.moveATK(moveVector);
        }
        if (_pushSpeed > 0.1f)
        {
            // Decay is proportional to the current speed: with friction 5, speed 20 and a 0.02 s
            // frame it drops by 2 to 18. It stops changing once it is at or below 0.1.
            _pushSpeed -= stateData.friction * _pushSpeed * Time.deltaTime;
        }
    }

    public override void ReloadState(ReloadStateParam reloadData)
    {
        // Resetting the timer here makes endAtkTime count from the hit rather than from entry.
        _isHitOP = true;
        _runStateTime = 0;
        _parent.SkeletonGhostFX.ghostingEnabled = false;
        _parent.animator.Play(AnimationIndex.eAnimationIndex.STR_ATK_0_END, string.Empty);
        _parent.audioHandle.PlaySound(stateData.atkSound);
    }

    public override void CheckNextState()
    {
        if (_isHitOP && _runStateTime > stateData.endAtkTime)
        {
            _parent.aiControl.StrongAtkThinging();
        }
    }

    public override void ExitState()
    {
        _parent.SkeletonGhostFX.ghostingEnabled = false;
    }
}
