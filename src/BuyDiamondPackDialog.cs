/*
 * Sells pack 2, with a label that shows the extra amount when the first-purchase bonus applies.
 * Both buy handlers close the dialog before calling the shop.
 */
using AFramework;
using UnityEngine;
using UnityEngine.UI;

public class BuyDiamondPackDialog : BaseDialog
{
    public Text AmountDiamond;

    public override void Setup(DialogParams dialogParams)
    {
        // The bonus check runs each time the dialog is set up, so the label follows the current
        // bonus state.
        AmountDiamond.text = (Singleton<GameDataManager>.I.HasFirstPurchaseBonus()) ? "x200+100" : "x200";
    }

    public void OnBuyDiamondPack()
    {
        DialogManager.Hide();
        SingletonMono<ShopManager>.I.BuyAGamePack(2);
    }

    #region FORCE BOOSTER
    public void BuyDiamondPackIAP()
    {
        DialogManager.Hide();
        SingletonMono<ShopManager>.I.BuyAGamePack(2);
    }
    #endregion
}
