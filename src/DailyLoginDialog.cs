/*
 * Login bonus dialog: each call to Setup adds 15 zeni through DataManager, and OK only plays the
 * click sound and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class DailyLoginDialog : BaseDialog
{
    public override void Setup(DialogParams dialogParams)
    {
        SingletonMono<DataManager>.I.AddZeni(15);
    }

    public void OnOK()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
