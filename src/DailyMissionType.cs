/// <summary>
/// Daily mission ids, the same as the ids of the ConfigDailyMission records. Id 5 counts claimed
/// tasks (DailyTaskPanel). PLAY_MAPMODE has no record, as no match is played in GameMode.MAP.
/// </summary>
public static class DailyMissionType
{
    public const int PLAY_VERSUS = 1;
    public const int PLAY_SURVIVAL = 2;
    public const int WATCH_ADS = 3;
    public const int USE_CASINO_ONCE = 4;
    public const int PLAY_MAPMODE = 6;
}
