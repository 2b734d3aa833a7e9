/*
 * Shows a yes/no question. Setup copies the message text and both callbacks from the parameters,
 * and each button handler plays a click, hides the dialog, then runs the matching callback if one
 * was set.
 */
using UnityEngine;
using UnityEngine.UI;

public class YesNoDialog : BaseDialog
{
    public Text msg;
    
    System.Action onYesOption;
    System.Action onNoOption;

	public override void Setup( DialogParams dialogParams )
	{
		// Callers must pass YesNoDialogParams: for any other type the as cast yields null and the
		// next line throws.
		var yesNoDialogParams = dialogParams as YesNoDialogParams;

		msg.text  = yesNoDialogParams.msg;

		onYesOption = yesNoDialogParams.OnYesOption;
		onNoOption = yesNoDialogParams.OnNoOption;
	}

	public void OnYes()
	{
		AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        // The callback runs only after Hide returns.
        DialogManager.Hide();
        if (onYesOption != null)
            onYesOption();
	}

	public void OnNo()
	{
		AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        if (onNoOption != null)
            onNoOption();
	}

	public void InvokeYes()
	{
		AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        if (onYesOption != null)
            onYesOption();
	}

	public void InvokeNo()
	{
		AFramework.SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        DialogManager.Hide();
        if (onNoOption != null)
            onNoOption();
	}

}
