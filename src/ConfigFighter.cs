/// <summary>
/// The fighter roster, in the order the menus and the game's fighter indexes use.
/// </summary>
public class ConfigFighter : BNDataTable<ConfigFighterRecord>
{
}
