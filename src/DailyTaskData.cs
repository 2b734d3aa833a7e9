/*
 * Holds a count and claimed flag, serialized by Json.NET under keys n and ic.
 */
using Newtonsoft.Json;
using UnityEngine;

public class DailyTaskData
{
	[JsonProperty(PropertyName = "n")]
	public int number { get; set; }
	[JsonProperty(PropertyName = "ic")]
	public bool isClaimed { get; set; }

	public DailyTaskData()
	{
		number = 0;
		isClaimed = false;
	}
}
