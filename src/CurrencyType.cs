/// <summary>
/// How a fighter is unlocked or what a reward pays. ZENI, ZENIE and GOLD are the one coin currency
/// under the names the files use.
/// </summary>
public enum CurrencyType
{
    ZENI,
    ZENIE = ZENI,
    GOLD = ZENI,
    DIAMOND,
    ADS,
    DIRECT_ADS,
    CASINO,
    NOEL_GIFT,
    FREE,
    COMMING_SOON,
}
