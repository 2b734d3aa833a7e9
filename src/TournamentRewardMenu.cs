/*
 * End-of-match menu for a tournament game that shows the round and the result. After a loss it
 * offers one revive, paid for with diamonds or a video ad. Preload wires the buttons once, and
 * Init refreshes the view for each result. While enabled, the menu listens to AdsManager so the
 * video button is greyed whenever no video is available.
 */
using UnityEngine;
using AFramework;
using AFramework.UI;
using UnityEngine.UI;

public class TournamentRewardMenu : AFramework.UI.BaseUIMenu
{
    public Text RoundText;
    public Text TitleText;
    public Button MainMenuButton;
    public Button RebornAdsButton;
    public Button RebornDiamondButton;

    public override void Preload()
    {
        base.Preload();
        MainMenuButton.onClick.AddListener(OnClickMainMenu);
        RebornAdsButton.onClick.AddListener(OnClickRebornAds);
        RebornDiamondButton.onClick.AddListener(OnClickRebornDiamond);
    }

    public override void Init(object[] initParams)
    {
        base.Init(initParams);
        // Without the remove-ads pack, a win shows an interstitial when the menu opens. A loss
        // shows one instead when leaving through OnClickMainMenu.
        if (!Singleton<GameDataManager>.I.IsBoughtIAPPack("com.dragon.removeads") && SingletonMono<GameManager>.I.isWin)
        {
            SingletonMono<TrackingManager>.I.TrackEvent("INTERSTITIAL", "Inter_Where", "Win_Tour");
            SingletonMono<AdsManager>.I.ShowInterstitial();
        }
        

        SingletonMono<InGameGUI>.I.HideAll();

        // TournamentManager counts rounds from zero, so round 0 displays as Round 1.
        RoundText.text = string.Format("Tournament Round {0}", Singleton<TournamentManager>.I.GetRound()+1);

        TitleText.text = SingletonMono<GameManager>.I.isWin ? "YOU WIN" : "YOU LOSE";

        // Revive buttons appear only after a loss and only while RebornCounter is below 1.
        if(!SingletonMono<GameManager>.I.isWin && SingletonMono<InGameManager>.I.RebornCounter < 1)
        {
            RebornAdsButton.gameObject.SetActive(true);
            RebornDiamondButton.gameObject.SetActive(true);
        }
        else
        {
            RebornAdsButton.gameObject.SetActive(false);
            RebornDiamondButton.gameObject.SetActive(false);
        }

        RefreshButton(false);
    }

    private void OnClickMainMenu()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        Singleton<TournamentManager>.I.PlayerEndGame(SingletonMono<GameManager>.I.isWin);
        SingletonMono<GameManager>.I.ClearToTournament();
        SingletonMono<InGameManager>.I.ChangeScene();
        if (!Singleton<GameDataManager>.I.IsBoughtIAPPack("com.dragon.removeads") && !SingletonMono<GameManager>.I.isWin)
        {
            SingletonMono<TrackingManager>.I.TrackEvent("INTERSTITIAL", "Inter_Where", "Lose_Tour");
            SingletonMono<AdsManager>.I.ShowInterstitial();
        }
    }

    private void OnClickRebornDiamond()
    {
        // A revive costs 5 diamonds and calls Reborn with 0.5. With fewer than 5 diamonds, only a
        // message shows.
        if(SingletonMono<DataManager>.I.diamond < 5)
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Don't have enought diamond!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
            return;
        }

        SingletonMono<DataManager>.I.SpendDiamond(5);
        Pop();
        SingletonMono<InGameManager>.I.Reborn(0.5f);
    }

    private void OnClickRebornAds()
    {
        // Videos are refused once 20 rewarded views are recorded in the save data, or when no
        // video is available.
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20 || !SingletonMono<AdsManager>.I.IsVideoAvaiable())
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
            return;
        }

        // The menu pops before the video plays. If ShowVideo then fails, only a message shows and
        // the menu stays closed.
        Pop();
        bool isShowVideo = SingletonMono<AdsManager>.I.ShowVideo(OnWatchVideoEndCallback);

        if (!isShowVideo)
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
    }

    /// <summary>
    /// Unregistering here pairs with OnEnable, so a hidden menu receives no ads-availability calls.
    /// </summary>
    void OnDisable()
    {
        SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(RefreshButton);
    }

    void OnEnable()
    {
        SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(RefreshButton);
    }

    /// <summary>
    /// The status argument is ignored and availability is queried again. A null material restores
    /// the button's default look.
    /// </summary>
    void RefreshButton(bool status)
    {
        bool isAdsAvai = SingletonMono<AdsManager>.I.IsVideoAvaiable();
        RebornAdsButton.GetComponent<Button>().image.material = isAdsAvai ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
    }

    private void OnWatchVideoEndCallback(AdsManager.AdsVideoEndError status)
    {
        // Only a fully watched video counts: it records the view and the daily mission, then calls
        // Reborn with 0.2. Any error ends the match through OnClickMainMenu, as if the player had
        // chosen it.
        if (status == AdsManager.AdsVideoEndError.None)
        {
            Singleton<GameDataManager>.I.WatchAds("REBORN");
            SingletonMono<DataManager>.I.ViewRewaredAds();
            SingletonMono<DataManager>.I.UpdateDailyMission(DailyMissionType.WATCH_ADS, 1);
            SingletonMono<InGameManager>.I.Reborn(0.2f);
        }
        else
        {
            OnClickMainMenu();
        }
    }
}
