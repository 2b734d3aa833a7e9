/*
 * Reports an amount of zeni: Setup writes "x" followed by the number from BuyZeniDialogParams, and
 * OK plays the click sound and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class BuyZeniDialog : BaseDialog
{
    public Text LBL_ZENI;
    
    public override void Setup(DialogParams dialogParams)
    {
        var param = dialogParams as BuyZeniDialogParams;
        LBL_ZENI.text = string.Format ("x{0}", param.zeni);
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }

}
