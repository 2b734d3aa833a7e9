/*
 * Builds the end-of-battle result screen and handles what the player does next: claim Zeni, return
 * to the menu, or revive. Init reads win/loss, game mode and save data from the shared managers,
 * fills the reward fields and texts, and picks which of the four buttons show. The click handlers
 * that Preload wires up then use those stored rewards. Ad-based actions pass their own methods to
 * AdsManager.ShowVideo as callbacks, and the reborn-ad button is greyed while no rewarded video is
 * available. Init may also open dialogs for rating or buying the fighter being played.
 */
using AFramework;
using AFramework.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardMenu : BaseUIMenu
{
    public Text TitleText;

    public Text ZenieText;

    public Text DiamondText;

    public Text RewardAmountText;

    public Text BonusAmountText;

    public Button MainMenuButton;

    public Button RebornAdsButton;

    public Button RebornDiamondButton;

    public Button ClaimButton;

    /// <summary>
    /// Base reward from GameManager.GetZenieReward, doubled when saveData.buffgold is set; Init
    /// sets it and the claim paths read it.
    /// </summary>
    private int mRewardAmount = 0;

    /// <summary>
    /// Extra reward added to mRewardAmount at claim time: 5 (or 0) on a win depending on
    /// isPrefectWin, or GameManager.totalBonus on a loss, doubled under buffgold.
    /// </summary>
    private int mRewardBonus = 0;

    private void OnRebornAdsButtonClick()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        // Once saveData.rewardVideoView reaches 20, no ad is offered, the same as when no video is
        // loaded.
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20 || !SingletonMono<AdsManager>.I.IsVideoAvaiable())
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
            return;
        }

        // The menu is popped before the video starts, so on a failed ShowVideo only the message
        // dialog remains and the result screen is not shown again.
        Pop();

        bool success = SingletonMono<AdsManager>.I.ShowVideo(RebornEnd);

        if (!success)
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
    }

    private void OnClaimAdsButtonClick()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        // With 20 or more recorded views, or no video loaded, this goes straight to the plain
        // claim in the else branch.
        if (SingletonMono<DataManager>.I.saveData.rewardVideoView < 20 && SingletonMono<AdsManager>.I.IsVideoAvaiable())
        {
            int totalReward = mRewardAmount + mRewardBonus;

            MessageWithOptionDialogParams param = new MessageWithOptionDialogParams();
            param.option = "Watch";
            param.defaultOption = "Claim";
            // Dismissing the dialog gives the single reward and leaves the battle, the same as the
            // else branch below.
            param.OnBackButton = () =>
            {
                SingletonMono<DataManager>.I.AddZeni(mRewardAmount + mRewardBonus);
                SingletonMono<GameManager>.I.ClearToMenu();
                SingletonMono<InGameManager>.I.ChangeScene();
            };
            param.OnOptionButton = () =>
            {
                SingletonMono<AdsManager>.I.ShowVideo(DoubleRewardEnd);
            };
            // With amount 20 and bonus 10, the text offers 30x2 Zeni.
            param.msg = string.Format("Watch ads to x2 your reward ({0}x2 Zeni)!!", totalReward);

            DialogManager.Show(DialogIndex.MessageWithOptionDialog, param);
        }
        else
        {
            SingletonMono<DataManager>.I.AddZeni(mRewardAmount + mRewardBonus);
            SingletonMono<GameManager>.I.ClearToMenu();
            SingletonMono<InGameManager>.I.ChangeScene();
        }
    }

    private void OnMainMenuButtonClick()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        SingletonMono<GameManager>.I.ClearToMenu();
        SingletonMono<InGameManager>.I.ChangeScene();

        // The lose-side interstitial shows here, after leaving the battle; Init shows the win-side
        // one. Both are skipped once the given IAP pack is owned.
        if (!Singleton<GameDataManager>.I.IsBoughtIAPPack("com.dragon.removeads") && !SingletonMono<GameManager>.I.isWin)
        {
            SingletonMono<TrackingManager>.I.TrackEvent("INTERSTITIAL", "Inter_Where", "Lose_Battle");
            SingletonMono<AdsManager>.I.ShowInterstitial();
        }
    }

    /// <summary>
    /// Callback for the double-reward video. Any status other than None still pays the reward once,
    /// so a failed video never loses it; for example, a total of 30 becomes 60 on None and stays 30
    /// otherwise.
    /// </summary>
    private void DoubleRewardEnd(AdsManager.AdsVideoEndError status)
    {
        int multi = 1;
        if (status == AdsManager.AdsVideoEndError.None)
        {
            multi = 2;
            // Only a completed video counts toward the rewardVideoView limit checked in the click
            // handlers.
            SingletonMono<DataManager>.I.ViewRewaredAds();
            Singleton<GameDataManager>.I.WatchAds("DOUBLE_REWARD_GAME");
        }
        
        SingletonMono<DataManager>.I.AddZeni((mRewardAmount + mRewardBonus) * multi);
        SingletonMono<GameManager>.I.ClearToMenu();
        SingletonMono<InGameManager>.I.ChangeScene();
    }

    /// <summary>
    /// Callback for the reborn video; on success the fight resumes through Reborn(0.2f), and
    /// otherwise the player is sent out as if Main Menu had been pressed, which also plays the
    /// click sound and may show an interstitial.
    /// </summary>
    private void RebornEnd(AdsManager.AdsVideoEndError status)
    {
        if (status == AdsManager.AdsVideoEndError.None)
        {
            Singleton<GameDataManager>.I.WatchAds("REBORN");
            SingletonMono<DataManager>.I.ViewRewaredAds();
            SingletonMono<DataManager>.I.UpdateDailyMission(DailyMissionType.WATCH_ADS, 1);
            SingletonMono<InGameManager>.I.Reborn(0.2f);
        }
        else
        {
            OnMainMenuButtonClick();
        }
    }

    public override void Init(object[] initParams)
    {
        base.Init(initParams);

        // Winners see the interstitial as soon as this screen opens; losers only when they leave
        // through Main Menu.
        if(!Singleton<GameDataManager>.I.IsBoughtIAPPack("com.dragon.removeads") && SingletonMono<GameManager>.I.isWin)
        {
            SingletonMono<TrackingManager>.I.TrackEvent("INTERSTITIAL", "Inter_Where", "Win_Battle");
            SingletonMono<AdsManager>.I.ShowInterstitial();
        }

        if(SingletonMono<GameManager>.I.isWin)
        {
            SingletonMono<TrackingManager>.I.TrackEvent("WIN_MODE_" + SingletonMono<GameManager>.I.gameMode.ToString());
        }
        else
        {
            SingletonMono<TrackingManager>.I.TrackEvent("LOSE_MODE_" + SingletonMono<GameManager>.I.gameMode.ToString());
        }

        // Hides the in-game HUD so only this screen is visible; the currency texts show the totals
        // before this battle's reward is added.
        SingletonMono<InGameGUI>.I.HideAll();

        ZenieText.text = SingletonMono<DataManager>.I.zeni.ToString();
        DiamondText.text = SingletonMono<DataManager>.I.diamond.ToString();

        if (SingletonMono<GameManager>.I.isWin)
        {
            // The rating dialog opens when ratingCounter is 0, 3, 6 or 9 before the increment, so
            // at most four times; after it reaches 12 the counter no longer changes or saves.
            if (SingletonMono<DataManager>.I.saveData.ratingCounter < 12)
            {
                if (SingletonMono<DataManager>.I.saveData.ratingCounter % 3 == 0)
                {
                    DialogManager.Show(DialogIndex.RatingDialog, null);
                }

                SingletonMono<DataManager>.I.saveData.ratingCounter += 1;
                SingletonMono<DataManager>.I.SaveGameData();
            }

            TitleText.text = "YOU WIN";
            if (SingletonMono<GameManager>.I.isPrefectWin)
            {
                mRewardBonus = 5;
            }
            else
            {
                mRewardBonus = 0;
            }
            // Example: a perfect win with GetZenieReward returning 10 under buffgold gives amount
            // 20 and bonus 10.
            mRewardAmount = SingletonMono<GameManager>.I.GetZenieReward();

            if (SingletonMono<DataManager>.I.saveData.buffgold)
            {
                mRewardBonus *= 2;
                mRewardAmount *= 2;
            }

            RewardAmountText.text = string.Format("x{0}", mRewardAmount);
            BonusAmountText.text = string.Format("x{0}", mRewardBonus);

            MainMenuButton.gameObject.SetActive(false);
            RebornAdsButton.gameObject.SetActive(false);
            RebornDiamondButton.gameObject.SetActive(false);
            ClaimButton.gameObject.SetActive(true);
        }
        else
        {
            // A loss still computes rewards; they are shown and claimable only in the survival
            // branch below.
            mRewardBonus = SingletonMono<GameManager>.I.totalBonus;
            mRewardAmount = SingletonMono<GameManager>.I.GetZenieReward();
            if (SingletonMono<DataManager>.I.saveData.buffgold)
            {
                mRewardBonus *= 2;
                mRewardAmount *= 2;
            }

            // Survival with a non-zero base reward counts as a result rather than a defeat, so it
            // can be claimed. Otherwise the texts read x0 and Claim is hidden, so the computed
            // values are never paid.
            if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL && mRewardAmount != 0)
            {               
                TitleText.text = "RESULT";
                RewardAmountText.text = string.Format("x{0}", mRewardAmount);
                BonusAmountText.text = string.Format("x{0}", mRewardBonus);
                ClaimButton.gameObject.SetActive(true);
                MainMenuButton.gameObject.SetActive(false);
                RebornAdsButton.gameObject.SetActive(false);
                RebornDiamondButton.gameObject.SetActive(false);
            }
            else
            {
                TitleText.text = "DEFEAT";
                RewardAmountText.text = "x0";
                BonusAmountText.text = "x0";
                ClaimButton.gameObject.SetActive(false);
                MainMenuButton.gameObject.SetActive(true);
                // Both reborn buttons show only while RebornCounter is under
                // InGameManager.sMaxReborn.
                if (SingletonMono<InGameManager>.I.RebornCounter < InGameManager.sMaxReborn)
                {
                    RebornDiamondButton.gameObject.SetActive(true);
                    RebornAdsButton.gameObject.SetActive(true);
                }
                else
                {
                    RebornDiamondButton.gameObject.SetActive(false);
                    RebornAdsButton.gameObject.SetActive(false);
                }
            }
        }

        // Each finished battle counts once toward the daily mission for its mode; other modes
        // update none.
        if (SingletonMono<GameManager>.I.gameMode == GameMode.MAP)
        {
            SingletonMono<DataManager>.I.UpdateDailyMission(DailyMissionType.PLAY_MAPMODE, 1);
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.VERSUS)
        {
            SingletonMono<DataManager>.I.UpdateDailyMission(DailyMissionType.PLAY_VERSUS, 1);
        }
        else if (SingletonMono<GameManager>.I.gameMode == GameMode.SURVIVAL)
        {
            SingletonMono<DataManager>.I.UpdateDailyMission(DailyMissionType.PLAY_SURVIVAL, 1);
        }
        
        // Sets the reborn-ad button's initial look; the argument is ignored because the handler
        // asks AdsManager directly.
        HandleAdAvaibilityChanged(false);
        List<ConfigFighterRecord> fighterDataList = ConfigDataManager.configFighter.records;
        int fighterIndex = SingletonMono<GameManager>.I.player;

        // When the fighter just played is still locked, one purchase offer opens. Pack lists are
        // checked in order and the first match wins, mapping Pack1..Pack5 to PackIndex 2..6.
        if (!SingletonMono<DataManager>.I.IsUnlockCharacter(fighterDataList[fighterIndex].name))
        {
            int packIndex = -1;

            if (System.Array.Exists<string>(ShopManager.Pack1_Fighters, (x) => { return x == fighterDataList[fighterIndex].name; }))
            {
                packIndex = 2;
            }
            else if (System.Array.Exists<string>(ShopManager.Pack2_Fighters, (x) => { return x == fighterDataList[fighterIndex].name; }))
            {
                packIndex = 3;
            }
            else if (System.Array.Exists<string>(ShopManager.Pack3_Fighters, (x) => { return x == fighterDataList[fighterIndex].name; }))
            {
                packIndex = 4;
            }
            else if (System.Array.Exists<string>(ShopManager.Pack4_Fighters, (x) => { return x == fighterDataList[fighterIndex].name; }))
            {
                packIndex = 5;
            }
            else if (System.Array.Exists<string>(ShopManager.Pack5_Fighters, (x) => { return x == fighterDataList[fighterIndex].name; }))
            {
                packIndex = 6;
            }

            if (packIndex >= 0)
            {
                BuyFighterPackDialogParams param = new BuyFighterPackDialogParams();
                param.PackIndex = packIndex;
                DialogManager.Show(DialogIndex.BuyFighterPackAllDialog, param);
            }
            else if (ConfigDataManager.configFighter.records[fighterIndex].price_type == CurrencyType.DIAMOND || ConfigDataManager.configFighter.records[fighterIndex].price_type == CurrencyType.FREE)
            {
                BuyFighterDialogParams param = new BuyFighterDialogParams();
                param.FighterIndex = fighterIndex;
                DialogManager.Show(DialogIndex.BuyFighterDialog, param);
            }
            else
            {
                MessageDialogParams param = new MessageDialogParams();
                param.msg = "Come back tomorrow for more trial fighters!";
                DialogManager.Show(DialogIndex.MessageDialog, param);
            }
        }
    }

    #region Menu Function
    /// <summary>
    /// Pairs with OnEnable so the callback is only registered while the menu is active and is not
    /// called on a disabled menu.
    /// </summary>
    void OnDisable()
    {
        SingletonMono<AdsManager>.I.UnRegisterAdsAvailableCallback(HandleAdAvaibilityChanged);
    }

    void OnEnable()
    {
        SingletonMono<AdsManager>.I.RegisterAdsAvailableCallback(HandleAdAvaibilityChanged);
    }

    /// <summary>
    /// Sets the reborn-ad button's material to null when a video is available and to the grayscale
    /// material when not; the button stays clickable, and its click handler checks availability
    /// again.
    /// </summary>
    private void HandleAdAvaibilityChanged(bool isAvailable)
    {
        bool available = SingletonMono<AdsManager>.I.IsVideoAvaiable();
        RebornAdsButton.GetComponent<Button>().image.material = available ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
    }
    #endregion

    /// <summary>
    /// Wires the four buttons to their handlers; each AddListener call adds another listener, so
    /// running this twice would fire every handler twice per click.
    /// </summary>
    public override void Preload()
    {
        base.Preload();

        MainMenuButton.onClick.AddListener(OnMainMenuButtonClick);
        RebornAdsButton.onClick.AddListener(OnRebornAdsButtonClick);
        RebornDiamondButton.onClick.AddListener(OnRebornWithDiamond);
        ClaimButton.onClick.AddListener(OnClaimAdsButtonClick);
    }

    /// <summary>
    /// Costs 5 diamonds; below that a message is shown and nothing is spent.
    /// </summary>
    void OnRebornWithDiamond()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        if (SingletonMono<DataManager>.I.diamond < 5)
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Don't have enought diamond!!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
            return;
        }

        // The diamonds are spent before the menu pops and Reborn(0.5f) is called, and this path
        // does not check availability again.
        SingletonMono<DataManager>.I.SpendDiamond(5);
        Pop();
        SingletonMono<InGameManager>.I.Reborn(0.5f);
    }
}
