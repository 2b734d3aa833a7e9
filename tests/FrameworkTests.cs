using System.Threading;
using AFramework;
using AFramework.UI;
using Xunit;

public class FrameworkTests
{
    // A returning player: a first run that saved the controls tutorial as seen, booted again on the same data.
    static void BootToMainMenu()
    {
        string data = GameRun.NewDataFolder();
        GameRun.Boot(data);
        GameRun.Wait(1);
        Singleton<GameDataManager>.I.ShowControlTutorial = true;
        Singleton<SaveGameManager>.I.Save(true, true);
        GameRun.Boot(data);
        GameRun.Wait(2);
    }

    [Fact]
    public void SavedManagerStateComesBackOnTheNextBoot()
    {
        string data = GameRun.NewDataFolder();
        GameRun.Boot(data);
        GameRun.Wait(1);
        Singleton<GameDataManager>.I.ShowControlTutorial = true;
        Singleton<TournamentManager>.I.JoinTournament("Fighter2");
        Singleton<DailyRewardManager>.I.ClaimReward();
        Singleton<SaveGameManager>.I.Save(true, true);

        GameRun.Boot(data);
        GameRun.Wait(2);

        Assert.True(Singleton<GameDataManager>.I.ShowControlTutorial);
        Assert.Equal("MainMenu", CanvasManager.GetTopMenu(eUILayer.Menu).name);
        Assert.Equal("Fighter2", Singleton<TournamentManager>.I.GetPlayerFighterName());
        Assert.Equal(16, Singleton<TournamentManager>.I.GetFighterListAtRound(0).Count);
        Assert.Equal(1, Singleton<DailyRewardManager>.I.GetClaimedDay());
    }

    [Fact]
    public void MenusPushAndPopOnTheCanvas()
    {
        BootToMainMenu();
        var main = (MainMenu)CanvasManager.GetTopMenu(eUILayer.Menu);

        // A push behind the loading overlay, which closes once the menu is shown; Pop brings back the one below.
        main.SettingButton.onClick.Invoke();
        GameRun.Wait(1);
        var setting = (SettingMenu)CanvasManager.GetTopMenu(eUILayer.Menu);
        Assert.False(SingletonMono<GlobalGUI>.I.loadUIView.gameObject.activeSelf);
        setting.BackButton.onClick.Invoke();
        GameRun.Wait(1);
        Assert.Same(main, CanvasManager.GetTopMenu(eUILayer.Menu));
        Assert.False(setting.gameObject.activeSelf);

        // Preload ran once: one listener a button, on every push of the same instance; Init shows today's zeni.
        main.StartGameButton.onClick.Invoke();
        GameRun.Wait(1);
        var mode = (SelectModeMenu)CanvasManager.GetTopMenu(eUILayer.Menu);
        mode.DifficultyButton.onClick.Invoke();
        Assert.Equal("DIFFICULTY: MEDIUM", mode.DifficultyText.text);

        mode.BackButton.onClick.Invoke();
        GameRun.Wait(1);
        SingletonMono<DataManager>.I.AddZeni(300);
        main.StartGameButton.onClick.Invoke();
        GameRun.Wait(1);
        Assert.Same(mode, CanvasManager.GetTopMenu(eUILayer.Menu));
        Assert.Equal("300", mode.ZenieText.text);
        mode.DifficultyButton.onClick.Invoke();
        Assert.Equal("DIFFICULTY: HARD", mode.DifficultyText.text);

        // RefreshMenu redraws the top menu: the HELL tournament stops offering a fighter once it is owned.
        mode.TournamentButton.onClick.Invoke();
        mode.DifficultyButton.onClick.Invoke();
        Assert.True(mode.FighterReward.activeSelf);
        SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ADS, 0, TournamentManager.sFighterRewardName);
        CanvasManager.RefreshMenu();
        Assert.False(mode.FighterReward.activeSelf);
    }

    [Fact]
    public void AnUnpaidPurchaseGrantsNothing()
    {
        BootToMainMenu();
        var main = (MainMenu)CanvasManager.GetTopMenu(eUILayer.Menu);

        main.RemoveAdsButton.onClick.Invoke();
        Assert.False(SingletonMono<AdsManager>.I.IsBoughtRemoveAds());

        // The same button with the store answering paid: the purchase did reach it.
        Billing.Store.Approve = true;
        try { main.RemoveAdsButton.onClick.Invoke(); }
        finally { Billing.Store.Approve = false; }
        Assert.True(SingletonMono<AdsManager>.I.IsBoughtRemoveAds());
    }

    [Fact]
    public void AnEventReachesBothAnalyticsServices()
    {
        GameRun.Boot(GameRun.NewDataFolder());
        GameRun.Wait(1);
        var firebase = Firebase.Analytics.FirebaseAnalytics.LoggedEvents;
        // Firebase is ready once its dependency check, answered on a worker thread, has logged the login.
        Assert.True(SpinWait.SpinUntil(() => { lock (firebase) return firebase.Contains("login"); }, 5000));

        SingletonMono<TrackingManager>.I.TrackEvent("RATING");
        Singleton<GameDataManager>.I.TrackingStep(9);

        Assert.Contains("RATING", Facebook.Unity.FB.LoggedEvents);
        Assert.Contains("TRACKING_STEP", Facebook.Unity.FB.LoggedEvents);
        Assert.Contains("RATING", firebase);
        Assert.Contains("TRACKING_STEP", firebase);
    }
}
