/*
 * Single-button message box: Setup copies the text and an optional callback from
 * MessageDialogParams.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using AFramework;

public class MessageDialog : BaseDialog
{
    public Text msg;

    public Action OnButtonOK;

    public override void Setup(DialogParams dialogParams)
    {
        var param = dialogParams as MessageDialogParams;
        msg.text = param.msg;
        OnButtonOK = param.OnButtonOK;
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // The callback runs before Hide, whereas MessageWithOptionDialog hides first and then runs
        // its callback.
        OnButtonOK?.Invoke();
        DialogManager.Hide();
    }
}
