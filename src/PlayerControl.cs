/*
 * Runs the player's fighter as a state machine on top of BaseCharacter. InitFighter loads the
 * components, then builds every state object and applies the stats for the current power level.
 * StartFight enters the idle state, and each Update then polls input and runs the current state
 * unless control is locked. Incoming hits are sorted by hit type into block or counter reloads, a
 * counter hit sent back to the opponent, or damage plus a hit-reaction state. Outgoing hits pick
 * block or impact feedback before being passed to the opponent, and ChangeState reports every
 * state switch to the opponent's AI.
 */
using UnityEngine;
using Spine.Unity.Modules;
using DG.Tweening;
using MoreMountains.NiceVibrations;

public class PlayerControl : BaseCharacter
{
    /// <summary>
    /// Created in LoadComponent and polled at the start of every unlocked Update, before the
    /// current state runs.
    /// </summary>
    [HideInInspector] public InputManager inputCtr;

    public PlayerIdleState idleState;

    public PlayerMoveState moveState;

    /// <summary>
    /// CreatState allocates six slots but fills only indices 0 to 3, and LoadPlayerData loads the
    /// same four.
    /// </summary>
    public PlayerAtkComboState[] atkComboState; // light1 - light2 - light3 - heavy1

    public PlayerDashState dashState;

    public PlayerBlockState blockState;

    public PlayerCounterState counterState;

    public PlayerChargeEnergyState chargeEnergyState;

    public PlayerNormalMoveState normalMoveState;

    public PlayerUltimateMoveState ultimateMoveState;

    public PlayerSuperMoveState superMoveState;

    public PlayerHitNormalState hitNormalState;

    public PlayerHitHardState hitHardState;

    public PlayerDeadState deadState;

    public PlayerWinState winState;

    /// <summary>
    /// Child of the BODY transform, so CalculatorSpawnPosition turns local offsets into world
    /// points that follow the body's flip and rotation.
    /// </summary>
    Transform spawnPosHub;

    /// <summary>
    /// Checks run in priority order: block, then counter, then already staggered, then a fresh
    /// stagger. A block reloads the state and deals no damage. A counter needs canCounterAtk, the
    /// counter state and a counterable hit.
    /// </summary>
    private void CounterHitNormal(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.BlockStateID)
        {
            //permit for combo hit
            currentState.ReloadState();
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            HitData counterData = GetHitData(HitDataIndexName.COUNTER);
            //tra lại cho đối thủ
            _oppenent.OnGetHit(counterData, Vector3.zero);
            currentState.ReloadState();
            if (counterData.hitFx != null)
            {
                Transform counterFx = effectSpam.SpawnPrefab(counterData.hitFx);
                // GetOpDirection is normalized, so the effect sits one unit from the hit point
                // toward the opponent.
                counterFx.position = position + GetOpDirection();
            }
        }
        else if (currentState.ID == StateID.HitNormalStateID)
        {
            OnGetHurt(hit.dame);

            hitNormalState.hitData = hit;
            // Reloading keeps the same state object without ExitState, EnterState or an AlertAI
            // call, so each repeated hit restarts the stagger.
            hitNormalState.ReloadState();
        }
        else
        {
            OnGetHurt(hit.dame);

            hitNormalState.hitData = hit;
            // ChangeState returns early while IsDying, so the damage above still applies even when
            // the state does not change.
            ChangeState(hitNormalState);
        }
    }

    public override void OnPause()
    {
        // Only the ki charge loop is paused, and OnResume resumes the same sound.
        audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
    }

    /// <summary>
    /// Must run before CreatState, because LoadLevelPower and LoadPlayerData use the animator and
    /// effectSpam set up here.
    /// </summary>
    void LoadComponent()
    {
        gameObject.name = "Player_" + currentPowerData.fighterName;
        _trans = transform;
        HurtboxTransform = _trans.Find("BODY");

        HurtboxTransform.GetComponent<BoxCollider2D>().enabled = true;
        // This local hub is a separate object from the inherited hub field that InitFighter
        // assigns. Its zero local position and unit scale keep offsets relative to the body.
        GameObject hub = new GameObject();
        hub.transform.SetParent(HurtboxTransform);
        hub.transform.localPosition = Vector3.zero;
        hub.transform.localScale = Vector3.one;
        spawnPosHub = hub.transform;

        effectSpam = GetComponent<FighterEffectSpam>();
        effectSpam.Init();
        // Only these two fighter names get the extra effect.
        if (currentPowerData.fighterName == "Ultra Instinct Goku" || currentPowerData.fighterName == "Ultra Instinct Vegeta")
        {
            effectSpam.AddUltraFX();
        }
        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(currentPowerData.soundData);
        SkeletonGhostFX = GetComponentInChildren<SkeletonGhost>();

        animator = GetComponent<SpineAnimator>();
        moveHandler = GetComponent<FighterMoveController2D>();
        inputCtr = new InputManager();
        HurtboxTransform.Find("SPRITE").transform.localScale = new Vector3(15.0f, 15.0f, 1.0f);

        Vector3 bodyLocalScale = HurtboxTransform.localScale;
        // Keeps the sign of each x and y scale but sets its size to one, for example (-2, 3, z)
        // becomes (-1, 1, z). The z value is left as it was.
        HurtboxTransform.localScale = new Vector3(bodyLocalScale.x / Mathf.Abs(bodyLocalScale.x) * 1, bodyLocalScale.y / Mathf.Abs(bodyLocalScale.y), bodyLocalScale.z);
    }

    /// <summary>
    /// Follows the same order as CounterHitNormal, but a successful counter spawns no effect and
    /// damage leads into hitHardState.
    /// </summary>
    private void CounterHitHard(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.BlockStateID)
        {
            //permit for combo hit
            currentState.ReloadState();
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hit.canCounter)
        {
            HitData counterData = GetHitData(HitDataIndexName.COUNTER);
            //tra lại cho đối thủ
            _oppenent.OnGetHit(counterData, Vector3.zero);

            currentState.ReloadState();
        }
        else if (currentState.ID == StateID.HitHardStateID)
        {
            OnGetHurt(hit.dame);

            hitHardState.hitData = hit;
            hitHardState.ReloadState();
        }
        else
        {
            OnGetHurt(hit.dame);

            hitHardState.hitData = hit;
            ChangeState(hitHardState);
        }
    }

    public void LoadLevelPower()
    {
        ChangeSkin(currentPowerData.animatorController);
        SuperKiThreshold = currentPowerData.maxKI;
        // Example: with maxKI 100, KI starts at 100 with the ki boost and at 50 without it.
        KI = GameManager.I.BoostKi ? SuperKiThreshold / 1f : SuperKiThreshold / 2f;
        // Example: maxHP 1000 with the HP boost gives 1500, and the easy difficulty raises it to 1800.
        MaxHp = (int)(currentPowerData.maxHP * (GameManager.I.BoostHp ? 1.5f : 1.0f));
        if (DataManager.I.saveData.gameDifficult == GameDifficult.EASY)
        {
            MaxHp = (int)(MaxHp * 1.2f);
        }
        HP = MaxHp;
        // In survival, HP left from the previous match replaces the full start value when above
        // zero, scaled by the HP boost as max HP is.
        if (GameManager.I.gameMode == GameMode.SURVIVAL && GameManager.I.currentHP > 0)
        {
            HP = (int)(GameManager.I.currentHP * (GameManager.I.BoostHp ? 1.5f : 1.0f));
        }
        Defense = currentPowerData.def;
        // Reloads the state data and registers the hit effects for this level.
        LoadPlayerData();
    }

    /// <summary>
    /// The level is raised first. If it then passes the last index of PowerInfoList, it is set back
    /// to that index and nothing else changes. For example, with length 3, level 2 becomes 3 and is
    /// then reset to 2.
    /// </summary>
    public void PowerUpLevel()
    {
        PowerLevel++;
        if (PowerLevel < PowerInfoList.Length)
        {
            // The skin is swapped only when the controller name differs between the two levels.
            if (!previousPowerData.animatorController.Equals(currentPowerData.animatorController))
            {
                ChangeSkin(currentPowerData.animatorController);
            }
            SuperKiThreshold = currentPowerData.maxKI;
            int previousMaxHp = MaxHp;
            MaxHp = (int)(currentPowerData.maxHP * (GameManager.I.BoostHp ? 1.5f : 1.0f));
            if (DataManager.I.saveData.gameDifficult == GameDifficult.EASY)
            {
                MaxHp = (int)(MaxHp * 1.2f);
            }
            // Only the growth in max HP is added, so damage already taken carries over. Example:
            // old max HP 1000, new 1200, so HP gains 200.
            HP += MaxHp - previousMaxHp;
            Defense = currentPowerData.def;
            // A new ultimate state is chosen by the same string rules as in CreatState and is then
            // loaded by LoadPlayerData below.
            if (currentPowerData.ultimateCustom == "S1")
            {
                ultimateMoveState = new PlayerUltimateMoveS1State(this);
            }
            else if (currentPowerData.ultimateCustom == "S2")
            {
                ultimateMoveState = new PlayerUltimateMoveS2State(this);
            }
            else if (currentPowerData.ultimateCustom == "S3")
            {
                ultimateMoveState = new PlayerUltimateMoveS3State(this);
            }
            else
            {
                ultimateMoveState = new PlayerUltimateMoveState(this);
            }
            LoadPlayerData();

            // Reloads sounds for the new level. InitAudio is used only at setup.
            audioHandle.LoadAudio(currentPowerData.soundData);
        }
        else
        {
            PowerLevel = PowerInfoList.Length - 1;
        }
    }

    /// <summary>
    /// Returns without any hit while this fighter is in a super move and the opponent is in an
    /// attack combo. Every other path ends by passing the hit to the opponent's OnGetHit.
    /// </summary>
    public override void hitOpponent(Vector3 position)
    {
        if (stateID == StateID.SuperMoveStateID && _oppenent.stateID == StateID.AtkComboStateID) return;
        HitData hit = GetHitData(CurrentHitDataIndex);
        // Empty on purpose: the opponent's own OnGetHit sends the counter back, so no feedback is
        // given here.
        if (_oppenent.canCounterAtk && _oppenent.stateID == StateID.CounterStateID && hit.canCounter)
        {
        }
        else if (_oppenent.stateID == StateID.BlockStateID && !hit.canBreakBlock)
        {
            // A blocked combo hit reloads the attack with a different AtkReloadParam from a clean
            // hit, and only combo attacks show the block effect and sound.
            AtkReloadParam param = new AtkReloadParam(false, true);
            currentState.ReloadState(param);

            if (stateID == StateID.AtkComboStateID)
            {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }
        }
        else
        {
            if (hit.hitFx != null)
            {
                Transform hitFx = effectSpam.SpawnPrefab(hit.hitFx);
                // The effect is placed ten units from the hit point along the normalized direction
                // to the opponent.
                hitFx.position = position + GetOpDirection() * 10;
            }
            if (stateID == StateID.AtkComboStateID)
            {
                AtkReloadParam param = new AtkReloadParam(true, false);
                currentState.ReloadState(param);
            }
        }

        // This check runs whichever branch above was taken.
        if (CurrentHitDataIndex == HitDataIndexName.SUPER_ATK_PUSH)
        {
            currentState.ReloadState();
        }
        _oppenent.OnGetHit(hit, position);
    }

    public override void OnGetHit(HitData hit, Vector3 position)
    {
        // The base handling runs first. Hit types other than the three below get no reaction here.
        base.OnGetHit(hit, position);

        if (hit.hitType == HitType.Normal)
        {
            CounterHitNormal(hit, position);
        }
        else if (hit.hitType == HitType.Hard)
        {
            CounterHitHard(hit, position);
        }
        else if (hit.hitType == HitType.Broken)
        {
            CounterHitBreak(hit, position);
        }

        // The shake and vibration happen even when the hit was blocked.
        if (hit.hitDirection != HitDirection.None)
        {
            CameraFxHandle.I.ShakeShort();
            if (DataManager.I.isVibrateOn)
            {
                MMVibrationManager.Haptic(HapticTypes.LightImpact);
            }
        }

        // The state is checked after the handlers above, so a hit that starts a stagger still
        // reaches the GUI and only a held block skips it.
        if (currentState.ID != StateID.BlockStateID)
        {
            InGameGUI.I.OnP1GetHit();
        }
    }

    /// <summary>
    /// On the ground the body points along +x and the x-scale flip alone gives the facing. In the
    /// air it points at the opponent, with the direction negated on the left side so the mirrored
    /// scale still aims it toward the opponent.
    /// </summary>
    public void UpdateFacingEnemy()
    {
        Vector3 dir;
        if (_oppenent._trans.position.x > _trans.position.x)
        {
            isFacingRight = true;
            HurtboxTransform.localScale = new Vector3(1, 1, 1);
            if (moveHandler.isGrounded)
            {
                dir = Vector3.right;
            }
            else
            {
                dir = (_oppenent._trans.position - _trans.position);
                dir.Normalize();
            }
        }
        else
        {
            isFacingRight = false;
            HurtboxTransform.localScale = new Vector3(-1, 1, 1);
            if (moveHandler.isGrounded)
            {
                dir = Vector3.right;
            }
            else
            {
                dir = (_trans.position - _oppenent._trans.position);
                dir.Normalize();
            }
        }

        HurtboxTransform.right = dir;
    }

    /// <summary>
    /// Unlike UpdateFacingEnemy, this always aims at the opponent, even on the ground, and leaves
    /// isFacingRight unchanged. Equal x positions take the left-facing branch.
    /// </summary>
    public void ForceFacingEnemy()
    {
        Vector3 dir;
        if (_oppenent._trans.position.x > _trans.position.x)
        {
            HurtboxTransform.localScale = new Vector3(1, 1, 1);
            dir = (_oppenent._trans.position - _trans.position);
        }
        else
        {
            HurtboxTransform.localScale = new Vector3(-1, 1, 1);
            dir = (_trans.position - _oppenent._trans.position);
        }
        dir.Normalize();
        HurtboxTransform.right = dir;
    }

    public void StopFacingEnemy()
    {
        // Resets only the rotation. The x-scale flip is left as it was.
        HurtboxTransform.right = Vector3.right;
    }

    public void RecoveryKI()
    {
        KI += 5;
    }

    /// <summary>
    /// Broken hits skip the block and counter checks, so they always deal damage and use
    /// hitNormalState.
    /// </summary>
    private void CounterHitBreak(HitData hit, Vector3 position)
    {
        if (currentState.ID == StateID.HitNormalStateID)
        {
            OnGetHurt(hit.dame);

            hitNormalState.hitData = hit;
            hitNormalState.ReloadState();
        }
        else
        {
            OnGetHurt(hit.dame);

            hitNormalState.hitData = hit;
            ChangeState(hitNormalState);
        }
    }

    #region SUPPORT FUNC

    /// <summary>
    /// Moves the shared hub every time it is called, so the returned world point depends on the
    /// current body pose.
    /// </summary>
    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        spawnPosHub.localPosition = offset;
        return spawnPosHub.position;
    }

    /// <summary>
    /// On the ground this uses the root's right axis, flipped when facing left. In the air it aims
    /// straight at the opponent.
    /// </summary>
    public Vector3 GetAtkDirection()
    {
        if (moveHandler.isGrounded)
        {
            if (isFacingRight)
                return _trans.right;
            else
                return -_trans.right;
        }
        else
        {
            return (_oppenent._trans.position - _trans.position).normalized;
        }
    }

    public Vector3 GetOpDirection()
    {
        return (_oppenent._trans.position - _trans.position).normalized;
    }
    #endregion SUPPORT  FUNC

    private void Update()
    {
        if (IsControlLocked) return;
        inputCtr.UpdateInput();
        // Input is read first, then the state runs, then it may switch, so a switch takes effect
        // from the next frame's run.
        currentState.ExcuseState();
        currentState.CheckNextState();
    }

    /// <summary>
    /// Hell difficulty multiplies damage by 1.2 before the tutorial halving, which uses integer
    /// division. Example: 100 becomes 120, then 60, and 15 in a tutorial becomes 7.
    /// </summary>
    private void OnGetHurt(int damage)
    {
        if (DataManager.I.saveData.gameDifficult == GameDifficult.HELL)
        {
            damage = (int)(damage * 1.2f);
        }
        if (GameManager.I.IsTutorialMatch)
        {
            damage = (damage / 2);
        }
        HP = HP - damage;
    }

    public override void OnWin()
    {
        ChangeState(winState);
    }

    public override void OnDead()
    {
        // The battle is ended and the opponent is told it won before this fighter enters its dead
        // state, and the base handling runs last.
        InGameManager.I.BattleEnd(false);
        InGameGUI.I.ActEndFight(false);
        _oppenent.OnWin();
        ChangeState(deadState);
        base.OnDead();
    }

    /// <summary>
    /// All states are built before LoadLevelPower, because LoadPlayerData calls LoadData on them.
    /// NullState gives the first ChangeState in StartFight a state to exit.
    /// </summary>
    void CreatState()
    {
        idleState = new PlayerIdleState(this);
        moveState = new PlayerMoveState(this);
        atkComboState = new PlayerAtkComboState[6];
        for (int i = 0; i < 4; i++)
        {
            atkComboState[i] = new PlayerAtkComboState(this, i);
        }
        dashState = new PlayerDashState(this);
        blockState = new PlayerBlockState(this);
        counterState = new PlayerCounterState(this);
        chargeEnergyState = new PlayerChargeEnergyState(this);
        normalMoveState = new PlayerNormalMoveState(this);

        if (currentPowerData.ultimateCustom == "S1")
        {
            ultimateMoveState = new PlayerUltimateMoveS1State(this);
        }
        else if (currentPowerData.ultimateCustom == "S2")
        {
            ultimateMoveState = new PlayerUltimateMoveS2State(this);
        }
        else if (currentPowerData.ultimateCustom == "S3")
        {
            ultimateMoveState = new PlayerUltimateMoveS3State(this);
        }
        else
        {
            ultimateMoveState = new PlayerUltimateMoveState(this);
        }
        superMoveState = new PlayerSuperMoveState(this);
        hitNormalState = new PlayerHitNormalState(this);
        hitHardState = new PlayerHitHardState(this);
        deadState = new PlayerDeadState(this);
        winState = new PlayerWinState(this);

        LoadLevelPower();
        currentState = new NullState();
    }

    /// <summary>
    /// Block, charge, hit, dead and win states get no LoadData call. Each non-null hit effect is
    /// registered with effectSpam.
    /// </summary>
    private void LoadPlayerData()
    {
        idleState.LoadData();
        moveState.LoadData();
        for (int i = 0; i < 4; i++)
        {
            atkComboState[i].LoadData();
        }
        dashState.LoadData();
        superMoveState.LoadData();
        counterState.LoadData();
        normalMoveState.LoadData();
        ultimateMoveState.LoadData();

        for (int i = 0, imax = currentPowerData.hitDataList.Length; i < imax; i++)
        {
            if (currentPowerData.hitDataList[i].hitFx != null)
            {
                effectSpam.AddNewPrefab(currentPowerData.hitDataList[i].hitFx, 1, 10);
            }
        }
    }

    private void ChangeSkin(string s)
    {
        animator.ChangeSkin(s);
    }
    /// <summary>
    /// Ignored while IsDying. Otherwise the old state exits before the new one enters, and the
    /// opponent's AI is then told the new state ID.
    /// </summary>
    public void ChangeState(BasicState nextState)
    {
        if (IsDying) return;

        currentState.ExitState();
        currentState = nextState;
        currentState.EnterState();
        _oppenent.AlertAI(currentState.ID);
    }

    public override void StartFight()
    {
        base.StartFight();
        ChangeState(idleState);
        // The BODY collider size is passed to effectSpam after idle is entered.
        effectSpam.SetBodySize(HurtboxTransform.GetComponent<BoxCollider2D>().size);
    }

    public override void OnResume()
    {
        audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
    }

    /// <summary>
    /// PowerInfoList is stored before LoadComponent and CreatState, which read currentPowerData.
    /// </summary>
    public override void InitFighter(CharacterInfo[] _lvPowerInfo)
    {
        TrainingMode = GameManager.I.gameMode == GameMode.TRANING;
        PowerInfoList = _lvPowerInfo;
        hub = InGameGUI.I.p1Hub;
        LoadComponent();
        CreatState();
    }
}
