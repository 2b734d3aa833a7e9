using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The login rewards, one per day in list order.
/// </summary>
public class DailyRewardConfig : ScriptableObject
{
    public List<DailyRewardConfigData> Record = new List<DailyRewardConfigData>();
}

[Serializable]
public class DailyRewardConfigData
{
    public int DayIndex;
    public DailyRewardManager.DailyRewardType Reward;
    public int Amount;
}
