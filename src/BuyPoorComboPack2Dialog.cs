/*
 * Purchase offer with no countdown: OK just closes the dialog, while buy plays the click sound,
 * closes it, then asks ShopManager for pack 11.
 */
using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class BuyPoorComboPack2Dialog : BaseDialog
{
    int packIndex = 11;
    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyIAPPack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        SingletonMono<ShopManager>.I.BuyAGamePack(packIndex);

    }
}
