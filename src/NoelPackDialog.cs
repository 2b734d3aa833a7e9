using UnityEngine;
using UnityEngine.UI;
using AFramework;


/// <summary>
/// Pack offer whose pack number is a public field, 18 unless it is set otherwise on the component.
/// Buy plays the click sound, closes the dialog and requests that pack from ShopManager.
/// </summary>
public class NoelPackDialog : BaseDialog
{
    public int PackIndex = 18;

    public override void WalkIn()
    {
        base.WalkIn();
    }

    public override void Setup(DialogParams dialogParams)
    {
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    public void OnBuyIAPPack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        SingletonMono<ShopManager>.I.BuyAGamePack(PackIndex);
    }

}
