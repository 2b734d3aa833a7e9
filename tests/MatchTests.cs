// A match as the battle scene joins it (the first run's match, fighter 0 against fighter 1), driven by the on-screen
// controls as the host's hold/release/tap/axis commands drive them.
using AFramework;
using ControlFreak2;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test boots its own run through StartMatch, which fills player and npc. Each then drives
/// input through CF2Input and advances time with EnginePlayer.RunFrames or GameRun.Wait, at 30
/// frames a second.
/// </summary>
public class MatchTests
{
    /// <summary>
    /// Set by Fighting on every poll, so they hold whatever fighters the scene had at the last
    /// poll; after StartMatch they are the two in the match.
    /// </summary>
    PlayerControl player;
    NpcControl npc;

    // Boots a first run, which goes to the tutorial match (versus, opponent at a quarter of its HP), and waits for the
    // intro to end and both fighters to take control. Another mode is picked, as the mode menu picks it, before the
    // battle loads: in training the opponent stands still unless a test moves it; survival keeps the weak opponent.
    void StartMatch(GameMode mode = GameMode.TRANING)
    {
        GameRun.Boot(GameRun.NewDataFolder());
        // Polls up to 60 frames (two seconds) for the tutorial flag; the loop stops early on the
        // flag and does not fail if it never comes.
        for (int i = 0; i < 30 * 2 && !SingletonMono<GameManager>.I.IsTutorialMatch; i++) EnginePlayer.RunFrames(1);
        if (mode != GameMode.VERSUS)
        {
            SingletonMono<GameManager>.I.gameMode = mode;
            // Only training clears the tutorial flag; survival leaves it set, and versus skips
            // this block entirely.
            SingletonMono<GameManager>.I.IsTutorialMatch = mode != GameMode.TRANING;
        }
        // Up to 450 frames (15 s) for both fighters to leave NullStateID; the Assert below fails
        // the test if they never do.
        for (int i = 0; i < 30 * 15 && !Fighting(); i++) EnginePlayer.RunFrames(1);
        Assert.True(Fighting());
    }

    bool Fighting()
    {
        // Looked up again on every poll because the battle scene spawns the fighters after boot;
        // until then both lookups come back null.
        player = UnityEngine.Object.FindObjectOfType<PlayerControl>();
        npc = UnityEngine.Object.FindObjectOfType<NpcControl>();
        return player != null && npc != null && player.stateID != StateID.NullStateID && npc.stateID != StateID.NullStateID;
    }

    /// <summary>
    /// Horizontal gap only. Example: npc at x=100 and player at x=40 give 60, above WalkUp's
    /// default reach of 45, so walking goes on.
    /// </summary>
    float Distance { get { return Mathf.Abs(npc.transform.position.x - player.transform.position.x); } }

    // Walks toward the opponent until it is within reach.
    void WalkUp(float reach = 45f)
    {
        CF2Input.SetAxis("Horizontal", 1);
        // An axis of 1 raises x, as MoveFollowsTheStick checks, so this closes on an opponent at
        // larger x. After 90 frames it gives up silently, and the caller's asserts catch a failed
        // approach.
        for (int i = 0; i < 90 && Distance > reach; i++) EnginePlayer.RunFrames(1);
        CF2Input.SetAxis("Horizontal", 0);
        GameRun.Wait(0.1f);
    }

    // Puts the player just in front of the opponent, within its reach.
    void StandBeside()
    {
        // Player 40 units to the npc's left, inside the 45 reach WalkUp uses, and on the side the
        // positive axis walks from.
        player.transform.position = npc.transform.position - Vector3.right * 40f;
    }

    // Taps ATK through a four-hit combo.
    void Combo()
    {
        for (int i = 0; i < 4; i++)
        {
            CF2Input.Tap("ATK");
            // 0.3 s is 9 frames between taps.
            GameRun.Wait(0.3f);
        }
    }

    // Holds CHARGE until KI reaches toKi.
    void Charge(float toKi)
    {
        CF2Input.Hold("CHARGE");
        // Stops after 150 frames (5 s) and leaves CHARGE held, so each caller releases it itself.
        for (int i = 0; i < 30 * 5 && player.KI < toKi; i++) EnginePlayer.RunFrames(1);
    }

    [Fact]
    public void MoveFollowsTheStick()
    {
        StartMatch();
        float x = player.transform.position.x;

        CF2Input.SetAxis("Horizontal", 1);
        GameRun.Wait(0.3f);
        Assert.Equal(StateID.MoveStateID, player.stateID);
        Assert.True(player.transform.position.x > x + 20f);

        CF2Input.SetAxis("Horizontal", 0);
        GameRun.Wait(0.1f);
        Assert.Equal(StateID.IdleStateID, player.stateID);
    }

    [Fact]
    public void MeleeComboLandsDamageAndShowsTheComboCount()
    {
        StartMatch();
        WalkUp();
        int hp = npc.HP;
        float ki = player.KI;

        Combo();

        Assert.True(npc.HP < hp);
        Assert.True(player.KI > ki);
        Assert.True(npc.hub.IMG_HP.fillAmount < 1f);
        Assert.True(InGameGUI.I.ComboTextP1.gameObject.activeInHierarchy);
    }

    [Fact]
    public void BlockTakesNoDamage()
    {
        StartMatch();
        // BLOCK is held before the attack starts and stays held. The HP baseline is read only
        // after the hold has had a few frames to settle.
        CF2Input.Hold("BLOCK");
        GameRun.Wait(0.1f);
        int hp = player.HP;

        StandBeside();
        // Forcing the npc's first combo state makes it attack now instead of waiting on its own
        // choices.
        npc.ChangeState(npc.atkComboState[0]);
        GameRun.Wait(0.5f);

        Assert.Equal(StateID.BlockStateID, player.stateID);
        Assert.Equal(hp, player.HP);
    }

    [Fact]
    public void CounterSendsTheHitBack()
    {
        StartMatch();
        // CHARGE held with a BLOCK tap just before the incoming hit is expected to give a counter
        // rather than the plain block of BlockTakesNoDamage.
        CF2Input.Hold("CHARGE");
        GameRun.Wait(0.1f);
        int playerHp = player.HP, npcHp = npc.HP;

        StandBeside();
        CF2Input.Tap("BLOCK");
        npc.ChangeState(npc.atkComboState[0]);
        GameRun.Wait(0.2f);

        Assert.Equal(StateID.CounterStateID, player.stateID);
        Assert.Equal(playerHp, player.HP);
        // The npc's HP must fall by at least the COUNTER hit's dame, which is why this compares
        // with <= rather than equality.
        Assert.True(npc.HP <= npcHp - player.GetHitData(HitDataIndexName.COUNTER).dame);
    }

    [Fact]
    public void ChargingFillsKi()
    {
        StartMatch();
        float ki = player.KI;

        CF2Input.Hold("CHARGE");
        GameRun.Wait(1f);

        Assert.Equal(StateID.ChargeEnergyStateID, player.stateID);
        Assert.True(player.KI > ki + 20f);
    }

    [Fact]
    public void ChargingAtFullKiTransforms()
    {
        StartMatch();
        // Charging to maxKI and releasing leaves the Basic form; the second hold at full KI is
        // what transforms.
        Charge(player.currentPowerData.maxKI);
        CF2Input.Release("CHARGE");
        GameRun.Wait(0.2f);
        Assert.Equal("Basic", player.currentPowerData.fighterName);
        float ki = player.KI;

        CF2Input.Hold("CHARGE");
        GameRun.Wait(0.2f);

        Assert.Equal("Super", player.currentPowerData.fighterName);
        Assert.True(player.isMaxPowerLevel);
        // Precision 1 compares to one decimal place, so float drift in KI does not fail the check
        // on the 50 KI spent.
        Assert.Equal(ki - 50f, player.KI, 1);
    }

    [Fact]
    public void NormalSkillShootsAKiBlastThatHits()
    {
        StartMatch();
        int hp = npc.HP;
        float ki = player.KI;

        CF2Input.Tap("KI");
        GameRun.Wait(0.1f);
        Assert.Equal(StateID.NormalMoveStateID, player.stateID);
        // Measured 0.1 s after the tap, so the whole kiCost is taken as the move starts.
        Assert.Equal(ki - player.currentPowerData.normalMoveData.kiCost, player.KI, 1);
        GameRun.Wait(0.6f);

        // An exact match, so a single NORMAL_MOVE hit and nothing else must land.
        Assert.Equal(hp - player.GetHitData(HitDataIndexName.NORMAL_MOVE).dame, npc.HP);
    }

    [Fact]
    public void UltimateBeamHitsTheOpponent()
    {
        StartMatch();
        Charge(60f);
        int hp = npc.HP;

        // With CHARGE still held and 60 KI, a KI tap gives the ultimate instead of the normal
        // skill it gives alone.
        CF2Input.Tap("KI");
        GameRun.Wait(0.1f);
        CF2Input.Release("CHARGE");
        Assert.Equal(StateID.UltimateMoveStateID, player.stateID);
        GameRun.Wait(3f);

        Assert.True(hp - npc.HP >= player.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0).dame);
    }

    [Fact]
    public void BeamClashIsWonByPushing()
    {
        StartMatch();
        Charge(60f);
        int hp = npc.HP, playerHp = player.HP;
        // Gives the npc KI for its own ultimate, forced one frame after the player's tap so both
        // beams are out together.
        npc.KI = 60f;

        CF2Input.Tap("KI");
        EnginePlayer.RunFrames(1);
        npc.ChangeState(npc.ultimateMoveState);
        CF2Input.Release("CHARGE");
        // The beams meet in the middle and lock: the push button shows.
        for (int i = 0; i < 90 && !InGameGUI.I.pushBtn.activeSelf; i++) EnginePlayer.RunFrames(1);
        Assert.True(InGameGUI.I.pushBtn.activeSelf);
        Assert.Equal(StateID.UltimateMoveStateID, npc.stateID);

        // Up to 45 taps, one every two frames (about 3 s), ending once the npc leaves its ultimate
        // state.
        for (int i = 0; i < 45 && npc.stateID == StateID.UltimateMoveStateID; i++)
        {
            CF2Input.Tap("SCREEN_TAB");
            EnginePlayer.RunFrames(2);
        }

        // Pushed back shorter than its caps, the opponent's beam loses: the opponent takes the losing blow.
        Assert.NotEqual(StateID.UltimateMoveStateID, npc.stateID);
        Assert.False(InGameGUI.I.pushBtn.activeSelf);
        Assert.True(hp - npc.HP >= npc.GetHitData(HitDataIndexName.ULTIMATE_MOVE_LOSE).dame);
        Assert.Equal(playerHp, player.HP);
    }

    [Fact]
    public void KnockOutEndsTheMatchWithTheWinScreen()
    {
        StartMatch(GameMode.VERSUS);
        // At most six approach-and-combo rounds to take the opponent to zero HP.
        for (int i = 0; i < 6 && !npc.isDead; i++)
        {
            WalkUp();
            Combo();
            GameRun.Wait(0.5f);
        }
        Assert.True(npc.isDead);

        GameRun.Wait(3.5f);
        Assert.True(InGameGUI.I.winImg.gameObject.activeSelf);
        Assert.True(SingletonMono<GameManager>.I.isWin);

        // The tutorial then goes on to the main menu.
        GameRun.Wait(6f);
        Assert.Equal(SceneIndex.MainScene, SceneManager.GetActiveScene().buildIndex);
        Assert.False(SingletonMono<GameManager>.I.IsTutorialMatch);
    }

    [Fact]
    public void ReviveBringsThePlayerBackAndHittable()
    {
        StartMatch(GameMode.VERSUS);
        int full = player.HP;
        StandBeside();
        // At 1 HP the forced combo's first hit is enough to kill.
        player.HP = 1;
        npc.ChangeState(npc.atkComboState[0]);
        GameRun.Wait(0.5f);
        Assert.True(player.isDead);
        GameRun.Wait(7f);
        var rewardMenu = UnityEngine.Object.FindObjectOfType<RewardMenu>();
        Assert.NotNull(rewardMenu);

        // Revived for 5 diamonds with half the HP, after the intro again.
        SingletonMono<DataManager>.I.AddDiamond(5);
        rewardMenu.RebornDiamondButton.onClick.Invoke();
        // Up to 300 frames (10 s) for the revived player to reach Idle after the intro.
        for (int i = 0; i < 30 * 10 && player.stateID != StateID.IdleStateID; i++) EnginePlayer.RunFrames(1);

        Assert.False(player.isDead);
        Assert.Equal(1, SingletonMono<InGameManager>.I.RebornCounter);
        int hp = player.HP;
        // Integer division: a full HP of 999 expects 499.
        Assert.Equal(full / 2, hp);
        StandBeside();
        npc.ChangeState(npc.atkComboState[0]);
        GameRun.Wait(0.5f);
        Assert.True(player.HP < hp);
    }

    [Fact]
    public void SurvivalBringsTheNextOpponent()
    {
        StartMatch(GameMode.SURVIVAL);
        var first = npc;
        for (int i = 0; i < 6 && !first.isDead; i++)
        {
            WalkUp();
            Combo();
            GameRun.Wait(0.5f);
        }
        Assert.True(first.isDead);

        GameRun.Wait(8f);

        // Unity's Object equality reports a destroyed object as null, so this passes once the dead
        // opponent is gone, though the reference remains.
        Assert.True(first == null);
        // Refreshed by hand, because Fighting is not polled again after StartMatch.
        npc = UnityEngine.Object.FindObjectOfType<NpcControl>();
        Assert.NotNull(npc);
        Assert.False(npc.isDead);
        Assert.NotEqual(StateID.NullStateID, npc.stateID);
        Assert.Same(npc, player._oppenent);
        Assert.False(InGameGUI.I.winImg.gameObject.activeSelf);
    }
}
