/*
 * Shows the diamond amount passed in through BuyDiamondDialogParams; both buttons play the click
 * and close.
 */
using AFramework;
using UnityEngine;
using UnityEngine.UI;

public class BuyDiamondDialog : BaseDialog
{
    public Text LBL_DIAMOND;

    public override void Setup(DialogParams dialogParams)
    {
        // Any other params type makes this as-cast null, and the next line then throws. For
        // example, diamond 50 displays x50.
        BuyDiamondDialogParams buyDiamondDialogParams = dialogParams as BuyDiamondDialogParams;

        LBL_DIAMOND.text = string.Format("x{0}", buyDiamondDialogParams.diamond);
    }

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
}
