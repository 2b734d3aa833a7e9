/*
 * Sets up a character offer dialog. It shows the fighter's skin playing a random idle loop, then
 * wires one button to open a fighter pack dialog and another to start a purchase.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AFramework;

public class ShowIAPCharacterDialog : BaseDialog
{
    public Spine.Unity.SkeletonGraphic CharacterImage;

    public Button SalePackButton;
    public Button BuyButton;

    public override void Setup(DialogParams dialogParams)
    {
        // A params object of another type becomes null here, and the next line throws.
        var param = dialogParams as ShowIAPCharacterDialogParams;

        CharacterImage.Skeleton.SetSkin(ConfigDataManager.configFighter.records[param.FighterIndex].skin_name);
        CharacterImage.Skeleton.SetSlotsToSetupPose();
        // The int overload of Random.Range excludes 4, so the loop is idle_1_1, idle_2_1 or
        // idle_3_1.
        CharacterImage.AnimationState.SetAnimation(0, string.Format("idle_{0}_1", UnityEngine.Random.Range(1, 4)), true);

        // Handlers are cleared before adding, so reusing the dialog does not stack clicks.
        SalePackButton.onClick.RemoveAllListeners();
        SalePackButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
            DialogManager.Hide();
            var packParams = new BuyFighterPackDialogParams();
            packParams.PackIndex = param.PackDialogIndex;
            DialogManager.Show(DialogIndex.BuyFighterPackAllDialog, packParams);
        });

        BuyButton.onClick.RemoveAllListeners();
        BuyButton.onClick.AddListener(() =>
        {
            SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);

            DialogManager.Hide();
            // The chosen fighter is stored on ShopManager after this dialog hides and before
            // BuyAGamePack(21) runs.
            SingletonMono<ShopManager>.I.CurrentFighterWannaBuy = param.FighterIndex;
            SingletonMono<ShopManager>.I.BuyAGamePack(21);
        });
    }
}
