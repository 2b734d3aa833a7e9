/*
 * Same structure as the first combo pack dialog with a different packID. The buy handlers play the
 * click, close, then call the shop; OK and CloseDialog only dismiss.
 */
using AFramework;
using UnityEngine;
using UnityEngine.UI;

public class BuyComboPack2Dialog : BaseDialog
{
    /// <summary>
    /// Pack id that both buy handlers pass to the shop.
    /// </summary>
    int packID = 9;

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void CloseDialog()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyIAPPack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();

        SingletonMono<ShopManager>.I.BuyAGamePack(packID);
    }

    public void BuyComboPackIAP()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();

        SingletonMono<ShopManager>.I.BuyAGamePack(packID);
    }
}
