// The tournament (TournamentManager behind TournamentMainMenu) and the casino's wheel, played as the host plays them:
// the boot scene and frame loop, taps on the buttons a player sees, and the inspector-wired dialog methods.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AFramework;
using AFramework.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots to the main menu, then drives the game by clicking named buttons and waiting
/// frames with GameRun.Wait, and checks the state of TournamentManager, the menus and the player
/// Data.
/// </summary>
public class TournamentCasinoTests : GameTest
{
    /// <summary>
    /// Every test reads and drives the same singleton TournamentManager that the menus use.
    /// </summary>
    static TournamentManager Tournament { get { return Singleton<TournamentManager>.I; } }

    /// <summary>
    /// Returns the position of the record with that name in configFighter's records, or -1 if no
    /// name matches; the asserts compare it with GameManager.npc and GetEnemyIndex.
    /// </summary>
    static int IndexOf(string fighter) { return ConfigDataManager.configFighter.records.FindIndex(x => x.name == fighter); }

    // Main menu → mode TOURNAMENT → Continue: fighter selection, or the bracket of a running tournament.
    static void ToTournament()
    {
        Click("StartGameButton");
        GameRun.Wait(1);
        Click("TournamentButton");
        Click("ContinueButton");
        GameRun.Wait(1);
    }

    // The bracket's Fight: the match against the paired opponent, the first match's help closed.
    static void Fight()
    {
        Click("TournamentMainMenu/FightButton");
        GameRun.Wait(9);
        if (DialogManager.CurrentDialog() is HelpDialog)
            Click("CloseButton");
        GameRun.Wait(3);
    }

    /// <summary>
    /// Counts bracket entries from the end of the UI array, so with 16 slots entry 0 is round[15]
    /// and entry 3 is round[12].
    /// </summary>
    static TournamentFighterUI Slot(TournamentFighterUI[] round, int entry) { return round[round.Length - 1 - entry]; }

    [Fact]
    public void AJoinedPlayerFightsItsPairAndAWinMovesItOn()
    {
        BootToMainMenu();
        ToTournament();
        Click("SelectFighterMenu/FightButton");
        GameRun.Wait(1);

        Assert.Equal("TournamentMainMenu", TopMenu);
        var menu = Object.FindObjectOfType<TournamentMainMenu>();
        List<string> round0 = Tournament.GetFighterListAtRound(0);
        // Round 0 must hold sixteen different fighters, since each pairing below assumes one entry
        // per name.
        Assert.Equal(16, round0.Distinct().Count());
        // The player's entry in round 0, found by its name in the bracket.
        int at = round0.IndexOf("Fighter0");
        Assert.Equal("Fighter0", Slot(menu.FighterRound0, at).FighterIcon.sprite.name);
        // A round-1 slot shows the shared question sprite until a result fills it.
        Assert.Same(SingletonMono<GlobalGUI>.I.QuestionSprite, menu.FighterRound1[0].FighterIcon.sprite);

        Fight();
        // Entries pair with their neighbour by flipping the low bit, so entry 4 meets 5 and entry
        // 5 meets 4.
        Assert.Equal(IndexOf(round0[at ^ 1]), SingletonMono<GameManager>.I.npc);
        // Zero opponent HP ends the match as a win; the twelve frames let the result return to the
        // bracket.
        Object.FindObjectOfType<NpcControl>().HP = 0;
        GameRun.Wait(12);

        Assert.Equal("TournamentMainMenu", TopMenu);
        Assert.Equal(1, Tournament.GetRound());
        List<string> round1 = Tournament.GetFighterListAtRound(1);
        // The winner of pair at moves to entry at / 2, so entry 5 lands at index 2 of round 1.
        Assert.Equal("Fighter0", round1[at / 2]);
        Assert.True(Slot(menu.FighterRound0, at ^ 1).LoseImage.gameObject.activeSelf);
        Assert.False(Slot(menu.FighterRound0, at).LoseImage.gameObject.activeSelf);
        Assert.Equal("FIGHT", menu.FightButton.GetComponentInChildren<Text>().text);
        // The ^ binds looser than /, so the next opponent is (at / 2) ^ 1; for at = 5 that is 2 ^
        // 1 = 3.
        Assert.Equal(IndexOf(round1[at / 2 ^ 1]), Tournament.GetEnemyIndex());
    }

    [Fact]
    public void ALostMatchEliminatesThePlayerAndQuitEndsTheTournament()
    {
        BootToMainMenu();
        ToTournament();
        Click("SelectFighterMenu/FightButton");
        GameRun.Wait(1);
        int at = Tournament.GetFighterListAtRound(0).IndexOf("Fighter0");

        Fight();
        // Zero player HP loses the match, and the reward menu still appears after the loss.
        Object.FindObjectOfType<PlayerControl>().HP = 0;
        GameRun.Wait(8);
        Assert.Equal("TournamentRewardMenu", TopMenu);
        Click("MainMenuButton");
        GameRun.Wait(5);

        var menu = Object.FindObjectOfType<TournamentMainMenu>();
        Assert.Equal("TournamentMainMenu", TopMenu);
        Assert.False(Tournament.IsPlayerAlive());
        Assert.DoesNotContain("Fighter0", Tournament.GetFighterListAtRound(1));
        Assert.True(Slot(menu.FighterRound0, at).LoseImage.gameObject.activeSelf);
        // An eliminated player's button reads QUIT, and tapping it ends the tournament.
        Assert.Equal("QUIT", menu.FightButton.GetComponentInChildren<Text>().text);

        Click("TournamentMainMenu/FightButton");
        GameRun.Wait(1);
        Assert.False(Tournament.IsOnTournament());
        Assert.Equal("SelectModeMenu", TopMenu);
    }

    // Four won rounds make the champion; its claim pays by the tournament's difficulty.
    [Theory]
    [InlineData(GameDifficult.EASY, 300, 0, false)]
    [InlineData(GameDifficult.HARD, 0, 20, false)]
    [InlineData(GameDifficult.HELL, 0, 0, true)]
    public void TheChampionClaimsThePrizeOfItsDifficulty(GameDifficult difficult, int zeni, int diamond, bool fighter)
    {
        BootToMainMenu();
        // The difficulty is set before joining, so the tournament takes it as its own, as
        // CurrentDifficult later shows.
        SingletonMono<GameManager>.I.gameDifficult = difficult;
        Tournament.JoinTournament("Fighter1");
        // Four start/end pairs win rounds 0 to 3 without playing a scene, which leaves Fighter1 in
        // FighterRound4's single slot.
        for (int round = 0; round < 4; round++)
        {
            Tournament.PlayerStartNewGame();
            Tournament.PlayerEndGame(true);
        }
        ToTournament();

        var menu = Object.FindObjectOfType<TournamentMainMenu>();
        Assert.Equal("TournamentMainMenu", TopMenu);
        Assert.Equal("Fighter1", menu.FighterRound4[0].FighterIcon.sprite.name);
        Assert.Equal("CLAIM REWARD", menu.FightButton.GetComponentInChildren<Text>().text);
        Click("TournamentMainMenu/FightButton");

        Assert.Equal(zeni, Data.zeni);
        Assert.Equal(diamond, Data.diamond);
        Assert.Equal(fighter, Data.IsUnlockCharacter(TournamentManager.sFighterRewardName));
        // The prize's message takes the taps: the claim under it can't be tapped again.
        Assert.False(Program.Click("TournamentMainMenu/FightButton"));
        Click("OkButton");
        GameRun.Wait(1);
        Assert.False(Tournament.IsOnTournament());
        Assert.Equal("SelectModeMenu", TopMenu);
    }

    // The bracket comes back on the next start; a match the game closed during counts as lost.
    [Fact]
    public void TheBracketSurvivesARestartAndAnUnfinishedMatchIsLost()
    {
        string dataFolder = BootToMainMenu();
        SingletonMono<GameManager>.I.gameDifficult = GameDifficult.HARD;
        Tournament.JoinTournament("Fighter1");
        Tournament.PlayerStartNewGame();
        Tournament.PlayerEndGame(true);
        // A second result for the same match counts for nothing.
        Tournament.PlayerEndGame(false);
        // ToList takes copies of both rounds before the restart, so the later comparisons test
        // what was reloaded.
        var rounds = new[] { Tournament.GetFighterListAtRound(0).ToList(), Tournament.GetFighterListAtRound(1).ToList() };
        Assert.Equal(1, Tournament.GetRound());
        // Round 1's match is started but never ended before the reboot.
        Tournament.PlayerStartNewGame();

        GameRun.Boot(dataFolder);
        GameRun.Wait(2);

        Assert.Equal(rounds[0], Tournament.GetFighterListAtRound(0));
        Assert.Equal(rounds[1], Tournament.GetFighterListAtRound(1));
        Assert.Equal(GameDifficult.HARD, Tournament.CurrentDifficult);
        // The unfinished match counts as lost, so the round still advances to 2 and the player is
        // out.
        Assert.Equal(2, Tournament.GetRound());
        Assert.False(Tournament.IsPlayerAlive());
    }

    /// <summary>
    /// Reads a non-public static field of CasinoMenu by reflection, with no instance needed.
    /// </summary>
    static object Table(string field) { return typeof(CasinoMenu).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }

    static IEnumerable<(CasinoRewardType type, int amount, int chance)> Entries()
    {
        foreach (object e in (System.Array)Table("sConfigReward"))
        {
            var t = e.GetType();
            yield return ((CasinoRewardType)t.GetField("Type").GetValue(e), (int)t.GetField("Amount").GetValue(e), (int)t.GetField("Chance").GetValue(e));
        }
    }

    [Fact]
    public void AFreeSpinTurnsTheWheelAndPaysTheSlotItStopsAt()
    {
        BootToMainMenu();
        Click("CasinoButton");
        GameRun.Wait(1);
        var casino = Object.FindObjectOfType<CasinoMenu>();
        Click("FreeButton");
        GameRun.Wait(7);

        // Slot k sits at k × 45 degrees; the wheel stops within 10 degrees of it.
        int slot = Mathf.RoundToInt(casino.RotateGroup.eulerAngles.z / 45f) % 8;
        var entry = Entries().ElementAt(slot);
        Assert.Equal(entry.amount.ToString(), casino.Reward[slot].GetComponentInChildren<Text>().text);
        Click("OkButton");
        // Only the currency of the paid entry grows, so the other one stays 0.
        Assert.Equal(entry.type == CasinoRewardType.ZENIE ? entry.amount : 0, Data.zeni);
        Assert.Equal(entry.type == CasinoRewardType.DIAMOND ? entry.amount : 0, Data.diamond);
        Assert.True(casino.FreeButton.interactable);
    }

    [Fact]
    public void TheWheelOffersALockedFighterUntilItIsWonAndItsChancesAddUpToTheTotal()
    {
        BootToMainMenu();
        Click("CasinoButton");
        GameRun.Wait(1);
        var casino = Object.FindObjectOfType<CasinoMenu>();
        int total = (int)Table("sTotalChance");

        // The wheel has one Reward label per table entry, in the same order.
        Assert.Equal(casino.Reward.Length, Entries().Count());
        Assert.Equal(total, Entries().Sum(e => e.chance));
        Assert.Equal(CasinoRewardType.FIGHTER, Entries().Last().type);
        Assert.False(Data.IsUnlockCharacter("Boss9"));

        // Calls the inspector-wired reward method directly, granting the fighter without a spin.
        casino.GetCasinoReward(CasinoRewardType.FIGHTER, 1);
        Assert.True(Data.IsUnlockCharacter("Boss9"));
        // Once the fighter is won, no entry offers it, yet the chances still sum to the same total
        // and the eighth label shows the last entry's amount.
        Assert.DoesNotContain(Entries(), e => e.type == CasinoRewardType.FIGHTER);
        Assert.Equal(total, Entries().Sum(e => e.chance));
        Assert.Equal(Entries().Last().amount.ToString(), casino.Reward[7].GetComponentInChildren<Text>().text);
    }
}
