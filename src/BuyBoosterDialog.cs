using AFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Both buttons close the dialog before starting a purchase of the booster pack.
/// </summary>
public class BuyBoosterDialog : BaseDialog
{
    public void OnBuyDiamondPack()
    {
        DialogManager.Hide();
        SingletonMono<ShopManager>.I.BuyAGamePack(19);
    }

    #region FORCE BOOSTER
    public void BuyIAPBoosterPack()
    {
        DialogManager.Hide();
        SingletonMono<ShopManager>.I.BuyAGamePack(19);
    }
    #endregion
}
