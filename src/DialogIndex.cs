/// <summary>
/// The dialogs DialogManager shows; each dialog view names its own in BaseDialog.dialogID. None
/// stands for no dialog.
/// </summary>
public enum DialogIndex
{
    None,
    MessageDialog,
    MessageWithOptionDialog,
    YesNoDialog,
    ExitGameDialog,
    DailyLoginDialog,
    DailyRewardDialog,
    BuyZeniDialog,
    BuyZenniPackDialog,
    BuyDiamondDialog,
    BuyDiamondPackDialog,
    BuyFighterDialog,
    BuyFighterPackAllDialog,
    BuyBoosterDialog,
    BoosterDialog,
    BoosterDialogAfterBuyIAP,
    AchievementDialog,
    RatingDialog,
    GiftCodeDialog,
    HelpDialog,
    InGameHelpDialog,
    ShowIAPCharacterDialog,
    PremiumVersionDialog,
    DIALOG_FALIEDGENERATE_AI,
}
