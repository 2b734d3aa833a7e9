using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class PremiumVersionDialog : BaseDialog
{
    /// <summary>
    /// Set on the component, this becomes the id parameter of the store URL.
    /// </summary>
    public string AppPackageName;

    public override void Setup(DialogParams dialogParams)
    {

    }

    public override void WalkIn()
    {
        base.WalkIn();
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
        Application.OpenURL(string.Format("market://details?id={0}", AppPackageName));
    }
}
