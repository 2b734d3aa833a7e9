using System;

/// <summary>
/// The daily tasks; DailyTaskPanel shows record i in row i.
/// </summary>
public class ConfigDailyMission : BNDataTable<ConfigDailyMissionRecord>
{
}

[Serializable]
public class ConfigDailyMissionRecord
{
    public int id;                    // DailyMissionType id
    public string desciption;         // shown in the task row
    public int target;                // count needed to claim
    public int reward;                // amount paid on claim
    public CurrencyType reward_type;  // ZENIE or DIAMOND
}
