/// <summary>
/// One record per difficulty and mode; the id is GameManager.GetModeID of the two.
/// </summary>
public class ConfigGameMode : BNDataTable<ConfigGameModeRecord>
{
}
