/*
 * Draws one fighter's card and carries out the unlock that fits the fighter's price currency. Init
 * stores the config record, wires the unlock button and draws the card once; UpdateUI reads the
 * unlock state and price to decide which labels and icons show. OnUnlockButton branches on the
 * currency. Ad unlocks go through a confirm dialog and a rewarded video that raises a per-fighter
 * watch counter. Lucky-spin fighters send the player to the casino menu, negative diamond prices
 * start a shop purchase, and positive coin or diamond prices are checked against the balance.
 * CheckUnlockFighterCharacter is the shared final step that records the unlock.
 */
using AFramework;
using AFramework.UI;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FighterCollectionElement : BaseUIComp
{

    public Text FighterNameText;
    public GameObject UnlockedText;
    public SkeletonGraphic FighterImage;
    public Button UnlockButton;
    public Text PriceText;
    public GameObject CoinIconImage;
    public GameObject DiamondIconImage;
    public Text AdsUnlockText;
    public Text AdsLabelText;

    /// <summary>
    /// Set by Init and read by every other method, so UpdateUI and the button handler assume Init
    /// has already run.
    /// </summary>
    private ConfigFighterRecord mConfig;

    void CheckUnlockFighterCharacter()
    {
        // Mathf.Abs turns a negative diamond price into a positive amount, so a price of -1 is
        // passed on as 1.
        DataManager.I.UnlockNewCharacter(mConfig.price_type, Mathf.Abs(mConfig.unlock_price), mConfig.name);
        MessageDialogParams messageDialogParams = new MessageDialogParams();
        messageDialogParams.msg = "You have unlocked a new warrior!!";
        DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
        CanvasManager.RefreshMenu();
    }
    public void Init(ConfigFighterRecord config)
    {
        mConfig = config;
        // CollectionMenu calls Init once per clone; each further call would add another listener.
        UnlockButton.onClick.AddListener(OnUnlockButton);
        UpdateUI();
    }

    public void UpdateUI()
    {
        FighterNameText.text = mConfig.display_name;
        // The skin is reapplied on each redraw, and resetting the slots to the setup pose makes
        // the new skin's attachments show.
        FighterImage.Skeleton.SetSkin(mConfig.skin_name);
        FighterImage.Skeleton.SetSlotsToSetupPose();
        bool unlocked = DataManager.I.IsUnlockCharacter(mConfig.name);
        UnlockButton.gameObject.SetActive(!unlocked);
        UnlockedText.SetActive(unlocked);
        CurrencyType currency = mConfig.price_type;
        int amount = mConfig.unlock_price;
        // The price label shows only for coin and diamond prices; the lucky-spin branch below
        // turns it back on with its own text.
        PriceText.gameObject.SetActive(currency == CurrencyType.ZENIE || currency == CurrencyType.DIAMOND);
        CoinIconImage.gameObject.SetActive(currency == CurrencyType.ZENIE);
        // The diamond icon needs a positive price, since a negative diamond price shows a fixed
        // price string instead.
        DiamondIconImage.gameObject.SetActive(currency == CurrencyType.DIAMOND && amount > 0);
        AdsUnlockText.gameObject.SetActive(currency == CurrencyType.DIRECT_ADS);
        AdsLabelText.gameObject.SetActive(currency == CurrencyType.DIRECT_ADS);
        if (currency == CurrencyType.DIRECT_ADS)
        {
            int viewAdsAmount = 0;
            // Each ad-unlock fighter keeps its own counter in the save data; a name not listed
            // here leaves the count at 0.
            switch (mConfig.name)
            {
                case "FRIEZA":
                    viewAdsAmount = DataManager.I.saveData.friezaAdsWatched;
                    break;
                case "FUTURE 17":
                    viewAdsAmount = DataManager.I.saveData.futureAdsWatched;
                    break;
                case "FRIEZA GOLD":
                    viewAdsAmount = DataManager.I.saveData.frieza3AdsWatched;
                    break;
                case "BLUE VEGETA":
                    viewAdsAmount = DataManager.I.saveData.blueVegetaAdsWatched;
                    break;
                case "GOKU BLUE":
                    viewAdsAmount = DataManager.I.saveData.blueGokuAdsWatched;
                    break;
                case "GOD BLACK GOKU":
                    viewAdsAmount = DataManager.I.saveData.blackGokuAdsWatched;
                    break;
			}
			// For DIRECT_ADS the price is the number of ads needed, so 2 watched against a price
			// of 5 reads View 2/5 Ads.
			AdsUnlockText.text = string.Format("View {0}/{1} Ads\nto unlock", viewAdsAmount, amount);
			UnlockButton.image.color = Color.blue;
        }
        else if (currency == CurrencyType.ADS)
        {

        }
        else if (currency == CurrencyType.CASINO)
        {
            PriceText.gameObject.SetActive(true);
            PriceText.text = "LUCKY\nSPIN";
        }
        else if (currency == CurrencyType.DIAMOND && amount < 0)
        {
            // A negative diamond price means the fighter is bought through the shop; the label
            // gets a fixed price string and a larger font.
            PriceText.text = "$0.99";
            PriceText.fontSize = 45;
        }
        else
        {
            // Covers positive coin and diamond prices, so 300 shows x300 above TO UNLOCK;
            // NOEL_GIFT also falls through to here, but its label stays hidden.
            PriceText.text = string.Format("x{0}\nTO UNLOCK", amount);
        }
    }

    /// <summary>
    /// Currency, price and name are captured up front because the ad callback below runs later and
    /// uses them.
    /// </summary>
    void OnUnlockButton()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
		CurrencyType currency = mConfig.price_type;
		int amount = mConfig.unlock_price;
        string fighterName = mConfig.name;
        if (currency == CurrencyType.DIRECT_ADS)
        {
            MessageWithOptionDialogParams messageWithOptionDialogParams = new MessageWithOptionDialogParams();
            messageWithOptionDialogParams.isWatchAds = true;
            messageWithOptionDialogParams.option = "Watch";
            messageWithOptionDialogParams.defaultOption = "Back";
            // Runs when the player picks Watch; if no video is available, it only shows a
            // try-later message.
            messageWithOptionDialogParams.OnOptionButton = () =>
            {
                if (SingletonMono<AdsManager>.I.IsVideoAvaiable())
                {
                    SingletonMono<AdsManager>.I.ShowVideo((e) =>
                    {
                        // Only a video that ends without error counts; any other result leaves the
                        // counter, the save data and the card untouched.
                        if (e == AdsManager.AdsVideoEndError.None)
                        {
                            Singleton<GameDataManager>.I.WatchAds("UNLOCK_CHARACTER");
                            // Each case logs its own tracking event, adds one to that fighter's
                            // counter and unlocks once the counter reaches the price, so with a
                            // price of 3 a counter going from 2 to 3 unlocks.
                            switch (fighterName)
                            {
                                case "FRIEZA":
                                    SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_1");
                                    DataManager.I.saveData.friezaAdsWatched += 1;
                                    if (DataManager.I.saveData.friezaAdsWatched >= amount)
                                    {
                                        CheckUnlockFighterCharacter();
                                    }
                                    break;
                                case "FUTURE 17":
                                    SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_2");
                                    DataManager.I.saveData.futureAdsWatched += 1;
                                    if (DataManager.I.saveData.futureAdsWatched >= amount)
                                    {
                                        CheckUnlockFighterCharacter();
                                    }
                                    break;
                                case "FRIEZA GOLD":
                                    SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_3");
                                    DataManager.I.saveData.frieza3AdsWatched += 1;
                                    if (DataManager.I.saveData.frieza3AdsWatched >= amount)
                                    {
                                        CheckUnlockFighterCharacter();
                                    }
                                    break;
                                case "BLUE VEGETA":
                                    SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_4");
                                    DataManager.I.saveData.blueVegetaAdsWatched += 1;
                                    if (DataManager.I.saveData.blueVegetaAdsWatched >= amount)
                                    {
                                        CheckUnlockFighterCharacter();
                                    }
                                    break;
                                case "GOKU BLUE":
                                    SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_5");
                                    DataManager.I.saveData.blueGokuAdsWatched += 1;
                                    if (DataManager.I.saveData.blueGokuAdsWatched >= amount)
                                    {
                                        CheckUnlockFighterCharacter();
                                    }
                                    break;
                                case "GOD BLACK GOKU":
                                    SingletonMono<TrackingManager>.I.TrackEvent("CHAR_UNLOCKBYADS_6");
                                    DataManager.I.saveData.blackGokuAdsWatched += 1;
                                    if (DataManager.I.saveData.blackGokuAdsWatched >= amount)
                                    {
                                        CheckUnlockFighterCharacter();
                                    }
                                    break;
                            }
                            // Saving inside the callback stores the new counter, because the save
                            // at the end of OnUnlockButton ran when the dialog opened, before any
                            // video was watched.
                            DataManager.I.SaveGameData();
                            DataManager.I.ViewRewaredAds();
                            UpdateUI();
                        }
                    });
                }
                else
                {
                    var messageDialogParams = new MessageDialogParams();
                    messageDialogParams.msg = "Ads not available! Please come back later!";
                    DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
                }
            };
            messageWithOptionDialogParams.msg = string.Format("Watch ads to unlock fighter!!");
            DialogManager.Show(DialogIndex.MessageWithOptionDialog, messageWithOptionDialogParams);
        }
        else if (currency == CurrencyType.ADS)
        {

        }
        else if (currency == CurrencyType.CASINO)
        {
            // Lucky-spin fighters cannot be bought here; the dialog's SPIN option opens the casino
            // menu through the loading view.
            MessageWithOptionDialogParams messageDialogParams = new MessageWithOptionDialogParams();
            messageDialogParams.isWatchAds = false;
            messageDialogParams.msg = string.Format("{0} only unlock in Lucky Spin!!", mConfig.display_name);
            messageDialogParams.defaultOption = "Back";
            messageDialogParams.option = "SPIN";
            messageDialogParams.OnOptionButton = () =>
            {
                SingletonMono<GlobalGUI>.I.loadUIView.StartLoadView(() => {
                    CanvasManager.Push("CasinoMenu", null);
                });
            };
            DialogManager.Show(DialogIndex.MessageWithOptionDialog, messageDialogParams);
        }
        else if (currency == CurrencyType.DIAMOND && amount < 0)
        {
            // The shop gets the fighter's index in the full config list, not its place in the
            // sorted card order; FindIndex gives -1 if no name matches.
            SingletonMono<ShopManager>.I.CurrentFighterWannaBuy = ConfigDataManager.configFighter.records.FindIndex(x => x.name == mConfig.name);

            SingletonMono<ShopManager>.I.BuyAGamePack(21);
        }
        else if (currency == CurrencyType.ZENIE)
        {
            // A balance equal to the price is enough, so a price of 500 with 500 coins unlocks;
            // only a shortfall opens the coin pack dialog.
            if (amount > DataManager.I.zeni)
            {
                DialogManager.Show(DialogIndex.BuyZenniPackDialog);
            }
            else
            {
                CheckUnlockFighterCharacter();
            }
        }
        else if (currency == CurrencyType.DIAMOND && amount > 0)
        {
            //buy fighter fix for diamon
            if (amount > DataManager.I.diamond)
            {
                // The same balance rule holds for diamonds: a shortfall opens the diamond pack
                // dialog, otherwise the unlock runs.
                DialogManager.Show(DialogIndex.BuyDiamondPackDialog);
            }
            else
            {
                CheckUnlockFighterCharacter();
            }
        }
        // Runs after every branch, including the ones that only open a dialog, so the card redraws
        // at once with whatever state the branch left.
        DataManager.I.SaveGameData();
        UpdateUI();
    }

}
