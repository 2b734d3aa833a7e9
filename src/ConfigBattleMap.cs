using System;

/// <summary>
/// The battle maps; GameManager.RandomMap picks one by index.
/// </summary>
public class ConfigBattleMap : BNDataTable<ConfigBattleMapRecord>
{
}

[Serializable]
public class ConfigBattleMapRecord
{
    public string prefab;   // view loaded from Resources/Map
}
