/*
 * Drives a computer-controlled fighter. InitFighter wires up components from the GameObject and
 * scene singletons, builds one state object per behaviour, and loads stats for the current power
 * level. Each frame, Update runs the active state, lets it choose the next one, and then clears
 * the AIControl alert data. Incoming hits arrive through OnGetHit, which routes by hit type to HP
 * loss plus a hit-reaction state, or to a block or counter response; outgoing hits go through
 * hitOpponent. Every state switch passes through ChangeState, and InitFighter must run before
 * StartFight, which enters idleState and reads the hurtbox collider prepared during setup.
 */
using UnityEngine;
using AFramework;
using Spine.Unity.Modules;

public class NpcControl : BaseCharacter
{
    public NPCIdleState idleState;
    
    public NPCMoveState moveState;
    
    public NPCAtkComboState[] atkComboState;

    int atkIndex;
    
    public NPCDashState dashState;

    public NPCBlockState blockState;

    public NPCCounterState counterState;

    public NPCChargeEnergyState chargeEnergyState;

    public NPCNormalMoveState normalMoveState;
    
    public NPCUltimateMoveState ultimateMoveState;

    public NPCSuperMoveState superMoveState;

    public NPCHitNormalState hitNormalState;
    
    public NPCHitHardState hitHardState;

    public NPCDeadState deadState;
    
    public NPCWinState winState;

    /// <summary>
    /// Fetched from the same GameObject in InitFighter. Update clears its alert data after each
    /// state tick, and AlertAI and AlertUltimateMove forward to it.
    /// </summary>
    [HideInInspector] public AIControl aiControl;

    /// <summary>
    /// Empty child of the hurtbox created in SetBasicProperity. CalculatorSpawnPosition uses it to
    /// turn a local offset into a world point that follows the hurtbox's flip and rotation.
    /// </summary>
    Transform spawnPointTr;

    /// <summary>
    /// Setup must run in this order: SetBasicProperity assigns effectSpam, animator and
    /// audioHandle, which InitState and LoadLevelPower then use through ResetState and ChangeSkin.
    /// </summary>
    public override void InitFighter(CharacterInfo[] _lvPowerInfo)
    {
        TrainingMode = SingletonMono<GameManager>.I.gameMode == GameMode.TRANING;
        PowerInfoList = _lvPowerInfo;
        
        // This fighter reports to the second-player HUD slot. OnGetHit also notifies the GUI
        // through OnP2GetHit.
        hub = SingletonMono<InGameGUI>.I.p2Hub;
        aiControl = GetComponent<AIControl>();
        aiControl.InitData();
        SetBasicProperity();
        InitState();
    }

    /// <summary>
    /// Resumes only the ki charge loop sound, mirroring OnPause.
    /// </summary>
    public override void OnResume()
    {
        audioHandle.ResumeSound(SoundIndex.KI_CHARGE_LOOP);
    }

    private void SetBasicProperity()
    {
        gameObject.name = "NPC_" + currentPowerData.fighterName;
        _trans = transform;
        // The child named "BODY" acts as the hurtbox. Its collider is enabled here, and StartFight
        // later hands the collider's size to effectSpam.
        HurtboxTransform = _trans.Find("BODY");
        BoxCollider2D col = HurtboxTransform.GetComponent<BoxCollider2D>();
        col.enabled = true;
        // The new object starts at the scene root, so it is parented first and then zeroed in
        // position and reset in scale, which places it at the hurtbox origin.
        GameObject point = new GameObject();
        point.transform.SetParent(HurtboxTransform);
        point.transform.localPosition = Vector3.zero;
        point.transform.localScale = Vector3.one;
        spawnPointTr = point.transform;

        effectSpam = GetComponent<FighterEffectSpam>();
        effectSpam.Init();

        // Two specific fighter names get extra effects through AddUltraFX.
        if(currentPowerData.fighterName == "Ultra Instinct Goku" || currentPowerData.fighterName == "Ultra Instinct Vegeta")
        {
            effectSpam.AddUltraFX();
        }

        audioHandle = GetComponent<AudioHandle>();
        audioHandle.InitAudio(currentPowerData.soundData);

        SkeletonGhostFX = GetComponentInChildren<SkeletonGhost>();
        animator = GetComponent<SpineAnimator>();
        moveHandler = GetComponent<FighterMoveController2D>();
        Transform rBodyTr = HurtboxTransform.Find("SPRITE");
        rBodyTr.transform.localScale = new Vector3(15f, 15f, 1);
        Vector3 bodyScale = HurtboxTransform.localScale;
        // Reduces the x and y scale of the hurtbox to plus or minus 1 while keeping their signs,
        // so a scale of (-2, 3, 1) becomes (-1, 1, 1). The flip code later sets x to 1 or -1
        // directly.
        HurtboxTransform.localScale = new Vector3(bodyScale.x / Mathf.Abs(bodyScale.x) * 1f, bodyScale.y / Mathf.Abs(bodyScale.y) * 1f, bodyScale.z);
    }

    void InitState()
    {
        // Every state gets a reference to this controller, so states can call back into it.
        idleState = new NPCIdleState(this);

        moveState = new NPCMoveState(this);;

        atkComboState = new NPCAtkComboState[6];
        // Each combo step gets its index, from 0 to 3.
        for (int i = 0; i < 4; i++)
        {
            atkComboState[i] = new NPCAtkComboState(this, i);
        }

        dashState = new NPCDashState(this);

        blockState = new NPCBlockState(this);

        counterState = new NPCCounterState(this);

        chargeEnergyState = new NPCChargeEnergyState(this);

        normalMoveState = new NPCNormalMoveState(this);

        // The ultimateCustom string picks the ultimate-move subclass. Any other value, including
        // null, falls back to the base NPCUltimateMoveState.
        if(currentPowerData.ultimateCustom == "S1")
        {
            ultimateMoveState = new NPCUltimateMoveS1State(this);
        }
        else if(currentPowerData.ultimateCustom == "S2")
        {
            ultimateMoveState = new NPCUltimateMoveS2State(this);
        }
        else if(currentPowerData.ultimateCustom == "S3")
        {
            ultimateMoveState = new NPCUltimateMoveS3State(this);
        }
        else
        {
            ultimateMoveState = new NPCUltimateMoveState(this);
        }
        

        superMoveState = new NPCSuperMoveState(this);

        hitNormalState = new NPCHitNormalState(this);

        hitHardState = new NPCHitHardState(this);

        deadState = new NPCDeadState(this);

        winState = new NPCWinState(this);

        // Runs only after every state exists, because it ends with ResetState, which calls
        // LoadData on them.
        LoadLevelPower();

        // A NullState placeholder gives the first ChangeState, called from StartFight, a state to
        // exit.
        currentState = new NullState();
    }

    /// <summary>
    /// Reloads per-level data on the states that carry it. It then passes each non-null hit effect
    /// of the current power data to effectSpam.AddNewPrefab.
    /// </summary>
    void ResetState()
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

        for (int i = 0; i < currentPowerData.hitDataList.Length; i++)
        {
            if(currentPowerData.hitDataList[i].hitFx != null)
            {
                effectSpam.AddNewPrefab(currentPowerData.hitDataList[i].hitFx, 1, 10);
            }
        }
    }

    /// <summary>
    /// KI starts at half of SuperKiThreshold and HP starts full. Example: maxHP 1000 on HELL gives
    /// 1200; in a tutorial match that drops to 300. The int casts truncate fractions.
    /// </summary>
    public void LoadLevelPower()
    {
        ChangeSkin(currentPowerData.animatorController);
        SuperKiThreshold = currentPowerData.maxKI;
        KI = SuperKiThreshold * 0.5f;
        MaxHp = currentPowerData.maxHP;

        if(SingletonMono<DataManager>.I.saveData.gameDifficult == GameDifficult.HELL)
        {
            MaxHp = (int)(MaxHp * 1.2f);
        }
        
        if(SingletonMono<GameManager>.I.IsTutorialMatch)
        {
            MaxHp = (int)(MaxHp * 0.25f);
        }
        HP = MaxHp;

        Defense = currentPowerData.def;

        ResetState();
    }

    /// <summary>
    /// Advances one power level. If the new level runs past the list, it is clamped back to the
    /// last index and nothing else changes: with 3 entries, level 2 becomes 3 and is reset to 2.
    /// </summary>
    public void PowerUpLevel()
    {
        PowerLevel += 1;

        if (PowerLevel < PowerInfoList.Length)
        {
            // The skin is swapped only when the animator controller name differs from the previous
            // level's.
            if(!previousPowerData.animatorController.Equals(currentPowerData.animatorController))
            {
                ChangeSkin(currentPowerData.animatorController);
            }
            SuperKiThreshold = currentPowerData.maxKI;

            KI = KI;
            int previousMaxHp = MaxHp;
            MaxHp = currentPowerData.maxHP;

            if(SingletonMono<DataManager>.I.saveData.gameDifficult == GameDifficult.HELL)
            {
                MaxHp = (int)(MaxHp * 1.2f);
            }

            if(SingletonMono<GameManager>.I.IsTutorialMatch)
            {
                MaxHp = (int)(MaxHp * 0.25f);
            }
            // Damage already taken carries over. Example: HP 400 of 1000 with a new max of 1500
            // gives 900. A smaller max lowers HP by the difference.
            HP = HP + (MaxHp - previousMaxHp);
            

            Defense = currentPowerData.def;

            // The ultimate state is rebuilt because the new level may use a different variant.
            // ResetState then loads its data.
            if(currentPowerData.ultimateCustom == "S1")
            {
                ultimateMoveState = new NPCUltimateMoveS1State(this);
            }
            else if(currentPowerData.ultimateCustom == "S2")
            {
                ultimateMoveState = new NPCUltimateMoveS2State(this);
            }
            else if(currentPowerData.ultimateCustom == "S3")
            {
                ultimateMoveState = new NPCUltimateMoveS3State(this);
            }
            else
            {
                ultimateMoveState = new NPCUltimateMoveState(this);
            }
            ResetState();

            audioHandle.LoadAudio(currentPowerData.soundData);
        }
        else
        {
            PowerLevel = PowerInfoList.Length - 1;
        }
    }

    void ChangeSkin(string name)
    {
        animator.ChangeSkin(name);
    }

    /// <summary>
    /// Example: an offset of (2, 0, 0) lands on the left side in world space when the hurtbox x
    /// scale is -1.
    /// </summary>
    public Vector3 CalculatorSpawnPosition(Vector3 offset)
    {
        spawnPointTr.localPosition = offset;

        return spawnPointTr.position;
    }

    #region Update

    /// <summary>
    /// The state runs before it checks for a transition. Alerts raised before this point are then
    /// cleared, so they do not carry into the next frame's tick.
    /// </summary>
    private void Update()
    {
        currentState.ExcuseState();
        currentState.CheckNextState();

        aiControl.ResetAlertData();
    }

    /// <summary>
    /// Sets isFacingRight and flips the hurtbox x scale toward the opponent. On the ground it
    /// points along +x and lets the flip set the side. In the air it tilts along the line to the
    /// opponent; that vector is reversed in the left branch because the hurtbox is mirrored there.
    /// </summary>
    public void UpdateFacingEnemy()
    {
        Vector3 dirFace;
        if (_oppenent._trans.position.x > _trans.position.x)
        {
            isFacingRight = true;
            HurtboxTransform.localScale = new Vector3(1f, 1f, 1f);
            if(moveHandler.isGrounded)
            {
                dirFace = Vector3.right;
            }
            else
            {
                dirFace = _oppenent._trans.position - _trans.position;
                dirFace.Normalize();
            }
        }
        else
        {
            isFacingRight = false;
            HurtboxTransform.localScale = new Vector3(-1f, 1f, 1f);
            if(moveHandler.isGrounded)
            {
                dirFace = Vector3.right;
            }
            else
            {
                dirFace = _trans.position - _oppenent._trans.position;
                dirFace.Normalize();
            }
        }
        HurtboxTransform.right = dirFace;
    }

    /// <summary>
    /// Works like UpdateFacingEnemy, but always tilts toward the opponent, even on the ground, and
    /// leaves isFacingRight unchanged.
    /// </summary>
    public void ForceFacingEnemy()
    {
        Vector3 dirFace;
        if (_oppenent._trans.position.x > _trans.position.x)
        {
            HurtboxTransform.localScale = new Vector3(1f, 1f, 1f);
            dirFace = _oppenent._trans.position - _trans.position;
        }
        else
        {
            HurtboxTransform.localScale = new Vector3(-1f, 1f, 1f);
            dirFace = _trans.position - _oppenent._trans.position;
        }
        dirFace.Normalize();
        HurtboxTransform.right = dirFace;
    }

    /// <summary>
    /// Clears the tilt only; the x-scale flip stays as it was.
    /// </summary>
    public void StopFacingEnemy()
    {
        HurtboxTransform.right = Vector3.right;
    }

    
    /// <summary>
    /// Uses exact float equality, so it is true only when KI equals SuperKiThreshold exactly.
    /// </summary>
    public bool IsMaxKi()
    {
        return KI == SuperKiThreshold;
    }

    #endregion

    /// <summary>
    /// Each call adds 5 KI.
    /// </summary>
    public void RecoveryKI()
    {
        KI += 5F;
    }

    /// <summary>
    /// Once IsDying is set, switches are ignored. This is why OnDead enters deadState before
    /// calling base.OnDead.
    /// </summary>
    public void ChangeState(BasicState nextState)
    {
        if(IsDying)
            return;

        currentState.ExitState();
        currentState = nextState;
        currentState.EnterState();
    }

    public void SetAtkIndex(int index)
    {
        atkIndex = index;
    }

    #region Skill gun

    /// <summary>
    /// Unit vector toward the opponent. Unity returns a zero vector when both positions coincide.
    /// </summary>
    public Vector3 GetSkillDirection()
    {
        return (_oppenent._trans.position - _trans.position).normalized;
    }
    #endregion

    #region System

    /// <summary>
    /// A super move landing on an opponent who is mid-combo is dropped entirely. In every other
    /// case the opponent's OnGetHit is called at the end.
    /// </summary>
    public override void hitOpponent(Vector3 position)
    {
        if (stateID == StateID.SuperMoveStateID && _oppenent.stateID == StateID.AtkComboStateID)
            return;

        HitData hitData = GetHitData(CurrentHitDataIndex);
        //check oppenent is force block state 
        if (_oppenent.canCounterAtk && _oppenent.stateID == StateID.CounterStateID && hitData.canCounter)
        {
            
        }
        else if (_oppenent.stateID == StateID.BlockStateID && !hitData.canBreakBlock)//opponent is block 
        {
            // A blocked hit still reaches the opponent. Block effect and sound play only during a
            // combo.
            AtkReloadParam reloadParam = new AtkReloadParam(false, true);
            currentState.ReloadState(reloadParam);
            if (stateID == StateID.AtkComboStateID)
            {
                effectSpam.SpawnBlockFX(position);
                audioHandle.PlaySound(SoundIndex.HIT_3);
            }
        }
        else
        {
            if(hitData == null){
                Debug.LogError(CurrentHitDataIndex);
            }
            if (hitData.hitFx != null)
            {
                Transform fx = effectSpam.SpawnPrefab(hitData.hitFx);
                // The effect is pushed 10 units from the contact point toward the opponent.
                fx.position = position + GetOpDirection() * 10f;
            }
            if (stateID == StateID.AtkComboStateID)
            {
                AtkReloadParam reloadParam = new AtkReloadParam(true, false);
                currentState.ReloadState(reloadParam);
            }
        }

        if (CurrentHitDataIndex == HitDataIndexName.SUPER_ATK_PUSH)
        {
            currentState.ReloadState(null);
        }
        _oppenent.OnGetHit(hitData, position);
    }

    /// <summary>
    /// In survival mode the battle ends only when CheckEndSurvivalMode reports the run is over;
    /// otherwise the GUI brings in the next enemy. The IsDying check stops a second death from
    /// running this twice.
    /// </summary>
    public override void OnDead()
    {
        if (IsDying)
            return;

        if(SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL)
        {
            if(!SingletonMono<GameManager>.I.CheckEndSurvivalMode())
                SingletonMono<InGameGUI>.I.ActShowNewEnemy();
            else
            {
                _oppenent.OnWin();
                SingletonMono<InGameManager>.I.BattleEnd(true);
                SingletonMono<InGameGUI>.I.ActEndFight(true);
            }
        }
        else
        {
            _oppenent.OnWin();
            SingletonMono<InGameManager>.I.BattleEnd(true);
            SingletonMono<InGameGUI>.I.ActEndFight(true);
        }
        
        ChangeState(deadState);
        
        base.OnDead();
    }

    /// <summary>
    /// While blocking, no HP is lost and the block state restarts. When countering, the COUNTER hit
    /// goes back to the opponent and an effect spawns one unit toward them. If already in the
    /// normal hit state, that state restarts through ReloadState instead of exiting and
    /// re-entering.
    /// </summary>
    void CounterHitNormal(HitData hitData , Vector3 position)
    {
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hitData.canCounter)
        {
            HitData counterHit = GetHitData(HitDataIndexName.COUNTER);

            _oppenent.OnGetHit(counterHit, Vector3.zero);

            currentState.ReloadState(null);

            if (counterHit.hitFx != null)
            {
                Transform fx = effectSpam.SpawnPrefab(counterHit.hitFx);
                fx.position = position + GetOpDirection();
            }
        }
        else if (currentState.ID == StateID.HitNormalStateID)
        {
            HitKnockBack(hitData.dame);
            hitNormalState.hitData = hitData;
            hitNormalState.ReloadState(null);
        }
        else
        {
            HitKnockBack(hitData.dame);
            hitNormalState.hitData = hitData;
            ChangeState(hitNormalState);
        }
    }

    /// <summary>
    /// Same routing as CounterHitNormal, but a counter spawns no effect and the hard hit state is
    /// used.
    /// </summary>
    void CounterHitHard(HitData hitData, Vector3 position)
    {
        if (currentState.ID == StateID.BlockStateID)
        {
            currentState.ReloadState(null);
        }
        else if (canCounterAtk && currentState.ID == StateID.CounterStateID && hitData.canCounter)
        {
            HitData counterHit = GetHitData(HitDataIndexName.COUNTER);

            _oppenent.OnGetHit(counterHit, Vector3.zero);

            currentState.ReloadState(null);
        }
        else if (currentState.ID == StateID.HitHardStateID)
        {
            HitKnockBack(hitData.dame);
            hitHardState.hitData = hitData;
            hitHardState.ReloadState(null);
        }
        else
        {
            HitKnockBack(hitData.dame);
            hitHardState.hitData = hitData;
            ChangeState(hitHardState);
        }
    }

    /// <summary>
    /// Broken hits bypass block and counter: damage is always applied and the normal hit state is
    /// used.
    /// </summary>
    void CounterHitBreak(HitData hitData, Vector3 position)
    {
        if (currentState.ID == StateID.HitNormalStateID)
        {
            HitKnockBack(hitData.dame);
            hitNormalState.hitData = hitData;
            hitNormalState.ReloadState(null);
        }
        else
        {
            HitKnockBack(hitData.dame);
            hitNormalState.hitData = hitData;
            ChangeState(hitNormalState);
        }
    }

    /// <summary>
    /// BoostPower scales damage by 1.3 before rounding, so a dame of 10 removes 13 HP.
    /// </summary>
    void HitKnockBack(int dame)
    {
        HP = HP - Mathf.RoundToInt(dame * (SingletonMono<GameManager>.I.BoostPower ? 1.3f : 1f));
    }

    #endregion
    public override void AlertAI(StateID stateID)
    {
        aiControl.Alert(stateID);
    }

    public override void AlertUltimateMove()
    {
        aiControl.AlertUltimateMove();
    }

    /// <summary>
    /// Hit types not listed in the switch get no reaction here. The GUI check reads the state after
    /// the reaction, so a blocked hit does not notify it.
    /// </summary>
    public override void OnGetHit(HitData hit, Vector3 position)
    {
        base.OnGetHit(hit, position);
        switch (hit.hitType)
        {
            case HitType.Normal:
                CounterHitNormal(hit, position);
                break;
            case HitType.Hard:
                CounterHitHard(hit, position);
                break;
            case HitType.Broken:
                CounterHitBreak(hit, position);
                break;
        }
        

        if (hit.hitDirection != HitDirection.None)
        {
            SingletonMono<CameraFxHandle>.I.ShakeShort();
        }

        if(currentState.ID != StateID.BlockStateID)
        SingletonMono<InGameGUI>.I.OnP2GetHit();
    }

    /// <summary>
    /// On the ground the direction follows isFacingRight along _trans.right; in the air it aims at
    /// the opponent.
    /// </summary>
    public Vector3 GetAtkDirection()
    {
        if(moveHandler.isGrounded)
        {
            if(isFacingRight)
            {
                return _trans.right;
            }
            else
            {
                return -_trans.right;
            }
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
    /// <summary>
    /// Leaves the NullState placeholder for idle and gives effectSpam the hurtbox collider size.
    /// </summary>
    public override void StartFight()
    {
        base.StartFight();
        ChangeState(idleState);
        effectSpam.SetBodySize(HurtboxTransform.GetComponent<BoxCollider2D>().size);
    }

    /// <summary>
    /// Pauses only the ki charge loop sound.
    /// </summary>
    public override void OnPause()
    {
        audioHandle.PauseSound(SoundIndex.KI_CHARGE_LOOP);
    }

    /// <summary>
    /// Has no effect if IsDying is already set, because ChangeState ignores it.
    /// </summary>
    public override void OnWin()
    {
        ChangeState(winState);
    }

}
