/*
 * Offers a zenni pack: the buy button closes the dialog and then asks ShopManager for pack 29.
 */
using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class BuyZenniPackDialog : BaseDialog
{
    public override void Setup(DialogParams dialogParams)
    {

    }

    public void OnBuyZenniPack()
    {
        DialogManager.Hide();
        SingletonMono<ShopManager>.I.BuyAGamePack(29);
    }
}
