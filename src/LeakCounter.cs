using System.Collections.Generic;

/// <summary>
/// DetectLeaks' count of live objects of one type: the total and the count under each object name.
/// </summary>
public class LeakCounter
{
    public int allCounters;
    public Dictionary<string, int> objectInstances;
    public List<KeyValuePair<string, int>> sortedObjectInstances;
}
