/*
 * Shows one fighter from the config records with its skin, an idle animation and its price, and
 * handles buying it. Setup must run first, because it stores the fighter index that OnBuyFighter,
 * OnWatchAds and UnlockCharacterByAds all read from ConfigDataManager.configFighter.records. The
 * buy path depends on price_type and on the sign of unlock_price. Zeni prices and positive diamond
 * prices are paid from DataManager balances, and a negative diamond price starts a ShopManager
 * pack purchase. DIRECT_ADS fighters get an option dialog whose Watch button plays a rewarded
 * video, and a per-fighter saveData counter collects finished videos until it reaches
 * unlock_price.
 */
using AFramework;
using AFramework.UI;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class BuyFighterDialog : BaseDialog
{
    public SkeletonGraphic FighterImage;
    public GameObject CoinImage;
    public GameObject DiamondImage;
    public Text PriceText;
    public Text AdsText;

    /// <summary>
    /// Index into ConfigDataManager.configFighter.records, set in Setup and read by every other
    /// method of this dialog.
    /// </summary>
    private int _fighterIndex;

    /// <summary>
    /// Handles the buy button. Each branch that leads to an unlock or a purchase hides this dialog
    /// first. The branches for too little balance show a currency pack dialog without calling Hide.
    /// </summary>
    public void OnBuyFighter()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        var fighter = ConfigDataManager.configFighter.records;
        // A diamond price of exactly zero matches none of the branches, so the button then only
        // plays the click sound.
        if (fighter[_fighterIndex].price_type == CurrencyType.ZENIE)
        {
            // The zeni balance must cover unlock_price. For example, 500 zeni against a price of
            // 300 unlocks the fighter, while 200 zeni opens the zeni pack dialog.
            if (SingletonMono<DataManager>.I.zeni >= fighter[_fighterIndex].unlock_price)
            {
                SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.ZENIE, fighter[_fighterIndex].unlock_price, fighter[_fighterIndex].name);
                DialogManager.Hide();
                CanvasManager.RefreshMenu();
            }
            else
            {
                DialogManager.Show(DialogIndex.BuyZenniPackDialog);
            }

        }
        else if (fighter[_fighterIndex].price_type == CurrencyType.DIAMOND && fighter[_fighterIndex].unlock_price > 0)
        {
            // This branch only runs when unlock_price is above zero, so Mathf.Abs leaves the price
            // unchanged here.
            if (SingletonMono<DataManager>.I.diamond >= Mathf.Abs(fighter[_fighterIndex].unlock_price))
            {
                SingletonMono<DataManager>.I.UnlockNewCharacter(CurrencyType.DIAMOND, Mathf.Abs(fighter[_fighterIndex].unlock_price), fighter[_fighterIndex].name);
                DialogManager.Hide();
                CanvasManager.RefreshMenu();
            }
            else
            {
                DialogManager.Show(DialogIndex.BuyDiamondPackDialog);
            }
        }
        else if (fighter[_fighterIndex].price_type == CurrencyType.DIAMOND && fighter[_fighterIndex].unlock_price < 0)
        {
            // A negative diamond price marks a fighter sold for money. Its index is stored on
            // ShopManager as CurrentFighterWannaBuy before BuyAGamePack(21) is called.
            DialogManager.Hide();
            SingletonMono<ShopManager>.I.CurrentFighterWannaBuy = _fighterIndex;
            SingletonMono<ShopManager>.I.BuyAGamePack(21);
        }
        else if (fighter[_fighterIndex].price_type == CurrencyType.DIRECT_ADS)
        {
            // For ad-unlocked fighters this dialog closes and a message dialog with Watch and Back
            // labels replaces it. Its option button runs OnWatchAds.
            DialogManager.Hide();
            MessageWithOptionDialogParams param = new MessageWithOptionDialogParams();
            param.isWatchAds = true;
            param.option = "Watch";
            param.defaultOption = "Back";
            param.OnOptionButton = () =>
            {
                OnWatchAds();
            };
            param.msg = string.Format("Watch ads to unlock fighter!!");
            DialogManager.Show(DialogIndex.MessageWithOptionDialog, param);
        }
    }

    /// <summary>
    /// Plays one rewarded video and counts it toward the current fighter's ad unlock. The name and
    /// price are read before the video starts, and the callback uses those captured values.
    /// </summary>
    private void OnWatchAds()
    {
        var fighter = ConfigDataManager.configFighter.records;
        string name = fighter[_fighterIndex].name;
        int price = fighter[_fighterIndex].unlock_price;

        // When no video is ready, a message dialog is shown instead and no counter changes.
        if (SingletonMono<AdsManager>.I.IsVideoAvaiable())
        {
            SingletonMono<AdsManager>.I.ShowVideo((AdsManager.AdsVideoEndError error) =>
            {
                // Counting, saving and the rewarded-ad record only happen when the video ended
                // with no error. The menu refresh after this block runs either way.
                if (error == AdsManager.AdsVideoEndError.None)
                {
                    Singleton<GameDataManager>.I.WatchAds("UNLOCK_CHARACTER");
                    // Each listed name has its own saveData counter and tracking event. The
                    // counter goes up by one and is compared to unlock_price, so with a price of 3
                    // the third finished video unlocks the fighter. A name not listed here still
                    // saves and records the ad, but no counter goes up.
                    switch (name)
                    {
                        case "FRIEZA":
                            SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_1");
                            SingletonMono<DataManager>.I.saveData.friezaAdsWatched++;
                            if (SingletonMono<DataManager>.I.saveData.friezaAdsWatched >= price)
                            {
                                UnlockCharacterByAds();
                            }
                            break;
                        case "FUTURE 17":
                            SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_2");
                            SingletonMono<DataManager>.I.saveData.futureAdsWatched++;
                            if (SingletonMono<DataManager>.I.saveData.futureAdsWatched >= price)
                            {
                                UnlockCharacterByAds();
                            }
                            break;
                        case "FRIEZA GOLD":
                            SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_3");
                            SingletonMono<DataManager>.I.saveData.frieza3AdsWatched++;
                            if (SingletonMono<DataManager>.I.saveData.frieza3AdsWatched >= price)
                            {
                                UnlockCharacterByAds();
                            }
                            break;
                        case "BLUE VEGETA":
                            SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_4");
                            SingletonMono<DataManager>.I.saveData.blueVegetaAdsWatched++;
                            if (SingletonMono<DataManager>.I.saveData.blueVegetaAdsWatched >= price)
                            {
                                UnlockCharacterByAds();
                            }
                            break;
                        case "GOKU BLUE":
                            SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_5");
                            SingletonMono<DataManager>.I.saveData.blueGokuAdsWatched++;
                            if (SingletonMono<DataManager>.I.saveData.blueGokuAdsWatched >= price)
                            {
                                UnlockCharacterByAds();
                            }
                            break;
                        case "GOD BLACK GOKU":
                            SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_6");
                            SingletonMono<DataManager>.I.saveData.blackGokuAdsWatched++;
                            if (SingletonMono<DataManager>.I.saveData.blackGokuAdsWatched >= price)
                            {
                                UnlockCharacterByAds();
                            }
                            break;
                    }
                    // Saving comes after the switch, so the raised counter is stored whether or
                    // not the fighter unlocked.
                    SingletonMono<DataManager>.I.SaveGameData();
                    SingletonMono<DataManager>.I.ViewRewaredAds();
                }
                CanvasManager.RefreshMenu();
            });
        }
        else
        {
            MessageDialogParams param = new MessageDialogParams();
            param.msg = "Ads not available! Please come back later!";
            DialogManager.Show(DialogIndex.MessageDialog, param);
        }
    }

    /// <summary>
    /// Unlocks the current fighter with its configured currency type and the absolute unlock_price.
    /// For ad fighters that price is the number of finished videos required.
    /// </summary>
    private void UnlockCharacterByAds()
    {
        SingletonMono<DataManager>.I.UnlockNewCharacter(ConfigDataManager.configFighter.records[_fighterIndex].price_type, Mathf.Abs(ConfigDataManager.configFighter.records[_fighterIndex].unlock_price), 
        ConfigDataManager.configFighter.records[_fighterIndex].name);
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    /// <summary>
    /// Fills the dialog for BuyFighterDialogParams.FighterIndex. The params must be of that type,
    /// because the as-cast gives null for any other type and the next line then throws.
    /// </summary>
    public override void Setup(DialogParams dialogParams)
    {
        var param = dialogParams as BuyFighterDialogParams;
        _fighterIndex = param.FighterIndex;

        var fighter = ConfigDataManager.configFighter.records;

        FighterImage.Skeleton.SetSkin(fighter[_fighterIndex].skin_name);
        FighterImage.Skeleton.SetSlotsToSetupPose();
        // Random.Range with ints excludes its upper bound, so this picks idle_1_1, idle_2_1 or
        // idle_3_1 and loops it on track 0.
        FighterImage.AnimationState.SetAnimation(0, $"idle_{Random.Range(1, 4)}_1", true);

        // The shown price is always non-negative. A negative diamond price is replaced by a fixed
        // dollar label, which matches the money branch in OnBuyFighter.
        PriceText.text = Mathf.Abs(fighter[_fighterIndex].unlock_price).ToString();
        if (fighter[_fighterIndex].price_type == CurrencyType.DIAMOND && fighter[_fighterIndex].unlock_price < 0) {
            PriceText.text = "$0.99";
        }
        // The coin shows only for zeni prices and the diamond only for positive diamond prices, so
        // money and ad prices show no icon.
        CoinImage.SetActive(fighter[_fighterIndex].price_type == CurrencyType.ZENIE);
        DiamondImage.SetActive(fighter[_fighterIndex].price_type == CurrencyType.DIAMOND && fighter[_fighterIndex].unlock_price > 0);

        // When an icon is visible, the price text moves 20.5 units right to leave room for it.
        // Otherwise it sits at the anchor origin.
        if (CoinImage.activeSelf || DiamondImage.activeSelf)
        {
            PriceText.rectTransform.anchoredPosition = new Vector2(20.5f, 0);
        }
        else
        {
            PriceText.rectTransform.anchoredPosition = Vector2.zero;
        }

        // AdsText starts hidden and is turned on only for ad-unlocked fighters.
        AdsText.gameObject.SetActive(false);
        if (fighter[_fighterIndex].price_type == CurrencyType.DIRECT_ADS)
        {
            int adWatch = 0;
            // Reads the same per-fighter counter that OnWatchAds raises. A name not listed here
            // shows 0.
            switch (fighter[_fighterIndex].name)
            {
                case "FRIEZA":
                    adWatch = SingletonMono<DataManager>.I.saveData.friezaAdsWatched;
                    break;
                case "FUTURE 17":
                    adWatch = SingletonMono<DataManager>.I.saveData.futureAdsWatched;
                    break;
                case "FRIEZA GOLD":
                    adWatch = SingletonMono<DataManager>.I.saveData.frieza3AdsWatched;
                    break;
                case "BLUE VEGETA":
                    adWatch = SingletonMono<DataManager>.I.saveData.blueVegetaAdsWatched;
                    break;
                case "GOKU BLUE":
                    adWatch = SingletonMono<DataManager>.I.saveData.blueGokuAdsWatched;
                    break;
                case "GOD BLACK GOKU":
                    adWatch = SingletonMono<DataManager>.I.saveData.blackGokuAdsWatched;
                    break;
            }
            PriceText.color = Color.black;
            PriceText.fontSize = 25;
            // For example, 2 videos watched with a price of 5 gives "View 2/5 Ads" above "to
            // unlock".
            PriceText.text = $"View {adWatch}/{ConfigDataManager.configFighter.records[_fighterIndex].unlock_price} Ads\nto unlock";
            AdsText.gameObject.SetActive(true);
        }
    }

    public override void WalkIn()
    {
        base.WalkIn();
    }


}
