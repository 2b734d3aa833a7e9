// The rules a match rests on, through the fighters the battle scene builds (the first run's match, with the fighters a
// test names and the tutorial's handicaps off): how a hit resolves, what changes damage and max HP, what moves cost in
// KI, how the AI picks its task with a seeded Random, and how shots, beams, ultimates and knock-outs play out.
using System.Linq;
using AFramework;
using ControlFreak2;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own match through StartMatch, which fills p1 and p2 from the battle scene.
/// xUnit makes a new instance of the class for every test, so these fields never carry over from an
/// earlier test.
/// </summary>
public class MatchRulesTests
{
    /// <summary>
    /// The player's fighter as last found by Fighting. It is null until StartMatch has polled the
    /// scene.
    /// </summary>
    PlayerControl p1;
    /// <summary>
    /// The opponent as last found by Fighting. StartMatch sets its enabled flag to the aiOn
    /// argument.
    /// </summary>
    NpcControl p2;

    /// <summary>
    /// Read through the singleton on every use, so it always refers to the GameManager of the run
    /// booted last.
    /// </summary>
    static GameManager Game { get { return SingletonMono<GameManager>.I; } }

    // Boots a first run, names the fighters before the battle scene spawns them and waits until both fight. The AI is
    // then switched off (its fighter's component disabled) unless asked for, so only the test moves the opponent.
    void StartMatch(int player = 0, int npc = 1, bool aiOn = false, int seed = 1)
    {
        // A new, empty folder makes this a first run, which is why the loop below can wait for the
        // tutorial match to be set up.
        GameRun.Boot(GameRun.NewDataFolder(), seed);
        bool named = false;
        // Polls one frame at a time, for at most 30 * 15 = 450 frames, and stops as soon as
        // Fighting sees both fighters in a state other than NullStateID.
        for (int i = 0; i < 30 * 15 && !Fighting(); i++)
        {
            EnginePlayer.RunFrames(1);
            // The first run's start sets up the tutorial match, then loads the battle scene.
            var game = UnityEngine.Object.FindObjectOfType<GameManager>();
            // The fighters are named only once, on the first frame the GameManager reports the
            // tutorial match. The named flag keeps this from running again after IsTutorialMatch
            // is switched off below.
            if (!named && game != null && game.IsTutorialMatch)
            {
                // No InGameManager exists yet, so the battle scene has not been built. The player
                // and npc indexes written next are therefore still in time for the spawn.
                Assert.Null(UnityEngine.Object.FindObjectOfType<InGameManager>());
                Game.player = player;
                Game.npc = npc;
                // Switching this off is what lets the damage and HP tests run without the
                // tutorial's changes. Those tests turn it back on where they measure the tutorial
                // itself, for example the player taking 12 instead of 25.
                Game.IsTutorialMatch = false;
                named = true;
            }
        }
        // Fails the test if both fighters are not fighting after the 450 frames.
        Assert.True(Fighting());
        // With its component disabled, the opponent only moves when a test calls it. Tests that
        // need the AI pass aiOn, or enable it later, as the beam-clash test does.
        p2.enabled = aiOn;
        // One frame of the fight, so the player faces the opponent.
        EnginePlayer.RunFrames(1);
    }

    /// <summary>
    /// Looks both fighters up again on every call and stores them in p1 and p2. It returns false
    /// while either one is missing or still in NullStateID.
    /// </summary>
    bool Fighting()
    {
        p1 = UnityEngine.Object.FindObjectOfType<PlayerControl>();
        p2 = UnityEngine.Object.FindObjectOfType<NpcControl>();
        return p1 != null && p2 != null && p1.stateID != StateID.NullStateID && p2.stateID != StateID.NullStateID;
    }

    /// <summary>
    /// A Broken hit with canCounter left false. The hit-resolution rows show that such a hit hurts
    /// even in the block and counter states. That is why the damage tests can use it whatever state
    /// the fighter is in, and why 100000 through it knocks a fighter out.
    /// </summary>
    static HitData Blow(int dame)
    {
        return new HitData { hitType = HitType.Broken, hitDirection = HitDirection.None, dame = dame };
    }

    /// <summary>
    /// Only Block and Counter are entered here. For any other state the fighter must already be in
    /// it; after StartMatch both fighters are idle, which covers the Idle rows.
    /// </summary>
    void Enter(BaseCharacter fighter, StateID state)
    {
        // The player and the opponent each have their own blockState and counterState fields, so
        // the call goes to whichever concrete type the fighter is.
        var player = fighter as PlayerControl;
        var npc = fighter as NpcControl;
        if (state == StateID.BlockStateID)
        {
            if (player != null) player.ChangeState(player.blockState);
            else npc.ChangeState(npc.blockState);
        }
        else if (state == StateID.CounterStateID)
        {
            if (player != null) player.ChangeState(player.counterState);
            else npc.ChangeState(npc.counterState);
        }
        // Checks the row's starting state before the hit is applied.
        Assert.Equal(state, fighter.stateID);
    }

    // ---- hit resolution ----

    [Theory]
    [InlineData(true, HitType.Normal, true, StateID.IdleStateID, true, StateID.HitNormalStateID)]
    [InlineData(true, HitType.Hard, true, StateID.IdleStateID, true, StateID.HitHardStateID)]
    [InlineData(true, HitType.Broken, false, StateID.IdleStateID, true, StateID.HitNormalStateID)]
    [InlineData(true, HitType.Normal, true, StateID.BlockStateID, false, StateID.BlockStateID)]
    [InlineData(true, HitType.Hard, true, StateID.BlockStateID, false, StateID.BlockStateID)]
    [InlineData(true, HitType.Broken, false, StateID.BlockStateID, true, StateID.HitNormalStateID)]
    [InlineData(true, HitType.Normal, true, StateID.CounterStateID, false, StateID.CounterStateID)]
    [InlineData(true, HitType.Hard, true, StateID.CounterStateID, false, StateID.CounterStateID)]
    [InlineData(true, HitType.Normal, false, StateID.CounterStateID, true, StateID.HitNormalStateID)]
    [InlineData(true, HitType.Broken, true, StateID.CounterStateID, true, StateID.HitNormalStateID)]
    [InlineData(false, HitType.Normal, true, StateID.IdleStateID, true, StateID.HitNormalStateID)]
    [InlineData(false, HitType.Hard, true, StateID.IdleStateID, true, StateID.HitHardStateID)]
    [InlineData(false, HitType.Broken, false, StateID.IdleStateID, true, StateID.HitNormalStateID)]
    [InlineData(false, HitType.Normal, true, StateID.BlockStateID, false, StateID.BlockStateID)]
    [InlineData(false, HitType.Hard, true, StateID.BlockStateID, false, StateID.BlockStateID)]
    [InlineData(false, HitType.Broken, false, StateID.BlockStateID, true, StateID.HitNormalStateID)]
    [InlineData(false, HitType.Normal, true, StateID.CounterStateID, false, StateID.CounterStateID)]
    [InlineData(false, HitType.Hard, true, StateID.CounterStateID, false, StateID.CounterStateID)]
    [InlineData(false, HitType.Normal, false, StateID.CounterStateID, true, StateID.HitNormalStateID)]
    [InlineData(false, HitType.Broken, true, StateID.CounterStateID, true, StateID.HitNormalStateID)]
    public void AHitHurtsUnlessBlockedOrCounteredByItsKind(bool playerIsHit, HitType kind, bool canCounter, StateID state, bool hurts, StateID after)
    {
        StartMatch();
        // The attacker is taken from the target's own opponent link, so the same rows test either
        // side.
        BaseCharacter target = playerIsHit ? (BaseCharacter)p1 : p2, attacker = target._oppenent;
        Enter(target, state);
        int hp = target.HP, attackerHp = attacker.HP;
        // A fixed 40 damage, so a hit that hurts must lower HP by exactly 40. For example, Normal
        // with canCounter true against Counter leaves HP as it was, while Broken against Counter
        // costs 40 and ends in HitNormal.
        HitData hit = new HitData { hitType = kind, canCounter = canCounter, hitDirection = HitDirection.None, dame = 40 };

        target.OnGetHit(hit, target.transform.position);

        Assert.Equal(hurts ? hp - 40 : hp, target.HP);
        Assert.Equal(after, target.stateID);
        // A counter sends the fighter's own COUNTER hit back to the attacker.
        bool countered = state == StateID.CounterStateID && !hurts;
        // Reads the COUNTER damage from the target's own hit data, so the expectation holds
        // whatever that value is set to.
        Assert.Equal(countered ? attackerHp - target.GetHitData(HitDataIndexName.COUNTER).dame : attackerHp, attacker.HP);
    }

    [Theory]
    [InlineData(StateID.AtkComboStateID, false)]
    [InlineData(StateID.IdleStateID, true)]
    public void ASuperMoveDoesNotLandOnAnOpponentInACombo(StateID opponentState, bool lands)
    {
        StartMatch();
        // The opponent goes into its first combo step only for the combo row; the other row leaves
        // it idle.
        if (opponentState == StateID.AtkComboStateID) p2.ChangeState(p2.atkComboState[0]);
        p1.ChangeState(p1.superMoveState);
        // hitOpponent is called directly rather than through the animation, so the hit data index
        // is set by hand before the call.
        p1.SetHitDataIndex(HitDataIndexName.SUPER_ATK_1);
        int hp = p2.HP;

        p1.hitOpponent(p2.transform.position);

        // The test expects the full SUPER_ATK_1 damage on an idle opponent and none on one in a
        // combo.
        Assert.Equal(lands ? hp - p1.GetHitData(HitDataIndexName.SUPER_ATK_1).dame : hp, p2.HP);
    }

    // ---- damage and max HP modifiers ----

    [Theory]
    [InlineData(GameDifficult.EASY, false, 25)]
    [InlineData(GameDifficult.HELL, false, 30)]
    [InlineData(GameDifficult.EASY, true, 12)]
    [InlineData(GameDifficult.HELL, true, 15)]
    public void ThePlayerTakesMoreInHellAndHalfInTheTutorial(GameDifficult difficulty, bool tutorial, int taken)
    {
        StartMatch();
        // The difficulty is changed in the save data after the match has started. The expected
        // numbers show that it is read when the hit lands: 25 on EASY, 30 on HELL (25 x 1.2).
        SingletonMono<DataManager>.I.saveData.gameDifficult = difficulty;
        Game.IsTutorialMatch = tutorial;
        int hp = p1.HP;

        // Traced for the tutorial rows: 25 becomes 12 on EASY (12.5 cut to 12), and on HELL 30
        // becomes 15.
        p1.OnGetHit(Blow(25), p1.transform.position);

        Assert.Equal(hp - taken, p1.HP);
    }

    [Theory]
    [InlineData(false, 30)]
    [InlineData(true, 39)]
    public void ThePowerBoosterRaisesTheDamageTheOpponentTakes(bool boostPower, int taken)
    {
        StartMatch();
        Game.BoostPower = boostPower;
        int hp = p2.HP;

        // A blow of 30 costs the opponent 39 with the booster on, which is 30 x 1.3.
        p2.OnGetHit(Blow(30), p2.transform.position);

        Assert.Equal(hp - taken, p2.HP);
    }

    [Theory]
    [InlineData(GameDifficult.MEDIUM, false, false, 1000, 50f)]
    [InlineData(GameDifficult.MEDIUM, true, false, 1500, 50f)]
    [InlineData(GameDifficult.EASY, false, false, 1200, 50f)]
    [InlineData(GameDifficult.EASY, true, true, 1800, 100f)]
    [InlineData(GameDifficult.MEDIUM, true, false, 1500, 50f, 1000)]
    public void ThePlayersStartHpAndKiFollowBoostersAndDifficulty(GameDifficult difficulty, bool boostHp, bool boostKi, int hp, float ki, int survivalHp = 0)
    {
        // Rows traced: MEDIUM gives 1000, the HP booster raises it to 1500 (x 1.5), EASY gives
        // 1200 (x 1.2), and EASY with both boosters gives 1800 with KI doubled from 50 to 100. In
        // the survival row, the 1000 HP carried over also comes out as 1500.
        StartMatch();
        SingletonMono<DataManager>.I.saveData.gameDifficult = difficulty;
        Game.BoostHp = boostHp;
        Game.BoostKi = boostKi;
        // In survival the HP left from the last match carries over, boosted as max HP is.
        if (survivalHp > 0)
        {
            Game.gameMode = GameMode.SURVIVAL;
            Game.currentHP = survivalHp;
        }

        // The flags are set after the fighters have spawned, so start HP and KI must be computed
        // again for them to apply.
        p1.LoadLevelPower();

        Assert.Equal(hp, p1.HP);
        Assert.Equal(ki, p1.KI);
    }

    [Theory]
    [InlineData(GameDifficult.MEDIUM, false, 1000)]
    [InlineData(GameDifficult.HELL, false, 1200)]
    [InlineData(GameDifficult.EASY, true, 250)]
    [InlineData(GameDifficult.HELL, true, 300)]
    public void TheOpponentsStartHpFollowsHellAndTheTutorial(GameDifficult difficulty, bool tutorial, int hp)
    {
        StartMatch();
        SingletonMono<DataManager>.I.saveData.gameDifficult = difficulty;
        Game.IsTutorialMatch = tutorial;

        // Rows traced: 1000 on MEDIUM and 1200 on HELL, then a quarter of those in the tutorial,
        // 250 and 300. No booster is set, and KI stays 50 in every row.
        p2.LoadLevelPower();

        Assert.Equal(hp, p2.HP);
        Assert.Equal(50f, p2.KI);
    }

    [Fact]
    public void TransformingAddsOnlyTheRiseInMaxHp()
    {
        StartMatch();
        // The player on easy: max HP 1000 x 1.2 becomes 1200 x 1.2.
        p1.OnGetHit(Blow(100), p1.transform.position);
        p1.PowerUpLevel();
        Assert.Equal(1440 - 100, p1.HP);

        // The tutorial's opponent: max HP 1000 / 4 becomes 1200 / 4.
        Game.IsTutorialMatch = true;
        // Start HP is computed again under the tutorial flag, giving 250. The 50 blow leaves 200,
        // and the power-up to 300 adds 50, so HP ends at 250.
        p2.LoadLevelPower();
        p2.OnGetHit(Blow(50), p2.transform.position);
        p2.PowerUpLevel();
        Assert.Equal(300 - 50, p2.HP);
        Assert.False(p2.isDead);
    }

    // ---- KI costs ----

    [Fact]
    public void TheKiSkillNeedsItsCost()
    {
        StartMatch();
        float cost = p1.currentPowerData.normalMoveData.kiCost;
        // One point below the cost, so the tap must do nothing: the state stays idle and KI is
        // unchanged.
        p1.KI = cost - 1;

        CF2Input.Tap("KI");
        GameRun.Wait(0.1f);
        Assert.Equal(StateID.IdleStateID, p1.stateID);
        Assert.Equal(cost - 1, p1.KI);

        // KI exactly equal to the cost is enough. The move then spends all of it, leaving 0.
        p1.KI = cost;
        CF2Input.Tap("KI");
        GameRun.Wait(0.1f);
        Assert.Equal(StateID.NormalMoveStateID, p1.stateID);
        Assert.Equal(0f, p1.KI);
    }

    [Fact]
    public void TeleportNeedsItsCostAndAnOpponentOpenToIt()
    {
        StartMatch();
        float cost = p1.currentPowerData.dashStateData.kiCost;
        p1.KI = 100;

        // With 100 KI but an opponent not open to a dash attack, the tap is refused and no KI is
        // spent.
        CF2Input.Tap("TELEPORT");
        GameRun.Wait(0.1f);
        Assert.Equal(StateID.IdleStateID, p1.stateID);
        Assert.Equal(100f, p1.KI);

        // The window is opened by hand, so the next refusal can only come from the KI being one
        // short.
        p2.canBeDashAtk = true;
        p1.KI = cost - 1;
        CF2Input.Tap("TELEPORT");
        GameRun.Wait(0.1f);
        Assert.Equal(StateID.IdleStateID, p1.stateID);

        p1.KI = 100;
        CF2Input.Tap("TELEPORT");
        GameRun.Wait(0.1f);
        // The dash spends exactly the cost, taken from 100.
        Assert.Equal(StateID.DashStateID, p1.stateID);
        Assert.Equal(100f - cost, p1.KI);
    }

    [Fact]
    public void TheUltimateNeedsItsCostWhileCharging()
    {
        StartMatch();
        float cost = p1.currentPowerData.ultimateMoveData.kiCost;
        p1.KI = 10;
        // CHARGE is held, and the following KI taps are made while the fighter is in
        // ChargeEnergyStateID.
        CF2Input.Hold("CHARGE");
        GameRun.Wait(0.1f);

        CF2Input.Tap("KI");
        GameRun.Wait(0.1f);
        Assert.Equal(StateID.ChargeEnergyStateID, p1.stateID);

        // Five over the cost, so the ultimate starts and exactly 5 KI is left.
        p1.KI = cost + 5;
        CF2Input.Tap("KI");
        GameRun.Wait(0.1f);
        Assert.Equal(StateID.UltimateMoveStateID, p1.stateID);
        Assert.Equal(5f, p1.KI);
    }

    [Fact]
    public void ChargingAtFullKiOnTheLastLevelChangesNothing()
    {
        StartMatch();
        // A single power-up already reaches the last level for this fighter, and its name then
        // reads "Super".
        p1.PowerUpLevel();
        Assert.True(p1.isMaxPowerLevel);
        p1.KI = p1.currentPowerData.maxKI;

        CF2Input.Hold("CHARGE");
        // A full second of charging at max KI keeps the fighter charging. KI stays at max and no
        // further level is reached.
        GameRun.Wait(1f);

        Assert.Equal(StateID.ChargeEnergyStateID, p1.stateID);
        Assert.Equal(p1.currentPowerData.maxKI, p1.KI);
        Assert.Equal("Super", p1.currentPowerData.fighterName);
    }

    // ---- the AI's task ----

    ConfigAIRecord AiRates(int all = 0)
    {
        // Fetches the record for the opponent's AI level and sets every public int field ending in
        // "_rate" to the given value, 0 by default, through reflection. melee_range does not match
        // that pattern and is left alone. The tests then change single rates on the returned
        // object and expect Think to see them.
        var rates = ConfigDataManager.configAI.GetRecord(Game.GetEnemyAILevel());
        foreach (var field in typeof(ConfigAIRecord).GetFields().Where(f => f.FieldType == typeof(int) && f.Name.EndsWith("_rate")))
            field.SetValue(rates, all);
        return rates;
    }

    TaskIndex Think()
    {
        // Any running task is stopped first, so that IdleStateThinking picks afresh and
        // currentTask reflects only this decision.
        p2.aiControl.ForceStopTask();
        p2.aiControl.IdleStateThinking();
        return p2.aiControl.currentTask;
    }

    [Fact]
    public void TheAiPicksItsTaskByDistanceKiAndRates()
    {
        StartMatch();
        var rates = AiRates();
        // The test relies on the fighters starting farther apart than melee range.
        Assert.True(Vector3.Distance(p1.transform.position, p2.transform.position) > rates.melee_range);

        // From afar: low KI always charges; otherwise charge, transform, melee, KI skill, ultimate as the rates allow.
        p2.KI = 20;
        // At 20 KI, charging is chosen even with every rate at zero. At 50 KI with zero rates,
        // nothing is chosen.
        Assert.Equal(TaskIndex.WantToChargeEnergy, Think());
        p2.KI = 50;
        Assert.Equal(TaskIndex.None, Think());
        rates.charge_rate = 100;
        Assert.Equal(TaskIndex.WantToChargeEnergy, Think());
        rates.charge_rate = 0;
        rates.transorm_rate = 100;
        Assert.Equal(TaskIndex.WantToTransform, Think());
        rates.transorm_rate = 0;
        rates.normal_skill_rate = 100;
        Assert.Equal(TaskIndex.WantToNormalMove, Think());
        rates.normal_skill_rate = 0;
        rates.super_skill_rate = 100;
        Assert.Equal(TaskIndex.WantToUltimateMove, Think());
        rates.melee_rate = 100;
        rates.atk_combo_rate = 100;
        // The ultimate rate is still 100 here, yet melee wins, so melee is checked ahead of the
        // skills.
        Assert.Equal(TaskIndex.WantToAtk, Think());

        // Up close, the skills are not chosen.
        rates.melee_rate = 0;
        // Half of melee range to the right of the player. With melee off and the ultimate rate
        // still at 100, the expected None shows that skills are not picked up close.
        p2.transform.position = p1.transform.position + Vector3.right * (rates.melee_range / 2);
        Assert.Equal(TaskIndex.None, Think());
    }

    [Fact]
    public void TheAiTransformsAtFullKiWhenTheOpponentHasTransformed()
    {
        StartMatch();
        AiRates();
        // Full KI alone, with all rates at zero, does not lead to a transform.
        p2.KI = p2.currentPowerData.maxKI;
        Assert.Equal(TaskIndex.None, Think());

        p1.PowerUpLevel();

        Assert.Equal(TaskIndex.WantToTransform, Think());
    }

    [Fact]
    public void TheAiMeleeChoiceFollowsItsCumulativeRates()
    {
        StartMatch(seed: 7);
        // Combo 50 and strong 30 leave 20 for the counter. Over 2000 picks, that is about 1000,
        // 600 and 400, each allowed 100 either way.
        var rates = AiRates();
        rates.atk_combo_rate = 50;
        rates.atk_strong_rate = 30;

        var picks = Enumerable.Range(0, 2000).Select(i => p2.aiControl.ChooseMeleeTask()).ToList();

        Assert.InRange(picks.Count(t => t == TaskIndex.WantToAtk), 900, 1100);
        Assert.InRange(picks.Count(t => t == TaskIndex.WantToStrongAtk), 500, 700);
        Assert.InRange(picks.Count(t => t == TaskIndex.WantToCounter), 300, 500);

        // Rates that fill the hundred leave no room for the counter.
        rates.atk_combo_rate = 60;
        rates.atk_strong_rate = 40;
        Assert.DoesNotContain(TaskIndex.WantToCounter, Enumerable.Range(0, 500).Select(i => p2.aiControl.ChooseMeleeTask()));
    }

    [Fact]
    public void TheTutorialAiMostlyWaitsAndOnlyAttacks()
    {
        StartMatch(seed: 3);
        // Every rate is set to 100 except the combo, with the tutorial on.
        var rates = AiRates(100);
        rates.atk_combo_rate = 0;
        Game.IsTutorialMatch = true;

        var picks = Enumerable.Range(0, 1000).Select(i => Think()).ToList();

        // Only 25 to 80 of 1000 decisions (2.5% to 8%) may be a task, despite the rates at 100.
        Assert.InRange(picks.Count(t => t != TaskIndex.None), 25, 80);
        // Even with the combo rate at 0 and the strong rate at 100, every tutorial melee pick must
        // be a plain attack.
        Assert.All(Enumerable.Range(0, 100), i => Assert.Equal(TaskIndex.WantToAtk, p2.aiControl.ChooseMeleeTask()));
    }

    // ---- shots, beams, ultimates and knock-outs on the match's path ----

    [Fact]
    public void AMissedCounterShotIsDespawnedAfterItsLifetime()
    {
        StartMatch();
        p1.ChangeState(p1.counterState);
        // The opponent's first combo hit lands on a fighter in its counter state, which is what
        // brings out the CounterKi shot found below.
        p1.OnGetHit(p2.GetHitData(HitDataIndexName.ATK_COMBO_1), p1.transform.position);
        CounterKi shot = null;
        // Waits up to 30 frames for an active shot. If none appears, shot stays null and the test
        // fails when it reads lifeTime.
        for (int i = 0; i < 30 && shot == null; i++)
        {
            EnginePlayer.RunFrames(1);
            shot = UnityEngine.Object.FindObjectsOfType<CounterKi>().FirstOrDefault(k => k.gameObject.activeInHierarchy);
        }
        // The opponent steps behind the player, out of the shot's way.
        p2.transform.position = p1.transform.position - Vector3.right * 150;

        // Half a second past the shot's own lifetime, so it has had time to end on its own,
        // without reaching a target.
        GameRun.Wait(shot.lifeTime + 0.5f);

        // The test checks that the shot's object is inactive, not that it is destroyed.
        Assert.False(shot.gameObject.activeInHierarchy);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void EachShotOfABarrageDealsItsShareOfTheHit(int fighter)
    {
        StartMatch(player: fighter);
        p1.PowerUpLevel();
        // Fighters 2 and 3 cast different ultimates, so the number of shots comes from the
        // matching data.
        int shots = fighter == 2 ? p1.currentPowerData.ultimateMoveS2Data.numProjectile : p1.currentPowerData.ultimateMoveS3Data.numProjectile;
        int dame = p1.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0).dame;

        // Two casts, with KI refilled each time, show that the second cast splits the damage the
        // same way.
        for (int round = 0; round < 2; round++)
        {
            p1.KI = 100;
            p1.ChangeState(p1.ultimateMoveState);
            int hp = p2.HP, hits = 0;
            for (int i = 0; i < 30 * 3; i++)
            {
                EnginePlayer.RunFrames(1);
                if (p2.HP == hp) continue;
                // Every drop in HP must equal the whole damage divided by the shot count, in
                // integer division. For example, 100 over 3 shots would be 33 a shot.
                Assert.Equal(dame / shots, hp - p2.HP);
                hp = p2.HP;
                hits++;
            }
            Assert.True(hits > 0);
        }
        // The hit data's damage must be unchanged after both casts, so splitting it does not write
        // back to it.
        Assert.Equal(dame, p1.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0).dame);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheS2BarrageLandsItsLastShot(bool npcCasts)
    {
        // Fighter 2 casts from either side. The AI is enabled only when the opponent casts.
        StartMatch(player: npcCasts ? 0 : 2, npc: npcCasts ? 2 : 1, aiOn: npcCasts);
        // With all rates at zero, an enabled AI has none of its rate-driven tasks to interfere
        // with the cast.
        AiRates();
        if (npcCasts) p2.PowerUpLevel(); else p1.PowerUpLevel();
        BaseCharacter caster = npcCasts ? (BaseCharacter)p2 : p1, target = caster._oppenent;
        caster.KI = 100;
        int hp = target.HP;

        if (npcCasts) p2.ChangeState(p2.ultimateMoveState); else p1.ChangeState(p1.ultimateMoveState);
        GameRun.Wait(3);

        // After 3 seconds, the target must have lost exactly the ultimate's full damage, so the
        // barrage lands its last shot as well.
        Assert.Equal(hp - caster.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0).dame, target.HP);
    }

    [Fact]
    public void TheS1BeamWaitsForItsStartAndThenHits()
    {
        StartMatch(player: 1, npc: 0);
        p1.PowerUpLevel();
        Assert.Equal("S1", p1.currentPowerData.ultimateCustom);
        // The beam's start time, read from the fighter's own data.
        float start = p1.currentPowerData.ultimateMoveS1Data.projectile.timeCreate;
        int hp = p2.HP;
        p1.KI = 100;

        p1.ChangeState(p1.ultimateMoveState);
        // Just short of the start time, the opponent must not have been hit yet.
        GameRun.Wait(start - 0.1f);
        Assert.Equal(hp, p2.HP);
        GameRun.Wait(2f);

        Assert.True(p2.HP < hp);
        // No error logged during the cast may mention Kameha.
        Assert.DoesNotContain(EnginePlayer.Errors, e => e.Contains("Kameha"));
    }

    [Fact]
    public void AnS1BeamIsGoneOnceItHasLandedSoTheNextOneHitsToo()
    {
        StartMatch(player: 1, npc: 0);
        p1.PowerUpLevel();
        for (int use = 0; use < 2; use++)
        {
            int hp = p2.HP;
            p1.KI = 100;
            p1.ChangeState(p1.ultimateMoveState);
            // Six seconds per cast. After each one the opponent is hurt, the player is idle again,
            // and no Kameha object is left.
            GameRun.Wait(6f);
            Assert.True(p2.HP < hp);
            Assert.Equal(StateID.IdleStateID, p1.stateID);
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<Kameha>());
        }
    }

    [Fact]
    public void AnS1BeamCastAgainSoonDoesNotClashWithItsOwnersEarlierBeam()
    {
        StartMatch(player: 1, npc: 0);
        p1.PowerUpLevel();
        p1.KI = 100;
        p1.ChangeState(p1.ultimateMoveState);
        // Runs the first cast only until the player leaves the ultimate state, for at most 180
        // frames, so the second cast starts as soon as possible.
        for (int i = 0; i < 30 * 6 && p1.stateID == StateID.UltimateMoveStateID; i++) EnginePlayer.RunFrames(1);
        int hp = p2.HP;

        p1.KI = 100;
        p1.ChangeState(p1.ultimateMoveState);
        bool pushShown = false;
        for (int i = 0; i < 30 * 3; i++)
        {
            EnginePlayer.RunFrames(1);
            // The push button records a clash at any frame within the 90, not only at the end.
            pushShown |= InGameGUI.I.pushBtn.activeSelf;
        }

        Assert.False(pushShown);
        Assert.True(p2.HP < hp);
    }

    [Fact]
    public void TheS1BeamIsPushedInAClashByTappingTheScreen()
    {
        StartMatch(player: 1, npc: 0);
        p1.PowerUpLevel();
        p1.KI = 100;
        p2.KI = 100;
        // The opponent's AI is enabled for this clash, unlike in the other beam tests.
        p2.enabled = true;

        p1.ChangeState(p1.ultimateMoveState);
        p2.ChangeState(p2.ultimateMoveState);
        // Waits up to 90 frames for the push button, which is the sign that the clash has started.
        for (int i = 0; i < 90 && !InGameGUI.I.pushBtn.activeSelf; i++) EnginePlayer.RunFrames(1);
        Assert.True(InGameGUI.I.pushBtn.activeSelf);
        // Exactly one beam must belong to the player, and its end point marks how far it reaches.
        var beam = UnityEngine.Object.FindObjectsOfType<Kameha>().Single(k => k.GetOwner() == p1);
        float reach = beam.endPoint.position.x;

        // Five taps, two frames apart.
        for (int i = 0; i < 5; i++)
        {
            CF2Input.Tap("SCREEN_TAB");
            EnginePlayer.RunFrames(2);
        }

        // The player's beam, on the left, gains ground on the opponent's.
        Assert.True(beam.endPoint.position.x > reach + 20);
    }

    [Fact]
    public void AnOpponentKnockedOutInTheAirFacingRightDriftsBackAsItFalls()
    {
        StartMatch(aiOn: true);
        // 60 to the left of the player and 150 above it, so after one frame the opponent faces
        // right, toward the player.
        p2.transform.position = p1.transform.position + new Vector3(-60, 150, 0);
        EnginePlayer.RunFrames(1);
        Assert.True(p2.isFacingRight);
        float x = p2.transform.position.x;

        // A blow far above any HP knocks the opponent out in the air.
        p2.OnGetHit(Blow(100000), p2.transform.position);
        EnginePlayer.RunFrames(5);

        Assert.Equal(StateID.NullStateID, p2.stateID);
        // Within 5 frames the opponent must have moved more than 30 units left, away from where it
        // faces.
        Assert.True(p2.transform.position.x < x - 30);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AFighterHitHardAgainAfterLandingIsOpenToADashAttackAgain(bool playerIsHit)
    {
        // The AI is on only when the opponent is the target.
        StartMatch(aiOn: !playerIsHit);
        BaseCharacter target = playerIsHit ? (BaseCharacter)p1 : p2, attacker = target._oppenent;
        // Just above the ground, under the attacker, so the knockback drives the target down.
        target.transform.position = attacker.transform.position + new Vector3(-40, 20, 0);
        attacker.transform.position += new Vector3(0, 150, 0);
        EnginePlayer.RunFrames(1);
        HitData hard = attacker.GetHitData(HitDataIndexName.SUPER_ATK_1);
        target.OnGetHit(hard, target.transform.position);
        // After the first hard hit, waits up to 15 frames for the window to close, which happens
        // when the target lands.
        for (int i = 0; i < 15 && target.canBeDashAtk; i++) EnginePlayer.RunFrames(1);
        Assert.False(target.canBeDashAtk);

        // The same hard hit again must reopen the window and put the target in HitHardStateID.
        target.OnGetHit(hard, target.transform.position);

        Assert.Equal(StateID.HitHardStateID, target.stateID);
        Assert.True(target.canBeDashAtk);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void AnUltimateLeftDuringItsChargeClosesTheDashAttackWindow(int fighter)
    {
        StartMatch(player: fighter);
        p1.PowerUpLevel();
        p1.KI = 100;
        p1.ChangeState(p1.ultimateMoveState);
        // Two frames into the ultimate, the caster is open to a dash attack.
        EnginePlayer.RunFrames(2);
        Assert.True(p1.canBeDashAtk);

        // A small Broken hit breaks off the ultimate. The window must then close with the hit
        // state.
        p1.OnGetHit(Blow(10), p1.transform.position);

        Assert.Equal(StateID.HitNormalStateID, p1.stateID);
        Assert.False(p1.canBeDashAtk);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void TheUltimatesFinishingHitLandsOnceOnAnOpponentWithSeveralHitboxes(int fighter)
    {
        // Fighter 0 fights fighter 1, or the other way round.
        StartMatch(player: fighter, npc: fighter == 0 ? 1 : 0);
        // Two more hitboxes over the body: fighter 0's orb and fighter 1's beam touch all three at once.
        Transform body = p2.transform.Find("BODY");
        for (int i = 0; i < 2; i++)
        {
            var part = new GameObject("PART");
            part.layer = body.gameObject.layer;
            // Parented with worldPositionStays false, so each new box sits at the body's origin
            // and overlaps it. Sharing the body's layer lets the ultimate's hits detect them.
            part.transform.SetParent(body, false);
            part.AddComponent<BoxCollider2D>().size = new Vector2(30, 60);
            part.AddComponent<HitboxArea>();
        }
        p1.PowerUpLevel();
        p1.KI = 100;
        int hp = p2.HP;

        p1.ChangeState(p1.ultimateMoveState);
        GameRun.Wait(6);

        // Five ULTIMATE_MOVE_1 hits plus one ULTIMATE_MOVE_0 hit, even with three boxes in reach.
        // Each hit counts once per cast, not once per box.
        Assert.Equal(hp - 5 * p1.GetHitData(HitDataIndexName.ULTIMATE_MOVE_1).dame - p1.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0).dame, p2.HP);
    }

    [Fact]
    public void InSurvivalTheCameraFollowsTheNextOpponentOnceTheOldIsGone()
    {
        StartMatch(aiOn: true);
        Game.gameMode = GameMode.SURVIVAL;
        var first = p2;
        first.OnGetHit(Blow(100000), first.transform.position);
        // A destroyed Unity object compares equal to null. The loop waits up to 300 frames for the
        // first opponent to be removed.
        for (int i = 0; i < 30 * 10 && first != null; i++) EnginePlayer.RunFrames(1);
        Assert.True(first == null);
        var next = UnityEngine.Object.FindObjectOfType<NpcControl>();
        // The next opponent exists but is not yet fighting.
        Assert.Equal(StateID.NullStateID, next.stateID);

        // Both fighters stand at the far side of the map from where the old one fell.
        var camera = SingletonMono<CameraFxHandle>.I.transform;
        // Picks the side opposite to where the camera is: left when it is right of zero, otherwise
        // right.
        float side = camera.position.x > 0 ? -1 : 1;
        p1.transform.position = new Vector3(side * 200, p1.transform.position.y, 0);
        // Uses the player's height for both fighters, so they stand at the same y.
        next.transform.position = new Vector3(side * 200, p1.transform.position.y, 0);
        GameRun.Wait(0.5f);

        // After half a second, the camera must be more than 30 units into that side.
        Assert.True(camera.position.x * side > 30);
    }
}
