/*
 * Runs a pre-match screen where the player can pick up to three boosters (power, HP and ki), each
 * backed by a charge count in the save data. Tapping a booster that has charges only marks it in
 * isUsedBooster. Tapping one with no charges offers a rewarded video that grants three charges
 * when it finishes. Starting the match clears the game manager's boost flags. Outside training
 * mode it then spends one charge and raises the matching flag for each marked booster, before
 * calling OnPlay and hiding the dialog. The FORCE BOOSTER region repeats this flow under other
 * method names, with two prompt texts changed.
 */
using AFramework;
using UnityEngine;
using UnityEngine.UI;

public class BoosterDialog : BaseDialog
{
    /// <summary>
    /// RefreshUI writes indices 0, 1 and 2 (power, HP, ki counts), so this array needs at least
    /// three entries.
    /// </summary>
    public Text[] BoosterRemainText;
    /// <summary>
    /// RefreshUI loops over this array's length and uses the same index into BoosterImage and
    /// isUsedBooster, so BoosterImage may not be shorter and this array may not exceed three
    /// entries.
    /// </summary>
    public Text[] BoosterUseText;
    public Image[] BoosterImage;
    /// <summary>
    /// Per-showing selection, with index 0 for power, 1 for HP and 2 for ki. True means the booster
    /// is chosen for the next match; no charge is spent until OnNext or ConfirmBoosterUse.
    /// </summary>
    private bool[] isUsedBooster = new bool[3];

    /// <summary>
    /// Ignores dialogParams and clears all three marks so each showing starts unselected, then
    /// redraws from the current save counts.
    /// </summary>
    public override void Setup(DialogParams dialogParams)
    {
        // --> Add Clear Data
        isUsedBooster[0] = false;
        isUsedBooster[1] = false;
        isUsedBooster[2] = false;

        RefreshUI();
    }

    public void OnNext()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        // Flags are cleared first so boosts from an earlier match do not carry over; in training
        // mode they stay false and no charge is spent.
        SingletonMono<GameManager>.I.BoostPower = false;
        SingletonMono<GameManager>.I.BoostHp = false;
        SingletonMono<GameManager>.I.BoostKi = false;

        if (SingletonMono<GameManager>.I.gameMode != GameMode.TRANING)
        {
            // The count is rechecked because a mark only records a choice; the charge is taken
            // here. Example: boostPower 2 with power marked leaves 1 and sets BoostPower.
            if (isUsedBooster[0] && SingletonMono<DataManager>.I.saveData.boostPower > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostPower--;
                SingletonMono<GameManager>.I.BoostPower = true;
            }

            if (isUsedBooster[1] && SingletonMono<DataManager>.I.saveData.boostHp > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostHp--;
                SingletonMono<GameManager>.I.BoostHp = true;
            }

            if (isUsedBooster[2] && SingletonMono<DataManager>.I.saveData.boostKi > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostKi--;
                SingletonMono<GameManager>.I.BoostKi = true;
            }
        }

        SingletonMono<GameManager>.I.OnPlay();
        DialogManager.Hide();
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyBoosterIAP()
    {
        // Passes pack id 19 to the shop; unlike the other handlers it plays no click and leaves
        // this dialog open.
        SingletonMono<ShopManager>.I.BuyAGamePack(19);
    }

    /// <summary>
    /// boostType must be 0, 1 or 2, since it indexes isUsedBooster and any other value throws
    /// there. A booster that is already marked stays marked, so a second tap does not unmark it.
    /// </summary>
    public void AdsBoost(int boostType)
    {
        if (isUsedBooster[boostType])
        {
            return;
        }

        // With at least one charge the tap only marks the booster, and spending waits for OnNext.
        if ((boostType == 0 && SingletonMono<DataManager>.I.saveData.boostPower > 0) ||
            (boostType == 1 && SingletonMono<DataManager>.I.saveData.boostHp > 0) ||
            (boostType == 2 && SingletonMono<DataManager>.I.saveData.boostKi > 0))
        {
            isUsedBooster[boostType] = true;
            RefreshUI();
            return;
        }

        // This copy is captured by both closures below, which run later: when the player answers
        // and when the video ends.
        var cacheValue = boostType;

        MessageWithOptionDialogParams messageWithOptionDialogParams = new MessageWithOptionDialogParams();
        messageWithOptionDialogParams.option = "Watch";
        messageWithOptionDialogParams.defaultOption = "No";
        messageWithOptionDialogParams.OnOptionButton = delegate ()
        {
            // Checked only once Watch is pressed: at 20 or more recorded reward views, or with no
            // video available, a message is shown and no video starts.
            if ((SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20)
                || SingletonMono<AdsManager>.I.IsVideoAvaiable() == false)
            {
                MessageDialogParams messageDialogParams = new MessageDialogParams();
                messageDialogParams.msg = "Ads not available! Please come back later!";
                DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
                return;
            }

            // A false return is handled like an unavailable ad below; the callback receives the
            // end status.
            var haveAds = SingletonMono<AdsManager>.I.ShowVideo(delegate (AdsManager.AdsVideoEndError status)
            {
                // Only a video ending with no error grants anything; any other status leaves the
                // counts untouched.
                if (status == AdsManager.AdsVideoEndError.None)
                {
                    Singleton<GameDataManager>.I.WatchAds("BOOSTER");

                    // Adds three charges to the chosen type (for example, boostHp 0 becomes 3) and
                    // sends a tracking event with that type and the game mode. The booster is not
                    // marked; a further tap selects it through the charge branch.
                    if (cacheValue == 0)
                    {
                        SingletonMono<DataManager>.I.saveData.boostPower += 3;
                        Singleton<GameDataManager>.I.TrackingUseBooster("POWER", SingletonMono<GameManager>.I.gameMode.ToString());
                    }
                    else if (cacheValue == 1)
                    {
                        SingletonMono<DataManager>.I.saveData.boostHp += 3;
                        Singleton<GameDataManager>.I.TrackingUseBooster("HP", SingletonMono<GameManager>.I.gameMode.ToString());
                    }
                    else
                    {
                        SingletonMono<DataManager>.I.saveData.boostKi += 3;
                        Singleton<GameDataManager>.I.TrackingUseBooster("KI", SingletonMono<GameManager>.I.gameMode.ToString());
                    }

                    SingletonMono<DataManager>.I.ViewRewaredAds();
                    SingletonMono<DataManager>.I.SaveGameData();

                    // Because the count is now above zero, the button switches from the ad prompt
                    // to USE.
                    RefreshUI();
                }
            });

            if (!haveAds)
            {
                MessageDialogParams messageDialogParams = new MessageDialogParams();
                messageDialogParams.msg = "Ads not available! Please come back later!";
                DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
            }
        };

        // The prompt text is set after the handler but before Show, and its match count is fixed
        // at 3, the same as the charges granted.
        if (cacheValue == 0)
        {
            messageWithOptionDialogParams.msg = string.Format("Watch ads to boost 30% DMG for {0} matchs!!", 3);
        }
        else if (cacheValue == 1)
        {
            messageWithOptionDialogParams.msg = string.Format("Watch ads to boost 50% HP for {0} matchs!!", 3);
        }
        else
        {
            messageWithOptionDialogParams.msg = string.Format("Watch ads to have FULL KI for {0} matchs!!", 3);
        }

        DialogManager.Show(DialogIndex.MessageWithOptionDialog, messageWithOptionDialogParams);
    }

    /// <summary>
    /// Redraws the three counts, then each button: a marked booster reads USED; an unmarked one
    /// reads USE when charges remain, and the watch-ads prompt otherwise.
    /// </summary>
    private void RefreshUI()
    {
        BoosterRemainText[0].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostPower;
        BoosterRemainText[1].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostHp;
        BoosterRemainText[2].text = "Remain: " + SingletonMono<DataManager>.I.saveData.boostKi;

        for (int i = 0; i < BoosterUseText.Length; i++)
        {
            // A null material lets the Image use its default, so only unmarked boosters are drawn
            // through the grayscale material.
            BoosterImage[i].material = (isUsedBooster[i]) ? null : SingletonMono<GlobalGUI>.I.GrayscaleMaterial;

            if (isUsedBooster[i])
            {
                BoosterUseText[i].text = "USED";
            }
            else
            {
                if (i == 0)
                {
                    BoosterUseText[i].text = (SingletonMono<DataManager>.I.saveData.boostPower > 0) ? "USE" : "WATCH ADS\nFor Free Booster";
                }
                else if (i == 1)
                {
                    BoosterUseText[i].text = (SingletonMono<DataManager>.I.saveData.boostHp > 0) ? "USE" : "WATCH ADS\nFor Free Booster";
                }
                else if (i == 2)
                {
                    BoosterUseText[i].text = (SingletonMono<DataManager>.I.saveData.boostKi > 0) ? "USE" : "WATCH ADS\nFor Free Booster";
                }
            }
        }
    }

    #region FORCE BOOSTER
    /// <summary>
    /// Same steps as OnNext: clear the flags, spend one charge per marked booster outside training
    /// mode, then call OnPlay and hide.
    /// </summary>
    public void ConfirmBoosterUse()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        SingletonMono<GameManager>.I.BoostPower = false;
        SingletonMono<GameManager>.I.BoostHp = false;
        SingletonMono<GameManager>.I.BoostKi = false;

        if (SingletonMono<GameManager>.I.gameMode != GameMode.TRANING)
        {
            if (isUsedBooster[0] && SingletonMono<DataManager>.I.saveData.boostPower > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostPower--;
                SingletonMono<GameManager>.I.BoostPower = true;
            }

            if (isUsedBooster[1] && SingletonMono<DataManager>.I.saveData.boostHp > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostHp--;
                SingletonMono<GameManager>.I.BoostHp = true;
            }

            if (isUsedBooster[2] && SingletonMono<DataManager>.I.saveData.boostKi > 0)
            {
                SingletonMono<DataManager>.I.saveData.boostKi--;
                SingletonMono<GameManager>.I.BoostKi = true;
            }
        }

        SingletonMono<GameManager>.I.OnPlay();
        DialogManager.Hide();
    }

    /// <summary>
    /// Closes without starting a match; the marks are reset by Setup on the next showing.
    /// </summary>
    public void CloseBoosterDialog()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void BuyBoosterPack()
    {
        SingletonMono<ShopManager>.I.BuyAGamePack(19);
    }

    /// <summary>
    /// Same flow as AdsBoost, including the 0 to 2 range for boostType; only the DMG and HP prompt
    /// texts differ.
    /// </summary>
    public void RequestAdsBoost(int boostType)
    {
        if (isUsedBooster[boostType])
        {
            return;
        }

        if ((boostType == 0 && SingletonMono<DataManager>.I.saveData.boostPower > 0) ||
            (boostType == 1 && SingletonMono<DataManager>.I.saveData.boostHp > 0) ||
            (boostType == 2 && SingletonMono<DataManager>.I.saveData.boostKi > 0))
        {
            isUsedBooster[boostType] = true;
            RefreshUI();
            return;
        }

        var cacheValue = boostType;

        MessageWithOptionDialogParams messageWithOptionDialogParams = new MessageWithOptionDialogParams();
        messageWithOptionDialogParams.option = "Watch";
        messageWithOptionDialogParams.defaultOption = "No";
        messageWithOptionDialogParams.OnOptionButton = delegate ()
        {
            if ((SingletonMono<DataManager>.I.saveData.rewardVideoView >= 20)
                || SingletonMono<AdsManager>.I.IsVideoAvaiable() == false)
            {
                MessageDialogParams messageDialogParams = new MessageDialogParams();
                messageDialogParams.msg = "Ads not available! Please come back later!";
                DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
                return;
            }

            var haveAds = SingletonMono<AdsManager>.I.ShowVideo(delegate (AdsManager.AdsVideoEndError status)
            {
                if (status == AdsManager.AdsVideoEndError.None)
                {
                    Singleton<GameDataManager>.I.WatchAds("BOOSTER");

                    if (cacheValue == 0)
                    {
                        SingletonMono<DataManager>.I.saveData.boostPower += 3;
                        Singleton<GameDataManager>.I.TrackingUseBooster("POWER", SingletonMono<GameManager>.I.gameMode.ToString());
                    }
                    else if (cacheValue == 1)
                    {
                        SingletonMono<DataManager>.I.saveData.boostHp += 3;
                        Singleton<GameDataManager>.I.TrackingUseBooster("HP", SingletonMono<GameManager>.I.gameMode.ToString());
                    }
                    else
                    {
                        SingletonMono<DataManager>.I.saveData.boostKi += 3;
                        Singleton<GameDataManager>.I.TrackingUseBooster("KI", SingletonMono<GameManager>.I.gameMode.ToString());
                    }

                    SingletonMono<DataManager>.I.ViewRewaredAds();
                    SingletonMono<DataManager>.I.SaveGameData();

                    RefreshUI();
                }
            });

            if (!haveAds)
            {
                MessageDialogParams messageDialogParams = new MessageDialogParams();
                messageDialogParams.msg = "Ads not available! Please come back later!";
                DialogManager.Show(DialogIndex.MessageDialog, messageDialogParams);
            }
        };

        if (cacheValue == 0)
        {
            messageWithOptionDialogParams.msg = string.Format("Watch ads to boost 50% DMG for {0} matchs!!", 3);
        }
        else if (cacheValue == 1)
        {
            messageWithOptionDialogParams.msg = string.Format("Watch ads to boost 88% HP for {0} matchs!!", 3);
        }
        else
        {
            messageWithOptionDialogParams.msg = string.Format("Watch ads to have FULL KI for {0} matchs!!", 3);
        }

        DialogManager.Show(DialogIndex.MessageWithOptionDialog, messageWithOptionDialogParams);
    }
    #endregion
}
