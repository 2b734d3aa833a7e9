// The menu jobs from start to the end of a match, played as the host plays them: the boot
// scene and frame loop, taps on the buttons a player sees, and the inspector-wired methods the host's `click` reaches.
using System.Linq;
using AFramework;
using AFramework.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test boots its own data folder and drives the menus through the shared Click, TopMenu and
/// dialog helpers.
/// </summary>
public class MenuJobsTests : GameTest
{
    /// <summary>
    /// Read through the singleton on every use, so it always refers to the run booted last.
    /// </summary>
    static GameManager Game { get { return SingletonMono<GameManager>.I; } }

    static void ClickFighterTile(int fighterIndex)
    {
        // Invokes the tile's onClick directly, skipping the reachability check that Click makes.
        // First throws if no tile has that index.
        Object.FindObjectsOfType<SelectCharacterElement>().First(e => e.FighterIndex == fighterIndex).GetComponent<Button>().onClick.Invoke();
    }

    static FighterCollectionElement Card(string displayName)
    {
        // Matches the card by the name it displays, such as "Fighter 2". The unlock checks use the
        // save ids, such as "Fighter2", "Boss4" or "FRIEZA".
        return Object.FindObjectsOfType<FighterCollectionElement>().First(e => e.FighterNameText.text == displayName);
    }

    static void ToFighterSelection(string modeButton = "VersusButton")
    {
        // From the main menu: one second for the mode menu to open. The mode button and
        // ContinueButton are on the same menu, so no wait is needed between them.
        Click("StartGameButton");
        GameRun.Wait(1);
        Click(modeButton);
        Click("ContinueButton");
        GameRun.Wait(1);
    }

    // Fighter 0 against fighter 1 in a versus match, through the booster dialog and the help shown on the first one.
    static void PlayVersus()
    {
        // ChooseButton takes the fighter already selected, FightButton opens the booster dialog,
        // and NextButton starts the match. The six seconds cover the load, and CloseButton
        // dismisses the help.
        BootToMainMenu();
        ToFighterSelection();
        Click("ChooseButton");
        Click("FightButton");
        Click("NextButton");
        GameRun.Wait(6);
        Click("CloseButton");
        GameRun.Wait(4);
    }

    // A KO through the fighter's own HP setter (the path every hit takes), then the end-of-fight camera shots.
    static void KnockOut(BaseCharacter fighter)
    {
        // Eight seconds let the end shots finish, so the reward menu is up when a test checks it.
        fighter.HP = 0;
        GameRun.Wait(8);
    }

    [Fact]
    public void AFirstRunPlaysTheTutorialMatchAndThenOpensTheMainMenu()
    {
        // A fresh folder, so the run goes straight to the tutorial match in the battle scene, with
        // no menu on top.
        GameRun.Boot(GameRun.NewDataFolder());
        GameRun.Wait(8);
        Assert.True(Game.IsTutorialMatch);
        Assert.Equal(0, Game.player);
        Assert.Equal(1, Game.npc);
        Assert.Equal(SceneIndex.Battle, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("EmptyMenu", TopMenu);
        Assert.True(Singleton<GameDataManager>.I.ShowControlTutorial);

        // Winning the tutorial match ends it and leads to the main menu.
        KnockOut(Object.FindObjectOfType<NpcControl>());
        GameRun.Wait(3);
        Assert.False(Game.IsTutorialMatch);
        Assert.Equal(SceneIndex.MainScene, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("MainMenu", TopMenu);
    }

    [Fact]
    public void ALaterRunShowsTheLoadingScreenThenTheMainMenuWithTheBanner()
    {
        string dataFolder = GameRun.NewDataFolder();
        GameRun.Boot(dataFolder);
        GameRun.Wait(1);
        Singleton<GameDataManager>.I.ShowControlTutorial = true;
        Singleton<SaveGameManager>.I.Save(true, true);
        // Booted again on the same data, without the Quit that Restart performs, after an explicit
        // save.
        GameRun.Boot(dataFolder);
        GameRun.Wait(0.7f);
        // At 0.7 seconds the loading overlay is still showing, and by 2.2 seconds it has gone.
        Assert.True(SingletonMono<GlobalGUI>.I.loadMainMenu.gameObject.activeSelf);

        GameRun.Wait(1.5f);
        Assert.False(SingletonMono<GlobalGUI>.I.loadMainMenu.gameObject.activeSelf);
        Assert.Equal(SceneIndex.MainScene, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("MainMenu", TopMenu);
        Assert.False(Game.IsTutorialMatch);
        Assert.True(IronSource.BannerVisible);
    }

    [Fact]
    public void TheModeMenuSavesTheDifficultyAndContinuesToFighterSelection()
    {
        BootToMainMenu();
        Click("StartGameButton");
        GameRun.Wait(1);
        Assert.Equal("SelectModeMenu", TopMenu);

        // Starting from EASY, two presses reach HARD. The save string already holds 2 before
        // Continue is pressed.
        Click("DifficultyButton");
        Click("DifficultyButton");
        Assert.Equal("DIFFICULTY: HARD", Object.FindObjectOfType<SelectModeMenu>().DifficultyText.text);
        Assert.Contains("\"gameDifficult\":2", PlayerPrefs.GetString("SAVE_GAME_DATA", ""));

        Click("ContinueButton");
        GameRun.Wait(1);
        Assert.Equal("SelectFighterMenu", TopMenu);
        Assert.Equal(GameMode.VERSUS, Game.gameMode);
        Assert.Equal(GameDifficult.HARD, Game.gameDifficult);
    }

    [Fact]
    public void DifficultyCyclesFromEasyToHellAndBackAndEachModeKeepsItsOwn()
    {
        BootToMainMenu();
        Click("StartGameButton");
        GameRun.Wait(1);
        var menu = Object.FindObjectOfType<SelectModeMenu>();

        // Five presses from EASY go through every value and wrap back to MEDIUM.
        foreach (var expected in new[] { "MEDIUM", "HARD", "HELL", "EASY", "MEDIUM" })
        {
            Click("DifficultyButton");
            Assert.Equal("DIFFICULTY: " + expected, menu.DifficultyText.text);
        }
        Assert.Equal("x 100", menu.ZenniRewardText.text);

        Click("ArcadeButton");
        // Arcade shows its own difficulty, still EASY, and Versus keeps the MEDIUM set above.
        Assert.Equal("DIFFICULTY: EASY", menu.DifficultyText.text);
        Click("SurvivalButton");
        Assert.Equal("x???", menu.ZenniRewardText.text);
        Click("VersusButton");
        Assert.Equal("DIFFICULTY: MEDIUM", menu.DifficultyText.text);

        Click("ArcadeButton");
        Click("TrainingButton");
        Click("ContinueButton");
        // The test expects MEDIUM after continuing from Training.
        Assert.Equal(GameDifficult.MEDIUM, Game.gameDifficult);
    }

    [Fact]
    public void TheMatchIsFoughtAtTheDifficultyTheModeMenuShows()
    {
        BootToMainMenu();
        Click("StartGameButton");
        GameRun.Wait(1);
        // Three presses raise only Versus to HELL. Arcade is then chosen, and it still holds EASY,
        // which the 1200 HP below confirms.
        for (int i = 0; i < 3; i++) Click("DifficultyButton");
        Click("ArcadeButton");
        Click("ContinueButton");
        GameRun.Wait(1);
        Click("FightButton");
        Click("NextButton");
        GameRun.Wait(6);
        // Fighter 0 on EASY: max HP 1000 x 1.2.
        Assert.Equal(1200, Object.FindObjectOfType<PlayerControl>().HP);
    }

    [Fact]
    public void ATrainingMatchStartsWithoutTheBoostsOfAnEarlierMatch()
    {
        BootToMainMenu();
        // Both flags are set on before Training, so clearing them must happen in this flow.
        Game.BoostHp = Game.BoostKi = true;
        ToFighterSelection("TrainingButton");
        Click("ChooseButton");
        Click("FightButton");
        Assert.False(Game.BoostHp || Game.BoostKi);
    }

    [Fact]
    public void ALockedFighterIsTriedOnceThroughARewardedAd()
    {
        BootToMainMenu();
        ToFighterSelection();
        Assert.False(Data.IsUnlockCharacter("Fighter2"));

        // The locked tile offers a trial. Confirming it plays one rewarded video and selects
        // fighter 2 as the player.
        ClickFighterTile(2);
        Click("TrialButton");
        Assert.Equal(DialogIndex.MessageWithOptionDialog, OpenDialog);
        Click("optionButton");
        GameRun.Wait(2);
        Assert.Equal(1, IronSource.RewardedVideosShown);
        Assert.Equal(2, Game.player);
        Assert.True(Game.HaveViewAdsTrial);

        // With the player chosen, tile 0 becomes the opponent.
        ClickFighterTile(0);
        Click("FightButton");
        Assert.Equal(0, Game.npc);
        Click("NextButton");
        Assert.False(Singleton<GameDataManager>.I.IsTrialAvailable());
        GameRun.Wait(6);
        Assert.Equal(SceneIndex.Battle, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Player_Basic", Object.FindObjectOfType<PlayerControl>().name);
    }

    [Fact]
    public void TheTrialComesBackOnANewDayOnlyAndOnlyInVersus()
    {
        string dataFolder = BootToMainMenu();
        ToFighterSelection("ArcadeButton");
        // Arcade offers no trial, and a locked tile opens the buy dialog instead.
        Assert.DoesNotContain(Object.FindObjectsOfType<SelectCharacterElement>(), e => e.CanTrial);
        ClickFighterTile(2);
        Assert.Equal(DialogIndex.BuyFighterDialog, OpenDialog);

        // Uses up the trial and saves. On the same day, Versus then offers no trial either.
        Singleton<GameDataManager>.I.UseTrial("Fighter2");
        Singleton<SaveGameManager>.I.Save(true, true);
        GameRun.Boot(dataFolder);
        GameRun.Wait(2);
        ToFighterSelection();
        Assert.DoesNotContain(Object.FindObjectsOfType<SelectCharacterElement>(), e => e.CanTrial);

        var save = JsonUtility.FromJson<GameDataManager.SaveData>(PlayerPrefs.GetString("game_data", ""));
        // Moving the saved day on by one, wrapped to 0–364 (364 becomes 0), makes the next boot
        // see a new day.
        save.LastPlayDay = (save.LastPlayDay + 1) % 365;
        PlayerPrefs.SetString("game_data", JsonUtility.ToJson(save));
        PlayerPrefs.Save();
        GameRun.Boot(dataFolder);
        GameRun.Wait(2);
        ToFighterSelection();
        Assert.True(Object.FindObjectsOfType<SelectCharacterElement>().First(e => e.FighterIndex == 2).CanTrial);
    }

    [Fact]
    public void CollectionUnlocksAFighterForZeniAndOpensTheCoinPackWhenShort()
    {
        BootToMainMenu();
        Click("CollectionButton");
        GameRun.Wait(1);
        Assert.Equal("CollectionMenu", TopMenu);

        // With no zeni, unlocking opens the coin pack and leaves the fighter locked.
        Card("Fighter 2").UnlockButton.onClick.Invoke();
        Assert.Equal(DialogIndex.BuyZenniPackDialog, OpenDialog);
        Assert.False(Data.IsUnlockCharacter("Fighter2"));
        Click("CloseButton");

        // 350 zeni unlocks it and leaves 50, so the price is 300. The title then counts 3 fighters
        // unlocked.
        Data.AddZeni(350);
        Card("Fighter 2").UnlockButton.onClick.Invoke();
        Assert.True(Data.IsUnlockCharacter("Fighter2"));
        Assert.Equal(50, Data.zeni);
        Assert.Equal(DialogIndex.MessageDialog, OpenDialog);
        Assert.Equal("CHARACTER: 3/" + ConfigDataManager.configFighter.records.Count, Object.FindObjectOfType<CollectionMenu>().TitleText.text);
    }

    [Fact]
    public void ADiamondFighterCostsDiamondsAndOpensTheDiamondPackWhenShort()
    {
        BootToMainMenu();
        Click("CollectionButton");
        GameRun.Wait(1);

        // One diamond short: the diamond pack opens and the 49 diamonds are kept.
        Data.AddDiamond(49);
        Card("Fighter 4").UnlockButton.onClick.Invoke();
        Assert.Equal(DialogIndex.BuyDiamondPackDialog, OpenDialog);
        Assert.Equal(49, Data.diamond);
        Click("CloseButton");

        // Exactly 50 diamonds unlocks the fighter and leaves none.
        Data.AddDiamond(1);
        Card("Fighter 4").UnlockButton.onClick.Invoke();
        Assert.True(Data.IsUnlockCharacter("Boss4"));
        Assert.Equal(0, Data.diamond);
    }

    [Fact]
    public void AnAdPricedFighterUnlocksOnceItsAdsAreWatched()
    {
        BootToMainMenu();
        Click("CollectionButton");
        GameRun.Wait(1);

        // Three ads each raise the saved count by one. The fighter stays locked until the third,
        // and no zeni or diamonds are spent.
        for (int i = 1; i <= 3; i++)
        {
            Assert.False(Data.IsUnlockCharacter("FRIEZA"));
            Card("Fighter 5").UnlockButton.onClick.Invoke();
            Click("optionButton");
            GameRun.Wait(2);
            Assert.Equal(i, Data.saveData.friezaAdsWatched);
        }
        Assert.True(Data.IsUnlockCharacter("FRIEZA"));
        Assert.Equal(0, Data.zeni);
        Assert.Equal(0, Data.diamond);
    }

    [Fact]
    public void TheBuyFighterDialogOfFighterSelectionChargesZeni()
    {
        BootToMainMenu();
        ToFighterSelection("ArcadeButton");
        // One zeni under the 600 price.
        Data.AddZeni(599);

        ClickFighterTile(3);
        var dialog = Dialog<BuyFighterDialog>();
        Assert.Equal("600", dialog.PriceText.text);
        Click("BuyButton");
        Assert.Equal(DialogIndex.BuyZenniPackDialog, OpenDialog);
        Click("CloseButton");

        Data.AddZeni(1);
        Click("BuyButton");
        Assert.True(Data.IsUnlockCharacter("Fighter3"));
        Assert.Equal(0, Data.zeni);
        // A completed purchase closes the dialog.
        Assert.Equal(DialogIndex.None, OpenDialog);
    }

    [Fact]
    public void ABoosterFromAnAdIsSpentWhenTheMatchStarts()
    {
        BootToMainMenu();
        ToFighterSelection();
        Click("ChooseButton");
        Click("FightButton");
        var booster = Dialog<BoosterDialog>();

        // The path suffix picks the ad button under BoosterHp among the booster rows.
        Click("BoosterHp/AdsBoostButton");
        Click("optionButton");
        GameRun.Wait(2);
        // The ad grants 3 HP boosters. Pressing again marks the booster as used, and starting the
        // match spends one, leaving 2.
        Assert.Equal(3, Data.saveData.boostHp);
        Assert.Equal("USE", booster.BoosterUseText[1].text);
        Click("BoosterHp/AdsBoostButton");
        Assert.Equal("USED", booster.BoosterUseText[1].text);

        Click("NextButton");
        Assert.Equal(2, Data.saveData.boostHp);
        Assert.True(Game.BoostHp);
        Assert.False(Game.BoostPower);
        GameRun.Wait(1);
        Assert.Equal("PrepareFightMenu", TopMenu);
        GameRun.Wait(5);
        Assert.Equal(SceneIndex.Battle, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("EmptyMenu", TopMenu);
    }

    [Fact]
    public void TheBoosterPackGoesToTheStoreAndOnceBoughtBoostsEverything()
    {
        BootToMainMenu();
        ToFighterSelection();
        Click("ChooseButton");
        Click("FightButton");

        Click("BuyButton");
        Assert.False(Singleton<GameDataManager>.I.IsBoughtIAPPack(ShopManager.AGame_Unlock_Booster));
        Click("BackButton");

        // Approval is reset in finally, so a failed click cannot leave later purchases approved.
        Billing.Store.Approve = true;
        try
        {
            Click("FightButton");
            Click("BuyButton");
        }
        finally { Billing.Store.Approve = false; }
        Assert.True(Singleton<GameDataManager>.I.IsBoughtIAPPack(ShopManager.AGame_Unlock_Booster));
        // Two dialogs are left open after the purchase and are closed by hand.
        DialogManager.Hide();
        DialogManager.Hide();

        Click("FightButton");
        Click("PlayButton");
        Assert.True(Game.BoostPower && Game.BoostHp && Game.BoostKi);
        // All three boosts are on while the saved stock stays at zero, so the pack boosts without
        // spending stock.
        Assert.Equal(0, Data.saveData.boostPower + Data.saveData.boostHp + Data.saveData.boostKi);
    }

    [Fact]
    public void AMatchPausesShowsHelpResumesAndQuitsToTheModeMenu()
    {
        PlayVersus();
        // The pause holds the fighter's charge loop alone, and the resume brings back that one only.
        var sounds = Object.FindObjectOfType<PlayerControl>().audioHandle;
        sounds.InitAudio(new[] { new SoundData { soundIndex = SoundIndex.KI_CHARGE_LOOP }, new SoundData { soundIndex = SoundIndex.HIT_2 } });
        // Only the sources belonging to this fighter's sounds, ordered by name. The checks below
        // treat the first as the charge loop.
        var sources = Object.FindObjectsOfType<AudioSource>().Where(a => a.name.StartsWith(sounds.name + "_sound_")).OrderBy(a => a.name).ToArray();
        sounds.PlaySound(SoundIndex.KI_CHARGE_LOOP);
        sounds.PlaySound(SoundIndex.HIT_2);
        Click("MenuBtn");
        Assert.Equal("PauseMenu", TopMenu);
        Assert.Equal(0, Time.timeScale);
        Assert.True(IronSource.BannerVisible);
        Assert.False(sources[0].isPlaying);
        Assert.True(sources[1].isPlaying);
        // HIT_2 is paused by hand while the game is paused. The check after resume can then show
        // that resume restarts only what the pause stopped.
        sounds.PauseSound(SoundIndex.HIT_2);

        Click("HelpButton");
        Assert.Equal(DialogIndex.HelpDialog, OpenDialog);
        Click("CloseButton");
        Click("ResumeButton");
        Assert.Equal("EmptyMenu", TopMenu);
        Assert.Equal(1, Time.timeScale);
        Assert.False(IronSource.BannerVisible);
        Assert.True(sources[0].isPlaying);
        Assert.False(sources[1].isPlaying);

        Click("MenuBtn");
        // Counted just before exiting, so exactly one interstitial must come from the exit.
        int interstitials = IronSource.InterstitialsShown;
        Click("ExitButton");
        GameRun.Wait(3);
        Assert.Equal(interstitials + 1, IronSource.InterstitialsShown);
        Assert.Equal(SceneIndex.MainScene, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("SelectModeMenu", TopMenu);
    }

    [Fact]
    public void AWinsRewardIsDoubledThroughAnAdAndTheVersusMissionCounts()
    {
        PlayVersus();
        KnockOut(Object.FindObjectOfType<NpcControl>());
        Assert.Equal("RewardMenu", TopMenu);
        Assert.Equal("YOU WIN", Object.FindObjectOfType<RewardMenu>().TitleText.text);
        Assert.Equal("x50", Object.FindObjectOfType<RewardMenu>().RewardAmountText.text);

        // The first win asks for a rating first.
        Click("NoButton");
        Click("ClaimButton");
        Click("optionButton");
        // The video covers the screen: a second claim under it is refused.
        EnginePlayer.RunFrames(5);
        // Five frames into the video, the claim button is no longer reachable.
        Assert.False(Program.Click("ClaimButton"));
        GameRun.Wait(4);
        // The 50 reward doubled by the ad gives 100, and the versus daily mission counts one play.
        Assert.Equal(100, Data.zeni);
        Assert.Equal(1, Data.GetDailyMission(DailyMissionType.PLAY_VERSUS).number);
        Assert.Equal(SceneIndex.MainScene, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("SelectModeMenu", TopMenu);
    }

    [Fact]
    public void AClaimWhoseVideoFailsToShowPaysTheRewardOnceAndLeaves()
    {
        PlayVersus();
        KnockOut(Object.FindObjectOfType<NpcControl>());
        Click("NoButton");
        Click("ClaimButton");
        // Set after the claim dialog is open, so it is the chosen video that fails to show. The
        // reward is then paid once, 50.
        IronSource.FailToShow = true;
        Click("optionButton");
        GameRun.Wait(3);
        Assert.Equal(50, Data.zeni);
        Assert.Equal("SelectModeMenu", TopMenu);
    }

    [Fact]
    public void AClaimWithoutTheAdPaysTheRewardOnceAndTheGoldBuffDoublesIt()
    {
        PlayVersus();
        // The gold buff is set before the knock-out, so the reward menu already shows x100.
        Data.saveData.buffgold = true;
        KnockOut(Object.FindObjectOfType<NpcControl>());
        Assert.Equal("x100", Object.FindObjectOfType<RewardMenu>().RewardAmountText.text);
        Click("NoButton");
        Click("ClaimButton");
        Click("OkButton");
        // The loading overlay takes the taps while the next menu loads: no second claim.
        Assert.False(Program.Click("ClaimButton"));
        GameRun.Wait(3);
        Assert.Equal(100, Data.zeni);
        Assert.Equal("SelectModeMenu", TopMenu);
    }

    [Fact]
    public void ADefeatedFighterRevivesForFiveDiamondsOrAnAd()
    {
        PlayVersus();
        var player = Object.FindObjectOfType<PlayerControl>();
        // Taken at full HP, before any knock-out.
        int maxHp = player.HP;
        KnockOut(player);
        Assert.Equal("DEFEAT", Object.FindObjectOfType<RewardMenu>().TitleText.text);

        // With no diamonds, a message opens instead of the revive.
        Click("RebornDiamondButton");
        Assert.Equal(DialogIndex.MessageDialog, OpenDialog);
        Click("OkButton");
        Data.AddDiamond(5);
        Click("RebornDiamondButton");
        Assert.Equal(0, Data.diamond);
        // Five diamonds revive the fighter at half its max HP. For example, 1000 would give 500.
        Assert.Equal(maxHp / 2, player.HP);
        Assert.Equal("EmptyMenu", TopMenu);

        GameRun.Wait(6);
        KnockOut(player);
        Click("RebornAdsButton");
        GameRun.Wait(2);
        // The ad revive gives 20% of max HP, cut to an int. It also counts a watched-ads mission
        // and brings the revive counter to 2.
        Assert.Equal((int)(0.2f * maxHp), player.HP);
        Assert.Equal(1, Data.GetDailyMission(DailyMissionType.WATCH_ADS).number);
        Assert.Equal(2, SingletonMono<InGameManager>.I.RebornCounter);

        GameRun.Wait(6);
        KnockOut(player);
        Click("MainMenuButton");
        GameRun.Wait(3);
        // Leaving after the third defeat pays no zeni.
        Assert.Equal(0, Data.zeni);
        Assert.Equal("SelectModeMenu", TopMenu);
    }
}
