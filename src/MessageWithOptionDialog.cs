/*
 * Two-button message box built from MessageWithOptionDialogParams. Setup stores both callbacks,
 * fills in the texts and rebinds the option button. Each button plays the click sound, closes the
 * dialog, then runs its own callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using AFramework;

public class MessageWithOptionDialog : BaseDialog
{
    public Text msg;

    public Text optionText;
    public Text okText;
    public Text adsText;

    public Button optionButton;

    Action OnOptionButton;
    Action OnBackButton;

    public override void Setup(DialogParams dialogParams)
    {
        var param = dialogParams as MessageWithOptionDialogParams;
        msg.text = param.msg;
        OnOptionButton = param.OnOptionButton;
        OnBackButton = param.OnBackButton;
        // The dialog is set up on every show, so the old listener is removed first; otherwise one
        // click would also fire callbacks from earlier shows.
        optionButton.onClick.RemoveAllListeners();
        optionButton.onClick.AddListener(()=>{
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            DialogManager.Hide();
            OnOptionButton?.Invoke();
        });
        optionText.text = param.option;
        // When no default option is given, okText keeps whatever text it had before.
        if(!string.IsNullOrEmpty(param.defaultOption))
        {
            okText.text = param.defaultOption;
        }
        optionButton.image.color = new Color(0.2f, 1, 0);
        // The ads label is shown only when the params say the option involves watching ads.
        adsText.gameObject.SetActive(param.isWatchAds);
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        OnBackButton?.Invoke();
    }

}
