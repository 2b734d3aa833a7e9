/*
 * Main hub screen. Preload wires every button once, each either pushing another menu behind the
 * loading view or opening a purchase or booster dialog, and Init runs each time the menu is set
 * up. Init records a tracking step and checks daily rewards. Once the player has played a game, it
 * alternates between the daily reward popup and a delayed promo pack dialog using a per-instance
 * counter. It then refreshes the daily-task dot and the casino button, whose 900-second free-spin
 * cooldown is measured from the saved last free spin time and counted down by a coroutine.
 */
using System.Collections;
using AFramework;
using AFramework.UI;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : AFramework.UI.BaseUIMenu
{
    public Button StartGameButton;
    public Button CollectionButton;
    public Button StoreButton;
    public Button DailyTaskButton;
    public Button CasinoButton;
    public Button SettingButton;
    public Button RemoveAdsButton;
    public Button BoosterButton;
    public GameObject DailyTaskNotify;
    public GameObject CasinoNotify;
    public Text CasinoText;
    public DailyTaskPanel DailyTaskPanel;

    public Button FighterPackAll;
    public Button FighterPack1;
    public Button FighterPack2;
    public Button FighterPack3;
    public Button FighterPack4;
    public Button FighterPack5;
    public Button PackStarter;

    /// <summary>
    /// Product ids that Init may offer as a promo; each is turned into a dialog pack index by
    /// BuyFighterPackDialog.FindPackIndex.
    /// </summary>
    private static string[] sPromoPackage = new string[]
{

        "com.dragon.starterpack",
        "com.dragon.fighter_pack.1",
        "com.dragon.fighter_pack.5",
        "com.dragon.fighter_pack.all"
};

    /// <summary>
    /// Counts Init calls made after the player has played; it is not saved, so it starts at 0 with
    /// each new instance of the menu.
    /// </summary>
    private int mShowCounter = 0;

    public override void Init(object[] initParams)
    {
        base.Init(initParams);
        Singleton<GameDataManager>.I.TrackingStep(2);

        Singleton<DailyRewardManager>.I.CheckReward();
        if (SingletonMono<GameManager>.I.HavePlayGame)
        {
            // Cadence example: count 0 with a first-time daily reward opens that popup; otherwise
            // counts 0, 2 and 4 try a promo, and odd counts show nothing.
            if (mShowCounter == 0 && Singleton<DailyRewardManager>.I.IsFirstTime())
            {
                Singleton<DailyRewardManager>.I.OpenDailyRewardPopup();
            }
            else if (mShowCounter % 2 == 0)
            {
                // Collects promo ids not yet bought; once the all-fighters pack is owned, an id
                // qualifies only if it equals one of the two ids tested below.
                var listInactivePackage = new System.Collections.Generic.List<string>();
                for (int i = 0; i < sPromoPackage.Length; i++)
                {
                    if (!Singleton<GameDataManager>.I.IsBoughtIAPPack(sPromoPackage[i]))
                    {
                        if (Singleton<GameDataManager>.I.IsBoughtIAPPack("com.dragon.fighter_pack.all"))
                        {
                            if (sPromoPackage[i] == "com.dragon.superbigdiamond" || sPromoPackage[i] == "com.dragon.tinydiamond")
                            {
                                listInactivePackage.Add(sPromoPackage[i]);
                            }
                        }
                        else
                        {
                            listInactivePackage.Add(sPromoPackage[i]);
                        }
                    }
                }

                if (listInactivePackage.Count > 0)
                {
                    string promoPack = listInactivePackage[UnityEngine.Random.Range(0, listInactivePackage.Count)];
                    StartCoroutine(ShowPromoPackageIAP(promoPack));
                }


            }

            mShowCounter++;
        }

        // The dot shows whatever DailyTaskPanel.CheckDailyTask reports; opening or closing the
        // panel hides it again.
        DailyTaskNotify.SetActive(DailyTaskPanel.CheckDailyTask());

        UpdateCasinoButton();

        UpdateUI();
    }

    /// <summary>
    /// Shows the buy dialog for one pack, using the index that Preload binds to each pack button.
    /// </summary>
    private void BuyFighterPack(int index)
    {
        var packParams = new BuyFighterPackDialogParams();
        {
            packParams.PackIndex = index;
        }
        DialogManager.Show(DialogIndex.BuyFighterPackAllDialog, packParams);
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        var listCheckIAP = GetComponentsInChildren<CheckIAP>(true);
        for (int i = 0; i < listCheckIAP.Length; i++)
        {
            listCheckIAP[i].enabled = true;
        }
    }

    private void UpdateCasinoButton()
    {
        // Example: a last free spin 300 seconds ago is below 900, so the countdown coroutine
        // starts and first shows 00:10:00.
        if ((TimeUtility.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds >= 900d)
        {
            CasinoNotify.SetActive(true);
            CasinoText.text = "FREE SPIN";
        }
        else
        {
            StartCoroutine(UpdateText());
        }
    }

    IEnumerator UpdateText()
    {
        CasinoNotify.SetActive(false);
        var sec = 0d;
        // The remaining seconds are recomputed from the clock on every pass, so a late frame does
        // not skew the text; the loop ends once they drop below zero.
        while ((sec = 900d - (TimeUtility.GetTimeNow() - SingletonMono<DataManager>.I.saveData.lastFreeCasino).TotalSeconds) >= 0d)
        {
            CasinoText.text = FormatTimeFree((int)sec);
            yield return new WaitForSeconds(1);
        }
        CasinoNotify.SetActive(true);
        CasinoText.text = "FREE SPIN";

    }

    IEnumerator ShowPromoPackageIAP(string promoPack)
    {
        // Waits one second after Init before the promo dialog is shown.
        yield return new WaitForSeconds(1);
        BuyFighterPackDialogParams packParams = new BuyFighterPackDialogParams();
        {
            packParams.PackIndex = BuyFighterPackDialog.FindPackIndex(promoPack);
        }
        DialogManager.Show(DialogIndex.BuyFighterPackAllDialog, packParams);
    }

    /// <summary>
    /// Splits seconds into hours, minutes and seconds, each padded to two digits: 3725 gives
    /// 01:02:05. Hours are not wrapped at 24.
    /// </summary>
    private string FormatTimeFree(int time)
    {
        int Seconds = time % 60;
        int Miniutes = (time / 60) % 60;
        int Hours = time / 3600;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", Hours, Miniutes, Seconds);
    }

    public override void Preload()
    {
        base.Preload();
        SingletonMono<DataManager>.I.CheckResetNewDay();


        // Pack buttons map to dialog indexes 0 to 6: all-fighters is 0, starter is 1, and fighter
        // packs 1 to 5 are indexes 2 to 6.
        FighterPackAll.onClick.AddListener(
            () => BuyFighterPack(0)
            );

        PackStarter.onClick.AddListener(
            () => BuyFighterPack(1)
            );

        FighterPack1.onClick.AddListener(
            () => BuyFighterPack(2)
            );

        FighterPack2.onClick.AddListener(
            () => BuyFighterPack(3)
            );

        FighterPack3.onClick.AddListener(
            () => BuyFighterPack(4)
            );

        FighterPack4.onClick.AddListener(
            () => BuyFighterPack(5)
            );

        FighterPack5.onClick.AddListener(
            () => BuyFighterPack(6)
            );

        // Menu-changing buttons play the click sound, then push their menu by name only from the
        // loading view callback.
        this.StartGameButton.onClick.AddListener(delegate ()
        {
            AudioManager.I.PlaySound(MenuSoundIndex.CLICK);

            GlobalGUI.I.loadUIView.StartLoadView(() =>
            {
                CanvasManager.Push("SelectModeMenu", null);
            });
        });

        this.CollectionButton.onClick.AddListener(delegate ()
        {
            AudioManager.I.PlaySound(MenuSoundIndex.CLICK);

            GlobalGUI.I.loadUIView.StartLoadView(() =>
            {
                CanvasManager.Push("CollectionMenu", null);
            });
        });

        this.StoreButton.onClick.AddListener(delegate ()
        {
            AudioManager.I.PlaySound(MenuSoundIndex.CLICK);

            GlobalGUI.I.loadUIView.StartLoadView(delegate ()
            {
                CanvasManager.Push("IAPStoreMenu", null);

            });
        });

        // The daily task button toggles the panel in place rather than pushing a menu, and always
        // clears the notification dot.
        this.DailyTaskButton.onClick.AddListener(delegate ()
        {
            AudioManager.I.PlaySound(MenuSoundIndex.CLICK);

            if (DailyTaskPanel.IsOpen)
            {
                DailyTaskPanel.Close();
            }
            else
            {
                DailyTaskPanel.Open();
            }

            DailyTaskNotify.SetActive(false);
        });

        this.CasinoButton.onClick.AddListener(delegate ()
        {
            AudioManager.I.PlaySound(MenuSoundIndex.CLICK);

            GlobalGUI.I.loadUIView.StartLoadView(() =>
            {
                CanvasManager.Push("CasinoMenu", null);
            });
        });

        this.SettingButton.onClick.AddListener(delegate ()
        {
            AudioManager.I.PlaySound(MenuSoundIndex.CLICK);

            GlobalGUI.I.loadUIView.StartLoadView(() =>
            {
                CanvasManager.Push("SettingMenu", null);
            });

        });

        this.RemoveAdsButton.onClick.AddListener(delegate ()
        {
            AudioManager.I.PlaySound(MenuSoundIndex.CLICK);

            // Index 20 is passed straight to the shop manager, as OnButtonBuyPack does with its
            // index.
            ShopManager.I.BuyAGamePack(20);
        });

        this.BoosterButton.onClick.AddListener(delegate ()
        {
            AudioManager.I.PlaySound(MenuSoundIndex.CLICK);

            DialogManager.Show(DialogIndex.BuyBoosterDialog);
        });
    }
}
