/*
 * Runs the NPC's first normal move. Entry spends ki, turns to the enemy and plays one of two hand
 * animations. Per-frame updates then spawn a particle effect and a projectile once each at their
 * configured times, and after the move's end time the AI chooses what comes next. LoadData must
 * run before entry, because every other method reads stateData. The hand flag is kept between
 * entries and flipped on exit, so consecutive uses alternate hands.
 */
using UnityEngine;

public class NpcNormalMove1State : BasicState
{
    NpcControl _parent;
    /// <summary>
    /// Selects which hand animation plays. Exit and each of the three extra move methods flip it,
    /// and entry never resets it.
    /// </summary>
    private bool isLeftHand;
    private float _runStateTime;
    private NormalMoveData stateData;
    private bool isSpawnParticle;
    private bool isSpawnProjectile;

    public override void EnterState()
    {
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.EXCUSE_1);

        if (isLeftHand)
            _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_MOVE_1_1, string.Empty);
        else 
            _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_MOVE_1_2, string.Empty);
        // Clearing the spawn flags and the timer lets each entry spawn its particle and projectile
        // once more.
        isSpawnParticle = false;
        isSpawnProjectile = false;
        _runStateTime = 0;
    }

    /// <summary>
    /// Chains another swing while the state is active: it flips the hand, charges ki again and
    /// replays the hand animation. The timer and spawn flags stay as they are, so this call spawns
    /// no new particle or projectile by itself.
    /// </summary>
    public void ResetMove()
    {
        isLeftHand = !isLeftHand;
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.EXCUSE_2);


        if (isLeftHand)
            _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_MOVE_1_1, string.Empty);
        else
            _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_MOVE_1_2, string.Empty);
    }

    public void PlayAlternateHandLoop()
    {
        isLeftHand = !isLeftHand;
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.EXCUSE_3);

        if (isLeftHand)
            _parent.animator.Play(AnimationIndex.eAnimationIndex.NORMAL_MOVE_1_3, string.Empty);
        else
            _parent.animator.Play(AnimationIndex.eAnimationIndex.JUMP_DOWN, string.Empty);
    }

    /// <summary>
    /// Plays JUMP_DOWN only when the flip lands on the left hand. Otherwise the current animation
    /// keeps playing, while ki is still spent and the sound still plays.
    /// </summary>
    public void PlayJumpDownLoop()
    {
        isLeftHand = !isLeftHand;
        _parent.KI -= stateData.kiCost;
        _parent.ForceFacingEnemy();
        _parent.audioHandle.PlaySound(SoundIndex.JUMP);

        if (isLeftHand)
            _parent.animator.Play(AnimationIndex.eAnimationIndex.JUMP_DOWN, string.Empty);
    }

    public override void ExcuseState()
    {
        _runStateTime += Time.deltaTime;
        // The flag limits the effect to one spawn per entry, even though the time check stays true
        // on later frames.
        if (_runStateTime > stateData.particleFx.timeCreate && !isSpawnParticle)
        {
            SpawnParticleFX();
            isSpawnParticle = true;
        }

        if (_runStateTime > stateData.projectile.timeCreate && !isSpawnProjectile)
        {
            SpawnProjectile();
            isSpawnProjectile = true;
        }
    }

    public override bool CanEnterState()
    {
        // Equal ki is enough: with KI 30 and kiCost 30 the move is allowed and leaves KI at 0.
        if (_parent.KI >= stateData.kiCost)
            return true;
        return false;
    }
    public override void CheckNextState()
    {
        if(_runStateTime > stateData.endTime)
            _parent.aiControl.NormalMoveThinging();
    }

    private void SpawnParticleFX()
    {
        Transform fx = _parent.effectSpam.SpawnPrefab(stateData.particleFx.prefab);
        fx.position = _parent.CalculatorSpawnPosition(stateData.particleFx.offset);
        fx.right = _parent.GetSkillDirection();
    }

    private void SpawnProjectile()
    {
        Transform skill = _parent.effectSpam.SpawnPrefab(stateData.projectile.prefab);
        skill.position = _parent.CalculatorSpawnPosition(stateData.projectile.offset);
        skill.right = _parent.GetSkillDirection();
        skill.GetComponent<BaseSkill>().StartSkill(_parent);
    }

    public override void LoadData()
    {
        stateData = _parent.currentPowerData.normalMoveData;
        // Registers pools for both prefabs with the effect spawner, so the spawns above can draw
        // from them.
        _parent.effectSpam.AddNewPrefab(stateData.projectile.prefab, 5, 54);
        _parent.effectSpam.AddNewPrefab(stateData.particleFx.prefab, 3, 70);
    }

    public override void ExitState()
    {
        // Flipping here makes the next entry use the other hand: left this time, right the next.
        isLeftHand = !isLeftHand;
    }

}
