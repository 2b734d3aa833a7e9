/*
 * Starts a match with every boost enabled: the play handlers set all three flags to true with no
 * charge check or deduction, then call OnPlay and hide. The back handlers only close the dialog,
 * and the FORCE BOOSTER methods repeat both actions.
 */
using AFramework;
using UnityEngine;

public class BoosterDialogAfterBuyIAP : BaseDialog
{
    /// <summary>
    /// Nothing is prepared here; the dialog reads no parameters.
    /// </summary>
    public override void Setup(DialogParams dialogParams)
    {
        
    }

    public void OnNext()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        SingletonMono<GameManager>.I.BoostPower = true;
        SingletonMono<GameManager>.I.BoostHp = true;
        SingletonMono<GameManager>.I.BoostKi = true;

        SingletonMono<GameManager>.I.OnPlay();
        DialogManager.Hide();
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

    #region FORCE BOOSTER
    public void ConfirmPurchasePlay()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

        SingletonMono<GameManager>.I.BoostPower = true;
        SingletonMono<GameManager>.I.BoostHp = true;
        SingletonMono<GameManager>.I.BoostKi = true;

        SingletonMono<GameManager>.I.OnPlay();
        DialogManager.Hide();
    }

    public void CloseAfterPurchase()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
    #endregion
}
