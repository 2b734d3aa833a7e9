/// <summary>
/// What a Lucky Spin slot pays. CasinoMenu.RewardImageSprites is indexed by the currency values.
/// </summary>
public enum CasinoRewardType
{
    ZENIE,
    DIAMOND,
    FIGHTER,
}
