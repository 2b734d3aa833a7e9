using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class GiftCodeDialog : BaseDialog
{
    public InputField GiftCodeField;
    public Text DeviceIDText;

    public override void Setup(DialogParams dialogParams)
    {
        DeviceIDText.text = string.Format("User ID: {0}", SingletonMono<GiftCodeManager>.I.GetShortUDID());
    }

    public void OnClose()
    {
        DialogManager.Hide();
    }

    public void OnUse()
    {
        // The field is cleared right after sending, whatever the result.
        // The manager runs the request, so the answer still comes if this dialog closes first.
        var code = GiftCodeField.text;
        var manager = SingletonMono<GiftCodeManager>.I;
        manager.StartCoroutine(manager.SendGiftCode(code, returnCode =>
        {
            // None means there is nothing to report. Any other code is shown by its enum name in a
            // MessageDialog.
            if (returnCode == GiftCodeManager.eReturnCode.None)
            {
                return;
            }
            else
            {
                var msgDialogParam = new MessageDialogParams();
                msgDialogParam.msg = string.Format("Giftcode error: {0}!!", returnCode.ToString());
                DialogManager.Show(DialogIndex.MessageDialog, msgDialogParam);
            }
        }));
        GiftCodeField.text = string.Empty;

    }
}
