/// <summary>
/// The dialogs DialogManager shows; DialogManager stamps it on BaseDialog.dialogID when it shows
/// a dialog. None stands for no dialog.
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
