/*
 * Quit confirmation: OK calls Application.Quit with no click sound, while Cancel plays the click
 * sound and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class ExitGameDialog : BaseDialog
{
    public void OnOK()
    {
        Application.Quit();
    }

    public void OnCancel()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
    }
}
