// The service jobs of the menus, played as the host plays them: the boot scene and frame loop,
// taps on the buttons a player sees, text typed into fields, and the inspector-wired methods the host's `click` reaches.
// Dates are moved in the saved data, not on the clock.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AFramework;
using AFramework.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using FB = Facebook.Unity.FB;
using FirebaseLog = Firebase.Analytics.FirebaseAnalytics;
using Object = UnityEngine.Object;

public class ServiceJobsTests : GameTest
{
    /// <summary>
    /// Matches on the end of the hierarchy path. The leading "/" makes only a whole object name
    /// count, so "Toggle" cannot match "SoundToggle". Only buttons that are active and enabled
    /// count, so a button on a hidden panel is skipped. First throws when none matches.
    /// </summary>
    static Button ButtonAt(string name)
    {
        return Object.FindObjectsOfType<Button>().First(b => b.isActiveAndEnabled && PathOf(b.transform).EndsWith("/" + name));
    }

    // Changes one saved entry (a JSON string in PlayerPrefs) while the game is not running.
    static void EditSave(string dataFolder, string key, Action<JObject> edit)
    {
        string file = Path.Combine(dataFolder, "PlayerPrefs.json");
        var prefs = JObject.Parse(File.ReadAllText(file));
        // Each entry is a JSON document stored as a string, so it is parsed a second time. The key
        // must already exist in the file.
        var value = JObject.Parse((string)prefs[key]);
        edit(value);
        // The edited object goes back in as a compact string, which keeps the string-holding-JSON
        // shape that the game reads.
        prefs[key] = value.ToString(Formatting.None);
        File.WriteAllText(file, prefs.ToString());
    }

    /// <summary>
    /// The tests write into this live save object, so the manager sees a changed LastClaimDay
    /// without a restart.
    /// </summary>
    static DailyRewardManager.DailyRewardSaveData RewardSave { get { return (DailyRewardManager.DailyRewardSaveData)Singleton<DailyRewardManager>.I.GetData(); } }

    [Fact]
    public void TheDailyRewardOpensOnANewDayAndIsClaimedOnce()
    {
        string dataFolder = BootToMainMenu();
        // On a fresh save, reaching the main menu opens no daily reward.
        Assert.NotEqual(DialogIndex.DailyRewardDialog, OpenDialog);

        EnginePlayer.Quit();
        // Moving the last claim back one day of the year makes the next boot count as a new day.
        EditSave(dataFolder, "dailyreward", r => r["LastClaimDay"] = DateTime.UtcNow.AddDays(-1).DayOfYear);
        GameRun.Boot(dataFolder);
        GameRun.Wait(3);
        Assert.Equal(DialogIndex.DailyRewardDialog, OpenDialog);
        // The banner is hidden while the reward dialog is open and comes back after the claim.
        Assert.False(IronSource.BannerVisible);

        Click("ClaimButton");
        Assert.Equal(100, Data.zeni);
        Assert.Equal(1, Singleton<DailyRewardManager>.I.GetClaimedDay());
        Assert.Equal("Your daily reward: 100 Zenni!!", Dialog<MessageDialog>().msg.text);
        Assert.True(IronSource.BannerVisible);

        // A restart on the same day keeps the claim: no dialog opens and the 100 is neither lost
        // nor paid twice.
        Restart(dataFolder);
        Assert.NotEqual(DialogIndex.DailyRewardDialog, OpenDialog);
        Assert.Equal(100, Data.zeni);
    }

    [Fact]
    public void EachDayPaysTheNextRewardInConfigOrderInItsCurrencyAndTheReusedDialogClaimsOnce()
    {
        BootToMainMenu();
        var manager = Singleton<DailyRewardManager>.I;
        // One pass per config record, and each pass claims exactly one day. After pass `day`,
        // GetClaimedDay is day + 1.
        for (int day = 0; day < manager.Config.Record.Count; day++)
        {
            // The game stays open across midnight; the main menu checks again.
            RewardSave.LastClaimDay = DateTime.UtcNow.AddDays(-1).DayOfYear;
            manager.CheckReward();
            Assert.Equal(DialogIndex.DailyRewardDialog, OpenDialog);
            Click("ClaimButton");
            // Closing the message lets the same reward dialog object open again on the next pass.
            Click("OkButton");
            Assert.Equal(day + 1, manager.GetClaimedDay());
        }

        // Across the records, the rewards sum to 600 Zenni and 35 diamonds, plus the Boss4
        // fighter.
        Assert.Equal(100 + 200 + 300, Data.zeni);
        Assert.Equal(5 + 10 + 20, Data.diamond);
        Assert.True(Data.IsUnlockCharacter("Boss4"));

        // With every record claimed, a further new day opens nothing.
        RewardSave.LastClaimDay = DateTime.UtcNow.AddDays(-1).DayOfYear;
        manager.CheckReward();
        Assert.Equal(DialogIndex.None, OpenDialog);
    }

    [Fact]
    public void ADailyTaskIsClaimedAndItsRewardDoubledThroughAnAd()
    {
        string dataFolder = BootToMainMenu();
        Data.UpdateDailyMission(DailyMissionType.PLAY_VERSUS, 3);
        Data.UpdateDailyMission(DailyMissionType.PLAY_SURVIVAL, 2);
        Data.UpdateDailyMission(DailyMissionType.WATCH_ADS, 1);
        // The restart builds the panel and its notify badge from the saved mission counts.
        Restart(dataFolder);
        var panel = Object.FindObjectOfType<DailyTaskPanel>();
        Assert.True(Object.FindObjectOfType<MainMenu>().DailyTaskNotify.activeSelf);

        Click("DailyTaskButton");
        Assert.True(panel.IsOpen);
        Assert.Equal("PROGRESS: 3/3", panel.dailyTaskList[0].LBL_TASK_PROGRESS.text);
        // The fifth task (claiming three tasks) is not yet done, so its claim button stays off.
        Assert.False(panel.dailyTaskList[4].BTN_CLAIM.interactable);
        Click("Task0/BTN_CLAIM");
        Assert.Equal(100, Data.zeni);
        Assert.Equal("CLAIMED", panel.dailyTaskList[0].LBL_CLAIM.text);
        Assert.False(panel.dailyTaskList[0].BTN_CLAIM.interactable);
        // Mission 5 counts claims: one claim so far, and three after tasks 1 and 2 below.
        Assert.Equal(1, Data.GetDailyMission(5).number);

        Click("BTN_DAILY_TASK_X2");
        // The doubling goes through an ad, which the wait lets finish.
        GameRun.Wait(2);
        // The doubling applies to tasks not yet claimed: task 1 now shows x200 instead of x100.
        Assert.Equal("x200", panel.dailyTaskList[1].LBL_REWARD.text);
        Assert.False(panel.BTN_DAILY_TASK_X2.interactable);
        Click("Task1/BTN_CLAIM");
        Click("Task2/BTN_CLAIM");
        // Doubled, task 1 pays 200 for a total of 300, and task 2 pays 10 diamonds, against 5
        // undoubled in the refresh test.
        Assert.Equal(300, Data.zeni);
        Assert.Equal(10, Data.diamond);
        Assert.Equal(3, Data.GetDailyMission(5).number);
    }

    [Fact]
    public void ThePanelShowsOnlyTasksThatPlayCounts()
    {
        BootToMainMenu();
        var panel = Object.FindObjectOfType<DailyTaskPanel>();
        Assert.Equal(new[] { "Play 3 Versus matches", "Play 2 Survival matches", "Revive once by watching a video", "Spin the Lucky Spin once", "Claim 3 daily tasks" },
            panel.dailyTaskList.Select(t => t.LBL_TASK_DESCRIPTION.text));
    }

    [Fact]
    public void TasksRefreshThroughAnAdOnlyOnceAllAreClaimedAndOnlyOnceADay()
    {
        string dataFolder = BootToMainMenu();
        // Every mission except id 5 is completed directly, because id 5 completes through the
        // claims made below.
        foreach (var record in ConfigDataManager.configDailyMission.records.Where(r => r.id != 5))
            Data.UpdateDailyMission(record.id, record.target);
        Restart(dataFolder);
        var panel = Object.FindObjectOfType<DailyTaskPanel>();
        Click("DailyTaskButton");
        for (int i = 0; i < panel.dailyTaskList.Length; i++)
        {
            // Refresh stays off until the last claim, including just before the fifth task is
            // claimed.
            Assert.False(panel.BTN_DAILY_TASK_REFRESH.interactable);
            Click("Task" + i + "/BTN_CLAIM");
        }
        // Undoubled, the five tasks pay 100 + 100 Zenni and 5 + 5 + 10 diamonds.
        Assert.Equal(100 + 100, Data.zeni);
        Assert.Equal(5 + 5 + 10, Data.diamond);
        Assert.True(panel.BTN_DAILY_TASK_REFRESH.interactable);

        Click("BTN_DAILY_TASK_REFRESH");
        // The refresh is also paid by an ad.
        GameRun.Wait(2);
        Assert.Equal("PROGRESS: 0/3", panel.dailyTaskList[0].LBL_TASK_PROGRESS.text);
        Assert.Equal("CLAIM", panel.dailyTaskList[0].LBL_CLAIM.text);
        Assert.False(Data.GetDailyMission(1).isClaimed);
        Assert.True(Data.saveData.refreshDailyTaskReward);
        // A refresh resets every task to unclaimed, sets the day's refresh flag, and turns the
        // button off again for the rest of the day.
        Assert.False(panel.BTN_DAILY_TASK_REFRESH.interactable);
    }

    [Fact]
    public void ANewDayResetsTasksDoubleAndRefresh()
    {
        string dataFolder = BootToMainMenu();
        Data.UpdateDailyMission(DailyMissionType.PLAY_VERSUS, 3);
        Data.ClaimedDailyMission(DailyMissionType.PLAY_VERSUS);
        Data.saveData.doubleDailyTaskReward = true;
        Data.saveData.refreshDailyTaskReward = true;
        Data.SaveGameData();
        int playedDay = Data.saveData.playedDay;

        // The same day again: nothing is reset.
        Restart(dataFolder);
        Assert.True(Data.GetDailyMission(DailyMissionType.PLAY_VERSUS).isClaimed);
        Assert.True(Data.saveData.doubleDailyTaskReward);

        EnginePlayer.Quit();
        // This check uses lastLogin in local time, while the daily reward uses the UTC day of
        // year.
        EditSave(dataFolder, "SAVE_GAME_DATA", s => s["lastLogin"] = DateTime.Now.AddDays(-1));
        GameRun.Boot(dataFolder);
        GameRun.Wait(3);
        Assert.Equal(0, Data.GetDailyMission(DailyMissionType.PLAY_VERSUS).number);
        Assert.False(Data.GetDailyMission(DailyMissionType.PLAY_VERSUS).isClaimed);
        Assert.False(Data.saveData.doubleDailyTaskReward);
        Assert.False(Data.saveData.refreshDailyTaskReward);
        // The boot moves lastLogin to today and adds one to playedDay, so the next boot on the
        // same day resets nothing.
        Assert.Equal(DateTime.Today, Data.saveData.lastLogin.Date);
        Assert.Equal(playedDay + 1, Data.saveData.playedDay);
        // With the double flag cleared, task 0's reward label is back to x100.
        Assert.Equal("x100", Object.FindObjectOfType<DailyTaskPanel>().dailyTaskList[0].LBL_REWARD.text);
    }

    [Fact]
    public void TheCollectionListsACardPerFighterGroupedByCurrencyAndCountsUnlocks()
    {
        BootToMainMenu();
        Click("CollectionButton");
        GameRun.Wait(1);
        var menu = Object.FindObjectOfType<CollectionMenu>();
        var records = ConfigDataManager.configFighter.records;
        // A fresh save starts with two fighters unlocked.
        Assert.Equal("CHARACTER: 2/" + records.Count, menu.TitleText.text);

        var cards = Enumerable.Range(0, menu.FighterContent.childCount).Select(i => menu.FighterContent.GetChild(i).GetComponent<FighterCollectionElement>()).ToList();
        // Each card is mapped back to its config record by its display name.
        var shown = cards.Select(c => records.First(r => r.display_name == c.FighterNameText.text)).ToList();
        // Cards are built for every fighter except COMMING_SOON ones.
        Assert.Equal(records.Count(r => r.price_type != CurrencyType.COMMING_SOON), cards.Count);
        Assert.Equal(CurrencyType.DIRECT_ADS, shown.First().price_type);
        Assert.Equal(CurrencyType.ADS, shown.Last().price_type);
        var zeni = shown.Where(r => r.price_type == CurrencyType.ZENI).Select(r => r.unlock_price).ToList();
        // Within the Zenni group, cards run from cheapest to dearest.
        Assert.Equal(zeni.OrderBy(p => p), zeni);
        Assert.True(cards[1].UnlockedText.activeSelf);
        Assert.False(cards[1].UnlockButton.gameObject.activeSelf);

        // A spin-only fighter leads to the lucky spin.
        var casino = cards[shown.FindIndex(r => r.price_type == CurrencyType.CASINO)];
        Assert.Equal("LUCKY\nSPIN", casino.PriceText.text);
        // The card's button is invoked directly rather than found by path, since every card's
        // button shares the same path ending.
        casino.UnlockButton.onClick.Invoke();
        Assert.Equal(casino.FighterNameText.text + " only unlock in Lucky Spin!!", Dialog<MessageWithOptionDialog>().msg.text);
        Click("optionButton");
        GameRun.Wait(1);
        Assert.Equal("CasinoMenu", TopMenu);

        // 300 Zenni is exactly Fighter2's price, as the "0" left after buying it shows.
        Data.AddZeni(300);
        Click("CasinoMenu/BackButton");
        GameRun.Wait(1);
        var fighter2 = cards[shown.FindIndex(r => r.name == "Fighter2")];
        fighter2.UnlockButton.onClick.Invoke();
        // The title count and the card update in place after the unlock.
        Assert.Equal("CHARACTER: 3/" + records.Count, menu.TitleText.text);
        Assert.True(fighter2.UnlockedText.activeSelf);
        Assert.Equal("0", menu.ZenieText.text);
    }

    [Fact]
    public void EveryStoreEntryReachesTheStoreWhichAnswersUnpaidSoNothingIsGranted()
    {
        BootToMainMenu();
        // Billing.Store.Approve is off by default, so every purchase below reaches the store and
        // comes back unpaid.
        int fighters = Data.GetNumUnlockedCharacter();

        Click("RemoveAdsButton");
        Click("FighterPackAll");
        Click("BuyButton");
        Click("BoosterButton");
        Click("BuyButton");
        Click("BoosterButton");
        Click("BuyButton");
        Click("CollectionButton");
        GameRun.Wait(1);
        Object.FindObjectsOfType<FighterCollectionElement>().First(c => c.FighterNameText.text == "Fighter 3").UnlockButton.onClick.Invoke();
        Click("BuyButton");
        Object.FindObjectsOfType<FighterCollectionElement>().First(c => c.FighterNameText.text == "Fighter 4").UnlockButton.onClick.Invoke();
        Click("BuyButton");
        Object.FindObjectsOfType<FighterCollectionElement>().First(c => c.FighterNameText.text == "Fighter 16").UnlockButton.onClick.Invoke();
        Click("IAPStoreButton");
        GameRun.Wait(1);
        for (int i = 0; i < ShopManager.AGamePack.Length; i++)
            Object.FindObjectOfType<IAPStoreMenu>().OnButtonBuyPack(i);

        // The seven entries before the loop (remove ads, the all-fighter pack, the booster twice,
        // and fighters 3, 4 and 16) each log one CLICK_IAP, and each pack in the loop logs one
        // more.
        Assert.Equal(7 + ShopManager.AGamePack.Length, FB.LoggedEvents.Count(e => e == "CLICK_IAP"));
        Assert.Equal(0, Data.zeni);
        Assert.Equal(0, Data.diamond);
        Assert.Equal(fighters, Data.GetNumUnlockedCharacter());
        Assert.False(Data.saveData.buffgold);
        Assert.All(ShopManager.AGamePack, id => Assert.False(Singleton<GameDataManager>.I.IsBoughtIAPPack(id)));
        Assert.False(SingletonMono<AdsManager>.I.IsBoughtRemoveAds());
        Assert.True(IronSource.BannerVisible);
        // With nothing paid, the pay type stays "Free".
        Assert.Equal("Free", Singleton<GameDataManager>.I.GetPayType());
    }

    [Fact]
    public void AnApprovedPurchaseGrantsWhatEachPackHolds()
    {
        BootToMainMenu();
        Click("StoreButton");
        GameRun.Wait(1);
        var store = Object.FindObjectOfType<IAPStoreMenu>();
        Assert.True(store.FirstPurchase[0].activeSelf);
        Func<string[], bool> owned = names => names.All(Data.IsUnlockCharacter);
        // The finally resets approval so a failed assertion can't leave later purchases approved.
        Billing.Store.Approve = true;
        try
        {
            // The first diamond pack bought carries the first-purchase bonus of half again.
            Click("DiamondPack1");
            Assert.Equal(37, Data.diamond);
            Assert.Equal(DialogIndex.BuyDiamondDialog, OpenDialog);
            Assert.False(store.FirstPurchase[0].activeSelf);
            // The second diamond pack adds its 200 with no bonus: 37 + 200 = 237.
            store.OnButtonBuyPack(2);
            Assert.Equal(237, Data.diamond);
            store.OnButtonBuyPack(6);
            Assert.True(owned(new[] { "VEGETA", "GOKU_SSJ3" }));
            store.OnButtonBuyPack(7);
            Assert.True(Data.saveData.buffgold);
            store.OnButtonBuyPack(12);
            Assert.True(owned(ShopManager.Pack1_Fighters));
            store.OnButtonBuyPack(16);
            Assert.True(owned(ShopManager.Pack50_Fighters));
            store.OnButtonBuyPack(17);
            Assert.True(owned(ShopManager.PackAll_Fighters));
            store.OnButtonBuyPack(18);
            Assert.True(owned(ShopManager.PackNoel_Fighters));
            store.OnButtonBuyPack(19);
            Assert.True(Singleton<GameDataManager>.I.IsBoughtIAPPack(ShopManager.AGame_Unlock_Booster));
            store.OnButtonBuyPack(20);
            Assert.True(SingletonMono<AdsManager>.I.IsBoughtRemoveAds());
            Assert.False(IronSource.BannerVisible);
            // The store's one-time entry goes once bought.
            Assert.False(store.transform.Find("RemoveAds").gameObject.activeSelf);
            // Pack 21 buys whichever fighter CurrentFighterWannaBuy points at, and it then clears
            // to -1.
            SingletonMono<ShopManager>.I.CurrentFighterWannaBuy = ConfigDataManager.configFighter.records.FindIndex(r => r.name == "Fighter16");
            store.OnButtonBuyPack(21);
            Assert.True(Data.IsUnlockCharacter("Fighter16"));
            Assert.Equal(-1, SingletonMono<ShopManager>.I.CurrentFighterWannaBuy);
            store.OnButtonBuyPack(22);
            store.OnButtonBuyPack(23);
            store.OnButtonBuyPack(24);
            // Packs 22 to 24 together unlock every fighter in sCharacterBuyList after the first.
            Assert.True(owned(ShopManager.sCharacterBuyList.Skip(1).ToArray()));
            store.OnButtonBuyPack(25);
            Assert.True(owned(ShopManager.Pack5_Fighters));
            store.OnButtonBuyPack(29);
            Assert.Equal(100, Data.zeni);
            store.OnButtonBuyPack(30);
            // Pack 29 gives 100 Zenni and pack 30 adds 800, for 900.
            Assert.Equal(900, Data.zeni);
            Assert.Equal(DialogIndex.BuyZeniDialog, OpenDialog);
            Assert.Equal("900", store.ZenieText.text);
        }
        finally
        {
            Billing.Store.Approve = false;
        }
        // After all these purchases the pay type reads "Whale", and the diamonds stay at 237, so
        // no later pack added diamonds.
        Assert.Equal("Whale", Singleton<GameDataManager>.I.GetPayType());
        Assert.Equal(237, Data.diamond);
    }

    // The merge of purchases an older save recorded goes on past an id both already hold.
    [Fact]
    public void PurchasesAnOlderSaveRecordedAllCountAsBought()
    {
        string dataFolder = BootToMainMenu();
        EnginePlayer.Quit();
        // The old save's purchase record lists the booster first, which is the id game_data
        // already holds, and the two ids after it must still be merged.
        EditSave(dataFolder, "SAVE_GAME_DATA", s => s["iap"] = new JObject { ["com.dragon.booster"] = 1, ["com.dragon.removeads"] = 1, ["com.dragon.fighter_pack.1"] = 1 });
        EditSave(dataFolder, "game_data", g => g["BoughtIAPPacks"] = new JArray("com.dragon.booster"));
        GameRun.Boot(dataFolder);
        GameRun.Wait(3);
        Assert.True(Singleton<GameDataManager>.I.IsBoughtIAPPack(ShopManager.AGame_RemoveAds));
        Assert.True(Singleton<GameDataManager>.I.IsBoughtIAPPack(ShopManager.AGame_FighterPack_1));
    }

    [Fact]
    public void StoreAdsPayFiveDiamondsOrTwentyCoins()
    {
        BootToMainMenu();
        Click("StoreButton");
        GameRun.Wait(1);
        var store = Object.FindObjectOfType<IAPStoreMenu>();

        Click("WatchAdsDiamondButton");
        Assert.Equal("Watch short video to get 5 Diamond", Dialog<MessageWithOptionDialog>().msg.text);
        Click("optionButton");
        GameRun.Wait(2);
        Assert.Equal(5, Data.diamond);
        Assert.Equal("5", store.DiamondText.text);
        // The OK button closes the reward message before the coin offer.
        Click("OkButton");

        Click("WatchAdsCoinButton");
        Click("optionButton");
        GameRun.Wait(2);
        Assert.Equal(20, Data.zeni);
        Assert.Equal("You get 20 Coin!", Dialog<MessageDialog>().msg.text);
        Assert.Equal(2, IronSource.RewardedVideosShown);

        // Backing out shows no ad and pays nothing.
        Click("OkButton");
        // Pressing OK on the offer instead of the option button declines it.
        Click("WatchAdsCoinButton");
        Click("OkButton");
        GameRun.Wait(2);
        Assert.Equal(20, Data.zeni);
        Assert.Equal(2, IronSource.RewardedVideosShown);
    }

    [Fact]
    public void RemoveAdsStopsInterstitialsAndBannersButNotRewardedAds()
    {
        string dataFolder = BootToMainMenu();
        var ads = SingletonMono<AdsManager>.I;
        int shown = IronSource.InterstitialsShown;
        Assert.True(IronSource.BannerVisible);
        // ShowInterstitial reports true when an interstitial is shown, and the count goes up by
        // one.
        Assert.True(ads.ShowInterstitial());
        Assert.Equal(shown + 1, IronSource.InterstitialsShown);
        // The wait lets the interstitial end before the purchase.
        GameRun.Wait(2);

        Billing.Store.Approve = true;
        try { Click("RemoveAdsButton"); }
        finally { Billing.Store.Approve = false; }
        Assert.False(IronSource.BannerVisible);
        Assert.False(ads.ShowInterstitial());
        // Asking for a banner after the purchase still shows none.
        ads.ShowBanner();
        Assert.False(IronSource.BannerVisible);
        Assert.Equal(shown + 1, IronSource.InterstitialsShown);

        Restart(dataFolder);
        // After a restart, only the rewarded video ad unit is initialized.
        Assert.Equal(new[] { IronSourceAdUnits.REWARDED_VIDEO }, IronSource.InitializedAdUnits);
        Assert.False(IronSource.BannerVisible);
        Assert.False(Object.FindObjectOfType<MainMenu>().RemoveAdsButton.gameObject.activeSelf);
        // The callback's result starts as UserCancel, so reading None shows the callback ran with
        // a finished video.
        var end = AdsManager.AdsVideoEndError.UserCancel;
        Assert.True(SingletonMono<AdsManager>.I.ShowVideo(e => end = e));
        GameRun.Wait(2);
        Assert.Equal(AdsManager.AdsVideoEndError.None, end);
    }

    [Fact]
    public void AGiftCodeFromTheServerGrantsItsDiamondsAndFightersOnce()
    {
        var portFinder = new TcpListener(IPAddress.Loopback, 0);
        portFinder.Start();
        // Binding to port 0 lets the system choose a free port. The listener is stopped so
        // HttpListener can take that port.
        int port = ((IPEndPoint)portFinder.LocalEndpoint).Port;
        portFinder.Stop();
        var server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        int served = 0;
        var held = new ManualResetEventSlim();
        var serving = new System.Threading.Thread(() =>
        {
            while (server.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once the server is closed in the finally, and that ends the
                // thread.
                try { context = server.GetContext(); } catch (Exception) { return; }
                // Interlocked because the test thread reads this count while this thread serves.
                System.Threading.Interlocked.Increment(ref served);
                // GIFT2026 answers with an empty UDID, 50 diamonds and two fighters. Any other
                // path answers with a non-empty UDID and 99 diamonds.
                string body = context.Request.Url.AbsolutePath == "/raw/GIFT2026" ? "{\"UDID\":\"\",\"Diamond\":50,\"Fighter\":[\"Fighter2\",\"Fighter3\"]}"
                    : "{\"UDID\":\"zzzzzz\",\"Diamond\":99,\"Fighter\":[]}";
                // An unknown code: the answer is held back, then comes as an error page.
                if (context.Request.Url.AbsolutePath == "/raw/NOSUCH00")
                {
                    // The wait is capped at five seconds so the thread can't hang if the test
                    // never sets the event.
                    held.Wait(TimeSpan.FromSeconds(5));
                    context.Response.StatusCode = 404;
                    body = "<html><body>Not Found</body></html>";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        });
        serving.Start();
        // The game reads this variable for the gift server's base URL, so it must be set before
        // the boot and cleared after.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port);
        try
        {
            BootToMainMenu();
            Click("SettingButton");
            GameRun.Wait(1);
            Click("GiftCodeButton");
            var dialog = Dialog<GiftCodeDialog>();
            Assert.StartsWith("User ID: ", dialog.DeviceIDText.text);

            foreach (string code in new[] { "", "ABC" })
            {
                dialog.GiftCodeField.text = code;
                Click("UseButton");
                Assert.Equal("Giftcode error: Invalid_GiftCode!!", Dialog<MessageDialog>().msg.text);
                Click("OkButton");
            }
            // The empty code and "ABC" are rejected without sending any request.
            Assert.Equal(0, served);

            // The game goes on while the server holds its answer; an error page is an invalid code.
            dialog.GiftCodeField.text = "NOSUCH00";
            Click("UseButton");
            GameRun.Wait(1);
            // A second later the gift dialog is still open, so the pending request didn't stop the
            // frames.
            Assert.Equal(DialogIndex.GiftCodeDialog, OpenDialog);
            held.Set();
            GameRun.Wait(1);
            Assert.Equal("Giftcode error: Invalid_GiftCode!!", Dialog<MessageDialog>().msg.text);
            Click("OkButton");

            dialog.GiftCodeField.text = "OTHER123";
            Click("UseButton");
            GameRun.Wait(1);
            // The answer's UDID doesn't match this device, so nothing is granted.
            Assert.Equal("Giftcode error: WrongUDID!!", Dialog<MessageDialog>().msg.text);
            Click("OkButton");
            Assert.Equal(0, Data.diamond);

            dialog.GiftCodeField.text = "GIFT2026";
            Click("UseButton");
            GameRun.Wait(1);
            Assert.Equal("Receive gift success!! 50 Diamond and anwsome fighters!!", Dialog<MessageDialog>().msg.text);
            Assert.Equal(50, Data.diamond);
            Assert.True(Data.IsUnlockCharacter("Fighter2") && Data.IsUnlockCharacter("Fighter3"));
            // A successful code clears the field.
            Assert.Equal(string.Empty, dialog.GiftCodeField.text);
            Click("OkButton");
            Assert.Equal(DialogIndex.None, OpenDialog);

            Click("GiftCodeButton");
            Dialog<GiftCodeDialog>().GiftCodeField.text = "GIFT2026";
            Click("UseButton");
            // The used code is rejected at once with no wait. The three requests served are
            // NOSUCH00, OTHER123 and the first GIFT2026, so this check sends none.
            Assert.Equal("Giftcode error: UsedGiftCode!!", Dialog<MessageDialog>().msg.text);
            Assert.Equal(50, Data.diamond);
            Assert.Equal(3, served);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            // Closing the listener makes the serving thread's GetContext throw, and Join then
            // waits up to five seconds for it to end.
            server.Close();
            serving.Join(TimeSpan.FromSeconds(5));
        }
    }

    [Fact]
    public void SettingsTogglesSurviveARestartAndHelpOpensOutsideAMatch()
    {
        string dataFolder = BootToMainMenu();
        Click("SettingButton");
        GameRun.Wait(1);
        Assert.Equal("ON", ButtonAt("SoundToggle").GetComponentInChildren<Text>().text);
        Click("SoundToggle");
        Click("MusicToggle");
        Click("VibrateToggle");
        // Toggling vibrate twice leaves it on, so the restart shows a value that went back to its
        // start.
        Click("VibrateToggle");
        Assert.Equal("OFF", ButtonAt("SoundToggle").GetComponentInChildren<Text>().text);

        Click("ControlButton");
        GameRun.Wait(0.5f);
        Assert.Equal(DialogIndex.HelpDialog, OpenDialog);
        // No match is running, so the help opens from the settings alone.
        Assert.Null(Object.FindObjectOfType<InGameManager>());
        Click("CloseButton");
        GameRun.Wait(0.5f);
        Assert.Equal(DialogIndex.None, OpenDialog);

        Restart(dataFolder);
        Assert.False(Data.isSoundOn);
        Assert.False(Data.isMusicOn);
        Assert.True(Data.isVibrateOn);
        Click("SettingButton");
        GameRun.Wait(1);
        Assert.Equal("OFF", ButtonAt("SoundToggle").GetComponentInChildren<Text>().text);
        Assert.Equal("OFF", ButtonAt("MusicToggle").GetComponentInChildren<Text>().text);
        Assert.Equal("ON", ButtonAt("VibrateToggle").GetComponentInChildren<Text>().text);
    }

    // Fighter 0 against fighter 1 in a versus match, through the booster dialog and the first match's help,
    // won by a knock-out.
    static void WinAVersusMatch()
    {
        Click("StartGameButton");
        GameRun.Wait(1);
        Click("VersusButton");
        Click("ContinueButton");
        GameRun.Wait(1);
        Click("ChooseButton");
        Click("FightButton");
        Click("NextButton");
        GameRun.Wait(6);
        // The help dialog appears only on the match that shows it, so it is closed only if it is
        // open.
        if (OpenDialog == DialogIndex.HelpDialog) Click("CloseButton");
        GameRun.Wait(3);
        // Setting the opponent's HP to zero forces the knock-out. The last wait lets the match end
        // and the reward menu open.
        Object.FindObjectOfType<NpcControl>().HP = 0;
        GameRun.Wait(7);
    }

    [Fact]
    public void TheFirstWinAsksForARatingAndRatingEndsTheAsking()
    {
        BootToMainMenu();
        WinAVersusMatch();
        Assert.Equal("RewardMenu", TopMenu);
        Assert.Equal(DialogIndex.RatingDialog, OpenDialog);
        // The first win raises the counter from 0 to 1 and asks for a rating.
        Assert.Equal(1, Data.saveData.ratingCounter);

        Click("YesButton");
        // Rating jumps the counter to 12, opens the store page and logs RATING.
        Assert.Equal(12, Data.saveData.ratingCounter);
        Assert.Contains("play.google.com", EnginePlayer.LastOpenedUrl);
        Assert.Contains("RATING", FB.LoggedEvents);
        Assert.NotEqual(DialogIndex.RatingDialog, OpenDialog);
    }

    [Fact]
    public void AWinBetweenTheThirdsOfTheCounterAsksNothing()
    {
        BootToMainMenu();
        Data.saveData.ratingCounter = 1;
        WinAVersusMatch();
        Assert.Equal("RewardMenu", TopMenu);
        Assert.NotEqual(DialogIndex.RatingDialog, OpenDialog);
        // From a counter of 1, a win moves it to 2 and asks nothing.
        Assert.Equal(2, Data.saveData.ratingCounter);
    }

    [Fact]
    public void MoneyFightersTasksAndTheManagersSavesSurviveQuittingAndStartingAgain()
    {
        string dataFolder = BootToMainMenu();
        Data.AddZeni(650);
        Data.AddDiamond(60);
        Click("CollectionButton");
        GameRun.Wait(1);
        Object.FindObjectsOfType<FighterCollectionElement>().First(c => c.FighterNameText.text == "Fighter 3").UnlockButton.onClick.Invoke();
        Object.FindObjectsOfType<FighterCollectionElement>().First(c => c.FighterNameText.text == "Fighter 4").UnlockButton.onClick.Invoke();
        Data.UpdateDailyMission(DailyMissionType.PLAY_VERSUS, 3);
        Data.ClaimedDailyMission(DailyMissionType.PLAY_VERSUS);
        Data.UpdateDailyMission(DailyMissionType.PLAY_SURVIVAL, 1);
        // The daily reward is claimed in the running game by moving the last claim day back in
        // memory.
        RewardSave.LastClaimDay = DateTime.UtcNow.AddDays(-1).DayOfYear;
        Singleton<DailyRewardManager>.I.CheckReward();
        Click("ClaimButton");
        Billing.Store.Approve = true;
        // Pack 19 is the booster pack, bought with approval on and reset in the finally.
        try { SingletonMono<ShopManager>.I.BuyAGamePack(19); }
        finally { Billing.Store.Approve = false; }
        Singleton<GameDataManager>.I.UseTrial("Fighter5");

        Restart(dataFolder);
        Assert.Equal("MainMenu", TopMenu);
        // The asserted Zenni is the 650 added, less 600 spent in the collection, plus the day's
        // 100 reward.
        Assert.Equal(650 - 600 + 100, Data.zeni);
        Assert.Equal(10, Data.diamond);
        Assert.True(Data.IsUnlockCharacter("Fighter3") && Data.IsUnlockCharacter("Boss4"));
        Assert.True(Data.GetDailyMission(DailyMissionType.PLAY_VERSUS).isClaimed);
        Assert.Equal(1, Data.GetDailyMission(DailyMissionType.PLAY_SURVIVAL).number);
        Assert.Equal(1, Singleton<DailyRewardManager>.I.GetClaimedDay());
        Assert.NotEqual(DialogIndex.DailyRewardDialog, OpenDialog);
        Assert.True(Singleton<GameDataManager>.I.IsBoughtIAPPack(ShopManager.AGame_Unlock_Booster));
        // The fighter trial used before quitting stays used.
        Assert.False(Singleton<GameDataManager>.I.IsTrialAvailable());
        Assert.True(Singleton<GameDataManager>.I.ShowControlTutorial);
        Assert.Equal("PROGRESS: 1/2", Object.FindObjectOfType<DailyTaskPanel>().dailyTaskList[1].LBL_TASK_PROGRESS.text);
    }

    [Fact]
    public void TheEventsTheJobsSendReachBothAnalyticsServices()
    {
        BootToMainMenu();
        Assert.Contains("fb_mobile_activate_app", FB.LoggedEvents);
        // Firebase is ready once its dependency check, answered on a worker thread, has logged the login.
        Assert.True(SpinWait.SpinUntil(() => { lock (FirebaseLog.LoggedEvents) return FirebaseLog.LoggedEvents.Contains("login"); }, 5000));
        Click("RemoveAdsButton");
        Click("CollectionButton");
        GameRun.Wait(1);
        Data.AddZeni(300);
        Object.FindObjectsOfType<FighterCollectionElement>().First(c => c.FighterNameText.text == "Fighter 2").UnlockButton.onClick.Invoke();
        // Fighter 5's unlock offers an ad, which the option button accepts and the wait lets
        // finish.
        Object.FindObjectsOfType<FighterCollectionElement>().First(c => c.FighterNameText.text == "Fighter 5").UnlockButton.onClick.Invoke();
        Click("optionButton");
        GameRun.Wait(2);

        // Between them, the store click, the Zenni unlock and the ad unlock must log each of these
        // names in both services.
        foreach (string name in new[] { "CLICK_IAP", "UNLOCK_FIGHTER", "WATCH_ADS", "CHAR_UNLOCKBYADS_1" })
        {
            Assert.Contains(name, FB.LoggedEvents);
            lock (FirebaseLog.LoggedEvents) Assert.Contains(name, FirebaseLog.LoggedEvents);
        }
    }
}
